/// <summary>
/// How hard a level is. Each value has its own retry counter in LevelData (EasyLevelRetry ...
/// SpecialLevelRetry); NotDefined is the zero default of GamePlayUI.currentLevelDifficulty.
/// </summary>
public enum LevelDifficulty
{
    NotDefined, Easy, EasyMedium, Medium, MediumPlus, Hard, Special
}
