using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One gift in the gift panel: its number, its satisfaction as a percent, and a button that sends it.
/// </summary>
public class GiftItem : MonoBehaviour
{
    public void InitItem(int number, float satisfaction)
    {
        transform.Find("numberText").GetComponent<Text>().text = number.ToString();
        transform.Find("percentText").GetComponent<Text>().text = Mathf.RoundToInt(satisfaction * 100) + "%";
        transform.Find("btnSend").GetComponent<Button>().onClick.AddListener(OnSend);
    }

    // Sending closes the panel the way its Back does.
    void OnSend()
    {
        Common.AddPlayerData(Common.GameType.SendGift);
        PlayerManager.SavePlayer();
        Time.timeScale = 1;
        UIPanelManager.HideUI(UiId.GiftUI);
    }
}
