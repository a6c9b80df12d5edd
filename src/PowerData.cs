/// <summary>
/// A power the player holds: its id (as in the "Power" nodes of UserData.xml) and how many.
/// </summary>
public class PowerData
{
    public int _powerId;
    public int _powerCount;

    public PowerData(int powerId, int powerCount)
    {
        _powerId = powerId;
        _powerCount = powerCount;
    }
}
