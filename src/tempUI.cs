using UnityEngine;
using DG.Tweening;
#if UNITY_EDITOR
#endif


public class tempUI : MonoBehaviour {
    void OnGUI () {
        if (GamePlayUI.withCreator) {
            GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.AngleAxis (0, new Vector3 (1, 1, 1)), new Vector3 (Screen.width / 320f, Screen.height / 480f, 1f));
            if (GUI.Button (new Rect (10, 10, 20, 20), "1")) {
                if (GameObject.Find ("VideoHelp") != null) {
                    Destroy (GameObject.Find ("VideoHelp"));
                }
                GameObject candyMatcher = (GameObject)Instantiate (Resources.Load ("VideoHelp"));
                candyMatcher.transform.SetParent (transform, false);
                candyMatcher.name = "VideoHelp";
                candyMatcher.AddComponent<VideoMatch4> ();
            }

            if (GUI.Button (new Rect (40, 10, 20, 20), "2")) {
                if (GameObject.Find ("VideoHelp") != null) {
                    Destroy (GameObject.Find ("VideoHelp"));
                }
                GameObject candyMatcher = (GameObject)Instantiate (Resources.Load ("VideoHelp"));
                candyMatcher.transform.SetParent (transform, false);
                candyMatcher.name = "VideoHelp";
                candyMatcher.AddComponent<VideoMatch8> ();
            }

            if (GUI.Button (new Rect (70, 10, 20, 20), "3")) {
                if (GameObject.Find ("VideoHelp") != null) {
                    Destroy (GameObject.Find ("VideoHelp"));
                }
                GameObject candyMatcher = (GameObject)Instantiate (Resources.Load ("VideoHelp"));
                candyMatcher.transform.SetParent (transform, false);
                candyMatcher.name = "VideoHelp";
                candyMatcher.AddComponent<VideoMatch10> ();
            }
        }
    }
}
