/// <summary>
/// A Facebook user's picture waiting to be downloaded: the user's id and the picture's address.
/// </summary>
public class ImageUrlDownload
{
    public string uid;
    public string userUrl;

    public ImageUrlDownload(string _uid, string _userUrl)
    {
        uid = _uid;
        userUrl = _userUrl;
    }
}
