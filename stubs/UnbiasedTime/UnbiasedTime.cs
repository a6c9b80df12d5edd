// Stand-in for the UnbiasedTime plug-in (global namespace): it reads the system clock; there is no
// native time source behind it here, so IsUsingSystemTime answers true.
using System;

public class UnbiasedTime
{
    static UnbiasedTime instance;
    public static UnbiasedTime Instance => instance ??= new UnbiasedTime();

    public DateTime Now() => DateTime.Now;

    public bool IsUsingSystemTime() => true;
}
