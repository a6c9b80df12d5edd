/// <summary>The rescue screens offering a video, Rescue-Objective-Video-NN.</summary>
public class RescueVideoPrefabContainer : PrefabContainer { }
