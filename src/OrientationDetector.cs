/*
 * Tracks whether the screen is portrait or landscape and reports changes through the static
 * OnOrientationChanged event. Awake reads the device auto-rotation flag and default orientation
 * from an Android plugin. Start waits for MainScene.isGameLoaded, then sets up the orientation,
 * and locks it when auto-rotation is off. After that it polls CheckOrientation every 0.2 seconds.
 * LockOrientation sets isOrientationLocked and UnlockOrientation clears it; while the flag is set,
 * polling raises no events. When the app regains focus, the device settings are read again and the
 * orientation is re-applied.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LannoLin;


public class OrientationDetector : Singleton<OrientationDetector> {
    #region Instance Object
   
    /// <summary>
    /// The value most recently computed, which is compared against currentOrientation.
    /// </summary>
    private ScreenOrientation orientation;

    public static event Action<ScreenOrientation> OnOrientationChanged;

    [HideInInspector]
    public bool isOrientationLocked = false;

    /// <summary>
    /// The last orientation reported to listeners. A poll only raises the event when its result
    /// differs from this value.
    /// </summary>
    public ScreenOrientation currentOrientation = ScreenOrientation.Portrait;

    [HideInInspector]
    public bool IsAutoRotationActivated = true;

    [HideInInspector]
    public string DeviceDefaultOrientation = "portrait";

    private float frequency = 0.2f;

    /// <summary>
    /// Set only by LockOrientation(true) and cleared only by UnlockOrientation(true). While it is
    /// set, a plain UnlockOrientation call leaves the lock in place.
    /// </summary>
    private bool isHardLocked =false;

    AndroidJavaClass pluginAutoRotation;
    AndroidJavaObject activityAutoRotation;
    #endregion


    void Awake()
    {
        activityAutoRotation = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        pluginAutoRotation = new AndroidJavaClass("com.lannolin.androidunityplugin.PluginUtilityCollection");
        if (pluginAutoRotation != null)
        {
            // Both plugin calls take the current activity obtained on the line above.
            IsAutoRotationActivated = pluginAutoRotation.CallStatic<bool>("getOrientationFlag", activityAutoRotation); //for checking origientation
            DeviceDefaultOrientation = pluginAutoRotation.CallStatic<string>("getScreenOrientation", activityAutoRotation); //for checking origientation
        }
    }
    IEnumerator Start()
    {
        //Wait for game data loading to complete
        yield return new WaitUntil(() => MainScene.isGameLoaded == true);

        if (!IsAutoRotationActivated)
        {
            // Only the exact string "portrait" selects portrait, and any other value is treated as
            // landscape.
            if (DeviceDefaultOrientation == "portrait")
            {
                Screen.orientation = ScreenOrientation.Portrait;
                orientation = ScreenOrientation.Portrait;
              
            }
            else
            {
                Screen.orientation = ScreenOrientation.Landscape;
                orientation = ScreenOrientation.Landscape;
               
            }
            currentOrientation = orientation;
            // Locking here keeps isOrientationLocked true, so CheckOrientation raises no events
            // while device auto-rotation is off.
            LockOrientation(false);
        }
        else
        {
            // For example, 1080x1920 gives Portrait and 1920x1080 gives Landscape; equal sides
            // count as Portrait.
            orientation = Screen.width > Screen.height ? ScreenOrientation.Landscape : ScreenOrientation.Portrait;
            currentOrientation = orientation;
        }
        // The method is invoked by name, so renaming CheckOrientation silently stops the polling.
        InvokeRepeating("CheckOrientation", 0f, frequency);



    }

    void CheckOrientation()
    {
        if (IsAutoRotationActivated)
        {
            orientation = Screen.width > Screen.height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;

        }
        else
        {
            
            if (DeviceDefaultOrientation == "portrait")
            {
                orientation = ScreenOrientation.Portrait;

            }
            else
            {
                orientation = ScreenOrientation.LandscapeLeft;
            }

        }

        // Landscape and LandscapeLeft are the same Unity enum value, so this result compares equal
        // to the value set in Start. For example, 2400x1080 gives LandscapeLeft.
        orientation = Screen.width > Screen.height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;

        // While the lock is held, currentOrientation is not updated, so the first poll after
        // unlocking reports any change that happened during the lock.
        if (orientation != currentOrientation && !isOrientationLocked)
        {
            currentOrientation = orientation;
            if (OnOrientationChanged != null)
            {
                OnOrientationChanged(currentOrientation);
            }
                
        }
    }

    /// <summary>
    /// Locks changes in the orientation.
    /// </summary>
    /// <param name="doHardLock">Pass true to hard lock the orientation which wont changed even after calling removeOrientationLock.</param>
    public void LockOrientation(bool doHardLock = false)
    {
        if (doHardLock)
        {
            // A hard lock is never cleared here; only UnlockOrientation(true) clears it.
            isHardLocked = true;
        }
       
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        // After all four autorotate flags are cleared, the current orientation is read and written
        // back, which sets it explicitly to what it is now.
        ScreenOrientation sOrien = Screen.orientation;

        Screen.orientation = sOrien;

        isOrientationLocked = true;
    }

    /// <summary>
    /// Releases active orientation lock.
    /// </summary>
    /// <param name="doForceUnlock">Pass true to force release orientation even if the method is hard locked.</param>
    public void UnlockOrientation(bool doForceUnlock = false)
    {
        if (doForceUnlock)
        {
            isHardLocked = false;
        }

      // When device auto-rotation is off or a hard lock is held, nothing changes and
      // isOrientationLocked stays true.
      if (IsAutoRotationActivated && !isHardLocked) //Allow Auto Rotation
        {
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = true;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.orientation = ScreenOrientation.AutoRotation;
            isOrientationLocked = false;
           
        }
    }

    void OnApplicationFocus(bool focus)
    {
        // Focus events before loading finishes are ignored, which leaves the initial setup to
        // Start.
        if (MainScene.isGameLoaded)
        {
            if (focus)
            {
                if (pluginAutoRotation != null)
                {
                    // The settings are read on every focus gain, so a change to the device setting
                    // takes effect the next time the app is focused.
                    IsAutoRotationActivated = pluginAutoRotation.CallStatic<bool>("getOrientationFlag", activityAutoRotation); //for checking origientation
                    DeviceDefaultOrientation = pluginAutoRotation.CallStatic<string>("getScreenOrientation", activityAutoRotation); //for checking origientation
                }
                if (!IsAutoRotationActivated)
                {
                    if (DeviceDefaultOrientation == "portrait")
                    {
                        Screen.orientation = ScreenOrientation.Portrait;
                        currentOrientation = ScreenOrientation.Portrait;
                    }
                    else
                    {
                        Screen.orientation = ScreenOrientation.Landscape;
                        currentOrientation = ScreenOrientation.Landscape;
                    }
                    LockOrientation(false);
                    // Because the lock blocks polling, the forced orientation is announced
                    // separately through ChangeOrientation 0.2 seconds later.
                    Invoke("ChangeOrientation", 0.2f);

                }
                else
                {
                    // No event is raised here; the next CheckOrientation poll reports any change.
                    UnlockOrientation();
                }
               
            }
        }
      


    }

    /// <summary>
    /// Raises the event with currentOrientation even when it has not changed and even while the
    /// orientation is locked.
    /// </summary>
    public void ChangeOrientation()
    {
        if (OnOrientationChanged != null)
        {

            OnOrientationChanged(currentOrientation);
        }
    }

    /// <summary>
    /// Repeats Start's setup and then always raises the event. It must be run with StartCoroutine,
    /// and a delay of zero or less skips the wait.
    /// </summary>
    public IEnumerator callOrientationChangedEvent(float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
       

        if (!IsAutoRotationActivated)
        {
            if (DeviceDefaultOrientation == "portrait")
            {
                Screen.orientation = ScreenOrientation.Portrait;
                orientation = ScreenOrientation.Portrait;

            }
            else
            {
                Screen.orientation = ScreenOrientation.Landscape;
                orientation = ScreenOrientation.Landscape;

            }
            currentOrientation = orientation;
            LockOrientation(false);
        }
        else
        {
            orientation = Screen.width > Screen.height ? ScreenOrientation.Landscape : ScreenOrientation.Portrait;
            currentOrientation = orientation;


        }

        if (OnOrientationChanged != null)
        {
            OnOrientationChanged(currentOrientation);
        }
      
        yield return new WaitForSeconds(0.0f);
    }
   
}
