/// <summary>
/// User property kinds numbered 1 to 6; zero, the default, has no member.
/// </summary>
public enum UserPropertyType
{
    Level_5 = 1,
    Level_10 = 2,
    Gift = 3,
    Blast = 4,
    Star = 5,
    Trophy = 6,
}
