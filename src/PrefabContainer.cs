using System.Collections.Generic;
using LannoLin.Controllers;
using UnityEngine;

/// <summary>
/// A ScriptableObject listing prefabs, loaded from Resources/Scriptables so that the prefabs it holds
/// are loaded only with it. The game keeps one per group (episodes, level objectives, loading hints,
/// rescue screens, princess pieces, UI screens). A prefab it does not list is taken from
/// Resources/Prefabs under its own name.
/// </summary>
public class PrefabContainer : ScriptableObject
{
    public List<GameObject> prefabs = new List<GameObject>();

    /// <summary>
    /// An instance of the named prefab, named like it (no "(Clone)"), left inactive unless setActive
    /// is true; null when there is no such prefab.
    /// </summary>
    public GameObject SpawnPrefab(string prefabName, bool setActive = false)
    {
        GameObject prefab = prefabs.Find(p => p != null && p.name == prefabName);
        if (prefab == null)
        {
            prefab = Resources.Load<GameObject>("Prefabs/" + prefabName);
        }
        if (prefab == null)
        {
            return null;
        }
        GameObject spawned = Instantiate(prefab);
        spawned.name = prefabName;
        spawned.SetActive(setActive);
        return spawned;
    }

    /// <summary>
    /// Spawns the named prefab as a UI screen on the StackManager's stack; the arguments mean what
    /// they mean for StackManager.SpawnUIScreen.
    /// </summary>
    public GameObject SpawnUIScreen(string screenName, bool alsoPushInStack = true, float time = 0f)
    {
        return StackManager.Instance.ShowUIScreen(SpawnPrefab(screenName, true), alsoPushInStack, time, false);
    }
}
