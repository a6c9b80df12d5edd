/*
 * Every six seconds it spawns a pooled "highlights" particle and parents it just in front of this
 * object. On disable the loop stops and the component removes itself, so re-enabling the object
 * doesn't resume the highlights.
 */
using UnityEngine;
using System.Collections;

public class highLightButterfly : MonoBehaviour
{
	// Use this for initialization
    void Start()
    {
        StartCoroutine("highLight");
    }

    IEnumerator highLight()
    {
        Transform highlightParticle = ParticleSpawner.ParticlePool.Spawn("highlights");
      
        highlightParticle.SetParent(transform);
        highlightParticle.localPosition = new Vector3(0, 0, -0.01f);
        yield return new WaitForSeconds(6f);
        // Restarting by name keeps the loop stoppable with StopCoroutine("highLight").
        StartCoroutine("highLight");
    }

    void OnDisable()
    {
        StopCoroutine("highLight");
        Destroy(gameObject.GetComponent<highLightButterfly>());

    }
}
