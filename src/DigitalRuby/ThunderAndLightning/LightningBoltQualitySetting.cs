/*
 * Chooses whether lightning quality follows the script's own value or is limited by quality
 * settings.
 */
namespace DigitalRuby.ThunderAndLightning
{
    public enum LightningBoltQualitySetting
    {
        UseScript = 0,
        LimitToQualitySetting = 1,
    }
}
