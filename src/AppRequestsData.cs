/// <summary>
/// A Facebook app request in the player's inbox. data is the request's payload ("send_life",
/// "ask_life").
/// </summary>
public class AppRequestsData
{
    public string request_id;
    public string sender_uid;
    public string data;
    public string senderName;

    /// <summary>
    /// FacebookManager passes the payload three times; the last two copies are not kept.
    /// </summary>
    public AppRequestsData(string _request_id, string _sender_uid, string _data, string _senderName, string _message, string _type)
    {
        request_id = _request_id;
        sender_uid = _sender_uid;
        data = _data;
        senderName = _senderName;
    }
}
