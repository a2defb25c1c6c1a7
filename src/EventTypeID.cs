/// <summary>
/// Event ids that EventMgr keys its handler lists by.
/// </summary>
public enum EventTypeID
{
    RefreshGold,
    RefreshLife,
    PlayFireworks,
    CostEnergy,
    TouchScreen,
    DoSleep,
    DoWakeUp,
    CloseInvincibleEnergy,
    GuideFinish,
    ShowPauseUI,
    RefreshLevelUpItems,
}
