/// <summary>
/// Index of a goal in a level's "Objectives" flags, in the order the level editor writes them
/// (GameEditor: score, jelly, order, stone, princess, ingredient, flower, special object, boss,
/// bears, quest mode).
/// </summary>
public enum ObjectiveType
{
    Order = 2,
    Princess = 4,
    Mole = 8
}
