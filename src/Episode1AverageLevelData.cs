using System;

/// <summary>
/// For levels of the first episode: how far past the average retry count (in percent) a player
/// of one difficulty may go before an easier version is offered. Set in the inspector per
/// objective mode.
/// </summary>
[Serializable]
public class Episode1AverageLevelData
{
    public LevelDifficulty LevelType;
    public float AverageRetryPercentage;
}
