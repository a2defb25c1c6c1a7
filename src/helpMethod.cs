using UnityEngine;

public class helpMethod
{
    public static helpMethod Instance { get; }

    public void CreateStar(Transform tra, int num, float time, int type = 1)
    {
    }
}
