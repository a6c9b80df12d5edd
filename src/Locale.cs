using System;
using UnityEngine;

/// <summary>
/// A language of the game: its code ("EN", "DE", ...), its English name (the key saved as the
/// player's choice), its own title for the language list, and its flag. isAvailable: its texts ship
/// with the game.
/// </summary>
[Serializable]
public class Locale
{
    public string languageLocale;
    public string languageName;
    public string languageTitle;
    public Sprite languageFlag;
    public bool isAvailable;

    /// <summary>The language code, as sent to the server.</summary>
    public override string ToString()
    {
        return languageLocale;
    }
}
