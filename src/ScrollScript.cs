/*
 * Scrolls the renderer's main texture horizontally, offset by elapsed time times speed.
 */
using UnityEngine;

public class ScrollScript : MonoBehaviour
{
	public float speed;

	void Update ()
	{
		GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (Time.time * speed, 0);
	}
}
