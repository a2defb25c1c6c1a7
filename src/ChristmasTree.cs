/// <summary>
/// A pine tree that is found the first time it is hit: the find is counted and the gift panel opens.
/// </summary>
public class ChristmasTree : PineTree
{
    private bool isFound;

    public override void beAttacked()
    {
        base.beAttacked();
        if (isFound)
        {
            return;
        }
        isFound = true;
        Common.AddPlayerData(Common.GameType.FindTree);
        PlayerManager.SavePlayer();
        UIPanelManager.ShowUI(UiId.GiftUI);
    }
}
