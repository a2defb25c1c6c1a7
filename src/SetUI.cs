/*
 * The in-game settings panel toggles the music, sound and shake flags in the saved player data.
 * Each button handler flips its flag, redraws all three icons from the flags and saves the player.
 * The music and sound handlers also push the new flags to MusicManager as mute states. OnInit
 * wires the four buttons by child name, then draws the icons once so they match the saved flags.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏中的设置界面
/// </summary>
public class SetUI : UIBase
{
    public override void OnInit()
    {
        base.OnInit();
        Debug.Log("On Init !!!!");

        // Buttons are located by child name, so renaming a child in the prefab breaks this lookup.
        Button btnMusic= transform.Find("btnMusic").GetComponent<Button>();
        btnMusic.onClick.AddListener(OnMusic);

        Button btnSound = transform.Find("btnSound").GetComponent<Button>();
        btnSound.onClick.AddListener(OnSound);

        Button btnShake = transform.Find("btnShake").GetComponent<Button>();
        btnShake.onClick.AddListener(OnShake);

        Button btnBack = transform.Find("btnBack").GetComponent<Button>();
        btnBack.onClick.AddListener(OnBack);

        InitButtonState();
    }
    private void OnSound()
    {
        // The order is flip, then redraw the icons, then apply the mute state, then persist. The
        // icons and the mute state both read the already-flipped flag.
        PlayerManager._PlayerData.isSoundOpen = !PlayerManager._PlayerData.isSoundOpen;
        InitButtonState();
        InitSoundState();
        PlayerManager.SavePlayer();
    }

    private void OnMusic()
    {
        PlayerManager._PlayerData.isMusicOpen = !PlayerManager._PlayerData.isMusicOpen;
        InitButtonState();
        InitSoundState();
        // Turning music off needs no extra step because InitSoundState has just muted the
        // background track; turning it on also restarts the menu music.
        if (PlayerManager._PlayerData.isMusicOpen)
        {
            MusicManager.Instance.PlayMusicBG("bgm2_interface");
        }
        PlayerManager.SavePlayer();
    }
    private void OnShake()
    {
        PlayerManager._PlayerData.isShakeOpen = !PlayerManager._PlayerData.isShakeOpen;
        InitButtonState();
        PlayerManager.SavePlayer();
    }
    private void OnBack()
    {
        UIPanelManager.HideUI(UiId.SetUI);
        PlayerManager.SavePlayer();
    }

    private void InitSoundState()
    {
        Debug.Log("xxx = " +PlayerManager._PlayerData.isMusicOpen);
        bool isMusicOpen = PlayerManager._PlayerData.isMusicOpen;
        Debug.Log("isMusicOpen = " + isMusicOpen);
        // Mute is the inverse of the open flag: open true becomes MuteBG(false).
        MusicManager.Instance.MuteBG(!isMusicOpen);
        MusicManager.Instance.MuteEffect(!PlayerManager._PlayerData.isSoundOpen);

    }
    private void InitButtonState()
    {
        Image imgMusic = transform.Find("btnMusic").GetComponent<Image>();
        // The sprite set ending in 2 marks a setting that is off, and the set ending in 1 marks
        // one that is on; the same rule applies to all three buttons.
        if (!PlayerManager._PlayerData.isMusicOpen)
        {
            imgMusic.sprite = Resources.Load("HomeUI/music2", typeof(Sprite)) as Sprite;
        }
        else
        {
            imgMusic.sprite = Resources.Load("HomeUI/music1", typeof(Sprite)) as Sprite;
        }

        Image imgSound = transform.Find("btnSound").GetComponent<Image>();
        if (!PlayerManager._PlayerData.isSoundOpen)
        {
            imgSound.sprite = Resources.Load("HomeUI/sound2", typeof(Sprite)) as Sprite;
        }
        else
        {
            imgSound.sprite = Resources.Load("HomeUI/sound1", typeof(Sprite)) as Sprite;
        }

        Image imgShake = transform.Find("btnShake").GetComponent<Image>();
        if (!PlayerManager._PlayerData.isShakeOpen)
        {
            imgShake.sprite = Resources.Load("HomeUI/shake2", typeof(Sprite)) as Sprite;
        }
        else
        {
            imgShake.sprite = Resources.Load("HomeUI/shake1", typeof(Sprite)) as Sprite;
        }
    }
   
}
