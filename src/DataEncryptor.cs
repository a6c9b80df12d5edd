/// <summary>
/// The game's string cipher (stored file names, hidden settings such as Constants.packageName). Its
/// key and method are not part of these scripts, so both directions hand the text back unchanged:
/// files are stored under their plain names, and a hidden string stays hidden (the package check in
/// EpisodeScreen compares against the hidden form and fails, as with any wrong key).
/// </summary>
public static class DataEncryptor
{
    public static string Encrypt(string text)
    {
        return text;
    }

    public static string Decrypt(string text)
    {
        return text;
    }
}
