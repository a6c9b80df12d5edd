using UnityEngine;
using UnityEngine.UI;

namespace LannoLin.Controllers
{
    /// <summary>
    /// Button feedback for the newer screens, which name buttons with the global ButtonTypes. The
    /// sound and the tap particle are GameUIController's; ButtonTypes lists the same buttons in the
    /// same order as GameUIController.ButtonTypes.
    /// </summary>
    public class UIAudioController : Singleton<UIAudioController>
    {
        public void OnButtonTap(Transform clickedButton, ButtonTypes buttonType, bool PlayTapSound = true)
        {
            GameUIController.Instance.OnButtonTap(clickedButton, (GameUIController.ButtonTypes)buttonType, PlayTapSound);
        }

        public void OnButtonTap(Button clickedButton, ButtonTypes buttonType, bool PlayTapSound = true)
        {
            GameUIController.Instance.OnButtonTap(clickedButton, (GameUIController.ButtonTypes)buttonType, PlayTapSound);
        }

        /// <summary>The plain tap sound, with no particle.</summary>
        public void PlayButtonTapSound()
        {
            if (AudioManager.isSoundEnabled)
            {
                GameUIController.Instance.transform.audioSource().Play();
            }
        }
    }
}
