/*
 * Reports whether an ads adapter is ready; NotReady is zero and therefore the default.
 */
namespace GoogleMobileAds.Api
{
    public enum AdapterState
    {
        NotReady = 0,
        Ready = 1,
    }
}
