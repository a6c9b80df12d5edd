/*
 * Names camera projection modes: automatic, perspective, two orthographic plane pairs, and Unknown
 * as 4.
 */
namespace DigitalRuby.ThunderAndLightning
{
    public enum CameraMode
    {
        Auto = 0,
        Perspective = 1,
        OrthographicXY = 2,
        OrthographicXZ = 3,
        Unknown = 4,
    }
}
