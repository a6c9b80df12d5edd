/// <summary>
/// The two virtual currencies; Coin is zero and therefore the default.
/// </summary>
public enum VirtualCurrency
{
    Coin = 0,
    Gems = 1,
}
