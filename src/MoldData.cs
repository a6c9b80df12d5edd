/*
 * Holds a public list of color strings and a list of flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoldData : MonoBehaviour {

	public List<string> colors;
	public List<bool> colorsStatus;

}
