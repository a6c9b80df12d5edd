/*
 * On start, finds the GamePlayUI object, fires the StartAnimation trigger if an Animator is
 * present, and turns on the SpriteRenderer of each direct child that has one.
 */
using UnityEngine;

public class helpBox : MonoBehaviour {

    GameObject Ui;
    public Sprite handDownSprite;
    public bool resetIsHelpOnScreen = true;

    // Use this for initialization
    void Start() {
        Ui = GameObject.Find("GamePlayUI");
        if (transform.GetComponent<Animator>()) {//if animator assigned
            GetComponent<Animator>().SetTrigger("StartAnimation");
        }
        foreach (Transform child in transform) {
            if (child.GetComponent<SpriteRenderer>()) {//if this child has sprite renderer
                child.GetComponent<SpriteRenderer>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Sets the layer depth-first on gameObject and then on every descendant; a null object is
    /// ignored.
    /// </summary>
    void SetLayerRecursively(GameObject gameObject, int layer) {
        if (gameObject != null) {
            gameObject.layer = layer;
            foreach (Transform child in gameObject.transform) {
                SetLayerRecursively(child.gameObject, layer);
            }
        }
    }

    void OnEnable() {

        // OnEnable runs before Start on first activation, so Ui may still be unset here.
        if (Ui == null)
            Ui = GameObject.Find("GamePlayUI");

        if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
        }
    }


    void OnDisable() {
        if (resetIsHelpOnScreen) {
        }
    }
}
