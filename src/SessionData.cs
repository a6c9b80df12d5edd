/// <summary>
/// One play session, kept as a "Session" node of SessionDetails.xml. Times are
/// "yyyy-MM-dd HH:mm:ss" strings and durations "HH:MM:SS" (with a leading "DD:" from a day on).
/// </summary>
public class SessionData
{
    public int SessionId;
    public string StartTime = "0";
    public string CompTime = "0";
    public float SpentAmount;
    public int TotalPurchase;
    public string InterSessionTime = "00:00:00";
    public string SessionDuration = "00:00:00";
    public int PlayedTotalLevels;
    public int TimeChanged;
    public int CompletedLevels;
    public int TotalRetries;
    public int TotalSpentCoins;
    public int TotalSpentGems;
    public float GameLoadingTime;
}
