/*
 * Shows the child "replay_icon" on enable only while the int preference named by preferenceName is
 * 0 or unset. DisableBadge hides it without changing the preference.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManageBadges : MonoBehaviour {

	[SerializeField] public string preferenceName;

	// Use this for initialization
	void OnEnable () {
	
		if (transform.Find("replay_icon") != null)
		{
			if (PlayerPrefs.GetInt(preferenceName,0)==0)
			{
				transform.Find("replay_icon").gameObject.SetActive(true);
			}
			else
			{
				transform.Find("replay_icon").gameObject.SetActive(false);

			}
		}
	}

	public void DisableBadge()
	{
		transform.Find("replay_icon").gameObject.SetActive(false);
	}
}
