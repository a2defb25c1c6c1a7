/*
 * Plays a circular wipe by writing a changing z into the "_Origin" vector of its Image's material
 * each frame. setType arms the closing ring, which opens the win panel or the ending cartoon, or
 * replays the level. setDiffusion arms the opening, which ends by showing the start panel. Each
 * direction moves z in big and small per-frame steps around a single half-second hold at 60. isAni
 * marks a finished run and is copied into RoleControl's isCanClick every frame, which blocks
 * clicks while an effect plays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InterludeUI : MonoBehaviour {

    Material material;
    Vector4 center;
    float z;
    bool isPause = false;
    float pauseTime = 0;
    bool isShrinkageRing = false;
    bool isAni = false;
    // Use this for initialization
    void Start () {
        material = GetComponent<Image>().material;

       
    }
	
	// Update is called once per frame
	void Update () {

        if (isShrinkageRing)
        {
            ShrinkageRing();
        }
        else
        {
            Diffusion();
        }
        // The null check lets the wipe run in scenes that have no RoleControl instance.
        if (RoleControl.Instance != null)
        {
            RoleControl.Instance.isCanClick = isAni;
        }
    }

    public void setType()
    {
        // Clearing pauseTime re-arms the half-second hold for this run.
        pauseTime = 0;
        isPause = false;
        isAni = false;
        isShrinkageRing = true;
        z = 500;
    }

    void ShrinkageRing()
    {
        if (isAni)
        {
            return;
        }

        if (isPause)
        {
            pauseTime += Time.deltaTime;
            if (pauseTime >= 0.5f)
            {
                isPause = false;
            }
            return;
        }
        if (z > 60)
        {
            // Example: from 500, 25 steps of 18 reach 50, the first value not above 60, and the
            // hold starts on the next frame.
            z -= 18;
        }
        else
        {
            // pauseTime is still 0 only on the first arrival here, so the half-second pause
            // happens once.
            if (pauseTime == 0)
            {
                isPause = true;
            }
            else
            {
                // From 50 this takes ten more frames to reach 0, so the wipe's speed follows the
                // frame rate.
                z -= 5;
                if (z <= 0)
                {
                    isAni = true;
                    // The win panel's interlude button sets isPass to true and the lose panel's
                    // sets it to false, which picks the branch here.
                    if (Common.isPass)
                    {
                        // Past the last level, the sibling "cartoon_end" is shown instead of the
                        // win panel.
                        if (PlayerManager._PlayerData.levelPosIndex >= Common.totalLevel)
                        {
                            transform.parent.transform.Find("cartoon_end").gameObject.SetActive(true);
                            gameObject.SetActive(false);
                        } else
                        {
                            UIPanelManager.ShowUI(UiId.WinSettlementUI);
                            gameObject.SetActive(false);
                        }
                    } else
                    {
                        OnRePlay();
                    }

                   
                }
            }
        }
        

        // Only z varies. The vector is also written on the frame the hold begins.
        center = new Vector4(-425, -100, z, 100);
        material.SetVector("_Origin", center);


    }

    void Diffusion()
    {
        if (isAni)
        {
            return;
        }

        if (isPause)
        {
            pauseTime += Time.deltaTime;
            if (pauseTime >= 0.5f)
            {
                isPause = false;
            }
            return;
        }
        // From 0 in steps of 5, z reaches 60 after 12 frames, and then the hold starts.
        if (z < 60)
        {
            z += 5;
        } else
        {
            if (pauseTime == 0)
            {
                isPause = true;
            }
            else
            {
                // From 60, 25 steps of 18 give 510, the first value at or above 500.
                z += 18;
                if (z >= 500)
                {
                    isAni = true;

                    UIPanelManager.ShowUI(UiId.StartUI);

                    gameObject.SetActive(false);
                }
            }
        }


        center = new Vector4(-425, -100, z, 100);
        material.SetVector("_Origin", center);
    }

    public void setDiffusion()
    {
        pauseTime = 0;
        isPause = false;
        isAni = false;
        isShrinkageRing = false;
        z = 0;
    }

    /// <summary>
    /// Zeroes the level's gold, saves with isNeedSave cleared, restores normal time and reloads the
    /// Main scene.
    /// </summary>
    void OnRePlay()
    {
        PlayerManager._PlayerData.levelGold = 0;
        Common.isReturnHome = true;
        PlayerManager._PlayerData.isNeedSave = false;
        PlayerManager.SavePlayer();
        Time.timeScale = 1;
        UIPanelManager.HideUI(UiId.NormalLoseUI);
        SceneManager.LoadScene("Main");
    }
}
