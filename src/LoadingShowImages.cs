/*
 * On start, shows one randomly chosen background image and one random loading hint text, then
 * activates the background.
 */
using UnityEngine;

public class LoadingShowImages : MonoBehaviour
{
    public Transform Hint_Background;

    void Start ()
    {
        // Integer Random.Range excludes its upper bound, so this picks 1 to 3 and exactly one of
        // Image_1 to Image_3 stays active; the hint pick below likewise yields 1 to 10.
        int randImageCount = Random.Range(1,4);
      
        for(int i= 1;i<=3;i++)
        {
            if(randImageCount != i)
            {
                Hint_Background.Find("Image_" + i).gameObject.SetActive(false);

            }
            else
            {
                Hint_Background.Find("Image_" + randImageCount).gameObject.SetActive(true);
            }
        }


        int randHintID = Random.Range(1, 11);
        Hint_Background.Find("Text_Hint_Message").GetComponent<LocaleText_uGUI>().txtID = "txt_loading_hint" + randHintID;
        Hint_Background.gameObject.SetActive(true);
    }
}
