/*
 * On each enable, steps the Image through the anim sprites every 0.05 seconds of scaled time, so
 * 10 sprites take 0.5 s, and then deactivates the object. OnDisable resets the Image to the first
 * sprite, so each play starts from it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Tools
{
    public class PlayUIAnimation : MonoBehaviour
    {
        Image image_play;

        [SerializeField]
        private Sprite[] anim;

        private void Awake()
        {
            image_play = GetComponent<Image>();
        }

        private void OnEnable()
        {
            StartCoroutine(PlayAnim());
        }

        private IEnumerator PlayAnim()
        {
            for(int i = 0; i < anim.Length; i++)
            {
                yield return new WaitForSeconds(0.05f);
                image_play.sprite = anim[i];
            }
            gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            image_play.sprite = anim[0];
        }

    }


}
