/// <summary>
/// User property keys numbered 0 to 3, ending with the current level.
/// </summary>
public enum UserProperty
{
    EventPlayers = 0,
    AdWatcher = 1,
    RescueUser = 2,
    current_level = 3,
}
