/// <summary>The rescue screens, Rescue-Objective-NN.</summary>
public class RescuePrefabContainer : PrefabContainer { }
