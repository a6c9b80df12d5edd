/// <summary>
/// Tournament kinds numbered from 1, with None last at 5 rather than zero.
/// </summary>
public enum TournamentTypes
{
    Level_5 = 1,
    Level_10 = 2,
    BlastTournament = 3,
    LevelGiftTournament = 4,
    None = 5,
}
