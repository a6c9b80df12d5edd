/*
 * Fires the Animator's CookiemanHint trigger every 5 seconds, starting 5 seconds after Start.
 */
using UnityEngine;

public class CountColorAnim : MonoBehaviour {

	// Use this for initialization
	void Start () {
        InvokeRepeating("onCookiemanHindAnim",5f,5f);
    }

    void onCookiemanHindAnim()
    {
        transform.GetComponent<Animator>().SetTrigger("CookiemanHint");
    }
}
