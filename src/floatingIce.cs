using UnityEngine;

public class floatingIce : MonoBehaviour
{
    public void ScaleAni()
    {
    }
}
