/// <summary>
/// One level of an episode and the number of its map symbol.
/// </summary>
public class LevelSymbolsInfo
{
    public int level;
    public int levelSymbol;

    public LevelSymbolsInfo(int _level, int _levelSymbol)
    {
        level = _level;
        levelSymbol = _levelSymbol;
    }
}
