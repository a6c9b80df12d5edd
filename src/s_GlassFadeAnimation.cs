/*
 * Makes a glass sprite glint. Start switches the renderer to the additive shader and starts a
 * child "bird highlights" particle system after a random delay. FadeIn waits delay and raises
 * alpha from 0 to 0.3. FadeOut then lowers it, raises it and lowers it again before handing back
 * to FadeIn, so each cycle gives two pulses.
 */
using UnityEngine;
using System.Collections;

public class s_GlassFadeAnimation : MonoBehaviour
{
    public Shader additiveVertex;
    tk2dSprite glassObjectSprite;
    public float delay;
	// Use this for initialization
	void Start ()
    {
        GetComponent<Renderer>().material.shader = additiveVertex;
        glassObjectSprite = this.GetComponent<tk2dSprite>();
        StartCoroutine("FadeIn");
        // The integer Random.Range excludes its upper bound, so the particle start delay is 1 to 4
        // seconds.
        transform.Find("bird highlights").GetComponent<ParticleSystem>().startDelay = UnityEngine.Random.Range(1, 5);
        transform.Find("bird highlights").GetComponent<ParticleSystem>().Play();
	}

    IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(delay);
        float alpha = 0;
        // Steps of 0.03 every 0.025 seconds take about ten steps, roughly a quarter second, to
        // reach 0.3.
        while (alpha < 0.3f)
        {
            alpha += 0.03f;
            glassObjectSprite.color = new Color(1, 1, 1, alpha);
            yield return new WaitForSeconds(0.025f);
        }
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut()
    {
        float alpha = 0.3f;
        while (alpha > 0)
        {
            alpha -= 0.03f;
            glassObjectSprite.color = new Color(1, 1, 1, alpha);
            yield return new WaitForSeconds(0.025f);
        }
        // Float steps need not land exactly on zero, so alpha is reset before the next rise.
        alpha = 0;
        while (alpha < 0.3f)
        {
            alpha += 0.03f;
            glassObjectSprite.color = new Color(1, 1, 1, alpha);
            yield return new WaitForSeconds(0.025f);
        }
        alpha = 0.3f;
        while (alpha > 0)
        {
            alpha -= 0.03f;
            glassObjectSprite.color = new Color(1, 1, 1, alpha);
            yield return new WaitForSeconds(0.025f);
        }
        StartCoroutine("FadeIn");
    }
}
