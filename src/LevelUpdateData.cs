/// <summary>
/// A level that an earlier game version used and a later one removed. DataBaseManager keeps a
/// list of them; no code reads a field yet.
/// </summary>
public class LevelUpdateData
{
}
