/*
 * Fills a profile Image with a friend's Facebook picture once FacebookManager reports that the
 * download for Fb_Id has finished. It checks again each time it is enabled, so a picture that
 * already arrived is still applied.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookImageUpdator : MonoBehaviour {
      
	public string Fb_Id = string.Empty;
    [HideInInspector]
    public bool isMapProgress= false;
  
    #region monobehaviours
    void OnEnable()
    {
        FacebookManager.OnImageDownloadCompleted += OnImageDownloadCompleted;
        
		if(Fb_Id != string.Empty)
        {
			// This catches downloads that finished before the component was enabled, when the
			// event had no listener.
			OnImageDownloadCompleted(Fb_Id);
        }
    }
    void OnDisable()
    {
        FacebookManager.OnImageDownloadCompleted -= OnImageDownloadCompleted;
    }
    #endregion

    void OnImageDownloadCompleted(string uid)
    {
		if(Fb_Id == uid)
		{
			int id = Singleton<FacebookManager>.Instance.lstPlayingFriendsData.FindIndex(f=> f.id == uid);
			
			// Nothing changes unless the id is in the playing-friends list and its image is marked
			// downloaded.
			if(id>-1 && Singleton<FacebookManager>.Instance.lstPlayingFriendsData[id].isImageDownloaded)
			{
				GetComponent<Image>().sprite = Singleton<FacebookManager>.Instance.lstPlayingFriendsData[id].sprite;
                // On map-progress markers, the placeholder at the parent's "frame/image" is hidden
                // once the real picture is set.
                if (isMapProgress)
                    transform.parent.Find("frame/image").gameObject.SetActive(false);
			}
		}
    }
}
