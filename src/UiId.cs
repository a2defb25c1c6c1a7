/// <summary>
/// Names eleven UI screens, numbered 0 to 10 in declaration order.
/// </summary>
public enum UiId
{
    SetUI,
    TaskUI,
    SelectLevelUI,
    WinSettlementUI,
    StartUI,
    NormalLoseUI,
    UpLevelUI,
    GiftUI,
    NoticeUI,
    PauseUI,
    NormalWinUI,
}
