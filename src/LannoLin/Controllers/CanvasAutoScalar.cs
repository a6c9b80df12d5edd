/*
 * Keeps the CanvasScaler's reference resolution 640 wide and stretches its height for screens
 * whose height-to-width ratio exceeds 1.5. It polls every 0.3 seconds and recalculates only when
 * the screen size changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace LannoLin.Controllers
{
    [RequireComponent(typeof(CanvasScaler))]
    public class CanvasAutoScalar : MonoBehaviour
    {
        private int lastWidth;
        private int lastHeight;
        bool stay = true;
        private int BaseScreenHeight = 960;
        private int BaseScreenWidth = 640;
        private float StandardScreenAspect = 1.5f;
        private float AspectMultiplier = 1f;
        void Start()
        {
            lastWidth = Screen.width;
            lastHeight = Screen.height;
            calculate_rects();
            StartCoroutine(check_for_resize());
        }

        IEnumerator check_for_resize()
        {
            lastWidth = Screen.width;
            lastHeight = Screen.height;
            while (stay)
            {
                if (lastWidth != Screen.width || lastHeight != Screen.height)
                {
                    calculate_rects();

                    lastWidth = Screen.width;
                    lastHeight = Screen.height;
                }
                yield return new WaitForSeconds(.3f);
            }
        }

        void calculate_rects()
        {
            // The ratio is height over width, so a portrait screen gives a value above 1.
            float AspectRatioScreen = (float)Screen.height / (float)Screen.width;

            AspectMultiplier = AspectRatioScreen / StandardScreenAspect;

            // Clamping at 1 keeps the height at 960 for wider screens. A 1080x2160 screen gives
            // 2.0 / 1.5 = 1.33 and a 640x1280 reference, while 1536x2048 gives 0.89, which is
            // clamped to 640x960.
            AspectMultiplier = AspectMultiplier > 1 ? AspectMultiplier : 1;
            this.GetComponent<CanvasScaler>().referenceResolution = new Vector2(BaseScreenWidth
                                                                                , BaseScreenHeight * AspectMultiplier);
        }

        void OnDestroy()
        {
            // Clearing stay ends the polling loop at its next check.
            stay = false;
        }
    }
}
