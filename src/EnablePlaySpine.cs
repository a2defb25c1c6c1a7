/*
 * Restarts a named Spine animation on track 0 on every enable, with a white tint, the chosen
 * looping and optional speed; playTime counts enables so old tracks are cleared from the second
 * enable onward.
 */
using UnityEngine;
using Spine.Unity;

public class EnablePlaySpine : MonoBehaviour
{
    SkeletonGraphic skeleton;

    public bool ignoreTimescale = true;

    public bool spineLoop;
    public string spineName;
    public float timescale;

    int playTime = 0;

    void Awake()
    {
        skeleton = GetComponent<SkeletonGraphic>();
    }

    void OnEnable()
    {
        if (playTime > 0)
        {
            skeleton.AnimationState.ClearTracks();
        }
        playTime++;
        skeleton.color = Color.white;
        // A timescale of zero or below keeps the skeleton's existing speed.
        if (timescale > 0)
        {
            skeleton.timeScale = timescale;
        }
        skeleton.unscaledTime = ignoreTimescale;
        skeleton.AnimationState.SetAnimation(0, spineName, spineLoop);
    }
}
