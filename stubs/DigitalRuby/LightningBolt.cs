// Stand-in for the lightning bolt script of DigitalRuby's Thunder and Lightning asset (src/DigitalRuby
// holds other parts of it), named LightningBolt in the global namespace as src/ uses it: a renderer
// stand-in that keeps the target, the target position and enabled; no bolt is drawn.
using UnityEngine;

public class LightningBolt : MonoBehaviour
{
    public Transform target;
    public Vector3 targetPosition;
}
