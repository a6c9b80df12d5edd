/*
 * Shows a loading overlay with one hint chosen by level. Enabling the object sets the input
 * loading flag and spawns a hint prefab under LoadingScreen-Content. Disabling it destroys that
 * hint and clears the flag. Callers fade the overlay in with FadeInLoadScreen, either at once or
 * by an iTween alpha tween, and out with FadeOutLoadScreen, whose coroutine ends by deactivating
 * the object so that OnDisable does the cleanup. thisCanvasGroup must be assigned, since every
 * fade writes its alpha.
 */
using UnityEngine;

public class LoadingHint : MonoBehaviour
{
    public CanvasGroup thisCanvasGroup;
    /// <summary>
    /// The hint instance spawned in EnableHint is kept here so OnDisable can destroy it; otherwise
    /// each enable would leave another hint under the content object.
    /// </summary>
    private GameObject tipObj;

    /// <summary>
    /// With the default false the overlay becomes fully opaque at once; true tweens alpha from 0 to
    /// 1 over 0.15 seconds.
    /// </summary>
    public void FadeInLoadScreen(bool Dofadeanimation = false)
    {
        if (Dofadeanimation)
        {
            FadingInLoadingScreen();
        }
        else
        {
            thisCanvasGroup.alpha = 1;
        }
    }

    public void FadeOutLoadScreen()
    {
        // The coroutine is started by its name as a string, so renaming FadingOutLoadingScreen
        // makes this call fail to find it at run time.
        StartCoroutine("FadingOutLoadingScreen");
    }

