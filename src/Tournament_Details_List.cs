/// <summary>
/// Tournament details class
/// </summary>
public class TournamentDetails
{

    /// <summary>
    /// These fields match the keys read from the tournament check reply.
    /// </summary>
    public string CompletionTime;
    public string StartTime;
    public string EndTime;
    public string Unique_Id;
    public int Tournament_Id;
    public int SlotNo;
    public int isClaim;
    public string Message;
    public int Score;
}
/// <summary>
/// Tournament players class
/// </summary>
public class TournamentPlayersDetails
{
    public string Unique_Id;
    public int Tournament_Id;
    public int SlotNo;
    public int Score;
    public string Name;

    /// <summary>
    /// Name defaults to Guest User, the same placeholder the user-list fetch starts with.
    /// </summary>
    public TournamentPlayersDetails(string _uniqueId,int _tournamentId,int _slotId,int _score,string _name="Guest User")
    {
        this.Unique_Id = _uniqueId;
        this.Tournament_Id = _tournamentId;
        this.SlotNo = _slotId;
        this.Score = _score;
        this.Name = _name;
    }

    /// <summary>
    /// Leaves every field at its default for GetUsersListHelper to fill from the reply.
    /// </summary>
    public TournamentPlayersDetails()
    {
        
    }
}
