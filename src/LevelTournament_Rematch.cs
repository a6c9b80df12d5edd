/*
 * Builds the rematch screen's reward row from the current tournament's reward list. Start turns on
 * the matching reward objects, fills in their amounts and orders them in reward-list order, with
 * the infinite-life reward forced last. It shrinks the row when it holds many rewards and hides
 * the plus sign on whichever active item ends up last. The close button pops the screen at once
 * through the StackManager.
 */
using System.Collections.Generic;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class LevelTournament_Rematch : MonoBehaviour
{
    public List<GameObject> PowerContainer = new List<GameObject>();
    public Text Title_txt;
    public Transform rewardsContainer;
    private TournamentTypes CurrentActiveType;
    private List<RewardDetails> rewards = new List<RewardDetails>();
    void Start()
    {
        // With no current tournament, the reward objects keep their initial state and only the
        // ordering and plus-sign pass below runs.
        if(Singleton<LevelTournamentManager>.Instance.CurrentTournamentDetails != null){
            rewards = Singleton<LevelTournamentManager>.Instance.CurrentTournamentDetails.rewards;
            CurrentActiveType = Singleton<LevelTournamentManager>.Instance.CurrentTournamentDetails.tournamentType;
            // More than six rewards scales the row to 0.7 and five or six rewards scale it to
            // 0.78; with four or fewer, the scale is left unchanged.
            if (rewards.Count > 6)
            {
                rewardsContainer.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }
            else if (rewards.Count > 4)
            {
                rewardsContainer.transform.localScale = new Vector3(0.78f, 0.78f, 0.78f);
            }
            for (int i = 0; i < rewards.Count; i++)
            {
                // A reward matches the object whose name equals its Id as a string; rewards with
                // no matching object are skipped.
                int _index = PowerContainer.FindIndex(f => f.name == rewards[i].Id.ToString());
                if(_index > -1){
                    PowerContainer[_index].SetActive(true);
                    if (PowerContainer[_index].name == "InfiniteLife"){
                        // A value of 1 uses the "txt_2Hours" text, and any other value uses
                        // "txt_HoursLife"; both replace "###" with the value.
                        if (rewards[i].Value == 1)
                            PowerContainer[_index].transform.Find("Image/Text").GetComponent<Text>().text = Singleton<LocaleManager>.Instance.GetFormattedTextFromID("txt_2Hours", new TextFormation("###", ""+rewards[i].Value));
                        else
                            PowerContainer[_index].transform.Find("Image/Text").GetComponent<Text>().text = Singleton<LocaleManager>.Instance.GetFormattedTextFromID("txt_HoursLife", new TextFormation("###", "" + rewards[i].Value));
                    }

                    else{                        
                        PowerContainer[_index].transform.Find("Image/Text").gameObject.SetActive(true);
                        PowerContainer[_index].transform.Find("Image/Text").GetComponent<Text>().text = rewards[i].Value.ToString();
                    }
                    

                    // Moving each matched object to the end in loop order makes the sibling order
                    // follow the reward list.
                    PowerContainer[_index].transform.SetAsLastSibling();  
                }
            }
        }


       
        var unlockedRewards = new List<GameObject>();
        // Infinite life is moved after every other reward, whatever its position in the list.
        if (rewardsContainer.Find("InfiniteLife") != null && rewardsContainer.Find("InfiniteLife").gameObject.activeSelf) rewardsContainer.Find("InfiniteLife").SetAsLastSibling();
        foreach (Transform t in rewardsContainer)
        {
            if (t.gameObject.activeSelf)
                unlockedRewards.Add(t.gameObject);
        }

        // Only the last active child loses its plus sign, so plus signs appear only between
        // rewards.
        if (unlockedRewards.Count > 0 && unlockedRewards[unlockedRewards.Count - 1] != null)
        {
            var lastElement = unlockedRewards[unlockedRewards.Count - 1];
            if (lastElement != null && lastElement.transform.Find("Image-plus") != null)
            {
                lastElement.transform.Find("Image-plus").gameObject.SetActive(false);
            }
        }
    }
    public void OnClosePressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.Green_button_type_1);

            OnClose();
        }
    }
    void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed();
    }
    void OnDisable()
    {
    }
}
