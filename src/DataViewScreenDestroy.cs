/*
 * Destroys its whole GameObject whenever this component is disabled.
 */
using UnityEngine;

public class DataViewScreenDestroy : MonoBehaviour
{
    void OnDisable()
    {
        Destroy(this.gameObject);
    }
}
