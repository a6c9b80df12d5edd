using FlurrySDK;

/// <summary>
/// The game's Flurry wrapper: main menu screens and taps are logged as Flurry events while
/// Constants.isFlurryEnable is set (creator mode turns it off).
/// </summary>
public class FlurryController : Singleton<FlurryController>
{
    public void LogFlurryScreen(string screenName)
    {
        if (Constants.isFlurryEnable)
            Flurry.LogEvent(screenName);
    }
}
