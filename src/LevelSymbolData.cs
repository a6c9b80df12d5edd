using System;

/// <summary>
/// A symbol and the levels (comma-separated numbers, as "3,7,12") whose map buttons carry it.
/// </summary>
[Serializable]
public class LevelSymbolData
{
    public string Levels;
    public LevelSymbol levelSymbol;

    /// <summary>
    /// UpdateManager passes a third value, always "0"; it is not kept.
    /// </summary>
    public LevelSymbolData(string _levels, LevelSymbol _levelSymbol, string _unused)
    {
        Levels = _levels;
        levelSymbol = _levelSymbol;
    }
}
