using Spine.Unity;
using UnityEngine;

/// <summary>
/// The first boss in its tutorial video: the thunder attack and back to idle.
/// </summary>
public class Boss1HelpAnimationController : MonoBehaviour
{
	public static Boss1HelpAnimationController instance = null;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void Play(string animation, bool loop)
	{
		SkeletonAnimation skeleton = GetComponent<SkeletonAnimation>();
		if (skeleton != null)
		{
			skeleton.state.SetAnimation(0, animation, loop);
		}
	}

	public void BossThunderShock()
	{
		Play("Thunder_Shock", false);
	}

	public void OnBoss_Idle()
	{
		Play("Idle", true);
	}
}
