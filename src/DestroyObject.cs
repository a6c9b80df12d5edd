using System.Collections;
using UnityEngine;

/// <summary>
/// On a pooled effect: Delay seconds after it is spawned it goes back to the particle pool, or, when
/// despawn is false (the caller has moved it out of the pool), it is destroyed.
/// </summary>
public class DestroyObject : MonoBehaviour
{
    public float Delay = 1f;
    public bool despawn = true;

    void OnEnable()
    {
        StartCoroutine(RemoveAfterDelay());
    }

    IEnumerator RemoveAfterDelay()
    {
        // One frame first, so a Delay or despawn set right after spawning is the one used.
        yield return null;
        yield return new WaitForSeconds(Delay);
        if (despawn && ParticleSpawner.ParticlePool != null)
            ParticleSpawner.ParticlePool.Despawn(transform);
        else
            Destroy(gameObject);
    }
}
