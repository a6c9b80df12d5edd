using AppsFlyerSDK;

/// <summary>
/// The game's AppsFlyer wrapper: Init, called once from the main menu, starts install and launch
/// tracking (not in creator mode).
/// </summary>
public class AppsFlyerManager : Singleton<AppsFlyerManager>
{
    string devKey = "YOUR_APPSFLYER_DEV_KEY";

    public void Init()
    {
        if (GamePlayUI.withCreator)
            return;
        AppsFlyer.initSDK(devKey, string.Empty);
        AppsFlyer.startSDK();
    }
}
