/// <summary>
/// Kind of a RewardData. No code names a value yet.
/// </summary>
public enum RewardType
{
}
