/*
 * Loads XML documents either from Unity Resources or from the persistent data folder, and can copy
 * a resource document to disk. ReadXML returns null when the resource can't be loaded or parsed,
 * or when the persistent file is absent. CopyXMLToPersistantPath reads through ReadXML and writes
 * the result as UTF-8 bytes, creating the target directory first.
 */
using UnityEngine;
using System.IO;
using System.Xml.Linq;
using System.Text;

public class XMLReader
{
    public static XDocument ReadXML(XMLLocation location, string path, string extention = ".xml")
    {
        XDocument xmlDoc = null;
        switch (location)
        {

            case XMLLocation.LocalXML:
                {
                    try
                    {
                        // The resource path is given without extension; a missing resource or
                        // malformed XML throws here and is swallowed, leaving xmlDoc null.
                        xmlDoc = XDocument.Parse(Resources.Load(path).ToString());
                    }
                    catch
                    {
                    }
                    break;
                }
            case XMLLocation.PersistantLocation:
                {
                    // The extension is appended, so "Saves/data" with the default becomes
                    // persistentDataPath + "/Saves/data.xml".
                    if (FileExists(location, Application.persistentDataPath + "/" + path + extention))
                    {
                        byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/" + path + extention);
                        // Unlike the resource case, a parse error here is not caught and reaches
                        // the caller.
                        xmlDoc = XDocument.Parse(Encoding.UTF8.GetString(bytes, 0, bytes.Length));
                        Debug.Log(xmlDoc);
                    }
                    else
                    {
                        Debug.Log("Not exists..");
                    }
                    break;
                }
        }
        return xmlDoc;
    }

    public string ValidateURL(XMLLocation location, string path)
    {
        switch (location)
        {
            case XMLLocation.LocalXML:
                {
                    break;
                }
            case XMLLocation.PersistantLocation:
                {

                    break;
                }
        }

        return string.Empty;


    }

    public static bool FileExists(XMLLocation location, string path)
    {
        switch (location)
        {
            case XMLLocation.LocalXML:
                // Resource existence is not checked here; callers see a missing resource only as a
                // null from ReadXML.
                return true;
            case XMLLocation.PersistantLocation:
                return File.Exists(path) ? true : false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns true on every path, whether or not anything was written.
    /// </summary>
    public static bool CopyXMLToPersistantPath(string sourcePath, string directoryName, string fileName, bool overright = true)
    {
        if (FileExists(XMLLocation.LocalXML, sourcePath))
        {
            XDocument document = ReadXML(XMLLocation.LocalXML, sourcePath);
            if (document != null)
            {
                // The document is written as its XDocument text in UTF-8. fileName is used as
                // given, so a later ReadXML of the copy needs the name split into path and
                // extension, e.g. "data.xml" read as "dir/data".
                byte[] bytes = Encoding.UTF8.GetBytes(document.ToString());
                if (!Directory.Exists(Application.persistentDataPath + "/" + directoryName))
                {
                    Directory.CreateDirectory(Application.persistentDataPath + "/" + directoryName);
                }
                if (overright)
                {
                    File.WriteAllBytes(Application.persistentDataPath + "/" + directoryName + "/" + fileName, bytes);
                }
                else
                {
                    // Passes the full path under persistentDataPath to File.Exists.
                    if (!FileExists(XMLLocation.PersistantLocation, Application.persistentDataPath + "/" + directoryName + "/" + fileName))
                    {
                        File.WriteAllBytes(Application.persistentDataPath + "/" + directoryName + "/" + fileName, bytes);
                    }
                }
            }
        }
        return true;
    }
}
