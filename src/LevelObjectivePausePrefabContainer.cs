/// <summary>The objective panels of the pause screen, Level-Objective-Pause-NN.</summary>
public class LevelObjectivePausePrefabContainer : PrefabContainer { }
