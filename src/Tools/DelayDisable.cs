/*
 * Deactivates its GameObject delayTime scaled seconds after each enable; deactivation stops the
 * coroutine, so re-enabling restarts the full wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Tools
{
    public class DelayDisable : MonoBehaviour
    {
        public float delayTime;

        void OnEnable()
        {
            StartCoroutine(Delay(delayTime));
        }

        IEnumerator Delay(float t)
        {
            yield return new WaitForSeconds(t);
            gameObject.SetActive(false);
        }
    }
}
