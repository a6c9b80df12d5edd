/*
 * Draws an immediate-mode GUI window for choosing which user's level path is active, with buttons
 * to reset that choice or go back to the block menu. The user toggles act as a radio group. Each
 * is redrawn from its own bool on every GUI pass. Whichever one reports true writes its name into
 * the static Constants.currentUser and clears every other bool, along with GamePlayUI.localPath.
 * The Local toggle reads and writes GamePlayUI.localPath directly, so that static flag is shared
 * with code outside this class.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GameEditor : MonoBehaviour
{
    /// <summary>
    /// Fits the GUI.WindowFunction delegate shape. windowID is never read, and every Rect is
    /// relative to the window's client area, with toggles stacked at x 5 in 20-unit steps from y
    /// 30.
    /// </summary>
    private void personWindow(int windowID)
    {
        GUI.Label(new Rect(5f, 5f, 100f, 20f), "Path Of Levels : ");
        // Toggles are checked top to bottom in one pass. If two are on at once, each true branch
        // overwrites currentUser and clears the others, so the lowest toggle still true wins.
        // Clicking a second toggle still works: an earlier branch clears that toggle's bool first,
        // but GUI.Toggle then returns the flipped value, true, and that branch clears the earlier
        // one.
        if ((this.ks = GUI.Toggle(new Rect(5f, 30f, 100f, 20f), this.ks, "Brent Lead")) == true)
        {
            // Every user branch also sets localPath to false, so the Local toggle further down
            // draws unchecked in this same pass unless it is clicked.
            Constants.currentUser = "Brentlead";
            this.ds = false;
            this.rachna = false;
            this.res = false;
            this.nilesh = false;
            this.mohil = false;
            this.yagnesh = false;
            this.hr = false;
            this.pr = false;
            this.o = false;
            GamePlayUI.localPath = false;
        }
        if ((this.ds = GUI.Toggle(new Rect(5f, 50f, 100f, 20f), this.ds, "Corin Lead")) == true)
        {
            Constants.currentUser = "Corinlead";
            this.ks = false;
            this.rachna = false;
            this.res = false;
            this.nilesh = false;
            this.mohil = false;
            this.yagnesh = false;
            this.hr = false;
            this.pr = false;
            this.o = false;
            GamePlayUI.localPath = false;
        }
        if ((this.rachna = GUI.Toggle(new Rect(5f, 70f, 100f, 20f), this.rachna, "Delia")) == true)
        {
            Constants.currentUser = "Delia";
            this.ks = false;
            this.ds = false;
            this.nilesh = false;
            this.res = false;
            this.mohil = false;
            this.yagnesh = false;
            this.hr = false;
            this.pr = false;
            this.o = false;
            GamePlayUI.localPath = false;
        }
        if ((this.nilesh = GUI.Toggle(new Rect(5f, 90f, 100f, 20f), this.nilesh, "Emil")) == true)
        {
            Constants.currentUser = "Emil";
            this.ks = false;
            this.ds = false;
            this.rachna = false;
            this.res = false;
            this.mohil = false;
            this.yagnesh = false;
            this.hr = false;
            this.pr = false;
            this.o = false;
            GamePlayUI.localPath = false;
        }
        if ((this.mohil = GUI.Toggle(new Rect(5f, 110f, 100f, 20f), this.mohil, "Farid")) == true)
        {
            Constants.currentUser = "Farid";
            this.ks = false;
            this.ds = false;
            this.rachna = false;
            this.res = false;
            this.nilesh = false;
            this.yagnesh = false;
            this.hr = false;
            this.pr = false;
            this.o = false;
            GamePlayUI.localPath = false;
        }
        if ((this.yagnesh = GUI.Toggle(new Rect(5f, 130f, 100f, 20f), this.yagnesh, "Gustav")) == true)
        {
            Constants.currentUser = "Gustav";
            this.ks = false;
            this.ds = false;
            this.rachna = false;
            this.res = false;
            this.nilesh = false;
            this.mohil = false;
            this.hr = false;
            this.pr = false;
            this.o = false;
            GamePlayUI.localPath = false;
        }
        if ((this.hr = GUI.Toggle(new Rect(5f, 150f, 100f, 20f), this.hr, "Hector")) == true)
        {
            Constants.currentUser = "Hector";
            this.ks = false;
            this.ds = false;
            this.rachna = false;
            this.res = false;
            this.nilesh = false;
            this.mohil = false;
            this.yagnesh = false;
            this.pr = false;
            this.o = false;
            GamePlayUI.localPath = false;
        }
        if ((this.pr = GUI.Toggle(new Rect(5f, 170f, 100f, 20f), this.pr, "Ivor")) == true)
        {
            Constants.currentUser = "Ivor";
            this.ks = false;
            this.ds = false;
            this.rachna = false;
            this.res = false;
            this.nilesh = false;
            this.mohil = false;
            this.yagnesh = false;
            this.hr = false;
            this.o = false;
            GamePlayUI.localPath = false;
        }
        if ((this.o = GUI.Toggle(new Rect(5f, 190f, 100f, 20f), this.o, "Other")) == true)
        {
            Constants.currentUser = "Other";
            this.ks = false;
            this.ds = false;
            this.rachna = false;
            this.res = false;
            this.nilesh = false;
            this.mohil = false;
            this.yagnesh = false;
            this.hr = false;
            this.pr = false;
            GamePlayUI.localPath = false;
        }
        // The name stored here differs from the label, so code that compares currentUser must
        // match the string set on the next line, not the label text.
        if ((this.res = GUI.Toggle(new Rect(5f, 210f, 100f, 20f), this.res, "Resource")) == true)
        {
            Constants.currentUser = "Res";
            this.ks = false;
            this.ds = false;
            this.rachna = false;
            this.o = false;
            this.nilesh = false;
            this.mohil = false;
            this.yagnesh = false;
            this.hr = false;
            this.pr = false;
            GamePlayUI.localPath = false;
        }
        // The result is written straight into the static GamePlayUI.localPath, so this toggle has
        // no field of its own. Because it is drawn last, the bools it clears only show as
        // unchecked on the next pass.
        if ((GamePlayUI.localPath = GUI.Toggle(new Rect(5f, 230f, 100f, 20f), GamePlayUI.localPath, "Local")) == true)
        {
            Constants.currentUser = "Local";
            this.ks = false;
            this.ds = false;
            this.rachna = false;
            this.res = false;
            this.nilesh = false;
            this.mohil = false;
            this.yagnesh = false;
            this.hr = false;
            this.pr = false;
            this.o = false;
        }
        // Reset leaves currentUser unchanged in this pass but sets localPath true. On the next
        // pass the Local toggle reads true and sets currentUser to Local, so Reset ends on the
        // Local choice, not on no choice.
        if (GUI.Button(new Rect(150f, 285f, 80f, 20f), "Reset"))
        {
            this.ks = false;
            this.ds = false;
            this.rachna = false;
            this.res = false;
            this.nilesh = false;
            this.mohil = false;
            this.yagnesh = false;
            this.hr = false;
            this.pr = false;
            this.o = false;
            GamePlayUI.localPath = true;
        }
        // Clears personScreen and every other screen flag, leaving only blockScreen set.
        if (GUI.Button(new Rect(250f, 285f, 80f, 20f), "Menu"))
        {
            this.candyScreen = false;
            this.blockScreen = true;
            this.moveCandyScreen = false;
            this.stickScreen = false;
            this.bugScreen = false;
            this.diamondScreen = false;
            this.objectiveScreen = false;
            this.personScreen = false;
            this.Goalpathwindow = false;
            // Returns the scroll views and containers to their starting positions. candyScroll
            // alone is put at x 10 rather than at the origin.
            this.blockScroll.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            this.candyScroll.transform.localPosition = new Vector3(10f, 0.0f, 0.0f);
            this.BlockContainer.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            this.CandyContainer.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            this.ExtraContainer.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            // Sets layer to 256 and points objectRoot and SelectedObjectText back at their first
            // set, objectRoot1 and SelectedObjectText1, so later code reads those targets.
            this.layer = 256;
            this.objectRoot = this.objectRoot1;
            this.SelectedObjectText = this.SelectedObjectText1;
            this.idsTxt.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }
}
