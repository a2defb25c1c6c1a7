/*
 * Sets the CanvasScaler's width/height match weight once in Awake by comparing the screen's
 * height/width ratio with the 720x1280 design ratio of about 1.78. A 1536x2048 screen (1.33) uses
 * MatchHeight, while 1080x1920 (equal) or 1080x2340 (2.17) uses MatchWidth.
 */
using UnityEngine;
using UnityEngine.UI;
namespace PeldaRex
{
    public class AutoMachCanvasScaler : MonoBehaviour
    {
        /// <summary>
        /// 偏向宽度适配
        /// </summary>
        public float MatchWidth;
        /// <summary>
        /// 偏向高度适配
        /// </summary>
        public float MatchHeight = 1;
        /// <summary>
        /// 基础设计分辨率
        /// </summary>
        private readonly Vector2 BaseResolution = new Vector2(720, 1280);


        private void Awake()
        {
            SetScaler();
        }

        void SetScaler()
        {
            CanvasScaler scaler = GetComponent<CanvasScaler>();
            // Without a CanvasScaler on the same object, nothing is changed.
            if (null == scaler)
            {
                return;
            }

            // 首先计算基础分辨率比例, 一般UI适配是以高度为基础的
            float currentRatio = (float)Screen.height / Screen.width;
            // 基础分辨率比 > 当前分辨率比, 以高度为基础适配
            if (currentRatio < (BaseResolution.y / BaseResolution.x))
            {
                scaler.matchWidthOrHeight = MatchHeight;
            }
            else // 其他情况，以宽度为基础适配,
            {
                scaler.matchWidthOrHeight = MatchWidth;
            }
        }
    }
}
