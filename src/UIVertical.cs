using System;
using UnityEngine;

/// <summary>
/// A vertical list: one copy of itemPrefab per index in Viewport/Content.
/// </summary>
public class UIVertical : MonoBehaviour
{
    public GameObject itemPrefab;
    Transform content;

    public void InitData()
    {
        content = transform.Find("Viewport/Content");
    }

    public void InitList(int count, Action<Transform, int> callback)
    {
        for (int i = 0; i < count; i++)
        {
            Transform item = Instantiate(itemPrefab, content).transform;
            callback(item, i);
        }
    }
}
