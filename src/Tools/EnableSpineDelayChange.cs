/*
 * Waits delay seconds, then restarts a named Spine animation on track 0 with the chosen looping,
 * time mode and speed.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace Tools
{
    public class EnableSpineDelayChange : MonoBehaviour
    {
        SkeletonGraphic skeleton;

        public bool spineLoop;
        public string spineName;
        public float timescale;
        public float delay;

        public bool ignoreTimescale;

        void Awake()
        {
            skeleton = GetComponent<SkeletonGraphic>();
        }

        void OnEnable()
        {
            StartCoroutine(Delay());
        }

        IEnumerator Delay()
        {
            float timer = 0f;
            while (timer < delay)
            {
                // Unscaled time keeps the wait running while Time.timeScale is 0; a delay of 0 or
                // below skips the loop.
                timer += Time.unscaledDeltaTime;
                yield return null;
            }

            PlayOnTime();
        }

        void PlayOnTime()
        {
            // Clearing tracks first makes every enable start the animation fresh.
            skeleton.AnimationState.ClearTracks();
            skeleton.AnimationState.SetAnimation(0, spineName, spineLoop);
            skeleton.unscaledTime = ignoreTimescale;
            // A timescale of zero or below keeps the skeleton's existing speed.
            if (timescale > 0)
            {
                skeleton.timeScale = timescale;
            }
        }
    }
}
