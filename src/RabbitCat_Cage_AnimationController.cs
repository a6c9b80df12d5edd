using System.Collections;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// The rabbit and cat locked in the cage of a quest level: afraid and sad while the boss attacks,
/// happy when a match frees them, and flying away once the cage's cloud bursts.
/// </summary>
public class RabbitCat_Cage_AnimationController : MonoBehaviour
{
	public static RabbitCat_Cage_AnimationController instance = null;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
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

	public void StartAfraidAnimation()
	{
		Play("Afraid", true);
	}

	public void StartSadAnimation()
	{
		Play("Sad", true);
	}

	public void RabbitCatHappyAnimation()
	{
		Play("Happy", false);
	}

	/// <summary>
	/// Bursts the cloud cage ("cloud" child) around the pair.
	/// </summary>
	public void ClouBlast()
	{
		Transform cloud = transform.Find("cloud");
		if (cloud != null)
		{
			cloud.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Flies the pair up off the screen over one second.
	/// </summary>
	public IEnumerator StartFlyAnimation()
	{
		Play("Fly", true);
		Vector3 start = transform.position;
		Vector3 end = start + new Vector3(0f, 10f, 0f);
		float elapsed = 0f;
		while (elapsed < 1f)
		{
			transform.position = Vector3.Lerp(start, end, elapsed);
			yield return null;
			elapsed += Time.deltaTime;
		}
		transform.position = end;
	}
}
