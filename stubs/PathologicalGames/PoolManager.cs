// Stand-in for Path-o-logical Games' PoolManager (namespace PathologicalGames): PoolManager.Pools and
// SpawnPool with Spawn and Despawn. Real pooling: Spawn reuses a despawned instance of the same prefab
// (reactivated), else instantiates the prefab under the pool; Despawn deactivates the instance and puts
// it back under the pool. A SpawnPool registers itself under its poolName (default: its GameObject's
// name). The scene that holds the pool and its prefab list is absent, so asking Pools for a name no
// pool has makes a pool object of that name, and a prefab the pool does not list is loaded with
// Resources.Load (a blank placeholder when that finds nothing).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        internal readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key]
        {
            get
            {
                if (!pools.TryGetValue(key, out var pool) || pool == null)
                    pools[key] = pool = new GameObject(key).AddComponent<SpawnPool>();
                return pool;
            }
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<Transform> prefabs = new List<Transform>();
        readonly Dictionary<Transform, string> spawned = new Dictionary<Transform, string>();
        readonly List<(Transform instance, string prefab)> despawned = new List<(Transform, string)>();

        void Awake()
        {
            if (poolName == "") poolName = gameObject.name;
            PoolManager.Pools.pools[poolName] = this;
        }

        public Transform Spawn(string prefabName) => Spawn(prefabName, null);

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
        {
            var inst = Spawn(prefabName, parent);
            inst.position = pos;
            inst.rotation = rot;
            return inst;
        }

        Transform Spawn(string prefabName, Transform parent)
        {
            despawned.RemoveAll(d => d.instance == null);
            int i = despawned.FindIndex(d => d.prefab == prefabName);
            Transform inst;
            if (i >= 0)
            {
                inst = despawned[i].instance;
                despawned.RemoveAt(i);
            }
            else
            {
                var prefab = prefabs.Find(p => p != null && p.name == prefabName);
                var source = prefab != null ? prefab.gameObject : Resources.Load<GameObject>(prefabName);
                inst = Instantiate(source).transform;
            }
            inst.SetParent(parent != null ? parent : transform);
            inst.gameObject.SetActive(true);
            spawned[inst] = prefabName;
            return inst;
        }

        public void Despawn(Transform instance)
        {
            if (!spawned.TryGetValue(instance, out var prefab))
            {
                Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " not found in SpawnPool");
                return;
            }
            spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
            despawned.Add((instance, prefab));
        }
    }
}
