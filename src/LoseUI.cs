/*
 * Game-over panel that plays the "over" spine animation once. Only when that completes does it
 * hook up the home and restart buttons and loop "again". OnShow expects the score as a boxed int
 * and shows it next to m_bestScore.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;

public class LoseUI : UIBase
{
    public int m_score = 0;
    public int m_bestScore = 0;

    public override void OnInit()
    {
        base.OnInit();

        SkeletonGraphic spine = transform.Find("spine").GetComponent<SkeletonGraphic>();
        TrackEntry trackEntry = spine.AnimationState.SetAnimation(0, "over", false);
        // The buttons get their listeners only after the intro ends, so clicks during it do
        // nothing.
        trackEntry.Complete += (TrackEntry tracker) =>
        {
            var btn = transform.Find("btnHome").GetComponent<Button>();
            btn.onClick.AddListener(OnHome);

            btn = transform.Find("btnRestart").GetComponent<Button>();
            btn.onClick.AddListener(OnReStart);
            spine.AnimationState.SetAnimation(0, "again", true);
        };
    }

    public override void OnShow(object objParm = null)
    {
        // The cast throws if objParm is left at its null default or is not an int.
        m_score = (int)objParm;
        Text text;
        text = transform.Find("scoreText").GetComponent<Text>();
        text.text = m_score.ToString();

        text = transform.Find("bestText").GetComponent<Text>();
        text.text = m_bestScore.ToString();
    }

    void OnHome ()
    {
        Debug.Log("OnHome  ~~~~~");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
    }

    void OnReStart()
    {
        Debug.Log("OnRestart  ~~~~~");

        UIPanelManager.HideUI(UiId.NormalLoseUI);

    }

    void Update()
    {
        // Time.time counts from startup, not from when the panel opened, so late in a session the
        // texts appear on the first frame.
        if (Time.time > 0.2)
        {
            transform.Find("scoreText").gameObject.SetActive(true);
            transform.Find("bestText").gameObject.SetActive(true);
        }
    }

   

}
