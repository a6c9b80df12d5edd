/*
 * Waits Delay seconds after Start, then activates the object's first child.
 */
using UnityEngine;
using System.Collections;

public class ADObject : MonoBehaviour
{
    public float Delay;

    private void Start()
    {
        StopCoroutine("DespawnObject");
        StartCoroutine("DespawnObject");
    }

    private IEnumerator DespawnObject()
    {
        yield return new WaitForSeconds(Delay);
        transform.GetChild(0).gameObject.SetActive(true);        
    }
}
