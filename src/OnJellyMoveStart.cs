/*
 * Animation hooks: one fires the JellyMove trigger on the grandparent's Animator, and the other
 * destroys the parent object.
 */
using UnityEngine;

public class OnJellyMoveStart : MonoBehaviour
{
    public void onstart()
    {
        transform.parent.parent.GetComponent<Animator>().SetTrigger("JellyMove");
    }

    public void DestroyObject()
    {
        Destroy(transform.parent.gameObject);
    }
}
