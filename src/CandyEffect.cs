using System.Collections;
using UnityEngine;

/// <summary>
/// Moves a candy on the board: the fall into its new block, the small pop of a swap and the spin
/// while the board shuffles.
/// </summary>
public class CandyEffect : MonoBehaviour
{
	/// <summary>
	/// Waits delay seconds, then slides the candy's local position to endPos over moveTime seconds.
	/// </summary>
	public IEnumerator FallingAnimation(Vector3 endPos, float delay, float moveTime)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		Vector3 startPos = transform.localPosition;
		float elapsed = 0f;
		while (elapsed < moveTime)
		{
			transform.localPosition = Vector3.Lerp(startPos, endPos, elapsed / moveTime);
			yield return null;
			elapsed += Time.deltaTime;
		}
		transform.localPosition = endPos;
	}

	/// <summary>
	/// Scales the candy up a little while it is being swapped, or back to its size.
	/// </summary>
	public void SwapAnimation(bool start)
	{
		transform.localScale = start ? new Vector3(1.1f, 1.1f, transform.localScale.z) : new Vector3(1f, 1f, transform.localScale.z);
	}

	/// <summary>
	/// Turns the candy once around while the board is shuffled.
	/// </summary>
	public void startRotateAnim()
	{
		StartCoroutine(Rotate(0.5f));
	}

	IEnumerator Rotate(float time)
	{
		float elapsed = 0f;
		while (elapsed < time)
		{
			transform.localEulerAngles = new Vector3(0f, 0f, 360f * elapsed / time);
			yield return null;
			elapsed += Time.deltaTime;
		}
		transform.localEulerAngles = Vector3.zero;
	}
}
