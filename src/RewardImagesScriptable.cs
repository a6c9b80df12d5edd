/*
 * Asset, created from the GPScriptables menu, holding a serialized list that pairs each
 * GameRewardType with a Sprite.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[CreateAssetMenu (fileName = "RewardImagesScriptable", menuName = "GPScriptables/RewardImagesScriptable", order = 3)]
public class RewardImagesScriptable : ScriptableObject
{
	[SerializeField]
	public List<RewardImageManager> rewardImages = new List<RewardImageManager> ();
}

[Serializable]
public class RewardImageManager
{
	public GameRewardType rewardType;
	public Sprite rewardImage;

	public RewardImageManager (GameRewardType _rewardType, Sprite _rewardImage)
	{
		rewardType = _rewardType;
		rewardImage = _rewardImage;
	}
}
