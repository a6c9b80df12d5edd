/// <summary>
/// A reward's kind. Rewards come from the server as "type_count" strings, so the numbers are the
/// ones the reward lists use: a power's own id (as in SetPowerCount), 20 for infinite-life hours and
/// 99 for coins, as in the tournament rewards.
/// </summary>
public enum GameRewardType
{
    Hammer = 1,
    Swap = 2,
    Vertical_Stripe = 3,
    Horizontal_Stripe = 4,
    Rainbow = 7,
    Bomb = 9,
    BombGameplay = 10,
    OnFire = 11,
    MovesPlus = 12,
    InfiniteLife = 20,
    Gems = 98,
    Coin = 99
}
