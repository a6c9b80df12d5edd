/*
 * Bootstraps Firebase: it publishes its sibling RemoteConfig, Analytics and Messaging components
 * through static fields and starts the dependency check only when the age rule allows. It then
 * raises OnFirebaseInitializedEvent, which those components use to start their own setup.
 * RemoteConfig calls SetRemoteConfigServiceReady to raise the second event.
 */
using System;
using Firebase;
using UnityEngine;

[RequireComponent(typeof(RemoteConfig))]
[RequireComponent(typeof(Analytics))]
[RequireComponent(typeof(Messaging))]
public class FirebaseController : MonoBehaviour
{
    public static FirebaseController Instance;
    public static RemoteConfig remoteConfig;
    public static Analytics analytics;
    public static Messaging messaging;
    public static event Action OnFirebaseInitializedEvent;
    public static event Action OnFirebaseRemoteConfigServiceReady;
    protected bool firebaseInitialized;
    private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
    public bool ageVerificationRequired = true;
    public int minAgeToTrackUserData = 16;
   


    private void Awake()
    {
        Instance = this;
        remoteConfig = GetComponent<RemoteConfig>();
        analytics = GetComponent<Analytics>();
        messaging = GetComponent<Messaging>();
    }

    private void Start()
    {
        // A missing stored age reads as 0, which fails the default check against 16, so Firebase
        // stays off until SetUserAge passes an allowed age.
        int userAge = PlayerPrefs.GetInt("userage", 0);

        if (CanInitializeFirebase(userAge))
        {
            if (!firebaseInitialized)
            {
                // Invoke finds the method by name, so renaming InitializeFirebase would make this
                // delayed call do nothing.
                Invoke("InitializeFirebase", 2.5f);
            }
        }
    }

    void InitializeFirebase()
    {
        // The continuation may run off Unity's main thread, and so may every handler subscribed to
        // the initialized event.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available)
            {
                firebaseInitialized = true;
                if (OnFirebaseInitializedEvent != null)
                {
                    OnFirebaseInitializedEvent();
                }
            }
            else
                Debug.Log(("55555  Could not resolve all Firebase dependencies: " + dependencyStatus));
        });
    }

    public void SetUserAge(int userAge)
    {
        if (!firebaseInitialized)
        {
            if (CanInitializeFirebase(userAge))
            {
                InitializeFirebase();
            }
        }
    }

    /// <summary>
    /// With the default minimum of 16, age 15 returns false; with ageVerificationRequired off, any
    /// age returns true.
    /// </summary>
    bool CanInitializeFirebase(int userAge)
    {
        bool firebaseInitialized = false;
        if (ageVerificationRequired)
        {
            if (userAge >= minAgeToTrackUserData)
            {
                firebaseInitialized = true;
            }
        }
        else
        {
            firebaseInitialized = true;
        }

        return firebaseInitialized;
    }

    public void SetRemoteConfigServiceReady()
    {
        if (OnFirebaseRemoteConfigServiceReady != null)
        {
            OnFirebaseRemoteConfigServiceReady();
        }
    }
}
