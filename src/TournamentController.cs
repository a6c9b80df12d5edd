/*
 * Keeps the player's tournament state (id, slot, start time, claim status, total score and a
 * leaderboard list) in fields and PlayerPrefs, and syncs it with the server through coroutines
 * that post WWWForm requests. InitTournament restores saved values. CheckTournamentEntry or
 * CheckForTournamentTime applies the server reply, starts TournamentTimerController's countdown
 * and calls GetUsersList to merge all players into a score-sorted list. When the countdown ends,
 * CallAfterTimerStop fetches the list again to rank the player and pick the reward or close
 * screen. A successful claim or a rejected reply ends in ResetTournamentData, and static events
 * report each change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using Facebook.MiniJSON;
using UnityEngine.UI;

#region Tournament class

public class TournamentController : Singleton<TournamentController>
{
    /// <summary>
    /// Stored under the PlayerPrefs key of the same name. Zero means no tournament is saved;
    /// InitTournament treats a nonzero stored id as a reason to load state.
    /// </summary>
    [HideInInspector] public int TournamentId;
    [HideInInspector] public int TournamentSlotId;
    [HideInInspector] public string TournamentStartTime = string.Empty;
    /// <summary>
    /// Holds the server's isClaim value. Zero means the reward is unclaimed; any other value makes
    /// both check coroutines reset all tournament data.
    /// </summary>
    [HideInInspector] public int TournamentRewardClaimStatus;
    [HideInInspector] public int TournamentTotalScore;
    /// <summary>
    /// Leaderboard entries matched by Unique_Id. Every merge replaces this reference with a new
    /// list sorted by score, highest first; equal scores keep their previous order.
    /// </summary>
    public List<TournamentPlayersDetails> lstTournamentPlayersDetails = new List<TournamentPlayersDetails>();
    /// <summary>
    /// When false, InitTournament and the score, user-list, claim, reset and increment calls do
    /// nothing.
    /// </summary>
    public bool isTournamentAvailable = true;

    /// <summary>
    /// Set by GetUsersListHelper when the player finishes outside the top 10.
    /// </summary>
    [HideInInspector] public bool isTournamentCompleted=false;
    /// <summary>
    /// Set by GetUsersListHelper for a top-10 finish, and cleared again by a successful claim or a
    /// reset.
    /// </summary>
    [HideInInspector] public bool doShowRewardScreen = false;
    [HideInInspector] public bool doShowStartScreen = false;
    [HideInInspector] public bool doShowCloseScreen = false;
    /// <summary>
    /// Set by GetUsersListHelper only when the final rank is 1 to 10; -1 means unranked.
    /// </summary>
    [HideInInspector] public int UserRank = -1;
    [HideInInspector] public bool isTournamentStarted = false;
    [HideInInspector] public bool isRewardpopupViewed = false;
    [HideInInspector] public bool doShowLeaderboardInEpisode = false;

    // Tournament data updates
    public static event Action<bool> OnTournamentDataFetched = delegate { };
    public static event Action OnTournamentUserListFetched = delegate { };
    /// <summary>
    /// Carries a screen code: 1 start, 2 close, 3 reward, matching the doShow flag set alongside
    /// it.
    /// </summary>
    public static event Action<int> OnTournamentScreenStatus = delegate { };
    public static event Action OnTournamentRankUpdate = delegate { };
    public static event Action OnTournamentScoreUpdate = delegate { };
   
    /// <summary>
    /// Restores saved state only when a tournament could still matter: levels remain, the saved
    /// level mark for this app version is above the last unlocked level, or a tournament id is
    /// already stored. The display name comes from Facebook, then GameServices, then a short unique
    /// id. If that name is null or empty, nothing is loaded.
    /// </summary>
    public void InitTournament()
    {
       
        if (isTournamentAvailable && !isTournamentStarted)
        {
            if (UserProfile.LastUnlokedLevel < UserProfile.TotalLevels || UserProfile.LastUnlokedLevel < PlayerPrefs.GetInt("LevelUpdateForVersion_" + UserProfile.instance.AppVersion) || PlayerPrefs.GetInt("TournamentId", 0) != 0)
            {
                if (Singleton<FacebookManager>.Instance != null && Singleton<FacebookManager>.Instance.isUserLoggedIn())
                {
                    UserProfile.UserName = Singleton<FacebookManager>.Instance.MeName;
                }
                else if (Singleton<GameServices>.Instance != null && Singleton<GameServices>.Instance.IsuserSignedIn())
                {
                    UserProfile.UserName = Singleton<GameServices>.Instance.GPGSName;
                }
                else
                {
                    UserProfile.UserName = UserProfile.instance.GetShortUniqueId();
                }

                if (UserProfile.UserName != null && UserProfile.UserName.Length > 0)
                {
                    TournamentId = PlayerPrefs.GetInt("TournamentId", 0);
                    TournamentSlotId = PlayerPrefs.GetInt("TournamentSlotId", 0);
                    TournamentStartTime = PlayerPrefs.GetString("TournamentStartTime", string.Empty);
                    TournamentRewardClaimStatus = PlayerPrefs.GetInt("TournamentRewardClaimStatus", 0);
                    TournamentTotalScore = PlayerPrefs.GetInt("TournamentTotalScore", 0);
                }
            }
        }
    }

    /// <summary>
    /// Waits delay seconds, posts the uid and name, and copies every known reply key into fields,
    /// most of them also into PlayerPrefs, before deciding anything. This order means
    /// CompletionTime has already set the timer when the remaining-time check runs. A network error
    /// leaves all state untouched. A false or missing Message, or a nonzero isClaim, resets
    /// everything. A malformed number or bool throws from Parse and ends the coroutine midway.
    /// </summary>
    public IEnumerator CheckTournamentEntry(float delay=0)
    {
        yield return new WaitForSeconds(delay);
        bool responseStatus = false;
        string url = "https://api.example/dev/tournamentchk.php";
        // Live users get the live endpoint; all other user types keep the dev one.
        if (Singleton<IpAddressManager>.Instance.gameUserType == IpAddressManager.GameUser.Live)
        {
            url = "https://api.example/live/tournamentchk.php";
        }

        WWWForm form = new WWWForm();
        form.AddField("uid", UserProfile.uniqueId);
        form.AddField("username", UserProfile.UserName);
        WWW www = new WWW(url, form);

        yield return www;
        if (www.error == null)
        {
            var response_api = Json.Deserialize(www.text) as Dictionary<string, object>;
            foreach (var item in response_api)
            {
                switch (item.Key)
                {
                    case "CompletionTime":
                        CalculateTotalSeconds(item.Value.ToString());
                        break;
                    case "StartTime":
                        TournamentStartTime = item.Value.ToString();
                        PlayerPrefs.SetString("TournamentStartTime", TournamentStartTime);
                        break;
                    case "EndTime":
                        break;
                    case "Tournament_Id":
                        TournamentId = int.Parse(item.Value.ToString());
                        PlayerPrefs.SetInt("TournamentId", TournamentId);
                        break;
                    case "SlotNo":
                        TournamentSlotId = int.Parse(item.Value.ToString());
                        PlayerPrefs.SetInt("TournamentSlotId", TournamentSlotId);
                        break;
                    case "Score":
                        TournamentTotalScore = int.Parse(item.Value.ToString());
                        PlayerPrefs.SetInt("TournamentTotalScore", TournamentTotalScore);
                        break;
                    case "isClaim":
                        TournamentRewardClaimStatus = int.Parse(item.Value.ToString());
                        break;
                    case "Message":
                        responseStatus = bool.Parse(item.Value.ToString());
                        break;
                }
            }


            // The start path can run only while isTournamentStarted is false, and it sets that
            // flag at the end, so the start screen is raised once.
            if (responseStatus==true && !isTournamentStarted)
            {
                if (TournamentRewardClaimStatus == 0)
                {
                    if (Singleton<TournamentTimerController>.Instance.TournamentRemainingTime > 0f)
                    {
                        Singleton<TournamentTimerController>.Instance.StartTimer();

                        // Adds the local player or refreshes their entry, so they are on the board
                        // before the server list arrives.
                        var foundPlayer = lstTournamentPlayersDetails.FindIndex(f => f.Unique_Id == UserProfile.uniqueId);

                        if (foundPlayer == -1)
                        {
                            lstTournamentPlayersDetails.Add(new TournamentPlayersDetails(UserProfile.uniqueId, TournamentId, TournamentSlotId, TournamentTotalScore));
                        }
                        else
                        {
                            lstTournamentPlayersDetails[foundPlayer].Tournament_Id = TournamentId;
                            lstTournamentPlayersDetails[foundPlayer].SlotNo = TournamentSlotId;
                            lstTournamentPlayersDetails[foundPlayer].Score = TournamentTotalScore;
                        }

                        lstTournamentPlayersDetails = lstTournamentPlayersDetails.OrderByDescending(f => f.Score).ToList();
                        OnTournamentDataFetched(true);
                        doShowStartScreen = true;
                        OnTournamentScreenStatus(1);
                        isTournamentStarted = true;
                    }

                    // Runs even when no time is left, so the board still loads for an ended
                    // tournament.
                    GetUsersList();
                }
                else
                {
                    ResetTournamentData();
                }
            }
            else
            {
                ResetTournamentData();
            }
        }
    }

    /// <summary>
    /// Turns an H:M:S string into seconds for the timer. For example, "01:02:03" gives 3600 + 120 +
    /// 3 = 3723. Fewer than three parts leave the remaining time unchanged, and parts after the
    /// third are ignored.
    /// </summary>
    private void CalculateTotalSeconds(string time)
    {
        if (time.Split(':').Length > 2)
        {
            int hours = int.Parse(time.Split(':')[0]);
            int minutes = int.Parse(time.Split(':')[1]);
            int seconds = int.Parse(time.Split(':')[2]);
            Singleton<TournamentTimerController>.Instance.TournamentRemainingTime = (hours * 60 * 60) + (minutes * 60) + seconds;
        }
    }

    /// <summary>
    /// Handles the reply the same way as CheckTournamentEntry, but without a delay or the
    /// not-started guard. It also handles an expired tournament: with no time left it marks the
    /// tournament completed, so the GetUsersList call below computes the final rank. The player's
    /// entry is merged whether or not time remains, and here their name is refreshed too.
    /// </summary>
    public IEnumerator CheckForTournamentTime()
    {
        bool responseStatus=false;
        string url = "https://api.example/dev/tournamentchk.php";
        if (Singleton<IpAddressManager>.Instance.gameUserType == IpAddressManager.GameUser.Live)
        {
            url = "https://api.example/live/tournament_time.php";
        }

        WWWForm form = new WWWForm();
        form.AddField("uid", UserProfile.uniqueId);
        form.AddField("tournamentid", TournamentId);
    
        WWW www = new WWW(url, form);
        yield return www;
        if (www.error == null)
        {
            var response_api = Json.Deserialize(www.text.Trim()) as Dictionary<string, object>;
            foreach (var item in response_api)
            {
                switch (item.Key)
                {
                    case "CompletionTime":
                        CalculateTotalSeconds(item.Value.ToString());
                        break;
                    case "EndTime":
                        break;
                    case "StartTime":
                        TournamentStartTime = item.Value.ToString();
                        PlayerPrefs.SetString("TournamentStartTime", TournamentStartTime);
                        break;
                    case "Tournament_Id":
                        TournamentId = int.Parse(item.Value.ToString());
                        PlayerPrefs.SetInt("TournamentId", TournamentId);
                        break;
                    case "SlotNo":
                        TournamentSlotId = int.Parse(item.Value.ToString());
                        PlayerPrefs.SetInt("TournamentSlotId", TournamentSlotId);
                        break;
                    case "isClaim":
                        TournamentRewardClaimStatus = int.Parse(item.Value.ToString());
                        break;
                    case "Message":
                        responseStatus=bool.Parse(item.Value.ToString());
                        break;
                    case "Score":
                        TournamentTotalScore = int.Parse(item.Value.ToString());
                        PlayerPrefs.SetInt("TournamentTotalScore", TournamentTotalScore);
                        break;
                }
            }

            if (responseStatus==true)
            {
                if (TournamentRewardClaimStatus == 0)
                {
                    // Clears the TournamentShowRescue flag whenever an unclaimed tournament is
                    // confirmed.
                    PlayerPrefs.SetInt("TournamentShowRescue", 0);
                   

                    if (Singleton<TournamentTimerController>.Instance.TournamentRemainingTime > 0f)
                    {
                        isTournamentStarted = true;
                        Singleton<TournamentTimerController>.Instance.StartTimer();
                      
                        OnTournamentDataFetched(true);
                    }
                    else
                    {
                        isTournamentStarted = false;
                        isTournamentCompleted = true;
                    }

                    var foundPlayer = lstTournamentPlayersDetails.FindIndex(f => f.Unique_Id == UserProfile.uniqueId);

                    if (foundPlayer == -1)
                    {
                        lstTournamentPlayersDetails.Add(new TournamentPlayersDetails(UserProfile.uniqueId, TournamentId, TournamentSlotId, TournamentTotalScore));
                    }
                    else
                    {
                        lstTournamentPlayersDetails[foundPlayer].Tournament_Id = TournamentId;
                        lstTournamentPlayersDetails[foundPlayer].SlotNo = TournamentSlotId;
                        lstTournamentPlayersDetails[foundPlayer].Score = TournamentTotalScore;
                        lstTournamentPlayersDetails[foundPlayer].Name = UserProfile.UserName;
                    }


                    lstTournamentPlayersDetails = lstTournamentPlayersDetails.OrderByDescending(f => f.Score).ToList();
                    GetUsersList();
                }
                else
                {
                    ResetTournamentData();
                }
            }
            else
            {
                ResetTournamentData();
            }
        }
    }

    /// <summary>
    /// Posts the score only when online.
    /// </summary>
    public void CallUpdateTournamentScore()
    {
        if (isTournamentAvailable && UserProfile.instance.isInternetAvailable())
        {
            StartCoroutine(UpdateTournamentScore());
        }
    }

    /// <summary>
    /// Sends the full current total, not the increment. The reply is never read, so a failed post
    /// leaves the server's score behind until the next post.
    /// </summary>
    public IEnumerator UpdateTournamentScore()
    {
        string url = "https://api.example/dev/tournamentchk.php";
        if (Singleton<IpAddressManager>.Instance.gameUserType == IpAddressManager.GameUser.Live)
        {
            url = "https://api.example/live/tournament_time.php";
        }

        WWWForm form = new WWWForm();
        form.AddField("uid", UserProfile.uniqueId);
        form.AddField("tournamentid", TournamentId);
        form.AddField("slotno", TournamentSlotId);
        form.AddField("starttime", TournamentStartTime);
        form.AddField("score", TournamentTotalScore);
        form.AddField("username", UserProfile.UserName);
        WWW www = new WWW(url, form);

        yield return www;
    }

    public void GetUsersList()
    {
        if (isTournamentAvailable&& UserProfile.instance.isInternetAvailable())
        StartCoroutine(GetUsersListHelper());
    }

    /// <summary>
    /// Posts the player's current state and merges each returned player into the leaderboard. Each
    /// data entry maps a field name to an inner dictionary. The outer key chooses the field, and
    /// each inner value is written to it in turn, so the last one stands. Names start as Guest
    /// User. An existing entry gets its id, slot and score updated.
    /// </summary>
    public IEnumerator GetUsersListHelper()
    {
        string url = "https://api.example/dev/tournamentchk.php";
        if (Singleton<IpAddressManager>.Instance.gameUserType == IpAddressManager.GameUser.Live)
        {
            url = "https://api.example/live/tournament_time.php";
        }

        WWWForm form = new WWWForm();
        form.AddField("uid", UserProfile.uniqueId);
        form.AddField("tournamentid", TournamentId);
        form.AddField("slotno", TournamentSlotId);
        form.AddField("starttime", TournamentStartTime);
        form.AddField("score", TournamentTotalScore);
        form.AddField("username", UserProfile.UserName);

        WWW www = new WWW(url, form);

        yield return www;
        if (www.error == null)
        {
            var player_list_api = Json.Deserialize(www.text) as Dictionary<string, object>;
            // Without a data key, the merge and its event are skipped, but the rank check below
            // still runs.
            if (player_list_api.ContainsKey("data"))
            {
                var response_data = (List<object>)player_list_api["data"];
                foreach (Dictionary<string, object> user_data in response_data)
                {
                    TournamentPlayersDetails playerData = new TournamentPlayersDetails();
                    playerData.Name = "Guest User";

                    foreach (var item in user_data)
                    {
                        var fetched_data = item.Value as Dictionary<string, object>;

                        foreach (var fetched_item in fetched_data)
                        {
                            switch (item.Key)
                            {
                                case "Unique_Id":
                                    playerData.Unique_Id = fetched_item.Value.ToString();
                                    break;
                                case "Tournament_Id":
                                    playerData.Tournament_Id = int.Parse(fetched_item.Value.ToString());
                                    break;
                                case "SlotNo":
                                    playerData.SlotNo = int.Parse(fetched_item.Value.ToString());
                                    break;
                                case "Score":
                                    playerData.Score = int.Parse(fetched_item.Value.ToString());
                                    break;
                                case "UserName":
                                    playerData.Name = fetched_item.Value.ToString();
                                    break;
                            }
                        }
                    }

                    var foundPlayer = lstTournamentPlayersDetails.FindIndex(f => f.Unique_Id == playerData.Unique_Id);

                    if (foundPlayer == -1)
                    {
                        lstTournamentPlayersDetails.Add(playerData);
                    }
                    else
                    {
                        lstTournamentPlayersDetails[foundPlayer].Tournament_Id = playerData.Tournament_Id;
                        lstTournamentPlayersDetails[foundPlayer].SlotNo = playerData.SlotNo;
                        lstTournamentPlayersDetails[foundPlayer].Score = playerData.Score;
                        if (lstTournamentPlayersDetails[foundPlayer].Unique_Id != UserProfile.uniqueId)
                        {
                            lstTournamentPlayersDetails[foundPlayer].Name = playerData.Name;
                        }
                        else
                        {
                            lstTournamentPlayersDetails[foundPlayer].Name = UserProfile.UserName;
                            // For the local player, the name stays the profile name and the
                            // server's score replaces the local total.
                            TournamentTotalScore = playerData.Score;
                        }
                    }
                }

                lstTournamentPlayersDetails = lstTournamentPlayersDetails.OrderByDescending(f => f.Score).ToList();

                OnTournamentUserListFetched();

            }

            // Ranks players so that tied players share a place and the next place is skipped. For
            // example, scores 50, 40, 40, 30 give ranks 1, 2, 2, 4: actualRank jumps to the next
            // position whenever the following score differs. The scan stops once actualRank passes
            // 10, so a player below that keeps playerRank 0.
            if (isTournamentCompleted)
            {
                int i = 0;
                int playerRank = 0;
                int actualRank = 1;
                foreach (var item in lstTournamentPlayersDetails)
                {
                    if (item.Unique_Id == UserProfile.uniqueId)
                    {
                        playerRank = actualRank;
                    }

                    if ((i + 1) < (Singleton<TournamentController>.Instance.lstTournamentPlayersDetails.Count))
                    {
                        if (Singleton<TournamentController>.Instance.lstTournamentPlayersDetails[i].Score != Singleton<TournamentController>.Instance.lstTournamentPlayersDetails[i + 1].Score)
                        {
                            actualRank = (i + 1) + 1;
                        }
                    }
                    i = i + 1;
                    if (actualRank > 10)
                    {
                        break;
                    }
                }

                // Only a rank of 1 to 10 earns the reward screen; anything else gets the close
                // screen.
                if (playerRank > 0 && playerRank <= 10)
                {
                    UserRank = playerRank;
                    OnTournamentRankUpdate();
                    doShowRewardScreen = true;
                    OnTournamentScreenStatus(3);                   
                }
                else
                {
                    doShowCloseScreen = true;
                    OnTournamentScreenStatus(2);
                }
            }

        }
    }

    /// <summary>
    /// Called by the timer when the countdown reaches zero. Setting isTournamentCompleted before
    /// fetching the list makes GetUsersListHelper compute the final rank.
    /// </summary>
    public void CallAfterTimerStop()
    {
        isTournamentStarted = false;
        isTournamentCompleted = true;
        OnTournamentDataFetched(false);
        GetUsersList();
    }
    public void CallClaim(Action<DataBaseManager.RequestStatus> callback)
    {
        if (isTournamentAvailable)
            StartCoroutine(ClaimReward(callback));
    }

    /// <summary>
    /// Posts the claim. A Message of true counts as success and triggers a full reset. The callback
    /// runs whenever the coroutine reaches the end, reporting Exception on a network error or on a
    /// false or missing Message.
    /// </summary>
    public IEnumerator ClaimReward(Action<DataBaseManager.RequestStatus> callback)
    {
        string url = "https://api.example/dev/tournamentchk.php";
        bool responseStatus = false;
        if (Singleton<IpAddressManager>.Instance.gameUserType == IpAddressManager.GameUser.Live)
        {
            url = "https://api.example/live/tournament_time.php";
        }

        WWWForm form = new WWWForm();
        form.AddField("uid", UserProfile.uniqueId);
        form.AddField("tournamentid", TournamentId);
        WWW www = new WWW(url, form);
        yield return www;
        if (www.error == null)
        {
            var response_api = Json.Deserialize(www.text.Trim()) as Dictionary<string, object>;
            foreach (var item in response_api)
            {
                switch (item.Key)
                {
                    case "Message":
                        responseStatus=bool.Parse(item.Value.ToString());
                        break;
                }
            }

            if (responseStatus==true)
            {
               
                doShowRewardScreen = false;
                ResetTournamentData();
            }
        }
        callback(responseStatus ? DataBaseManager.RequestStatus.Success : DataBaseManager.RequestStatus.Exception);
    }

    /// <summary>
    /// Clears saved and in-memory state, empties the leaderboard and zeroes the timer value, then
    /// tells listeners with false. Does nothing when tournaments are unavailable.
    /// </summary>
    public void ResetTournamentData()
    {
        if (isTournamentAvailable)
        {
            PlayerPrefs.SetInt("TournamentId", 0);
            PlayerPrefs.SetInt("TournamentSlotId", 0);
            PlayerPrefs.SetString("TournamentStartTime", string.Empty);
            PlayerPrefs.SetInt("TournamentRewardClaimStatus", 0);
            PlayerPrefs.SetInt("TournamentTotalScore", 0);

            TournamentId = 0;
            TournamentSlotId = 0;
            TournamentRewardClaimStatus = 0;
            TournamentStartTime = string.Empty;
            TournamentTotalScore = 0;
            lstTournamentPlayersDetails.Clear();
            Singleton<TournamentTimerController>.Instance.TournamentRemainingTime = 0;

            isTournamentCompleted = false;
            isTournamentStarted = false;
            doShowRewardScreen = false;
            doShowCloseScreen = false;
            doShowStartScreen = false;
            UserRank = -1;

            OnTournamentDataFetched(false);
        }
    }

    /// <summary>
    /// Adds points only while a tournament is running and the device is online, raises the score
    /// event, then posts the new total.
    /// </summary>
    public void IncreamentTournamentScore(int score)
    {
        if (isTournamentAvailable && isTournamentStarted && UserProfile.instance.isInternetAvailable())
        {
            TournamentTotalScore += score;
            OnTournamentScoreUpdate();
            CallUpdateTournamentScore();
        }
    }
}
#endregion
