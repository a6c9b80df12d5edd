/// <summary>The episode map contents, EpisodeScreen-Content-N.</summary>
public class EpisodePrefabContainer : PrefabContainer { }
