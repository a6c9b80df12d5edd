/// <summary>The level objective popups, Level-Objective-NN.</summary>
public class LevelObjectivePrefabContainer : PrefabContainer { }
