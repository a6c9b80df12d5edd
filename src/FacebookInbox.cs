/*
 * Shows one of three dialogs (login, inbox or send-lives) and builds the inbox from the pending
 * app requests passed to FacebookManager.OnApprequestListReceived. OnEnable subscribes and asks
 * the manager for request data; the handler merges new requests into lstAppRequestData by
 * request_id, and CreateMessageContainer rebuilds one slot per entry. Each slot's name ends in "_"
 * plus an index into lstAppRequestData, which AcceptButton parses back from the checked toggles to
 * add lives for "send_life" requests and to answer "ask_life" requests with one batched app
 * request. Handled entries are removed from both this list and the manager's list, and
 * isInboxChanges makes OnDisable fetch request data again.
 */
using LannoLin.Controllers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FacebookInbox : MonoBehaviour
{
    public GameObject LoginDialog;
    public GameObject InboxDialog;
    public GameObject SendLivesDialog;

    public Transform MessagesPanel; // Hold All Messages.
    public Transform MessagesDataPanelTemplate; // Messages Data.
    public Button BtnAccept;
    public Toggle ToggleSelectAll;

    public Sprite image_life;

    /// <summary>
    /// Set once any gift is accepted or any reply is confirmed; OnDisable then calls
    /// UpdateFriendsdata again before unsubscribing.
    /// </summary>
    private bool isInboxChanges = false;

    /// <summary>
    /// Local copy of the requests shown in the inbox, kept free of duplicate request_id values.
    /// Slot names hold indexes into this list, so it must only change through removals that are
    /// followed by a rebuild.
    /// </summary>
    private List<AppRequestsData> lstAppRequestData = new List<AppRequestsData>();

    private void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so the inbox only reacts to request lists
        // while it is enabled.
        FacebookManager.OnApprequestListReceived += OnApprequestListReceivedEvent;
        UpdateFriendsdata();
    }

    private void Start()
    {
        // Picks the starting dialog. Offline or logged-out players see the login dialog. Online,
        // logged-in players see send-lives when the manager holds no requests, and the inbox
        // otherwise.
        if (UserProfile.instance.isInternetAvailable() && Singleton<FacebookManager>.Instance.isUserLoggedIn())
        {
            if (Singleton<FacebookManager>.Instance.lstAppRequestsData.Count < 1)
            {
                LoginDialog.SetActive(false);
                InboxDialog.SetActive(false);
                SendLivesDialog.SetActive(true);
            }
            else
            {
                LoginDialog.SetActive(false);
                InboxDialog.SetActive(true);
                SendLivesDialog.SetActive(false);
            }
        }
        else
        {
            LoginDialog.SetActive(true);
            InboxDialog.SetActive(false);
            SendLivesDialog.SetActive(false);
        }


		// When the login dialog is showing and PlayerPrefs records an earlier login, the
		// free-coins content is swapped for the play-with-friends text. Both paths must exist
		// under LoginDialog, or Find returns null and this line throws.
		if (LoginDialog.activeSelf && PlayerPrefs.GetInt ("isFacebookLoginSucessfully", 0) == 1) {
			LoginDialog.transform.Find ("MainContent/free-coins").gameObject.SetActive(false);
			LoginDialog.transform.Find ("MainContent/Text-playwithfrined").gameObject.SetActive(true);
		}
    }

    private void OnDisable()
    {
        // The refetch happens before the handler is removed.
        if (isInboxChanges)
        {
            UpdateFriendsdata();
        }
        FacebookManager.OnApprequestListReceived -= OnApprequestListReceivedEvent;
    }

    private void UpdateFriendsdata()
    {
        // Only online, logged-in players trigger a fetch; otherwise the held list stays as it is.
        if (UserProfile.instance.isInternetAvailable() && Singleton<FacebookManager>.Instance.isUserLoggedIn())
        {
            Singleton<FacebookManager>.Instance.GetAppRequestData();
        }
    }

    /// <summary>
    ///  Handling Facebook callback in this event for pending Facebook Request of loggedIn user .
    /// </summary>
    /// <param name="AppRequestsList"> Return list of Facebook friends which have sent request for life or send life.</param>
    private void OnApprequestListReceivedEvent(List<AppRequestsData> AppRequestsList)
    {
        // A non-empty list forces the inbox dialog. An empty one leaves the dialogs alone and lets
        // CreateMessageContainer decide.
        if (AppRequestsList.Count > 0)
        {
            LoginDialog.SetActive(false);
            InboxDialog.SetActive(true);
            SendLivesDialog.SetActive(false);
        }
        foreach (AppRequestsData data in AppRequestsList)
        {
            if (MessagesDataPanelTemplate != null)
            {
                // Merges by request_id, so a request already held is skipped and repeated
                // callbacks with overlapping lists don't duplicate slots. With no template,
                // nothing is merged at all.
                int index = lstAppRequestData.FindIndex(delegate (AppRequestsData f)
                {
                    return f.request_id == data.request_id;
                });
                if (index < 0)
                {
                    lstAppRequestData.Add(data);
                }
            }
        }

        // The rebuild runs on every callback, even an empty one.
        CreateMessageContainer();
    }

    /// <summary>
    ///  Destroy existing frineds data and Create message dialog with latest info.
    /// </summary>
    private void CreateMessageContainer()
    {
        // Only active children are destroyed, so an inactive template parented here stays in
        // place; the slots are then recreated from lstAppRequestData.
        foreach (Transform t in MessagesPanel)
        {
            if (t.gameObject.activeInHierarchy)
            {
                Destroy(t.gameObject);
            }
        }

        if (lstAppRequestData.Count > 0)
        {
            foreach (AppRequestsData data in lstAppRequestData)
            {
                // Each slot is a fresh clone parented with worldPositionStays false so it follows
                // the panel's layout, and its scale is reset to one.
                Transform messageSlot = Instantiate(MessagesDataPanelTemplate);
                messageSlot.SetParent(MessagesPanel, false);
                messageSlot.localScale = Vector3.one;

                // "send" is tested before "ask", so data containing both gets the life image and
                // the accept text. Data containing neither keeps the template's text and image.
                if (data.data.Contains("send"))
                {
                    messageSlot.Find("Image-message").GetComponent<Image>().sprite = image_life;
                    messageSlot.Find("Image-message").GetComponent<Image>().SetNativeSize();
                    messageSlot.Find("Text-messgae").GetComponent<Text>().setFormattedTextWithID("txt_fbmsglifeaccept",new TextFormation ("###",data.senderName));
                }
				else if (data.data.Contains("ask"))
                {
					messageSlot.Find("Text-messgae").GetComponent<Text>().setFormattedTextWithID("txt_fbmsglifesend",new TextFormation ("###",data.senderName));
                }
              
                int index = -1;
                // The profile picture comes from the manager's playing-friends list, matched on
                // sender_uid. A downloaded sprite is used directly; otherwise a
                // FacebookImageUpdator is attached with the friend's id. Senders missing from that
                // list keep the template image.
                index = Singleton<FacebookManager>.Instance.lstPlayingFriendsData.FindIndex(delegate (PlayingFriendsData f)
                {
                    return f.id == data.sender_uid;
                });
                if (index > -1)
                {
                    if (Singleton<FacebookManager>.Instance.lstPlayingFriendsData[index].isImageDownloaded)
                    {
                        messageSlot.Find("Friend-image/Image-Profilepic").GetComponent<Image>().sprite = Singleton<FacebookManager>.Instance.lstPlayingFriendsData[index].sprite;
                    }
                    else
                    {
                        messageSlot.Find("Friend-image/Image-Profilepic").gameObject.AddComponent<FacebookImageUpdator>().Fb_Id = Singleton<FacebookManager>.Instance.lstPlayingFriendsData[index].id;
                    }
                }
                messageSlot.gameObject.SetActive(true);
                index = -1;
                // The stored index is the first entry with the same sender and data, not
                // necessarily this entry's own position. Two requests from one sender with the
                // same data therefore share an index.
                index = lstAppRequestData.FindIndex(delegate (AppRequestsData f)
                {
                    return f.sender_uid == data.sender_uid && f.data == data.data;
                });
                // A clone is named like "Template(Clone)"; appending "_2" and stripping "(Clone)"
                // gives "Template_2". AcceptButton reads the part after the first underscore, so
                // the template's own name must contain no underscore.
                messageSlot.name = (messageSlot.name + "_" + index).Replace("(Clone)", string.Empty);
            }
            // The select-all toggle is switched on after every non-empty rebuild.
            ToggleSelectAll.isOn = true;
        }
        else
        {
            // With nothing left to show, the send-lives dialog replaces the inbox.
            LoginDialog.SetActive(false);
            InboxDialog.SetActive(false);
            SendLivesDialog.SetActive(true);
        }
    }

    /// <summary>
    /// It clicked frnd get manage in all selected case.
    /// </summary>
    /// <param name="state"></param>
    public void OnFriendSelectStateChanged(bool state)
    {
        // Unchecking any slot clears select-all. Checking one sets select-all only when every
        // toggle under MessagesPanel is on. For example, with three slots and two already checked,
        // checking the third turns select-all on.
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            if (!state)
            {
                ToggleSelectAll.isOn = false;
            }
            else
            {
                bool isSelectAll = true;
                foreach (Toggle toggle in MessagesPanel.GetComponentsInChildren<Toggle>())
                {
                    if (!toggle.isOn)
                        isSelectAll = false;
                }
                if (isSelectAll)
                    ToggleSelectAll.isOn = true;
            }
        }
    }

    /// <summary>
    /// Sets the selection of every message to the select-all state.
    /// </summary>
    /// <param name="state"></param>
    public void OnSelectAllButtonPressed(bool state)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            foreach (Toggle toggle in MessagesPanel.GetComponentsInChildren<Toggle>())
            {
                // Each toggle is set to state, so a mixed selection becomes uniform.
                toggle.isOn = state;
            }
        }
    }

    /// <summary>
    /// It close dialog.
    /// </summary>
    /// <param name="clickedButton"></param>
    public void OnCloseButtonPressed(Transform clickedButton)
    {
        // As in the invite, accept and login handlers, the tap feedback plays first and the action
        // runs by name through Invoke after 0.5 seconds, the same length as the input block.
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button);
            Invoke("OnClose", 0.5f);
        }
    }

    private void OnClose()
    {
        // Requires the parent to carry a RightSide_Panel; otherwise GetComponent returns null and
        // this throws.
        transform.parent.GetComponent<RightSide_Panel>().onClosePresses (false);
    }

    /// <summary>
    /// It call when invite button click
    /// </summary>
    /// <param name="clickedButton"></param>
    public void OnInviteButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.blue_button_type_fconnect);
            Invoke("OnInviteClick", 0.5f);
        }
    }

    private void OnInviteClick()
    {
        // The side panel is closed first. Offline players then get the connection screen with
        // isConnectionCalled cleared, and online players get the invite screen; both are spawned
        // behind the current top screen without being pushed on the stack.
        transform.parent.GetComponent<RightSide_Panel> ().Close_Restart ();
        if (!UserProfile.instance.isInternetAvailable())
        {
            GameObject Popup = Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Connection", alsoPushInStack: false, time: 0.5f, spawnBehindPreviouTopUiScreen: true);
            Popup.GetComponent<LoginToFacebook>().isConnectionCalled = false;
        }
        else
            Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-InviteFriends", alsoPushInStack: false, spawnBehindPreviouTopUiScreen: true);
    }

    /// <summary>
    /// Accept the selected requests.
    /// </summary>
    /// <param name="clickedButton"></param>
    public void OnAcceptButtonPressed(Button clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1);
            Invoke("AcceptButton", 0.5f);
        }
    }

    private void AcceptButton()
    {
        // With no held requests, an accept press just switches to the send-lives dialog. Offline
        // presses show the connection screen and leave the list untouched.
        if (lstAppRequestData.Count > 0)
        {
            if (UserProfile.instance.isInternetAvailable())
            {
                List<string> sendMassegeIds = new List<string>();
                List<AppRequestsData> acceptFBIds = new List<AppRequestsData>();

                // Checked slots are split by data: "send_life" entries are gifts to accept and
                // "ask_life" entries are senders to reply to. Example: checked slots _0 (send_life
                // from A), _1 (ask_life from B) and _2 (send_life from C) give acceptFBIds {A, C}
                // and sendMassegeIds {B}.
                foreach (Toggle toggle in MessagesPanel.GetComponentsInChildren<Toggle>())
                {
                    if (toggle.isOn)
                    {
                        // The index is parsed back from the slot name written by
                        // CreateMessageContainer.
                        int index = int.Parse(toggle.transform.name.Split('_')[1]);
                        if (lstAppRequestData[index].data.Contains("send_life"))
                        {
                            acceptFBIds.Add(lstAppRequestData[index]);
                        }
                        else if (lstAppRequestData[index].data.Contains("ask_life"))
                        {
                            sendMassegeIds.Add(lstAppRequestData[index].sender_uid);
                        }
                    }
                }

                if (acceptFBIds.Count > 0 || sendMassegeIds.Count > 0)
                {
                    // Each accepted gift adds one life, refreshes the life timer and deletes the
                    // request through the manager. It also removes the first send_life entry from
                    // that sender in both the manager's list and the local one. In the example
                    // above, AddLife(1) runs twice.
                    for (int i = 0; i < acceptFBIds.Count; i++)
                    {

                        isInboxChanges = true;
                        // Send life already;
                        Singleton<LifeController>.Instance.AddLife(1);
                        Singleton<LifeController>.Instance.RefreshTimerData();

                        Singleton<FacebookManager>.Instance.DeleteAppRequests(acceptFBIds[i].request_id);
                        int index1 = Singleton<FacebookManager>.Instance.lstAppRequestsData.FindIndex(delegate (AppRequestsData f)
                        {
                            return f.sender_uid == acceptFBIds[i].sender_uid && f.data.Contains("send_life");
                        });
                        if (index1 > -1)
                        {
                            Singleton<FacebookManager>.Instance.lstAppRequestsData.RemoveAt(index1);
                        }
                        index1 = lstAppRequestData.FindIndex(delegate (AppRequestsData f)
                        {
                            return f.sender_uid == acceptFBIds[i].sender_uid && f.data.Contains("send_life");
                        });
                        if (index1 > -1)
                        {
                            lstAppRequestData.RemoveAt(index1);
                        }
                    }
                    // When replies are needed, the rebuild waits for OnSuccessfulMessageSent;
                    // otherwise the inbox is rebuilt here so the accepted slots disappear.
                    if (sendMassegeIds.Count > 0)
                    {
                        SendMessages(sendMassegeIds);
                    }
                    else
                    {
                        CreateMessageContainer();
                    }

                    acceptFBIds.Clear();
                    sendMassegeIds.Clear();
                }
            }
            else
            {
                // Show Facebook connection screen.
                GameObject Popup = Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Connection", alsoPushInStack: false, time: 0.5f, spawnBehindPreviouTopUiScreen: true);
                Popup.GetComponent<LoginToFacebook>().isConnectionCalled = false;
            }
        }
        else
        {
            LoginDialog.SetActive(false);
            InboxDialog.SetActive(false);
            SendLivesDialog.SetActive(true);
        }
    }

    /// <summary>
    /// This method basically combined all messages Id .
    /// </summary>
    /// <param name="toId"> combined all Recipients id whose msg is marked to send.</param>
    void SendMessages(List<string> toId)
    {
        // Records in PlayerPrefs that a life was sent from the inbox.
        PlayerPrefs.SetInt("LifeSentFromMessage", 1);
        // That of sent message is all about .
        string message = "Send Life!";
        // The title starts with the first word of the player's name, so "Ann Lee" gives "Ann ...".
        // Recipients are joined with commas, so ids "11" and "22" become "11,22", all sent in one
        // request tagged "send_life".
        string title = Singleton<FacebookManager>.Instance.MeName.Split(' ')[0] + " Sent You A Life In Gummy Paradise!";
        Singleton<FacebookManager>.Instance.SendAppRequest(message, title, "send_life", string.Join(",", toId.ToArray()), OnSuccessfulMessageSent);
    }

    private void OnSuccessfulMessageSent(bool isMessageSent, List<object> lstFriendIds)
    {
        if (isMessageSent)
        {
            // For each recipient confirmed by the callback, the first ask_life request from that
            // sender is deleted through the manager by its request_id and removed from both lists.
            // On failure nothing is removed, but the inbox is still rebuilt.
            for (int i = 0; i < lstFriendIds.Count; i++)
            {
                isInboxChanges = true;
                int index1 = Singleton<FacebookManager>.Instance.lstAppRequestsData.FindIndex(delegate (AppRequestsData f)
                {
                    return f.sender_uid == lstFriendIds[i].ToString() && f.data.Contains("ask_life");
                });
                if (index1 > -1)
                {
                    // The request_id is read before RemoveAt, because the entry is gone
                    // afterwards.
                    Singleton<FacebookManager>.Instance.DeleteAppRequests(Singleton<FacebookManager>.Instance.lstAppRequestsData[index1].request_id);
                    Singleton<FacebookManager>.Instance.lstAppRequestsData.RemoveAt(index1);
                }
                index1 = lstAppRequestData.FindIndex(delegate (AppRequestsData f)
                {
                    return f.sender_uid == lstFriendIds[i].ToString() && f.data.Contains("ask_life");
                });
                if (index1 > -1)
                {
                    lstAppRequestData.RemoveAt(index1);
                }
            }
        }
        CreateMessageContainer();
    }

    /// <summary>
    /// Login button pressed.
    /// </summary>
    /// <param name="clickedButton"></param>
    public void OnLoginButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.blue_button_type_fconnect);
            Invoke("LoginButton", 0.5f);
        }
    }

    private void LoginButton()
    {
        // The login flow closes the side panel first. Offline, the connection screen also gets
        // LastScreen set to "Message_Box"; online, it is spawned with a time of 1 instead of 0.5.
        transform.parent.GetComponent<RightSide_Panel> ().Close_Restart ();
        if (!UserProfile.instance.isInternetAvailable())
        {
            GameObject Popup = Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Connection", alsoPushInStack: false, time: 0.5f, spawnBehindPreviouTopUiScreen: true);
            Popup.GetComponent<LoginToFacebook>().isConnectionCalled = false;
            Popup.GetComponent<LoginToFacebook>().LastScreen = "Message_Box";
        }
        else
            Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Connection", alsoPushInStack: false, time: 1, spawnBehindPreviouTopUiScreen: true);
    }
}
