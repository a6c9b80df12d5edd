/// <summary>
/// Names analytics events by numeric id; the only member, a banner click, is 1.
/// </summary>
public enum AnalyticsEvents
{
    spotad_banner_click = 1,
}
