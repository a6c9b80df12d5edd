/// <summary>
/// The picture shown on a level button of the map, by number: 1 is the first sprite of
/// EpisodeScreenManager's symbol lists. Episode XML gives it as a number.
/// </summary>
public enum LevelSymbol
{
}
