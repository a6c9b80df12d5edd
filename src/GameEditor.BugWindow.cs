/*
 * Draws the editor window where a level's bug settings are edited, using Unity's immediate-mode
 * GUI, which rebuilds every control on each GUI event. Two optional scroll panels sit side by
 * side. The left one is shown when the positive toggle is on, the right one when the negative
 * toggle is on. Each row's toggle writes into a boolean array, and a checked row shows a
 * probability text field, plus a count field on some rows, that writes into parallel string arrays
 * and count fields. Two move fields sit below the panels, and a Menu button switches the editor
 * back to its block screen and resets several scene objects.
 */
using UnityEngine;

public partial class GameEditor : MonoBehaviour {
	/// <summary>
	/// Its (int windowID) signature matches a GUI.Window callback, and Unity may call it several
	/// times per frame (layout, repaint, input). Every call draws the whole window again and stores
	/// each control's returned value straight back into a field, so the fields are the only place
	/// the edited state lives. All rects here are relative to the window, or to a scroll view's
	/// content while inside one.
	/// </summary>
	void BugWindow(int windowID) {
		//Positive and Negative probability//
		bool isPosBug;
		// The chained assignment calls GUI.Toggle once and stores its result in both the field and
		// the local. The field keeps the checkbox state for the next frame, and the local decides
		// whether the panel is drawn in this pass.
		PosBugProb = isPosBug = GUI.Toggle (new Rect (0, 5, 170, 20),PosBugProb, "Positive Bug Probablity"); 
		// While this is unchecked nothing below is drawn, but posBugSurprise and
		// posBugSurpriseProb keep their values. Hiding the panel does not clear any setting.
		if (isPosBug) {
			// The 240x230 viewport sits at (0,30) in the window and shows part of a 400x1300
			// content area. scrollPosition must be written back each frame or the panel snaps back
			// to the top. From here until EndScrollView, every rect is measured in content
			// coordinates.
			scrollPosition = GUI.BeginScrollView (new Rect (0, 30, 240, 230), scrollPosition, new Rect (0, 0, 400, 1300));
			// The icons are decoration only: they take no input and are drawn before the toggles,
			// so any control that overlaps them is painted on top. Each icon is 20x20 at x 110, on
			// a 25-pixel vertical step that matches the row spacing of the toggles. Resources.Load
			// runs again for every icon on every GUI call.
			GUI.DrawTexture (new Rect (110, 25, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_1", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 50, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_2", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 75, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_3", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 100, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_4", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 125, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_5", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 150, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_6", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 175, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_7", typeof(Texture2D)));
			GUI.DrawTexture (new Rect (110, 200, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/butterfly", typeof(Texture2D)));


			// This block starts a new icon group at y 250, leaving a 50-pixel gap after the
			// butterfly at y 200.
			GUI.DrawTexture (new Rect (110, 250, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_1_Stripe_Side", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 275, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_2_Stripe_Side", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 300, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_3_Stripe_Side", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 325, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_4_Stripe_Side", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 350, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_5_Stripe_Side", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 375, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_6_Stripe_Side", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 400, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_7_Stripe_Side", typeof(Texture2D)));


			// These Stripe_Up icons use exactly the same rectangles as the Stripe_Side icons drawn
			// just above (y 250 to 400). Because they are drawn later, they are the ones that end
			// up visible there.
			GUI.DrawTexture (new Rect (110, 250, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_1_Stripe_Up", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 275, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_2_Stripe_Up", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 300, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_3_Stripe_Up", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 325, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_4_Stripe_Up", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 350, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_5_Stripe_Up", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 375, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_6_Stripe_Up", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 400, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_7_Stripe_Up", typeof(Texture2D)));

			// Wrapper icons run from y 450 to 600. Together with the blast, side-stripe and
			// up-stripe groups below, they keep the 25-pixel step with a 50-pixel gap between
			// groups.
			GUI.DrawTexture (new Rect (110, 450, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_1_Wrapper", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 475, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_2_Wrapper", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 500, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_3_Wrapper", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 525, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_4_Wrapper", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 550, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_5_Wrapper", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 575, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_6_Wrapper", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 600, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_7_Wrapper", typeof(Texture2D)));


			// The blast group covers y 650 to 800, then a gap before the second run of side-stripe
			// icons at 850.
			GUI.DrawTexture (new Rect (110, 650, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_1_Blast", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 675, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_2_Blast", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 700, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_3_Blast", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 725, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_4_Blast", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 750, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_5_Blast", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 775, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_6_Blast", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 800, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_7_Blast", typeof(Texture2D)));

			// This group loads the same Stripe_Side textures as the block at y 250, this time at y
			// 850 to 1000.
			GUI.DrawTexture (new Rect (110, 850, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_1_Stripe_Side", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 875, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_2_Stripe_Side", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 900, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_3_Stripe_Side", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 925, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_4_Stripe_Side", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 950, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_5_Stripe_Side", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 975, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_6_Stripe_Side", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 1000, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_7_Stripe_Side", typeof(Texture2D)));


			// A second run of Stripe_Up icons, at y 1050 to 1200, which does not overlap anything
			// else.
			GUI.DrawTexture (new Rect (110, 1050, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_1_Stripe_Up", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 1075, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_2_Stripe_Up", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 1100, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_3_Stripe_Up", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 1125, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_4_Stripe_Up", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 1150, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_5_Stripe_Up", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 1175, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_6_Stripe_Up", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 1200, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_7_Stripe_Up", typeof(Texture2D)));
			// The party-pack icon sits at y 1225, the last row of the content area. 1225 + 20 =
			// 1245 stays inside the 1300-pixel content height.
			GUI.DrawTexture (new Rect (110, 1225, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/party-pack", typeof(Texture2D)));

			// Every row below follows one pattern. A toggle 120 wide at x 0 writes into
			// posBugSurprise[i]. When it is checked, a "Prob" label at x 130 and a text field at x
			// 165 read and write posBugSurpriseProb[i]. The row's y is its position in the list
			// times 25.
			bool isNormalIce;
			// Rows 0 to 24 use array indices equal to the row number, so the index and y line up
			// (index 4 sits at y 100).
			posBugSurprise[0] = isNormalIce = GUI.Toggle (new Rect (0, 0, 120, 20),posBugSurprise[0], "Normal Ice cream");		   
			if(isNormalIce){
				GUI.Label (new Rect (130, 0, 30, 20), "Prob");
				// The third argument caps the field at 3 characters. The text is stored as typed
				// and is not parsed or checked here, so it may be empty or hold non-digits. When
				// the toggle is off, the field is not drawn but the old string stays in the array.
				posBugSurpriseProb[0] = GUI.TextField (new Rect (165, 0, 25, 20), posBugSurpriseProb[0], 3);
			}
			bool isBlueIce;
			posBugSurprise[1] = isBlueIce = GUI.Toggle (new Rect (0, 25, 120, 20),posBugSurprise[1], "Blue Ice cream");		   
			if(isBlueIce){
				GUI.Label (new Rect (130, 25, 30, 20), "Prob");
				posBugSurpriseProb[1] = GUI.TextField (new Rect (165, 25, 25, 20), posBugSurpriseProb[1], 3);
			}
			bool isOrangeIce;
			posBugSurprise[2] = isOrangeIce = GUI.Toggle (new Rect (0, 50, 120, 20),posBugSurprise[2], "Orange Ice cream");		   
			if(isOrangeIce){
				GUI.Label (new Rect (130, 50, 30, 20), "Prob");
				posBugSurpriseProb[2] = GUI.TextField (new Rect (165, 50, 25, 20), posBugSurpriseProb[2], 3);
			}
			bool isPurpleIce;
			posBugSurprise[3] = isPurpleIce = GUI.Toggle (new Rect (0, 75, 120, 20),posBugSurprise[3], "Purple Ice cream");		   
			if(isPurpleIce){
				GUI.Label (new Rect (130, 75, 30, 20), "Prob");
				posBugSurpriseProb[3] = GUI.TextField (new Rect (165, 75, 25, 20), posBugSurpriseProb[3], 3);
			}
			bool isYellowIce;
			posBugSurprise[4] = isYellowIce = GUI.Toggle (new Rect (0, 100, 120, 20),posBugSurprise[4], "Yellow Ice cream");		   
			if(isYellowIce){
				GUI.Label (new Rect (130, 100, 30, 20), "Prob");
				posBugSurpriseProb[4] = GUI.TextField (new Rect (165, 100, 25, 20), posBugSurpriseProb[4], 3);
			}
			bool isGreenIce;
			posBugSurprise[5] = isGreenIce = GUI.Toggle (new Rect (0, 125, 120, 20),posBugSurprise[5], "Green Ice cream");		   
			if(isGreenIce){
				GUI.Label (new Rect (130, 125, 30, 20), "Prob");
				posBugSurpriseProb[5] = GUI.TextField (new Rect (165, 125, 25, 20), posBugSurpriseProb[5], 3);
			}
			bool isRedIce;
			posBugSurprise[6] = isRedIce = GUI.Toggle (new Rect (0, 150, 120, 20),posBugSurprise[6], "Red Ice cream");		   
			if(isRedIce){
				GUI.Label (new Rect (130, 150, 30, 20), "Prob");
				posBugSurpriseProb[6] = GUI.TextField (new Rect (165, 150, 25, 20), posBugSurpriseProb[6], 3);
			}
			bool isPinkIce;
			posBugSurprise[7] = isPinkIce = GUI.Toggle (new Rect (0, 175, 120, 20),posBugSurprise[7], "Pink Ice cream");		   
			if(isPinkIce){
				GUI.Label (new Rect (130, 175, 30, 20), "Prob");
				posBugSurpriseProb[7] = GUI.TextField (new Rect (165, 175, 25, 20), posBugSurpriseProb[7], 3);
			}
			bool isRainIce;
			// Index 8 ends the ice-cream group. The StripeR rows that follow use indices 9 to 16
			// at y 225 to 400.
			posBugSurprise[8] = isRainIce = GUI.Toggle (new Rect (0, 200, 120, 20),posBugSurprise[8], "Rainbow Ice cream");		   
			if(isRainIce){
				GUI.Label (new Rect (130, 200, 30, 20), "Prob");
				posBugSurpriseProb[8] = GUI.TextField (new Rect (165, 200, 25, 20), posBugSurpriseProb[8], 3);
			}
			bool isNormalStripeR;
			// The local names are only used as the if condition. The array index is what ties a
			// row to its stored setting, so renaming a local changes nothing.
			posBugSurprise[9] = isNormalStripeR = GUI.Toggle (new Rect (0, 225, 120, 20),posBugSurprise[9], "Normal StripeR");		   
			if(isNormalStripeR){
				GUI.Label (new Rect (130, 225, 30, 20), "Prob");
				posBugSurpriseProb[9] = GUI.TextField (new Rect (165, 225, 25, 20), posBugSurpriseProb[9], 3);
			}
			bool isBlueStripeR;
			posBugSurprise[10] = isBlueStripeR = GUI.Toggle (new Rect (0, 250, 120, 20),posBugSurprise[10], "Blue StripeR");		   
			if(isBlueStripeR){
				GUI.Label (new Rect (130, 250, 30, 20), "Prob");
				posBugSurpriseProb[10] = GUI.TextField (new Rect (165, 250, 25, 20), posBugSurpriseProb[10], 3);
			}
			bool isOrangeStripeR;
			posBugSurprise[11] = isOrangeStripeR = GUI.Toggle (new Rect (0, 275, 120, 20),posBugSurprise[11], "Orange StripeR");		   
			if(isOrangeStripeR){
				GUI.Label (new Rect (130, 275, 30, 20), "Prob");
				posBugSurpriseProb[11] = GUI.TextField (new Rect (165, 275, 25, 20), posBugSurpriseProb[11], 3);
			}
			bool isPurpleStripeR;
			posBugSurprise[12] = isPurpleStripeR = GUI.Toggle (new Rect (0, 300, 120, 20),posBugSurprise[12], "Purple StripeR");		   
			if(isPurpleStripeR){
				GUI.Label (new Rect (130, 300, 30, 20), "Prob");
				posBugSurpriseProb[12] = GUI.TextField (new Rect (165, 300, 25, 20), posBugSurpriseProb[12], 3);
			}
			bool isYellowStripeR;
			posBugSurprise[13] = isYellowStripeR = GUI.Toggle (new Rect (0, 325, 120, 20),posBugSurprise[13], "Yellow StripeR");		   
			if(isYellowStripeR){
				GUI.Label (new Rect (130, 325, 30, 20), "Prob");
				posBugSurpriseProb[13] = GUI.TextField (new Rect (165, 325, 25, 20), posBugSurpriseProb[13], 3);
			}
			bool isGreenStripeR;
			posBugSurprise[14] = isGreenStripeR = GUI.Toggle (new Rect (0, 350, 120, 20),posBugSurprise[14], "Green StripeR");		   
			if(isGreenStripeR){
				GUI.Label (new Rect (130, 350, 30, 20), "Prob");
				posBugSurpriseProb[14] = GUI.TextField (new Rect (165, 350, 25, 20), posBugSurpriseProb[14], 3);
			}
			bool isRedStripeR;
			posBugSurprise[15] = isRedStripeR = GUI.Toggle (new Rect (0, 375, 120, 20),posBugSurprise[15], "Red StripeR");		   
			if(isRedStripeR){
				GUI.Label (new Rect (130, 375, 30, 20), "Prob");
				posBugSurpriseProb[15] = GUI.TextField (new Rect (165, 375, 25, 20), posBugSurpriseProb[15], 3);
			}
			bool isPinkStripeR;
			posBugSurprise[16] = isPinkStripeR = GUI.Toggle (new Rect (0, 400, 120, 20),posBugSurprise[16], "Pink StripeR");		   
			if(isPinkStripeR){
				GUI.Label (new Rect (130, 400, 30, 20), "Prob");
				posBugSurpriseProb[16] = GUI.TextField (new Rect (165, 400, 25, 20), posBugSurpriseProb[16], 3);
			}
			bool isNormalBomb;
			// The bomb group takes indices 17 to 24 at y 425 to 600. After it the rows keep their
			// 25-pixel spacing, but the indices stop following the row order.
			posBugSurprise[17] = isNormalBomb = GUI.Toggle (new Rect (0, 425, 120, 20),posBugSurprise[17], "Normal Bomb");		   
			if(isNormalBomb){
				GUI.Label (new Rect (130, 425, 30, 20), "Prob");
				posBugSurpriseProb[17] = GUI.TextField (new Rect (165, 425, 25, 20), posBugSurpriseProb[17], 3);
			}
			bool isBlueBomb;
			posBugSurprise[18] = isBlueBomb = GUI.Toggle (new Rect (0, 450, 120, 20),posBugSurprise[18], "Blue Bomb");		   
			if(isBlueBomb){
				GUI.Label (new Rect (130, 450, 30, 20), "Prob");
				posBugSurpriseProb[18] = GUI.TextField (new Rect (165, 450, 25, 20), posBugSurpriseProb[18], 3);
			}
			bool isOrangeBomb;
			posBugSurprise[19] = isOrangeBomb = GUI.Toggle (new Rect (0, 475, 120, 20),posBugSurprise[19], "Orange Bomb");		   
			if(isOrangeBomb){
				GUI.Label (new Rect (130, 475, 30, 20), "Prob");
				posBugSurpriseProb[19] = GUI.TextField (new Rect (165, 475, 25, 20), posBugSurpriseProb[19], 3);
			}
			bool isPurpleBomb;
			posBugSurprise[20] = isPurpleBomb = GUI.Toggle (new Rect (0, 500, 120, 20),posBugSurprise[20], "Purple Bomb");		   
			if(isPurpleBomb){
				GUI.Label (new Rect (130, 500, 30, 20), "Prob");
				posBugSurpriseProb[20] = GUI.TextField (new Rect (165, 500, 25, 20), posBugSurpriseProb[20], 3);
			}
			bool isYellowBomb;
			posBugSurprise[21] = isYellowBomb = GUI.Toggle (new Rect (0, 525, 120, 20),posBugSurprise[21], "Yellow Bomb");		   
			if(isYellowBomb){
				GUI.Label (new Rect (130, 525, 30, 20), "Prob");
				posBugSurpriseProb[21] = GUI.TextField (new Rect (165, 525, 25, 20), posBugSurpriseProb[21], 3);
			}
			bool isGreenBomb;
			posBugSurprise[22] = isGreenBomb = GUI.Toggle (new Rect (0, 550, 120, 20),posBugSurprise[22], "Green Bomb");		   
			if(isGreenBomb){
				GUI.Label (new Rect (130, 550, 30, 20), "Prob");
				posBugSurpriseProb[22] = GUI.TextField (new Rect (165, 550, 25, 20), posBugSurpriseProb[22], 3);
			}
			bool isRedBomb;
			posBugSurprise[23] = isRedBomb = GUI.Toggle (new Rect (0, 575, 120, 20),posBugSurprise[23], "Red Bomb");		   
			if(isRedBomb){
				GUI.Label (new Rect (130, 575, 30, 20), "Prob");
				posBugSurpriseProb[23] = GUI.TextField (new Rect (165, 575, 25, 20), posBugSurpriseProb[23], 3);
			}
			bool isPinkBomb;
			posBugSurprise[24] = isPinkBomb = GUI.Toggle (new Rect (0, 600, 120, 20),posBugSurprise[24], "Pink Bomb");		   
			if(isPinkBomb){
				GUI.Label (new Rect (130, 600, 30, 20), "Prob");
				posBugSurpriseProb[24] = GUI.TextField (new Rect (165, 600, 25, 20), posBugSurpriseProb[24], 3);
			}
				
			// From here the index and the row no longer match. The HonCom rows use indices 33 to
			// 40 at y 625 to 800, the StripeH rows 74 to 81, the StripeV rows 82 to 89, and the
			// party pack, drawn last at y 1225, uses index 25. Both arrays therefore need at least
			// 90 elements, or this pass throws IndexOutOfRangeException. Example: Blue StripeV is
			// row 42, so y = 42 * 25 = 1050, and its index is 83.
			bool isNormalHc;
			posBugSurprise[33] = isNormalHc = GUI.Toggle (new Rect (0, 625, 120, 20),posBugSurprise[33], "Normal HonCom");		   
			if(isNormalHc){
				GUI.Label (new Rect (130, 625, 30, 20), "Prob");
				posBugSurpriseProb[33] = GUI.TextField (new Rect (165, 625, 25, 20), posBugSurpriseProb[33], 3);
				// Rows with a count add a "Count" label at x 205 and a 25-wide field at x 250.
				// That field ends at x 275, past the 240-wide viewport, so it only comes into view
				// after scrolling sideways across the 400-wide content.
				GUI.Label (new Rect (205, 625, 40, 20), "Count");
				// Each HonCom colour has its own string field instead of an array slot, and the
				// field is capped at 3 characters like the probability. Like the probability, it
				// is only editable while its toggle is checked, but it keeps its value when
				// hidden.
				normalHcCount = GUI.TextField (new Rect (250, 625, 25, 20), normalHcCount, 3);
			}
			bool isBlueHc;
			posBugSurprise[34] = isBlueHc = GUI.Toggle (new Rect (0, 650, 120, 20),posBugSurprise[34], "Blue HonCom");		   
			if(isBlueHc){
				GUI.Label (new Rect (130, 650, 30, 20), "Prob");
				posBugSurpriseProb[34] = GUI.TextField (new Rect (165, 650, 25, 20), posBugSurpriseProb[34], 3);
				GUI.Label (new Rect (205, 650, 40, 20), "Count");
				blueHcCount = GUI.TextField (new Rect (250, 650, 25, 20), blueHcCount, 3);
			}
			bool isOrangeHc;
			posBugSurprise[35] = isOrangeHc = GUI.Toggle (new Rect (0, 675, 120, 20),posBugSurprise[35], "Orange HonCom");		   
			if(isOrangeHc){
				GUI.Label (new Rect (130, 675, 30, 20), "Prob");
				posBugSurpriseProb[35] = GUI.TextField (new Rect (165, 675, 25, 20), posBugSurpriseProb[35], 3);
				GUI.Label (new Rect (205, 675, 40, 20), "Count");
				orangeHcCount = GUI.TextField (new Rect (250, 675, 25, 20), orangeHcCount, 3);
			}
			bool isPurpleHc;
			posBugSurprise[36] = isPurpleHc = GUI.Toggle (new Rect (0, 700, 120, 20),posBugSurprise[36], "Purple HonCom");		   
			if(isPurpleHc){
				GUI.Label (new Rect (130, 700, 30, 20), "Prob");
				posBugSurpriseProb[36] = GUI.TextField (new Rect (165, 700, 25, 20), posBugSurpriseProb[36], 3);
				GUI.Label (new Rect (205, 700, 40, 20), "Count");
				purpleHcCount = GUI.TextField (new Rect (250, 700, 25, 20), purpleHcCount, 3);
			}
			bool isYellowHc;
			posBugSurprise[37] = isYellowHc = GUI.Toggle (new Rect (0, 725, 120, 20),posBugSurprise[37], "Yellow HonCom");		   
			if(isYellowHc){
				GUI.Label (new Rect (130, 725, 30, 20), "Prob");
				posBugSurpriseProb[37] = GUI.TextField (new Rect (165, 725, 25, 20), posBugSurpriseProb[37], 3);
				GUI.Label (new Rect (205, 725, 40, 20), "Count");
				yellowHcCount = GUI.TextField (new Rect (250, 725, 25, 20), yellowHcCount, 3);
			}
			bool isGreenHc;
			posBugSurprise[38] = isGreenHc = GUI.Toggle (new Rect (0, 750, 120, 20),posBugSurprise[38], "Green HonCom");		   
			if(isGreenHc){
				GUI.Label (new Rect (130, 750, 30, 20), "Prob");
				posBugSurpriseProb[38] = GUI.TextField (new Rect (165, 750, 25, 20), posBugSurpriseProb[38], 3);
				GUI.Label (new Rect (205, 750, 40, 20), "Count");
				greenHcCount = GUI.TextField (new Rect (250, 750, 25, 20), greenHcCount, 3);
			}
			bool isRedHc;
			posBugSurprise[39] = isRedHc = GUI.Toggle (new Rect (0, 775, 120, 20),posBugSurprise[39], "Red HonCom");		   
			if(isRedHc){
				GUI.Label (new Rect (130, 775, 30, 20), "Prob");
				posBugSurpriseProb[39] = GUI.TextField (new Rect (165, 775, 25, 20), posBugSurpriseProb[39], 3);
				GUI.Label (new Rect (205, 775, 40, 20), "Count");
				redHcCount = GUI.TextField (new Rect (250, 775, 25, 20), redHcCount, 3);
			}
			bool isPinkHc;
			posBugSurprise[40] = isPinkHc = GUI.Toggle (new Rect (0, 800, 120, 20),posBugSurprise[40], "Pink HonCom");		   
			if(isPinkHc){
				GUI.Label (new Rect (130, 800, 30, 20), "Prob");
				posBugSurpriseProb[40] = GUI.TextField (new Rect (165, 800, 25, 20), posBugSurpriseProb[40], 3);
				GUI.Label (new Rect (205, 800, 40, 20), "Count");
				pinkHcCount = GUI.TextField (new Rect (250, 800, 25, 20), pinkHcCount, 3);
			}		  
			bool isNormalStripeH;
			// StripeH indices start at 74, jumping past the unused range after the HonCom rows. 74
			// at y 825 up to 81 at y 1000.
			posBugSurprise[74] = isNormalStripeH = GUI.Toggle (new Rect (0, 825, 120, 20),posBugSurprise[74], "Normal StripeH");		   
			if(isNormalStripeH){
				GUI.Label (new Rect (130, 825, 30, 20), "Prob");
				posBugSurpriseProb[74] = GUI.TextField (new Rect (165, 825, 25, 20), posBugSurpriseProb[74], 3);
			}
			bool isBlueStripeH;
			posBugSurprise[75] = isBlueStripeH = GUI.Toggle (new Rect (0, 850, 120, 20),posBugSurprise[75], "Blue StripeH");		   
			if(isBlueStripeH){
				GUI.Label (new Rect (130, 850, 30, 20), "Prob");
				posBugSurpriseProb[75] = GUI.TextField (new Rect (165, 850, 25, 20), posBugSurpriseProb[75], 3);
			}
			bool isOrangeStripeH;
			posBugSurprise[76] = isOrangeStripeH = GUI.Toggle (new Rect (0, 875, 120, 20),posBugSurprise[76], "Orange StripeH");		   
			if(isOrangeStripeH){
				GUI.Label (new Rect (130, 875, 30, 20), "Prob");
				posBugSurpriseProb[76] = GUI.TextField (new Rect (165, 875, 25, 20), posBugSurpriseProb[76], 3);
			}
			bool isPurpleStripeH;
			posBugSurprise[77] = isPurpleStripeH = GUI.Toggle (new Rect (0, 900, 120, 20),posBugSurprise[77], "Purple StripeH");		   
			if(isPurpleStripeH){
				GUI.Label (new Rect (130, 900, 30, 20), "Prob");
				posBugSurpriseProb[77] = GUI.TextField (new Rect (165, 900, 25, 20), posBugSurpriseProb[77], 3);
			}
			bool isYellowStripeH;
			posBugSurprise[78] = isYellowStripeH = GUI.Toggle (new Rect (0, 925, 120, 20),posBugSurprise[78], "Yellow StripeH");		   
			if(isYellowStripeH){
				GUI.Label (new Rect (130, 925, 30, 20), "Prob");
				posBugSurpriseProb[78] = GUI.TextField (new Rect (165, 925, 25, 20), posBugSurpriseProb[78], 3);
			}
			bool isGreenStripeH;
			posBugSurprise[79] = isGreenStripeH = GUI.Toggle (new Rect (0, 950, 120, 20),posBugSurprise[79], "Green StripeH");		   
			if(isGreenStripeH){
				GUI.Label (new Rect (130, 950, 30, 20), "Prob");
				posBugSurpriseProb[79] = GUI.TextField (new Rect (165, 950, 25, 20), posBugSurpriseProb[79], 3);
			}
			bool isRedStripeH;
			posBugSurprise[80] = isRedStripeH = GUI.Toggle (new Rect (0, 975, 120, 20),posBugSurprise[80], "Red StripeH");		   
			if(isRedStripeH){
				GUI.Label (new Rect (130, 975, 30, 20), "Prob");
				posBugSurpriseProb[80] = GUI.TextField (new Rect (165, 975, 25, 20), posBugSurpriseProb[80], 3);
			}
			bool isPinkStripeH;
			posBugSurprise[81] = isPinkStripeH = GUI.Toggle (new Rect (0, 1000, 120, 20),posBugSurprise[81], "Pink StripeH");		   
			if(isPinkStripeH){
				GUI.Label (new Rect (130, 1000, 30, 20), "Prob");
				posBugSurpriseProb[81] = GUI.TextField (new Rect (165, 1000, 25, 20), posBugSurpriseProb[81], 3);
			}
			bool isNormalStripeV;
			// StripeV continues directly from StripeH: 82 at y 1025 up to 89 at y 1200. Index 89
			// is the highest used by the positive arrays.
			posBugSurprise[82] = isNormalStripeV = GUI.Toggle (new Rect (0, 1025, 120, 20),posBugSurprise[82], "Normal StripeV");		   
			if(isNormalStripeV){
				GUI.Label (new Rect (130, 1025, 30, 20), "Prob");
				posBugSurpriseProb[82] = GUI.TextField (new Rect (165, 1025, 25, 20), posBugSurpriseProb[82], 3);
			}
			bool isBlueStripeV;
			posBugSurprise[83] = isBlueStripeV = GUI.Toggle (new Rect (0, 1050, 120, 20),posBugSurprise[83], "Blue StripeV");		   
			if(isBlueStripeV){
				GUI.Label (new Rect (130, 1050, 30, 20), "Prob");
				posBugSurpriseProb[83] = GUI.TextField (new Rect (165, 1050, 25, 20), posBugSurpriseProb[83], 3);
			}
			bool isOrangeStripeV;
			posBugSurprise[84] = isOrangeStripeV = GUI.Toggle (new Rect (0, 1075, 120, 20),posBugSurprise[84], "Orange StripeV");		   
			if(isOrangeStripeV){
				GUI.Label (new Rect (130, 1075, 30, 20), "Prob");
				posBugSurpriseProb[84] = GUI.TextField (new Rect (165, 1075, 25, 20), posBugSurpriseProb[84], 3);
			}
			bool isPurpleStripeV;
			posBugSurprise[85] = isPurpleStripeV = GUI.Toggle (new Rect (0, 1100, 120, 20),posBugSurprise[85], "Purple StripeV");		   
			if(isPurpleStripeV){
				GUI.Label (new Rect (130, 1100, 30, 20), "Prob");
				posBugSurpriseProb[85] = GUI.TextField (new Rect (165, 1100, 25, 20), posBugSurpriseProb[85], 3);
			}
			bool isYellowStripeV;
			posBugSurprise[86] = isYellowStripeV = GUI.Toggle (new Rect (0, 1125, 120, 20),posBugSurprise[86], "Yellow StripeV");		   
			if(isYellowStripeV){
				GUI.Label (new Rect (130, 1125, 30, 20), "Prob");
				posBugSurpriseProb[86] = GUI.TextField (new Rect (165, 1125, 25, 20), posBugSurpriseProb[86], 3);
			}
			bool isGreenStripeV;
			posBugSurprise[87] = isGreenStripeV = GUI.Toggle (new Rect (0, 1150, 120, 20),posBugSurprise[87], "Green StripeV");		   
			if(isGreenStripeV){
				GUI.Label (new Rect (130, 1150, 30, 20), "Prob");
				posBugSurpriseProb[87] = GUI.TextField (new Rect (165, 1150, 25, 20), posBugSurpriseProb[87], 3);
			}
			bool isRedStripeV;
			posBugSurprise[88] = isRedStripeV = GUI.Toggle (new Rect (0, 1175, 120, 20),posBugSurprise[88], "Red StripeV");		   
			if(isRedStripeV){
				GUI.Label (new Rect (130, 1175, 30, 20), "Prob");
				posBugSurpriseProb[88] = GUI.TextField (new Rect (165, 1175, 25, 20), posBugSurpriseProb[88], 3);
			}
			bool isPinkStripeV;
			posBugSurprise[89] = isPinkStripeV = GUI.Toggle (new Rect (0, 1200, 120, 20),posBugSurprise[89], "Pink StripeV");		   
			if(isPinkStripeV){
				GUI.Label (new Rect (130, 1200, 30, 20), "Prob");
				posBugSurpriseProb[89] = GUI.TextField (new Rect (165, 1200, 25, 20), posBugSurpriseProb[89], 3);
			}
			bool isPartyPack;
			// The party pack is drawn last but stores at index 25, the slot right after the bomb
			// group.
			posBugSurprise[25] = isPartyPack = GUI.Toggle (new Rect (0, 1225, 120, 20),posBugSurprise[25], "Party pack");		   
			if(isPartyPack){
				GUI.Label (new Rect (130, 1225, 30, 20), "Prob");
				posBugSurpriseProb[25] = GUI.TextField (new Rect (165, 1225, 25, 20), posBugSurpriseProb[25], 3);
				GUI.Label (new Rect (205, 1225, 40, 20), "Count");
				// partypackCount is, with the eight HonCom counts, one of the nine count fields in
				// the positive panel.
				partypackCount = GUI.TextField (new Rect (250, 1225, 25, 20), partypackCount, 3);
			}
			// Each BeginScrollView needs a matching EndScrollView within the same pass. This call
			// sits inside the if, so the pair is only opened and closed when the panel is shown.
			GUI.EndScrollView ();
		}
		bool isNegBug;
		// Works like the positive toggle, at x 240 so the two panels sit side by side. NegBugProb
		// keeps the state, and isNegBug controls drawing in this pass only.
		NegBugProb = isNegBug = GUI.Toggle (new Rect (240, 5, 170, 20),NegBugProb, "Negative Bug Probablity"); 
		if (isNegBug) {
			// Its own scrollPosition2 lets this panel scroll independently of the positive one.
			// The content is 800 pixels tall, and the last row ends at 725 + 20 = 745.
			scrollPosition2 = GUI.BeginScrollView (new Rect (240, 30, 240, 230), scrollPosition2, new Rect (0, 0, 400, 800));
			// Decorative icons are drawn before the toggles, on the same 25-pixel rows. Several
			// rows reuse the same Health texture, in groups of three.
			GUI.DrawTexture (new Rect (110, 25, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_2", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 50, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_2", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 75, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_2", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 100, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_4", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 125, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_4", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 150, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_4", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 175, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_2", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 200, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_2", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 225, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_2", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 250, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_4", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 275, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_4", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 300, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_4", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 325, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_5", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 350, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_5", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 375, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Health_5", typeof(Texture2D))); 
			// From y 400 the icons change to single items. There is no icon at y 550, so the lock
			// icons start at 575.
			GUI.DrawTexture (new Rect (110, 400, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/DoubleJelly_Candy", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 425, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Jelly_Candy", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 450, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/StrongJelly", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 475, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Jelly", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 500, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Licorice", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 525, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/SpecialRock", typeof(Texture2D))); 
			// The seven lock icons cover y 575 to 725. The toggle rows that go with them start one
			// row earlier, at 550.
			GUI.DrawTexture (new Rect (110, 575, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_1_lock", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 600, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_2_lock", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 625, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_3_lock", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 650, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_4_lock", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 675, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_5_lock", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 700, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_6_lock", typeof(Texture2D))); 
			GUI.DrawTexture (new Rect (110, 725, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_7_lock", typeof(Texture2D)));

			bool isSpace;
			// Same row pattern as the positive panel, writing into negBugSurprise and
			// negBugSurpriseProb. Here the index equals the row number the whole way (index n at y
			// = n * 25), from 0 up to 29, so both arrays need at least 30 elements.
			negBugSurprise[0] = isSpace = GUI.Toggle (new Rect (0, 0, 120, 20),negBugSurprise[0], "Space");		   
			if(isSpace){
				GUI.Label (new Rect (130, 0, 30, 20), "Prob");
				negBugSurpriseProb[0] = GUI.TextField (new Rect (165, 0, 25, 20), negBugSurpriseProb[0], 3);
			}
			bool isTwoSNormalCM;
			// The short labels are shown exactly as written. The code gives them no meaning beyond
			// their array index: 1 to 6 for the "-c" variants, then 7 to 12 for the "-e" variants.
			negBugSurprise[1] = isTwoSNormalCM = GUI.Toggle (new Rect (0, 25, 120, 20),negBugSurprise[1], "2s-2j-c");		   
			if(isTwoSNormalCM){
				GUI.Label (new Rect (130, 25, 30, 20), "Prob");
				negBugSurpriseProb[1] = GUI.TextField (new Rect (165, 25, 25, 20), negBugSurpriseProb[1], 3);
			}
			bool isTwoSNormalC;
			negBugSurprise[2] = isTwoSNormalC = GUI.Toggle (new Rect (0, 50, 120, 20),negBugSurprise[2], "2s-1j-c");		   
			if(isTwoSNormalC){
				GUI.Label (new Rect (130, 50, 30, 20), "Prob");
				negBugSurpriseProb[2] = GUI.TextField (new Rect (165, 50, 25, 20), negBugSurpriseProb[2], 3);
			}
			bool isTwoSNormal;
			negBugSurprise[3] = isTwoSNormal = GUI.Toggle (new Rect (0, 75, 120, 20),negBugSurprise[3], "2s-0j-c");		   
			if(isTwoSNormal){
				GUI.Label (new Rect (130, 75, 30, 20), "Prob");
				negBugSurpriseProb[3] = GUI.TextField (new Rect (165, 75, 25, 20), negBugSurpriseProb[3], 3);
			}
			bool isOneSNormalCM;
			negBugSurprise[4] = isOneSNormalCM = GUI.Toggle (new Rect (0, 100, 120, 20),negBugSurprise[4], "1s-2j-c");		   
			if(isOneSNormalCM){
				GUI.Label (new Rect (130, 100, 30, 20), "Prob");
				negBugSurpriseProb[4] = GUI.TextField (new Rect (165, 100, 25, 20), negBugSurpriseProb[4], 3);
			}
			bool isOneSNormalC;
			negBugSurprise[5] = isOneSNormalC = GUI.Toggle (new Rect (0, 125, 120, 20),negBugSurprise[5], "1s-1j-c");		   
			if(isOneSNormalC){
				GUI.Label (new Rect (130, 125, 30, 20), "Prob");
				negBugSurpriseProb[5] = GUI.TextField (new Rect (165, 125, 25, 20), negBugSurpriseProb[5], 3);
			}
			bool isOneSNormal;
			negBugSurprise[6] = isOneSNormal = GUI.Toggle (new Rect (0, 150, 120, 20),negBugSurprise[6], "1s-0j-c");		   
			if(isOneSNormal){
				GUI.Label (new Rect (130, 150, 30, 20), "Prob");
				negBugSurpriseProb[6] = GUI.TextField (new Rect (165, 150, 25, 20), negBugSurpriseProb[6], 3);
			}
			bool isTwoSEditCM;
			negBugSurprise[7] = isTwoSEditCM = GUI.Toggle (new Rect (0, 175, 120, 20),negBugSurprise[7], "2s-2j-e");		   
			if(isTwoSEditCM){
				GUI.Label (new Rect (130, 175, 30, 20), "Prob");
				negBugSurpriseProb[7] = GUI.TextField (new Rect (165, 175, 25, 20), negBugSurpriseProb[7], 3);
			}
			bool isTwoSEditC;
			negBugSurprise[8] = isTwoSEditC = GUI.Toggle (new Rect (0, 200, 120, 20),negBugSurprise[8], "2s-1j-e");		   
			if(isTwoSEditC){
				GUI.Label (new Rect (130, 200, 30, 20), "Prob");
				negBugSurpriseProb[8] = GUI.TextField (new Rect (165, 200, 25, 20), negBugSurpriseProb[8], 3);
			}
			bool isTwoSEdit;
			negBugSurprise[9] = isTwoSEdit = GUI.Toggle (new Rect (0, 225, 120, 20),negBugSurprise[9], "2s-0j-e");		   
			if(isTwoSEdit){
				GUI.Label (new Rect (130, 225, 30, 20), "Prob");
				negBugSurpriseProb[9] = GUI.TextField (new Rect (165, 225, 25, 20), negBugSurpriseProb[9], 3);
			}
			bool isOneSEditCM;
			negBugSurprise[10] = isOneSEditCM = GUI.Toggle (new Rect (0, 250, 120, 20),negBugSurprise[10], "1s-2j-e");		   
			if(isOneSEditCM){
				GUI.Label (new Rect (130, 250, 30, 20), "Prob");
				negBugSurpriseProb[10] = GUI.TextField (new Rect (165, 250, 25, 20), negBugSurpriseProb[10], 3);
			}
			bool isOneSEditC;
			negBugSurprise[11] = isOneSEditC = GUI.Toggle (new Rect (0, 275, 120, 20),negBugSurprise[11], "1s-1j-e");		   
			if(isOneSEditC){
				GUI.Label (new Rect (130, 275, 30, 20), "Prob");
				negBugSurpriseProb[11] = GUI.TextField (new Rect (165, 275, 25, 20), negBugSurpriseProb[11], 3);
			}
			bool isOneSEdit;
			negBugSurprise[12] = isOneSEdit = GUI.Toggle (new Rect (0, 300, 120, 20),negBugSurprise[12], "1s-0j-e");		   
			if(isOneSEdit){
				GUI.Label (new Rect (130, 300, 30, 20), "Prob");
				negBugSurpriseProb[12] = GUI.TextField (new Rect (165, 300, 25, 20), negBugSurpriseProb[12], 3);
			}
			bool is2J;
			// The "W-" rows take indices 13 to 15, and the "j-c" / "j-e" rows 16 to 19.
			negBugSurprise[13] = is2J = GUI.Toggle (new Rect (0, 325, 120, 20),negBugSurprise[13], "W-2j");		   
			if(is2J){
				GUI.Label (new Rect (130, 325, 30, 20), "Prob");
				negBugSurpriseProb[13] = GUI.TextField (new Rect (165, 325, 25, 20), negBugSurpriseProb[13], 3);
			}
			bool is1J;
			negBugSurprise[14] = is1J = GUI.Toggle (new Rect (0, 350, 120, 20),negBugSurprise[14], "W-1j");		   
			if(is1J){
				GUI.Label (new Rect (130, 350, 30, 20), "Prob");
				negBugSurpriseProb[14] = GUI.TextField (new Rect (165, 350, 25, 20), negBugSurpriseProb[14], 3);
			}
			bool is0J;
			negBugSurprise[15] = is0J = GUI.Toggle (new Rect (0, 375, 120, 20),negBugSurprise[15], "W-0j");		   
			if(is0J){
				GUI.Label (new Rect (130, 375, 30, 20), "Prob");
				negBugSurpriseProb[15] = GUI.TextField (new Rect (165, 375, 25, 20), negBugSurpriseProb[15], 3);
			}
			bool is2JC;
			negBugSurprise[16] = is2JC = GUI.Toggle (new Rect (0, 400, 120, 20),negBugSurprise[16], "2j-c");		   
			if(is2JC){
				GUI.Label (new Rect (130, 400, 30, 20), "Prob");
				negBugSurpriseProb[16] = GUI.TextField (new Rect (165, 400, 25, 20), negBugSurpriseProb[16], 3);
			}
			bool is1JC;
			negBugSurprise[17] = is1JC = GUI.Toggle (new Rect (0, 425, 120, 20),negBugSurprise[17], "1j-c");		   
			if(is1JC){
				GUI.Label (new Rect (130, 425, 30, 20), "Prob");
				negBugSurpriseProb[17] = GUI.TextField (new Rect (165, 425, 25, 20), negBugSurpriseProb[17], 3);
			}
			bool is2JE;
			negBugSurprise[18] = is2JE = GUI.Toggle (new Rect (0, 450, 120, 20),negBugSurprise[18], "2j-e");		   
			if(is2JE){
				GUI.Label (new Rect (130, 450, 30, 20), "Prob");
				negBugSurpriseProb[18] = GUI.TextField (new Rect (165, 450, 25, 20), negBugSurpriseProb[18], 3);
			}
			bool is1JE;
			negBugSurprise[19] = is1JE = GUI.Toggle (new Rect (0, 475, 120, 20),negBugSurprise[19], "1j-e");		   
			if(is1JE){
				GUI.Label (new Rect (130, 475, 30, 20), "Prob");
				negBugSurpriseProb[19] = GUI.TextField (new Rect (165, 475, 25, 20), negBugSurpriseProb[19], 3);
			}
			bool isShell;
			// Shell (20) and Frog (21) are the last rows with only a probability field.
			negBugSurprise[20] = isShell = GUI.Toggle (new Rect (0, 500, 120, 20),negBugSurprise[20], "Shell");		   
			if(isShell){
				GUI.Label (new Rect (130, 500, 30, 20), "Prob");
				negBugSurpriseProb[20] = GUI.TextField (new Rect (165, 500, 25, 20), negBugSurpriseProb[20], 3);
			}
			bool isFrog;
			negBugSurprise[21] = isFrog = GUI.Toggle (new Rect (0, 525, 120, 20),negBugSurprise[21], "Frog");		   
			if(isFrog){
				GUI.Label (new Rect (130, 525, 30, 20), "Prob");
				negBugSurpriseProb[21] = GUI.TextField (new Rect (165, 525, 25, 20), negBugSurpriseProb[21], 3);
			}

			bool isNormalLock;
			// The seven lock rows, indices 22 to 28, are the only negative rows with a Count
			// field. Like the HonCom rows, each colour stores its count in its own string field,
			// capped at 3 characters.
			negBugSurprise[22] = isNormalLock = GUI.Toggle (new Rect (0, 550, 120, 20),negBugSurprise[22], "Normal Lock");		   
			if(isNormalLock){
				GUI.Label (new Rect (130, 550, 30, 20), "Prob");
				negBugSurpriseProb[22] = GUI.TextField (new Rect (165, 550, 25, 20), negBugSurpriseProb[22], 3);
				GUI.Label (new Rect (205, 550, 40, 20), "Count");
				// The Count field at x 250 again reaches past the 240-wide viewport, so horizontal
				// scrolling is needed to see it in full.
				normalLockCount = GUI.TextField (new Rect (250, 550, 25, 20), normalLockCount, 3);
			}
			bool isBlueLock;
			negBugSurprise[23] = isBlueLock = GUI.Toggle (new Rect (0, 575, 120, 20),negBugSurprise[23], "Blue Lock");		   
			if(isBlueLock){
				GUI.Label (new Rect (130, 575, 30, 20), "Prob");
				negBugSurpriseProb[23] = GUI.TextField (new Rect (165, 575, 25, 20), negBugSurpriseProb[23], 3);
				GUI.Label (new Rect (205, 575, 40, 20), "Count");
				blueLockCount = GUI.TextField (new Rect (250, 575, 25, 20), blueLockCount, 3);
			}
			bool isOrangeLock;
			negBugSurprise[24] = isOrangeLock = GUI.Toggle (new Rect (0, 600, 120, 20),negBugSurprise[24], "Orange Lock");		   
			if(isOrangeLock){
				GUI.Label (new Rect (130, 600, 30, 20), "Prob");
				negBugSurpriseProb[24] = GUI.TextField (new Rect (165, 600, 25, 20), negBugSurpriseProb[24], 3);
				GUI.Label (new Rect (205, 600, 40, 20), "Count");
				orangeLockCount = GUI.TextField (new Rect (250, 600, 25, 20), orangeLockCount, 3);
			}
			bool isPurpleLock;
			negBugSurprise[25] = isPurpleLock = GUI.Toggle (new Rect (0, 625, 120, 20),negBugSurprise[25], "Purple Lock");		   
			if(isPurpleLock){
				GUI.Label (new Rect (130, 625, 30, 20), "Prob");
				negBugSurpriseProb[25] = GUI.TextField (new Rect (165, 625, 25, 20), negBugSurpriseProb[25], 3);
				GUI.Label (new Rect (205, 625, 40, 20), "Count");
				purpleLockCount = GUI.TextField (new Rect (250, 625, 25, 20), purpleLockCount, 3);
			}
			bool isYellowLock;
			negBugSurprise[26] = isYellowLock = GUI.Toggle (new Rect (0, 650, 120, 20),negBugSurprise[26], "Yellow Lock");		   
			if(isYellowLock){
				GUI.Label (new Rect (130, 650, 30, 20), "Prob");
				negBugSurpriseProb[26] = GUI.TextField (new Rect (165, 650, 25, 20), negBugSurpriseProb[26], 3);
				GUI.Label (new Rect (205, 650, 40, 20), "Count");
				yellowLockCount = GUI.TextField (new Rect (250, 650, 25, 20), yellowLockCount, 3);
			}
			bool isGreenLock;
			negBugSurprise[27] = isGreenLock = GUI.Toggle (new Rect (0, 675, 120, 20),negBugSurprise[27], "Green Lock");		   
			if(isGreenLock){
				GUI.Label (new Rect (130, 675, 30, 20), "Prob");
				negBugSurpriseProb[27] = GUI.TextField (new Rect (165, 675, 25, 20), negBugSurpriseProb[27], 3);
				GUI.Label (new Rect (205, 675, 40, 20), "Count");
				greenLockCount = GUI.TextField (new Rect (250, 675, 25, 20), greenLockCount, 3);
			}
			bool isRedLock;
			negBugSurprise[28] = isRedLock = GUI.Toggle (new Rect (0, 700, 120, 20),negBugSurprise[28], "Red Lock");		   
			if(isRedLock){
				GUI.Label (new Rect (130, 700, 30, 20), "Prob");
				negBugSurpriseProb[28] = GUI.TextField (new Rect (165, 700, 25, 20), negBugSurpriseProb[28], 3);
				GUI.Label (new Rect (205, 700, 40, 20), "Count");
				redLockCount = GUI.TextField (new Rect (250, 700, 25, 20), redLockCount, 3);
			}
			bool isPinkLock;
			negBugSurprise[29] = isPinkLock = GUI.Toggle (new Rect (0, 725, 120, 20),negBugSurprise[29], "Pink Lock");		   
			if(isPinkLock){
				GUI.Label (new Rect (130, 725, 30, 20), "Prob");
				negBugSurpriseProb[29] = GUI.TextField (new Rect (165, 725, 25, 20), negBugSurpriseProb[29], 3);
				GUI.Label (new Rect (205, 725, 40, 20), "Count");
				pinkLockCount = GUI.TextField (new Rect (250, 725, 25, 20), pinkLockCount, 3);
			}
			// Closes the negative scroll view. Controls after this use window coordinates again.
			GUI.EndScrollView ();
		}
		// The move fields sit at y 300, below both panels, whose viewports end at 30 + 230 = 260.
		// They are always drawn, whether or not either panel is open.
		GUI.Label (new Rect (2, 300, 100, 20), "Pos Bug Move:");		   
		// The move values are capped at 2 characters, unlike the 3 used for probabilities and
		// counts. Like the other fields, they are kept as unparsed strings.
		posBugMove = GUI.TextField (new Rect (90, 300, 30, 20), posBugMove, 2);
		GUI.Label (new Rect (132, 300, 100, 20), "Neg Bug Move:");		   
		// negBugMove is edited here and kept in its own field, the same way as posBugMove.
		negBugMove = GUI.TextField (new Rect (220, 300, 30, 20), negBugMove, 2);

		// GUI.Button returns true only for the event in which the click completes, so this block
		// runs once per click, not every frame. The button's right edge is at 400 + 80 = 480, the
		// same as the negative panel's.
		if(GUI.Button(new Rect (400, 300,80,20), "Menu")) {
			// Exactly one screen flag ends up true (blockScreen), and this one included, every
			// other screen flag listed is cleared. That includes bugScreen, so whatever chooses
			// what to draw next will stop showing this window.
			candyScreen=false;
			blockScreen=true;
			moveCandyScreen=false;
			stickScreen = false;
			bugScreen = false;
			diamondScreen = false;
			objectiveScreen = false;
			personScreen=false;
			Goalpathwindow=false;
			
			// Resets the scroll and container objects to fixed local positions. All go to the
			// origin except candyScroll, which is placed at x 10.
			blockScroll.transform.localPosition= new Vector3 (0, 0, 0);
			candyScroll.transform.localPosition= new Vector3 (10, 0, 0);
			BlockContainer.transform.localPosition=new Vector3( 0,0, 0);
			CandyContainer.transform.localPosition= new Vector3(0,0, 0);
			ExtraContainer.transform.localPosition= new Vector3(0,0, 0);
			// Assigns a fixed value of 256 to layer each time Menu is pressed.
			layer = 256;
			// Points objectRoot and SelectedObjectText back at their first-set objects,
			// objectRoot1 and SelectedObjectText1. These are reference assignments, so later code
			// that uses objectRoot works on objectRoot1 itself.
			objectRoot=objectRoot1;
			SelectedObjectText=SelectedObjectText1;
			// Moves idsTxt back to its local origin as well, along with the other objects reset
			// above.
			idsTxt.transform.localPosition=new Vector3(0,0, 0);
			
		} 

	}
}
