using UnityEngine;

/// <summary>
/// The arrow hint over a striped candy, tinted in the candy's colour: ColorToChange for the glow,
/// lineColorToChange for the arrow lines (children named "line...").
/// </summary>
public class arrow_hint_anim : MonoBehaviour
{
	public Color ColorToChange = Color.white;
	public Color lineColorToChange = Color.white;

	void Start()
	{
		foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>(true))
		{
			sr.color = sr.name.StartsWith("line") ? lineColorToChange : ColorToChange;
		}
	}
}
