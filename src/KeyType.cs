/// <summary>
/// Picks live or test keys; neither is zero, so default(KeyType) matches no member.
/// </summary>
public enum KeyType
{
    live = 1,
    test = 2,
}
