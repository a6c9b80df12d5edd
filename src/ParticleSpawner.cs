/*
 * Publishes this object's transform in Awake and the "ParticleSpawn" pool in Start as static
 * fields, so ParticlePool is null until Start runs.
 */
using UnityEngine;
using PathologicalGames;

public class ParticleSpawner : MonoBehaviour {
    public static SpawnPool ParticlePool;
    public static Transform PartiplePoolRoot;

    // Use this for initialization
    void Awake()
    {
        PartiplePoolRoot = transform;
    }
    void Start()
    {
        ParticlePool = PoolManager.Pools["ParticleSpawn"];
    }
}
