using UnityEngine;

/// <summary>
/// Starts Firebase from the main menu: Init puts a FirebaseController (with the RemoteConfig,
/// Analytics and Messaging components it requires) on this object when the scene has none yet.
/// FirebaseController then initializes Firebase itself once the player's age allows it.
/// </summary>
public class FirebaseHandler : Singleton<FirebaseHandler>
{
    public void Init()
    {
        if (FirebaseController.Instance == null)
            gameObject.AddComponent<FirebaseController>();
    }
}
