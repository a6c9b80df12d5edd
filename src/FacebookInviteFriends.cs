/*
 * Lists invitable friends as selectable slots and playing friends as plain entries, then sends
 * app-request invites to the selected friends in batches. OnEnable subscribes to the manager's
 * invitable and playing friend events and queues a request for the invitable list. The invitable
 * handler creates one slot per friend and a matching FriendsData entry whose Status tracks the
 * slot's toggle. Accepting collects every friend with Status 1 into lstSendFriendData, and
 * SendInvitation and OnSuccessfulSent then alternate, sending up to 50 ids per request until the
 * list is empty or a send fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class basically invite friend class. which manage all utc friend and invite his.
/// </summary>
public class FacebookInviteFriends : MonoBehaviour
{
    public Transform FriendsDataPanel; // Hold All friends.
    public Transform FriendDataPanelTemplate; // Friends Data.
    public Button BtnAccept;
    public Toggle ToggleSelectAll;

    /// <summary>
    /// Raised while OnFriendSelectStateChanged changes the select-all toggle, so that
    /// OnSelectAllButtonPressed, if reached from that change, skips resetting every friend's
    /// toggle. It is cleared again at the end of both handlers.
    /// </summary>
    private bool isFriendSelectCalled = false;

    /// <summary>
    /// Friends still waiting to be invited; SendInvitation removes each batch from the front.
    /// </summary>
    private List<FriendsData> lstSendFriendData = new List<FriendsData>();

    /// <summary>
    /// One entry per invitable slot, addressed by the index in the slot's name.
    /// </summary>
    private List<FriendsData> lstAllFriendsData = new List<FriendsData>();


    private void OnEnable()
    {
        FacebookManager.OnInvitableFriendsListReceived += OnInvitableFriendsListReceivedEvent;
        FacebookManager.OnPlayingFriendsListReceived += OnPlayingFriendsListReceivedEvent;
        // Invoke with zero delay runs the fetch after OnEnable returns rather than inside it.
        Invoke("UpdateFrindsdata", 0f);
    }

    private IEnumerator Start()
    {
        // After one second, the panel is placed at its anchor with a depth of -700.
        yield return new WaitForSeconds(1f);
        transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -700f);
       
    }
    private void OnDisable()
    {
        FacebookManager.OnInvitableFriendsListReceived -= OnInvitableFriendsListReceivedEvent;
        FacebookManager.OnPlayingFriendsListReceived -= OnPlayingFriendsListReceivedEvent;
    }

    /// <summary>
    /// It clicked frnd get manage in all selected case.
    /// </summary>
    /// <param name="selectedToggle"></param>
    public void OnFriendSelectStateChanged(Toggle selectedToggle)
    {
        if (InputController.canInput)
        {
            isFriendSelectCalled = false;
            // The slot name's suffix selects the friend's entry, so Status mirrors the toggle: 1
            // when selected, 0 when not.
            int index = int.Parse(selectedToggle.transform.name.Split('_')[1]);

            lstAllFriendsData[index].Status = selectedToggle.isOn ? 1 : 0;

            // Unchecking one friend clears select-all. Checking one sets select-all only when
            // every toggle under FriendsDataPanel is on.
            if (!selectedToggle.isOn)
            {
                isFriendSelectCalled = true;
                ToggleSelectAll.isOn = false;
            }
            else
            {
                bool isSelectAll = true;
                foreach (Toggle toggle in FriendsDataPanel.GetComponentsInChildren<Toggle>())
                {
                    if (!toggle.isOn)
                        isSelectAll = false;
                }
                if (isSelectAll)
                {
                    isFriendSelectCalled = true;
                    ToggleSelectAll.isOn = true;
                }
            }
            isFriendSelectCalled = false;
        }
    }

    /// <summary>
    /// Sets the selection of every friend to the given state.
    /// </summary>
    /// <param name="state"></param>
    public void OnSelectAllButtonPressed(bool state)
    {
        if (InputController.canInput)
        {
            if (!isFriendSelectCalled)
            {
                Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
                // Each toggle and its FriendsData Status are set together, so the list sent on
                // accept matches the screen.
                foreach (Toggle toggle in FriendsDataPanel.GetComponentsInChildren<Toggle>())
                {
                    toggle.isOn = state;
                    int index = int.Parse(toggle.transform.name.Split('_')[1]);
                    lstAllFriendsData[index].Status = toggle.isOn ? 1 : 0;
                }
            }
        }
        // Cleared outside the canInput check, so a skipped call still resets the guard.
        isFriendSelectCalled = false;
    }

    /// <summary>
    /// This event always been call after when event when we call request for getting invitable friends
    /// </summary>
    /// <param name="InvitableFriendsList"> just list of invitable friends.</param>
    private void OnInvitableFriendsListReceivedEvent(List<InvitableFriendsData> InvitableFriendsList)
    {
        // index counts the slots made in this call and is written into both the slot name and the
        // new FriendsData. Every friend starts with Status 1, that is, selected.
        int index = 0;
        foreach (InvitableFriendsData data in InvitableFriendsList)
        {
            if (FriendDataPanelTemplate != null)
            {
                Transform friendSlot = Instantiate(FriendDataPanelTemplate);
                friendSlot.SetParent(FriendsDataPanel, false);
                friendSlot.localScale = Vector3.one;
                friendSlot.name = (friendSlot.name + "_" + index).Replace("(Clone)", string.Empty);
                friendSlot.Find("Text-name").GetComponent<Text>().text = data.name;
                
                int indexFB = -1;
                // The profile picture comes from the manager's invitable list, matched by id. A
                // downloaded sprite is reused; otherwise a FacebookImageUpdator is attached with
                // the id.
                indexFB = Singleton<FacebookManager>.Instance.lstInvitableFriendsData.FindIndex
                    (delegate(InvitableFriendsData f)
                {
                    return f.id == data.id;
                });
                if (indexFB > -1)
                {
                    if (Singleton<FacebookManager>.Instance.lstInvitableFriendsData[indexFB].isImageDownloaded)
                    {
                        friendSlot.Find("Friend-image/Image-Profilepic").GetComponent<Image>().sprite = Singleton<FacebookManager>.Instance.lstInvitableFriendsData[indexFB].sprite;
                    }
                    else
                    {
                        friendSlot.Find("Friend-image/Image-Profilepic").gameObject.AddComponent<FacebookImageUpdator>().Fb_Id = Singleton<FacebookManager>.Instance.lstInvitableFriendsData[indexFB].id;
                    }
                }

                lstAllFriendsData.Add(new FriendsData(1, index, data.id, data.name));
                index = index + 1;
                friendSlot.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// This event is used to get those friends which are playing game already and are appered in send and recive cases.
    /// </summary>
    /// <param name="playingFriendsList">Playing friends already.</param>
    private void OnPlayingFriendsListReceivedEvent(List<PlayingFriendsData> playingFriendsList)
    {
        foreach (PlayingFriendsData CreateUser in playingFriendsList)
        {
            if (FriendDataPanelTemplate != null)
            {
                // Playing friends get slots without the "_" suffix or a lstAllFriendsData entry,
                // so their toggle is removed to keep them out of the selection handlers.
                Transform friendSlot = Instantiate(FriendDataPanelTemplate);
                friendSlot.SetParent(FriendsDataPanel, false);
                friendSlot.localScale = Vector3.one;
                Destroy(friendSlot.GetComponent<Toggle>());
                friendSlot.Find("Text-name").GetComponent<Text>().text = CreateUser.name;
                friendSlot.gameObject.SetActive(true);
            }
        }
    }

    public void OnCloseButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button);
            Invoke("OnClose", 0.5f);
        }
    }

    private void OnClose()
    {
        // Closes by asking the screen stack to go back, rather than closing a parent panel.
        Singleton<StackManager>.Instance.OnBackButtonPressed(true);
    }

    /// <summary>
    ///  SEND INVITE TO FRIENDS ON BUTTON CLICK.
    /// </summary>
    public void OnAcceptButtonPressed(Button clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1);
            Invoke("OnAcceptButtonClick", 0.5f);
        }
    }

    private void OnAcceptButtonClick()
    {
        if (UserProfile.instance.isInternetAvailable())
        {
            // Only friends with Status 1 are queued, and nothing is sent if none are. Offline
            // presses show the connection screen instead.
            lstSendFriendData = lstAllFriendsData.FindAll(delegate (FriendsData f) { return f.Status == 1; });
            if (lstSendFriendData.Count > 0)
            {
                SendInvitation();
            }
        }
        else
        {
            GameObject Popup = Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Connection", alsoPushInStack: false, time: 0.5f, spawnBehindPreviouTopUiScreen: true);
            Popup.GetComponent<LoginToFacebook>().isConnectionCalled = false;
        }
    }

    /// <summary>
    /// Return friends id maximum of 50 ids.
    /// </summary>
    private void SendInvitation()
    {
        if (lstSendFriendData.Count > 0)
        {
            // Batches are capped at 50 ids. Example: 120 selected friends give batches of 50, 50
            // and 20 across three calls, each one followed by OnSuccessfulSent.
            int count = lstSendFriendData.Count;
            if (count > 50)
            {
                //Max Invite Count 50;
                count = 50;
            }

            // When every entry still has Status 1, as when the list was built, the entries taken
            // here are the first count ones, the same ones RemoveRange drops.
            IEnumerable<FriendsData> lstListData = lstSendFriendData.FindAll
                (delegate (FriendsData f)
                {
                    return f.Status == 1;
                }).Take(count);
            List<string> Fb_Id = new List<string>();
            Fb_Id.Clear();
            foreach (FriendsData data in lstListData)
            {
                Fb_Id.Add(data.friendUid);
            }
            // Remove those celected ids.
            lstSendFriendData.RemoveRange(0, count);

            Fb_InviteFriend(Fb_Id);
        }
    }

    private void Fb_InviteFriend(List<string> friendId)
    {
        string message = "Invite Friends!";
        string title = Singleton<FacebookManager>.Instance.MeName.Split(' ')[0] + " has invited you to play Ice Cream Paradise!";
        // The ids are joined with commas into one request tagged "invite", titled with the first
        // word of the player's name, with OnSuccessfulSent as the callback.
        Singleton<FacebookManager>.Instance.SendAppRequest(message, title, "invite", string.Join(",", friendId.ToArray()), OnSuccessfulSent);
        message = null;
        title = null;
    }

    private void OnSuccessfulSent(bool isRequestSent, List<object> lstFriendIds)
    {
        if (isRequestSent)
        {
            if (lstSendFriendData.Count < 0)
            {
                OnSelectAllButtonPressed(true);
            }
        }
        else
        {
            // A failed send clears the queue, so the SendInvitation scheduled below finds nothing
            // and the batching stops.
            lstSendFriendData.Clear();
        }
        // The next batch goes out 0.5 seconds after each callback. Once lstSendFriendData is
        // empty, SendInvitation does nothing and the loop ends.
        Invoke("SendInvitation", 0.5f);
    }

    /// <summary>
    /// Call when frnd's created list sequence update is called from resltcallback.
    /// </summary>
    private void UpdateFrindsdata()
    {
        // This only requests the list; slots are built by OnInvitableFriendsListReceivedEvent when
        // that event is raised.
        Singleton<FacebookManager>.Instance.GetInvitableFriendsList();
    }

    /// <summary>
    /// Selection record for one invitable friend: Status is 1 when selected and 0 when not, and
    /// Index is the suffix used in the friend's slot name.
    /// </summary>
    public class FriendsData
    {
        public int Status;
        public int Index;
        public string friendUid;
        public string friendName;

        public FriendsData(int status, int index, string uid, string fname)
        {
            this.Status = status;
            this.Index = index;
            this.friendUid = uid;
            this.friendName = fname;
        }
    }
}
