/*
 * Every 4 seconds, starting 3.5 seconds after Start, counts usable blocks of types 42 to 45 and
 * fires CookiemanHintHeavy when there are five or fewer and an Animator exists.
 */
using UnityEngine;


public class jellyHintAnim : MonoBehaviour {

	// Use this for initialization
	void Start () {
        InvokeRepeating("onjellyHintAnim",3.5f,4f);
    }

    void onjellyHintAnim()
    {
        int count = 0;
        GamePlay.instance.totalUsebleBlockList.ForEach(o =>
        {


            if (o._BlockType == 42 || o._BlockType == 44 || o._BlockType == 43 || o._BlockType == 45)
            {
                count++;
            }

        });

        if (count <= 5 && transform.GetComponent<Animator>() != null)

            transform.GetComponent<Animator>().SetTrigger("CookiemanHintHeavy");
    }

}
