using Spine.Unity;
using UnityEngine;

/// <summary>
/// The rabbit in the box-coin tutorial video, cheering once the objective is met.
/// </summary>
public class RabbitHelpAnimationController : MonoBehaviour
{
	public static RabbitHelpAnimationController instance = null;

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

	public void RabbitObjectiveComplete()
	{
		SkeletonAnimation skeleton = GetComponent<SkeletonAnimation>();
		if (skeleton != null)
		{
			skeleton.state.SetAnimation(0, "Objective_Complete", false);
		}
	}
}
