/*
 * Shows the chest for the viewed episode's current tier, using the reward manager's start stamp
 * and reward list. The first timed reward whose hours still cover the elapsed time gives the box
 * by its sorted position: 0 wood, 1 gold, 2 silver. With hours 0, 72 and 120 and 100 hours
 * elapsed, silver is shown.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class TreasureBoxUnlockAnim : MonoBehaviour
{

	[SerializeField]
	Transform
		blackBg,
		blueBg,
		gold,
		silver,
		wood;
	Transform CurrentBox;

	public void DisplayTreasureBox ()
	{
		int episodeNo = UserProfile.instance.GetEpisodeNumberFromLevelNumber (UserProfile.LastUnlokedLevel);
		if (episodeNo >= EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber) {
			long timestamp = 0;
			long.TryParse (EpisodeRewardManager.instance.CurrentEpisodeStartTimer (), out timestamp);
			List<RewardTimerDetails> details = EpisodeRewardManager.instance.GetRewardsForEpisode (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber);
			// Rewards are ordered by hours so list position matches the box mapping.
			details = details.OrderBy (o => o.hours).ToList ();
			// A failed parse leaves timestamp 0, and FromBinary(0) is DateTime.MinValue, so the
			// elapsed time is huge and the wood fallback is used.
			long timeDifference = (long)(EpisodeRewardManager.instance.GetCurrentTime () - System.DateTime.FromBinary (timestamp)).TotalSeconds;
			RewardTimerDetails RewardsToDisplay = null;
			int Index = -1;
			details.ForEach ((o) => { 
				if (RewardsToDisplay == null) {
					Index++;
				}
				if ((o.hours != 0) && RewardsToDisplay == null && (timeDifference <= (o.hours * 60 * 60))) {
					RewardsToDisplay = o;
				}
			});
			if (RewardsToDisplay == null) {
				Index = 0;
				RewardsToDisplay = details.Find ((o) => {
					return o.hours == 0;
				});
			}


			// A position beyond 2 leaves CurrentBox as it was.
			if (Index == 0) {
				CurrentBox = wood;
			} else if (Index == 1) {
				CurrentBox = gold;
			} else if (Index == 2) {
				CurrentBox = silver;
			}
			CurrentBox.gameObject.SetActive (true);
		}
	}
}
