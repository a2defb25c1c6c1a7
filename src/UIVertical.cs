using System;
using UnityEngine;

public class UIVertical : MonoBehaviour
{
    public void InitData()
    {
    }

    public void InitList(int count, Action<Transform, int> callback)
    {
    }
}
