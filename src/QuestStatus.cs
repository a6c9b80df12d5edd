/// <summary>
/// Quest stages numbered 1 to 5 in order; no member is zero, the type's default.
/// </summary>
public enum QuestStatus
{
    Deactive = 1,
    Active = 2,
    Complete = 3,
    Claimed = 4,
    Finished = 5,
}
