using System;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Reads and writes the game's XML documents: the bundled ones under Resources (read only), and the
/// player's copies in the persistent data folder. isEncrypted: the stored text goes through
/// DataEncryptor. The last argument (reserved) of ParseXML and SaveXML changes nothing here.
/// </summary>
public static class XMLParser
{
    public enum FileLocation
    {
        ApplicationResource,
        PersistantResource
    }

    /// <summary>Folders of downloaded files in the persistent data folder.</summary>
    public enum PersistantDirectory
    {
        Episodelevels
    }

    /// <summary>The document, or null when the file is missing or does not parse.</summary>
    public static XDocument ParseXML(string fileName, FileLocation location, bool isEncrypted = false, bool reserved = false)
    {
        string text = null;
        if (location == FileLocation.ApplicationResource)
        {
            TextAsset asset = Resources.Load<TextAsset>(fileName);
            if (asset != null)
            {
                text = asset.text;
            }
        }
        else if (fileExists(fileName, location))
        {
            text = File.ReadAllText(PersistentPath(fileName));
        }
        if (text == null)
        {
            return null;
        }
        try
        {
            return XDocument.Parse(isEncrypted ? DataEncryptor.Decrypt(text) : text);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>Writes the document to the persistent data folder.</summary>
    public static void SaveXML(XDocument document, string fileName, bool isEncrypted, bool reserved = false)
    {
        string text = document.ToString();
        File.WriteAllText(PersistentPath(fileName), isEncrypted ? DataEncryptor.Encrypt(text) : text);
    }

    public static bool fileExists(string fileName, FileLocation location)
    {
        if (location == FileLocation.ApplicationResource)
        {
            return Resources.Load<TextAsset>(fileName) != null;
        }
        return File.Exists(PersistentPath(fileName));
    }

    static string PersistentPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }
}
