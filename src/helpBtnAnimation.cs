/*
 * Reveals a help button after 0.5 s. It triggers the Animator, enables the renderers 0.1 s later,
 * then disables the Animator once the current clip has played.
 */
using UnityEngine;
using System.Collections;

public class helpBtnAnimation : MonoBehaviour {

	IEnumerator Start () {
        if (transform.GetComponent<Animator>()) {
            yield return new WaitForSeconds(0.5f);
            GetComponent<Animator>().SetTrigger("StartAnimation");
            yield return new WaitForSeconds(0.1f);
            transform.GetComponent<Renderer>().enabled = true;
            foreach (Transform child in transform) {
                if (child.GetComponent<SpriteRenderer>()) {//if this child has sprite renderer
                    child.GetComponent<SpriteRenderer>().enabled = true;
                }
                child.GetComponent<Renderer>().enabled = true;
            }
            // A 1 s clip gives a 1.15 s wait before the Animator is switched off.
            float timeDelay = GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.length + 0.15f;
            yield return new WaitForSeconds(timeDelay);
            GetComponent<Animator>().enabled = false;
        }
	}

}
