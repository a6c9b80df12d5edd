/*
 * Shows a timed tip panel that copies the active objective's icon, then flies that icon into the
 * objective slot and removes itself. Awake keeps one instance. OnEnable picks the icon and starts
 * the close coroutine, and the tween callback re-shows the slot's icon and count before the copy
 * is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PandaTips : MonoBehaviour
{
    #region Singleton
    public static PandaTips instance;
    #endregion
    public GameObject CakeText;
    public GameObject decorativeImg;
    public Transform TextPanel;

    /// <summary>
    /// Keeps the first instance; any later copy destroys its own game object.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnEnable()
    {
        TextPanel.GetComponent<Animator>().SetTrigger("StartAnimation");
        // For each active slot, order numbers 41 and 33 both show the decorative copy of the
        // slot's icon at native size; 33 also shows CakeText, while 41 hides it. If both numbers
        // are present, the later index wins, and with several active slots the last slot's sprite
        // stays.
        foreach (Transform child in GamePlayUI.instance.TableObjectiveContainer)
        {
            if (child.gameObject.activeSelf)
            {
                for(int i=0; i<GamePlay.instance.orderNo.Count; i++)
                {
                    if(GamePlay.instance.orderNo[i] == 41)
                    {
                        CakeText.SetActive(false);
                        decorativeImg.SetActive(true);
                        decorativeImg.GetComponent<Image>().sprite = child.Find("img-objective").GetComponent<Image>().sprite;
                        decorativeImg.GetComponent<Image>().SetNativeSize();
                    }
                    if (GamePlay.instance.orderNo[i] == 33)
                    {
                        CakeText.SetActive(true);
                        decorativeImg.SetActive(true);
                        decorativeImg.GetComponent<Image>().sprite = child.Find("img-objective").GetComponent<Image>().sprite;
                        decorativeImg.GetComponent<Image>().SetNativeSize();
                    }
                }
            }
        }
        StartCoroutine(OnClose());
    }

    IEnumerator OnClose()
    {
        // After 3 s the panel animator stops. The icon moves under this object with a top-centre
        // anchor and bottom-centre pivot, one unit lower in z.
        yield return new WaitForSeconds(3);
        TextPanel.GetComponent<Animator>().enabled = false;
        decorativeImg.transform.SetParent(transform);
        decorativeImg.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f,1f);
        decorativeImg.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
        decorativeImg.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0f);
        decorativeImg.transform.position = new Vector3(decorativeImg.transform.position.x, decorativeImg.transform.position.y, decorativeImg.transform.position.z - 1);
        foreach (Transform tableChildrens in GamePlayUI.instance.TableObjectiveContainer)
        {
            if (tableChildrens.gameObject.activeSelf)
            {
                Transform targetPos = tableChildrens.Find("img-objective");
                // Flies the icon to each active slot's image over 0.3 s; on completion,
                // decorativeCollect receives the parameters built here.
                iTween.MoveTo(decorativeImg, iTween.Hash("x", targetPos.position.x, "y", targetPos.position.y, "easeType", iTween.EaseType.linear,
                    "time", .3f, "oncompletetarget", gameObject, "oncomplete", "decorativeCollect", "oncompleteparams", new collectCandyComplete(decorativeImg, targetPos, null, 0, null, null)));
            }
        }
        iTween.ScaleTo(TextPanel.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.5f));
        // The 0.4 s wait outlasts the 0.3 s flight, so the callback reaches this object before it
        // is destroyed along with the reparented icon.
        yield return new WaitForSeconds(.4f);
        CakeText.SetActive(false);
        Destroy(gameObject);
    }

    /// <summary>
    /// Shows the image, count background and count text of every active slot, then destroys the
    /// candySmall object held in the parameters.
    /// </summary>
    void decorativeCollect(collectCandyComplete ccc)
    {
        foreach (Transform tableChildrens in GamePlayUI.instance.TableObjectiveContainer)
        {
            if (tableChildrens.gameObject.activeSelf)
            {                
                tableChildrens.Find("img-objective").gameObject.SetActive(true);
                tableChildrens.Find("img-count-bg").gameObject.SetActive(true);
                tableChildrens.Find("txt-Count").gameObject.SetActive(true);
            }
        }
        Destroy(ccc.candySmall);
    }
}
