/// <summary>
/// Current-state values; EditWindow, zero, is the default, and AddMultipleKeys comes after
/// Verification.
/// </summary>
public enum currentState
{
    EditWindow = 0,
    AddKeys = 1,
    Verification = 2,
    AddMultipleKeys = 3,
}
