/// <summary>
/// Episode treasure chest. Stored in PlayerPrefs as its number; 0 or -1 there means none yet
/// (EpisodeScreenManager only compares values of 1 or more).
/// </summary>
public enum treasureType
{
    wood = 1,
    silver = 2,
    gold = 3
}