    private void FadingInLoadingScreen()
    {
        // The tween is attached to this GameObject, which lets FadingOutLoadingScreen cancel it
        // with iTween.Stop; the onupdate callback writes each interpolated value into the canvas
        // group alpha.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1f, "time", 0.15f, "easetype", "linear",
              "onupdate", (System.Action<object>)((newVal) =>
              {
                  thisCanvasGroup.alpha = (float)newVal;
              })));
    }

    System.Collections.IEnumerator FadingOutLoadingScreen()
    {
        // Stops any fade-in still running on this object so that two tweens do not write alpha at
        // the same time.
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0.0f, "time", 0.25f, "easetype", "linear",
              "onupdate", (System.Action<object>)((newVal) =>
              {
                  thisCanvasGroup.alpha = (float)newVal;
              })));
        // The 0.5 second wait outlasts the 0.25 second fade, so the overlay is already transparent
        // when it is switched off.
        yield return new WaitForSeconds(0.5f);
        // Deactivating triggers OnDisable, which destroys the hint and clears
        // InputController.isLoading.
        gameObject.SetActive(false);
    }

    void OnEnable ()
    {
        // Set before the hint is built, so input sees the loading state for as long as the overlay
        // is active.
        LannoLin.Controllers.InputController.isLoading = true;
        EnableHint();
    }

    void OnDisable ()
    {
        if (tipObj != null)
            GameObject.Destroy(tipObj);
        LannoLin.Controllers.InputController.isLoading = false;
    }

    /// <summary>
    /// Picks a hint number for UserProfile.CurrentLevel from the fixed level lists, applies the
    /// level-sequence overrides, then spawns and places the matching prefab.
    /// </summary>
    void EnableHint()
    {
        int levelToPlay = UserProfile.CurrentLevel;
        System.Collections.Generic.List <int> list_hint_1 = new System.Collections.Generic.List<int> { 1, 8 };
        System.Collections.Generic.List <int> list_hint_2 = new System.Collections.Generic.List<int>{ 3};
        System.Collections.Generic.List <int> list_hint_3 = new System.Collections.Generic.List<int>{ 2, 15};
        System.Collections.Generic.List <int> list_hint_4 = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List <int> list_hint_5 = new System.Collections.Generic.List<int>{ 4};
        System.Collections.Generic.List <int> list_hint_6 = new System.Collections.Generic.List<int>{ 87,114};
        System.Collections.Generic.List <int> list_hint_7 = new System.Collections.Generic.List<int>{ 16,25,31,64,89,92,98,107,117};
        System.Collections.Generic.List <int> list_hint_8 = new System.Collections.Generic.List<int>{ 9,12,17,22};
        System.Collections.Generic.List <int> list_hint_9 = new System.Collections.Generic.List<int>{ 34,85,91,100,113,115};
        System.Collections.Generic.List <int> list_hint_10 = new System.Collections.Generic.List<int>{ 5,6,7,10,11,19,21,27,32,36,39,43,48,51,75,94,125,131,144,150,160,167,175,183,190,198};
        System.Collections.Generic.List <int> list_hint_11 = new System.Collections.Generic.List<int>{ 14,26,35,46,71,112};
        System.Collections.Generic.List <int> list_hint_12 = new System.Collections.Generic.List<int>{ 13,18,30,40,55,63,79,88,134,151,179};
        System.Collections.Generic.List <int> list_hint_13 = new System.Collections.Generic.List<int>{ 20,73,90,109};
        System.Collections.Generic.List <int> list_hint_14 = new System.Collections.Generic.List<int>{ 23,24,29,33,37,44,50,54,60,128,157,172,188,197};
        System.Collections.Generic.List <int> list_hint_15 = new System.Collections.Generic.List<int>{ 142,171,180};
        System.Collections.Generic.List <int> list_hint_16 = new System.Collections.Generic.List<int>{ 47,52,58,67,78,104,118};
        System.Collections.Generic.List <int> list_hint_17 = new System.Collections.Generic.List<int>{ 28,38,99,116};
        System.Collections.Generic.List <int> list_hint_18 = new System.Collections.Generic.List<int>{ 41,42,45,49,53,61,68,76,84,95,103,111,137,143,152,165,184,191,199};
        System.Collections.Generic.List <int> list_hint_19 = new System.Collections.Generic.List<int>{ 56,57,59,62,69,72,83,97,130,136,156,169,178,185,193};
        System.Collections.Generic.List <int> list_hint_20 = new System.Collections.Generic.List<int>{ 65,66,70,74,77,80,86,93,108,124,132,141,147,155,162,170,177,187,195};
        System.Collections.Generic.List <int> list_hint_21 = new System.Collections.Generic.List<int>{ 81,82,96,105,120,127,140,159,173,192};
        System.Collections.Generic.List <int> list_hint_22 = new System.Collections.Generic.List<int>{ 101,102,106,110,119,129,135,139,149,154,164,176,182,189,194};
        System.Collections.Generic.List <int> list_hint_23 = new System.Collections.Generic.List<int>{ 145,146,148,158,163,174};
        System.Collections.Generic.List <int> list_hint_24 = new System.Collections.Generic.List<int>{ 121,122,123,126,133,138,153,168,181,196};
        System.Collections.Generic.List <int> list_hint_25 = new System.Collections.Generic.List<int>{ 161,166,186,200};




        // The lists are tested in order and the first list that contains the level wins. A level
        // found in no list gets a random hint from 1 to 24, because the upper bound of the integer
        // Random.Range is exclusive. For example, level 8 is in list_hint_1, so its hint is 1.
        int randHintID = 0;

        if (list_hint_1.Contains(levelToPlay))
        {
            randHintID = 1;
        }
        else if (list_hint_2.Contains(levelToPlay))
        {
            randHintID = 2;
        }
        else if (list_hint_3.Contains(levelToPlay))
        {
            randHintID = 3;
        }
        else if (list_hint_4.Contains(levelToPlay))
        {
            randHintID = 4;
        }
        else if (list_hint_5.Contains(levelToPlay))
        {
            randHintID = 5;
        }
        else if (list_hint_6.Contains(levelToPlay))
        {
            randHintID = 6;
        }
        else if (list_hint_7.Contains(levelToPlay))
        {
            randHintID = 7;
        }
        else if (list_hint_8.Contains(levelToPlay))
        {
            randHintID = 8;
        }
        else if (list_hint_9.Contains(levelToPlay))
        {
            randHintID = 9;
        }
        else if (list_hint_10.Contains(levelToPlay))
        {
            randHintID = 10;
        }
        else if (list_hint_11.Contains(levelToPlay))
        {
            randHintID = 11;
        }
        else if (list_hint_12.Contains(levelToPlay))
        {
            randHintID = 12;
        }
        else if (list_hint_13.Contains(levelToPlay))
        {
            randHintID = 13;
        }
        else if (list_hint_14.Contains(levelToPlay))
        {
            randHintID = 14;
        }
        else if (list_hint_15.Contains(levelToPlay))
        {
            randHintID = 15;
        }
        else if (list_hint_16.Contains(levelToPlay))
        {
            randHintID = 16;
        }
        else if (list_hint_17.Contains(levelToPlay))
        {
            randHintID = 17;
        }
        else if (list_hint_18.Contains(levelToPlay))
        {
            randHintID = 18;
        }
        else if (list_hint_19.Contains(levelToPlay))
        {
            randHintID = 19;
        }
        else if (list_hint_20.Contains(levelToPlay))
        {
            randHintID = 20;
        }
        else if (list_hint_21.Contains(levelToPlay))
        {
            randHintID = 21;
        }
        else if (list_hint_22.Contains(levelToPlay))
        {
            randHintID = 22;
        }
        else if (list_hint_23.Contains(levelToPlay))
        {
            randHintID = 23;
        }
        else if (list_hint_24.Contains(levelToPlay))
        {
            randHintID = 24;
        }
        else if (list_hint_25.Contains(levelToPlay))
        {
            randHintID = 25;
        }
        else
        {
            randHintID = Random.Range(1, 25);
        }

        // When the level sequence is 2, levels 2 to 5 replace whatever the lists chose: levels 2
        // and 3 give hint 10, level 4 gives 3 and level 5 gives 4. Other levels keep their earlier
        // pick.
        if (UserProfile.GetLevelSequence() == 2)
        {
            if (levelToPlay == 2 || levelToPlay == 3)
            {
                randHintID = 10;
            }
            else if (levelToPlay == 4)
            {
                randHintID = 3;
            }
            else if (levelToPlay == 5)
            {
                randHintID = 4;
            }
        }

        // If the container asset cannot be loaded, nothing is spawned and tipObj is left as it
        // was.
        LoadHintPrefabContainer HintPool = (LoadHintPrefabContainer)Resources.Load("Scriptables/LoadHintPrefabContainer");
        if (HintPool != null)
        {
            // Hint 11 has a separate prefab for levels above 50. For example, level 71 is in
            // list_hint_11 and loads hint_11_1, while level 14 loads hint_11.
            if (randHintID == 11 && UserProfile.CurrentLevel > 50)
            {
                tipObj = HintPool.SpawnPrefab("hint_11_1", true);
            }
            else
            {
                tipObj = HintPool.SpawnPrefab("hint_" + randHintID, true);
            }
            // After reparenting, the scale and anchored position are reset so the hint sits at the
            // content object's origin at its natural size.
            tipObj.transform.SetParent(transform.Find("LoadingScreen-Content").transform);
            tipObj.transform.localScale = Vector3.one;
            tipObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            HintPool = null;

            // The edge reset runs only when the spawned object is named exactly hint_11; zero
            // offsets make the rect's edges match its anchors.
            if (randHintID == 11 && tipObj.name.Equals("hint_11"))
            {
                Debug.Log("Condition Called");
                 
                tipObj.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                tipObj.GetComponent<RectTransform>().offsetMin = Vector2.zero;

            }
            else if(randHintID == 12){
                // A stored counter, defaulting to 1, selects which of the Boss-1 to Boss-3
                // children to show. Values above 3 wrap back to 1, so 4 shows Boss-1.
                int bossHints = PlayerPrefs.GetInt("LoadingHintBoostBoss",1);
                if(bossHints > 3)
                    bossHints = 1;
                tipObj.transform.Find("Boss-"+bossHints).gameObject.SetActive(true);
            }
        }
    }
}
