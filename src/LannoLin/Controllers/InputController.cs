using UnityEngine;
using System.Collections;

namespace LannoLin.Controllers
{
    /// <summary>
    /// The game's input gate. Taps are handled only while canInput is true; isLoading is raised while a
    /// loading screen covers the game, and the main menu then ignores the back key.
    /// </summary>
    public class InputController : Singleton<InputController>
    {
        public static bool canInput = true;
        public static bool isLoading = false;

        public void DisableInput()
        {
            canInput = false;
        }

        public void EnableInput()
        {
            canInput = true;
        }

        /// <summary>
        /// Blocks input for delay seconds. A new call replaces the pending wait. GamePlay stops
        /// EnableInputAfterDelay by name to keep input blocked.
        /// </summary>
        public void DisableInputForDelay(float delay = 0.5f)
        {
            DisableInput();
            StopCoroutine("EnableInputAfterDelay");
            StartCoroutine("EnableInputAfterDelay", delay);
        }

        IEnumerator EnableInputAfterDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            EnableInput();
        }
    }
}
