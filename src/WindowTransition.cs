using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The despawn of a UI window: the window shrinks away over DespawnDelay seconds before it goes,
/// longer than what a window runs on itself after its despawn (DailyRewardIntro waits 0.3 s,
/// then starts the level).
/// A screen that must be gone at once (because another one replaces it in the same frame) turns
/// doAnimateOnDespawn off and sets DespawnDelay to 0.
/// </summary>
public class WindowTransition : MonoBehaviour
{
    public bool doAnimateOnDespawn = true;
    public float DespawnDelay = 0.5f;

    /// <summary>Plays the despawn, then calls onDespawned (at once when there is none to play).</summary>
    public void Despawn(Action onDespawned)
    {
        if (doAnimateOnDespawn && DespawnDelay > 0f && gameObject.activeInHierarchy)
        {
            StartCoroutine(Shrink(onDespawned));
        }
        else
        {
            onDespawned();
        }
    }

    IEnumerator Shrink(Action onDespawned)
    {
        Vector3 scale = transform.localScale;
        for (float t = 0f; t < DespawnDelay; t += Time.deltaTime)
        {
            transform.localScale = Vector3.Lerp(scale, Vector3.zero, t / DespawnDelay);
            yield return null;
        }
        // A window kept for reuse comes back at its own size.
        transform.localScale = scale;
        onDespawned();
    }
}
