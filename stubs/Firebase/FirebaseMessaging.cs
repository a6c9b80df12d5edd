// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): there is no push service here, so
// no registration token and no message ever arrive.
using System;
using UnityEngine;

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; private set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        static FirebaseMessaging()
        {
            EngineLoop.Resetting += () =>
            {
                TokenReceived = null;
                MessageReceived = null;
            };
        }

        public static void Subscribe(string topic)
        {
        }
    }
}
