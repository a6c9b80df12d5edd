/// <summary>The tips of the loading screen, hint_N.</summary>
public class LoadHintPrefabContainer : PrefabContainer { }
