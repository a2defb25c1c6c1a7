using System;

/// <summary>
/// One counted entry of the player's lists: what (id) and how many (number).
/// </summary>
[Serializable]
public class ItemData
{
    public int id;
    public int number;

    public ItemData(int id, int number)
    {
        this.id = id;
        this.number = number;
    }
}
