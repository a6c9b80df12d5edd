/// <summary>Where XMLReader reads a document: the bundled Resources, or the persistent data folder.</summary>
public enum XMLLocation
{
    LocalXML,
    PersistantLocation
}
