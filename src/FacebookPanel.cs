using UnityEngine;
using DG.Tweening;

/// <summary>
/// Facebook friends panel beside the boost and level-complete popups ("FacebookContainer"). The
/// popup shrinks it away as it closes; it is back at full size the next time the popup opens.
/// </summary>
public class FacebookPanel : MonoBehaviour
{
    void OnEnable()
    {
        transform.localScale = Vector3.one;
    }

    public void ExitFacebookPanel()
    {
        transform.DOScale(Vector3.zero, 0.2f);
    }
}
