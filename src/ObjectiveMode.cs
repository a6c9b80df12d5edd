/// <summary>
/// The kind of level being played. BoostScreen casts its mode ids to this: 0 orders, 4 ingredient,
/// 5 to 7 the bosses, 9 jelly, 10 stone; the other names take the ids left over.
/// </summary>
public enum ObjectiveMode
{
    Regular, Rabbit, Gumball, RokCandy, Cat, Boss1, Boss2, Boss3, Caramel, Jelly, Stone, GummyRabbit, WobbleToy, Bird, QuestMode
}
