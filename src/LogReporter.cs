/*
 * Singleton log panel: each LogReport clones a template row under a parent, writes the upper-cased
 * tag and message into its first two children, colors the message by level, and reveals the clear
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogReporter : MonoBehaviour
{
    public static LogReporter instance;
    public Transform LogTextParent;
    public Transform LogTextTemplate;
    public Button btnClear;
    private void Awake()
    {
        // A second instance destroys its own object, keeping the first as instance.
        if (instance == null)
            instance = this;
        else
            Destroy(this.gameObject);
    }
    public void LogReport(string tag, string log, LogLevel type)
    {

        Transform tempLogText = GetLogText();
        Text tagText = tempLogText.GetChild(0).GetComponent<Text>();
        Text logText = tempLogText.GetChild(1).GetComponent<Text>();
        tagText.text = tag.ToUpper();
        logText.text = (log.ToUpper());
        switch (type)
        {
            case LogLevel.COMMOM:
                logText.color = Color.gray;
                break;
            case LogLevel.SUCCESS:
                logText.color = Color.cyan;
                break;
            case LogLevel.FAILURE:
                // Failures move to the top of the panel instead of staying last.
                tempLogText.SetAsFirstSibling();
                logText.color = Color.red;
                break;
        }
    }

    Transform GetLogText()
    {
        if (!btnClear.IsActive())
            btnClear.gameObject.SetActive(true);
        Transform ReturnVal = Instantiate(LogTextTemplate);
        ReturnVal.SetParent(LogTextParent);
        ReturnVal.localScale = Vector3.one;
        ReturnVal.SetAsLastSibling();
        ReturnVal.gameObject.SetActive(true);
        return ReturnVal;
    }

    public void OnClearButtonPressed()
    {
        foreach (Transform logText in LogTextParent)
        {
            // The template may sit under the same parent, so it is skipped to keep it for later
            // clones.
            if (logText != LogTextTemplate)
                Destroy(logText.gameObject);
        }
        btnClear.gameObject.SetActive(false);
    }
}
