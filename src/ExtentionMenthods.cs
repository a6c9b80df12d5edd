using System;
using System.Globalization;
using LannoLin.Controllers;
using UnityEngine;

/// <summary>
/// Small helpers used all over the game: lenient parsing of saved strings, the AudioSource of an
/// object, fades, layers, candy selection flashes and window despawns.
/// </summary>
public static class ExtentionMenthods
{
    /// <summary>The number in value, or defaultValue when it holds none.</summary>
    public static int TryParseInt(this string value, int defaultValue = 0)
    {
        int result;
        return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
    }

    /// <summary>The number in value ("0.99"), or defaultValue when it holds none.</summary>
    public static float TryParseFloat(this string value, float defaultValue = 0f)
    {
        float result;
        return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
    }

    /// <summary>The date in value, written as DateTime.ToString writes it, or defaultValue.</summary>
    public static DateTime TryParseDateTime(this string value, DateTime defaultValue)
    {
        DateTime result;
        return DateTime.TryParse(value, out result) ? result : defaultValue;
    }

    /// <summary>The AudioSource of the object, added when it has none.</summary>
    public static AudioSource audioSource(this Transform transform)
    {
        AudioSource source = transform.GetComponent<AudioSource>();
        if (source == null)
        {
            source = transform.gameObject.AddComponent<AudioSource>();
        }
        return source;
    }

    /// <summary>Plays the clip once on the object's AudioSource, when sound is on.</summary>
    public static void audio_playOneShot(this Transform transform, AudioClip clip)
    {
        if (AudioManager.isSoundEnabled)
        {
            transform.audioSource().PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Shows the object and fades its sprite in to toAlpha (FadeAlpha); a hide still pending from an
    /// earlier fade-out is called off.
    /// </summary>
    public static void FadeInAlpha(this GameObject gameObject, float duration, float toAlpha)
    {
        gameObject.SetActive(true);
        FadeAlpha fader = Fader(gameObject);
        fader.CancelInvoke("DeactivateObject");
        fader.FadeInAlpha(duration, toAlpha);
    }

    /// <summary>
    /// Fades the sprite out after delay seconds; the object is then destroyed (destroy) or hidden
    /// (FadeAlpha).
    /// </summary>
    public static void FadeOutAlpha(this GameObject gameObject, float duration, float delay, bool destroy = false)
    {
        Fader(gameObject).FadeOutAlpha(duration, delay, destroy);
    }

    static FadeAlpha Fader(GameObject gameObject)
    {
        FadeAlpha fader = gameObject.GetComponent<FadeAlpha>();
        if (fader == null)
        {
            fader = gameObject.AddComponent<FadeAlpha>();
        }
        return fader;
    }

    /// <summary>Puts the object and everything under it on the layer.</summary>
    public static void SetLayerRecursively(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        foreach (Transform child in gameObject.transform)
        {
            child.gameObject.SetLayerRecursively(layer);
        }
    }

    /// <summary>
    /// Marks a candy picked into the chain: the selection effect of its colour ("Candy_N_Selected")
    /// plays on it, under the name "flash". showFlash false (a strawberry, drawn by its own idle
    /// animation) leaves the candy as it is.
    /// </summary>
    public static void ActiveFlash(this GameObject candy, int candyNo, bool showFlash, BlockManager block)
    {
        if (!showFlash || Flash(candy) != null)
        {
            return;
        }
        GameObject flash = StackManager.Instance.SpawnPrefabFromResources("Gameplay/Candy_" + candyNo + "_Selected", true);
        flash.name = "flash";
        flash.transform.SetParent(candy.transform, false);
        flash.transform.localPosition = new Vector3(0f, -0.3f, 0f);
    }

    /// <summary>Ends the selection effect that ActiveFlash put on the candy.</summary>
    public static void DeActiveFlash(this GameObject candy, int candyNo)
    {
        Transform flash = Flash(candy);
        if (flash != null)
        {
            UnityEngine.Object.Destroy(flash.gameObject);
        }
    }

    static Transform Flash(GameObject candy)
    {
        foreach (Transform child in candy.transform)
        {
            if (child.name == "flash")
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// The window leaves the screen: it plays its despawn (WindowTransition). Its place on the
    /// StackManager's stack is left as it is; a window still on the stack stays active, so what it
    /// runs goes on (BoostScreen.StartGame waits 0.8 s after this before it starts the level), and
    /// the stack hides it once the next screen covers it. Any other window is hidden.
    /// </summary>
    public static void OnWindowDepawned(this GameObject window)
    {
        Action hide = () => { if (!StackManager.Instance.GameWindowStack.Contains(window)) window.SetActive(false); };
        WindowTransition transition = window.GetComponent<WindowTransition>();
        if (transition != null)
        {
            transition.Despawn(hide);
        }
        else
        {
            hide();
        }
    }
}
