using UnityEngine;

public class GameMenuUI : UIBase
{
    public int maxEnergy = 10;

    public void showInterlude()
    {
    }

    public void Diffusion()
    {
    }

    public void RefreshHeart()
    {
    }
}
