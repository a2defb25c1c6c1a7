using UnityEngine;

public class GiftItem : MonoBehaviour
{
    public void InitItem(int number, float satisfaction)
    {
    }
}
