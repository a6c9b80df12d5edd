// Stand-in for UnityEngine.Social, the engine's social API, and its local user: the sign-in service (on
// the phone, Google Play Games). This machine has no account on it, so nobody is ever signed in: a
// sign-in answers false (and is logged), the local user has no name, a progress report answers false
// and the achievements UI shows nothing.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ShowAchievementsUI()
        {
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback(false);
        }

        class LocalUser : ILocalUser
        {
            public string userName { get { return string.Empty; } }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social.localUser.Authenticate: no account on this machine, not signed in");
                callback(false);
            }
        }
    }
}
