/*
 * Tints a renderer's gradient material by writing its "_ColorTop", "_ColorMid", "_ColorBot" and
 * "_Middle" shader properties. setColor maps a colour id to a dark/bright pair of colours and
 * writes them to a band chosen by position. Position 4 starts a pair of iTween value tweens that
 * hand off to each other on completion, so the top colour cycles back and forth with no end.
 * setMiddle separately animates "_Middle" from near 0 to near 1 over half a second.
 */
using UnityEngine;

public class HueShifter :MonoBehaviour
{
    void Start() {}

    /// <summary>
    /// Runs one rising pass of the cycle. Its oncomplete calls Updatecolor2, which calls this
    /// method again, so the loop keeps going for as long as the tweens run on this object.
    /// </summary>
    void Updatecolor1()
    {

        float red = 0;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.001f, "to", 0.99f, "time", 1, "easetype", "linear", "oncomplete","Updatecolor2", "oncompletetarget",gameObject, "onupdate", (System.Action<object>)((newVal) => 
        {
            if ((float)newVal >= 0)
            {
                red = (float)newVal;
                // The tweened value sets red and blue and its inverse sets green, so 0.5 gives
                // (0.5, 0.5, 0.25).
                GetComponent<Renderer>().material.SetColor("_ColorTop", new Color(red , 1 - red, red / 2));
            }
        })));
    }

    /// <summary>
    /// Falling pass, from 0.99 back down to 0.001, which hands control back to Updatecolor1.
    /// </summary>
    void Updatecolor2()
    {

        float red = 0;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.99f, "to", 0.001f, "time", 1, "easetype", "linear", "oncomplete", "Updatecolor1", "oncompletetarget", gameObject, "onupdate", (System.Action<object>)((newVal) =>
        {
            if ((float)newVal >= 0)
            {
                red = (float)newVal;
                GetComponent<Renderer>().material.SetColor("_ColorTop", new Color(red , 1 - red, red / 2));
            }
        })));
    }

    /// <summary>
    /// An id outside "1" to "7" leaves both colours white, and a position outside 1 to 4 changes
    /// nothing.
    /// </summary>
    public void setColor(int Position, string ColorId)
    {
        Color colorFrom = new Color(1f,1f,1f);
		Color colorTo = new Color(1f,1f,1f);

		if(ColorId == "1"){
			// Each pair is a dark shade and a brighter shade of the same hue, given in 0–255
			// channels; for example, 172 becomes about 0.675.
			colorFrom = new Color (fValue(0), fValue(15), fValue(50), 1);
			colorTo = new Color (fValue(0), fValue(114), fValue(172), 1);
		} else if(ColorId == "2"){
			colorFrom = new Color (fValue(50), fValue(21), fValue(0), 1);
			colorTo = new Color (fValue(176), fValue(69), fValue(0), 1);
		} 
		else if(ColorId == "3"){
			colorFrom = new Color (fValue(31), fValue(0), fValue(50), 1);
			colorTo = new Color (fValue(89), fValue(0), fValue(155), 1);
		} 
		else if(ColorId == "4"){
			colorFrom = new Color (fValue(50), fValue(49), fValue(0), 1);
			colorTo = new Color (fValue(155), fValue(125), fValue(0), 1);
		} 
		else if(ColorId == "5"){
			colorFrom = new Color (fValue(12), fValue(44), fValue(0), 1);
			colorTo = new Color (fValue(10), fValue(140), fValue(0), 1);
		} 
		else if(ColorId == "6"){
			colorFrom = new Color (fValue(69), fValue(0), fValue(0), 1);
			colorTo = new Color (fValue(157), fValue(0), fValue(0), 1);
		} 
		else if(ColorId == "7"){
			colorFrom = new Color (fValue(50), fValue(0), fValue(45), 1);
			colorTo = new Color (fValue(155), fValue(0), fValue(132), 1);
		} 

        // Positions 1 and 2 each span two adjacent bands, with the dark colour on the upper band.
        if(Position == 1)
        {
            this.GetComponent<Renderer>().material.SetColor("_ColorTop", colorFrom);
            this.GetComponent<Renderer>().material.SetColor("_ColorMid", colorTo);
        }
        else if (Position == 2)
        {
            this.GetComponent<Renderer>().material.SetColor("_ColorMid", colorFrom);
            this.GetComponent<Renderer>().material.SetColor("_ColorBot", colorTo);
        }
        else if (Position == 3)
        {
            this.GetComponent<Renderer>().material.SetColor("_ColorBot", colorTo);
        }
        else if (Position == 4)
        {
            // Starts the endless top-colour cycle, which replaces any fixed "_ColorTop" from the
            // position 1 branch on each tween update.
            Updatecolor1();
        }

    }

    /// <summary>
    /// Each call starts a new half-second linear tween of "_Middle" from 0.001 to 0.99.
    /// </summary>
    public void setMiddle(float val)
    {

        float newMiddle = 0;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.001f, "to", 0.99f, "time", 0.5f, "easetype", "linear", "onupdate", (System.Action<object>)((newVal) =>
        {
            if ((float)newVal >= 0)
            {
                newMiddle = (float)newVal;
                GetComponent<Renderer>().material.SetFloat("_Middle", newMiddle);
            }
        })));
    }

	/// <summary>
	/// Converts a 0–255 channel value to Unity's 0–1 range, so 255 becomes 1.
	/// </summary>
	private float fValue(float f)
	{
		return f / 255;
	}

}
