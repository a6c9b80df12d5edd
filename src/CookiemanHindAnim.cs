/*
 * Every 4 seconds after 3.5, triggers CookiemanHint when at most seven usable blocks have types 52
 * to 54, else CookiemanHintHeavy.
 */
using UnityEngine;

public class CookiemanHindAnim : MonoBehaviour {

	// Use this for initialization
	void Start () {
        InvokeRepeating("onCookiemanHindAnim",3.5f,4f);
    }

    void onCookiemanHindAnim()
    {
        int count = 0;
        GamePlay.instance.totalUsebleBlockList.ForEach(o =>
        {


            // Clamp returns its input only within 52 to 54, so 53 counts and 55 does not.
            if (o._BlockType == Mathf.Clamp(o._BlockType, 52, 54))
            {
                count++;
            }

        });

        if (count <= 7)

            transform.GetComponent<Animator>().SetTrigger("CookiemanHint");
        else
            transform.GetComponent<Animator>().SetTrigger("CookiemanHintHeavy");

    }
}
