using System.Collections;
using UnityEngine;

/// <summary>
/// The entry of a button in a list: it grows from nothing to full size initDelay seconds after
/// StartAnimationAfterDelay, then, when HighlightDelay is set, pulses once that many seconds later to
/// draw the eye.
/// </summary>
public class ButtonUIState : MonoBehaviour
{
    public float initDelay;
    public float HighlightDelay;

    const float GrowTime = 0.2f;
    const float PulseTime = 0.3f;

    public void StartAnimationAfterDelay()
    {
        StopCoroutine("Animate");
        StartCoroutine("Animate");
    }

    IEnumerator Animate()
    {
        transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(initDelay);
        for (float t = 0f; t < GrowTime; t += Time.deltaTime)
        {
            transform.localScale = Vector3.one * (t / GrowTime);
            yield return null;
        }
        transform.localScale = Vector3.one;
        if (HighlightDelay > 0f)
        {
            yield return new WaitForSeconds(HighlightDelay);
            for (float t = 0f; t < PulseTime; t += Time.deltaTime)
            {
                transform.localScale = Vector3.one * (1f + 0.1f * Mathf.Sin(Mathf.PI * t / PulseTime));
                yield return null;
            }
            transform.localScale = Vector3.one;
        }
    }
}
