using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One bird obstacle on the board: the blocks it covers, the particles of its cells and the
/// animator that plays its reaction when a match hits it.
/// </summary>
public class BirdGestureAnimation
{
	public List<BlockManager> blockList = new List<BlockManager>();
	public List<PrincessparticleDetails> particleBlockDetails = new List<PrincessparticleDetails>();
	public Animator birdAnimator;

	/// <summary>
	/// Plays the hit reaction named by trigger ("HitNormal" or "HitStripe").
	/// </summary>
	public void OnBirdHit(string trigger)
	{
		if (birdAnimator != null)
		{
			birdAnimator.SetTrigger(trigger);
		}
	}
}
