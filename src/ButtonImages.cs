/*
 * Holds a sprite list assigned in the Inspector for other scripts to read.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ButtonImages : MonoBehaviour {

    public List<Sprite> buttonImages;
}
