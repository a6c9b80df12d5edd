/// <summary>
/// The kind of level being played, numbered as the boost screen shows the modes (BoostScreen casts
/// its mode ids to this): 0 orders, 1 the cookie jar's jam (order 43), 2 the cat's path (order 44), 3
/// the coin machine (order 52), 4 the ingredients the rabbit collects, 5 to 7 the bosses, 8 the birds
/// (princess), 9 jelly, 10 stone, 11 rock candy (orders 42, 54), 12 the wobble toy (order 30); the
/// other names take the ids left over.
/// </summary>
public enum ObjectiveMode
{
    Regular, Caramel, Cat, Gumball, Rabbit, Boss1, Boss2, Boss3, Bird, Jelly, Stone, RokCandy, WobbleToy, GummyRabbit, QuestMode
}
