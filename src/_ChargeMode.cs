/// <summary>
/// Charge modes Once, Clamp, Loop and PingPong; Once is zero and so the default.
/// </summary>
public enum _ChargeMode
{
    Once = 0,
    Clamp = 1,
    Loop = 2,
    PingPong = 3,
}
