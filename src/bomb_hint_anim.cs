using UnityEngine;

/// <summary>
/// The ring hint around a bomb candy, tinted in the candy's colour.
/// </summary>
public class bomb_hint_anim : MonoBehaviour
{
	public Color ColorToChange = Color.white;

	void Start()
	{
		foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>(true))
		{
			sr.color = ColorToChange;
		}
	}
}
