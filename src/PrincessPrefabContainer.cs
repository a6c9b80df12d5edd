/// <summary>The princess pieces of the level editor, princessN.</summary>
public class PrincessPrefabContainer : PrefabContainer { }
