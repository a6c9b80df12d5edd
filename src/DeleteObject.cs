using UnityEngine;

/// <summary>
/// Added to a one-shot effect: destroys its object Delay seconds after it starts.
/// </summary>
public class DeleteObject : MonoBehaviour
{
    public float Delay;

    void Start()
    {
        Destroy(gameObject, Delay);
    }
}
