using UnityEngine;

namespace LannoLin.Controllers
{
    /// <summary>
    /// A screen registered with StackManager.prespawedScreens once it exists, so that spawning a screen
    /// of that name shows it again instead of making a new one while it is alive. Entries are equal when
    /// their screen names are, so a screen registers once. keepOnDespawn: closing the screen hides it
    /// rather than destroying it (the episode map).
    /// </summary>
    public class PrespawedScreen
    {
        public string screenName;
        public GameObject screenObject;
        public bool keepOnDespawn;

        public PrespawedScreen(GameObject screenObject, bool keepOnDespawn = false)
        {
            this.screenObject = screenObject;
            this.screenName = screenObject.name;
            this.keepOnDespawn = keepOnDespawn;
        }

        public override bool Equals(object obj)
        {
            PrespawedScreen other = obj as PrespawedScreen;
            return other != null && other.screenName == screenName;
        }

        public override int GetHashCode()
        {
            return screenName.GetHashCode();
        }
    }
}
