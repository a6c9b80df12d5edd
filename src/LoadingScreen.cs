/*
 * Loads MainScene asynchronously after a 0.1 second delay and mirrors the load progress on a
 * filled image and a moving marker every frame until the load finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{
    public RectTransform ProgressBar;
    public Image loadingImage;
    public RectTransform bee_move;
    void Awake()
    {
    }

    void Start()
    {
        StartCoroutine(LoadMainScreen());
    }

    private IEnumerator LoadMainScreen()
    {
        yield return new WaitForSeconds(0.1f);
        float ProgressValue = 0;
        AsyncOperation loadOp = SceneManager.LoadSceneAsync("MainScene");
        while (!loadOp.isDone)
        {
            // The shown value is the load progress plus 0.1 and never decreases. The marker's x is
            // the value times 210, so a progress of 0.5 gives 0.6 and an x of 126.
            if (loadOp.progress+0.1f >ProgressValue)
            {
                ProgressValue = loadOp.progress+0.1f;
            }
            bee_move.anchoredPosition = new Vector2(ProgressValue*100*2.1f, 25);
            UpdateProgressBar(ProgressValue);
            yield return 0;
        }
    }

    void UpdateProgressBar(float value)
    {
        loadingImage.fillAmount = value;
    }

    public void LoadingMainScreen()
    {
 
    }
}
