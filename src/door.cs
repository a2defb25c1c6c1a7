using DG.Tweening;
using UnityEngine;

/// <summary>
/// A door a key-holding monster opens at its death. It slides MoveDis along X over 3 s, as the
/// dwarf and the snowman slide theirs, and only once.
/// </summary>
public class door : MonoBehaviour
{
    public float MoveDis = 6f;//开启移动距离
    bool isOpen;

    public void Open()
    {
        if (isOpen)
        {
            return;
        }
        isOpen = true;
        transform.DOMoveX(transform.position.x + MoveDis, 3.0f);
    }
}
