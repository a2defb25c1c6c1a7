using UnityEngine;

public class Leaf : MonoBehaviour
{
    public void ScaleAni()
    {
    }
}
