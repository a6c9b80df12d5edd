/*
 * Subscribes the device to a configurable Firebase Cloud Messaging topic and attaches the message
 * and token handlers once FirebaseController reports Firebase ready. Subclasses can override both
 * virtual handlers.
 */
using System;
using Firebase.Messaging;
using UnityEngine;

public class Messaging : MonoBehaviour
{
    [SerializeField]
    private string topic = "default";

    private void OnEnable()
    {
        FirebaseController.OnFirebaseInitializedEvent += OnFirebaseInitialized;
    }

    private void OnDisable()
    {
        FirebaseController.OnFirebaseInitializedEvent -= OnFirebaseInitialized;
    }

    private void OnFirebaseInitialized()
    {
        Debug.Log("Initializing Firebase Messaging");
        // Register for Data Messages
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.Subscribe(topic);
    }

    public virtual void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {

    }

    public virtual void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("Received Registration Token: " + token.Token);
    }

    /// <summary>
    /// Handlers are removed only here, so they stay attached while the component is disabled.
    /// </summary>
    public void OnDestroy()
    {
        FirebaseMessaging.MessageReceived -= OnMessageReceived;
        FirebaseMessaging.TokenReceived -= OnTokenReceived;
    }
}
