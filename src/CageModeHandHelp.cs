/*
 * Flashes a hand hint twice by showing hand_2 for 0.3 seconds after each 2 second wait, then hides
 * its object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CageModeHandHelp : MonoBehaviour {

    public Sprite hand_1;
    public Sprite hand_2;

    private Image _img_hand;

    /// <summary>
    /// Not reset on enable, so a later enable flashes once: count goes from 2 to 3 and fails count
    /// &lt; 2.
    /// </summary>
    private int count = 0;

    void OnEnable()
    {
        _img_hand = GetComponent<Image>();
        StartCoroutine("StarthandAnimation");
    }
    IEnumerator StarthandAnimation()
    {
        count++;
        yield return new WaitForSeconds(2);
        _img_hand.sprite = hand_2;
        yield return new WaitForSeconds(0.3f);
        _img_hand.sprite = hand_1;
        if (count < 2)
        {
            StartCoroutine("StarthandAnimation");
        }
        else
        {
            gameObject.SetActive(false);
        }
        
    }
}
