/// <summary>
/// A level-XML version as listed by the server's level-update table. DataBaseManager keeps a list
/// of them; no code reads a field yet.
/// </summary>
public class XmlVersionData
{
}
