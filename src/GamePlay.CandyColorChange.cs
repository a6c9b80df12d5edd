using UnityEngine;
using System;
using System.Collections.Generic;

public partial class GamePlay : MonoBehaviour {

	// get random candy as per probablity
	public int getCandyAsPerProb () {
		int selectedComb = -1;
		// check for the candy color combination
		if (GameProcess.instance.ColorCombProb.Count > 0) {
			// get  a random position
						
			float randomPercent = UnityEngine.Random.Range (0, 100);
			// calculate the candy combination index in which the diamond will generate 
			for (int i = 0; i < GameProcess.instance.ColorCombProb.Count; i++) {
							
				// to check where we will place star;
				float chancePercentOfCombination = 0f;
				// calculate the chance percentage by adding all precentages
				for (int j = i; j >= 0; j--) {
					chancePercentOfCombination = chancePercentOfCombination + GameProcess.instance.ColorCombProb [j];
				}
								
				// check where the diamond will be placed as per probability
				if ( randomPercent < chancePercentOfCombination) {
					selectedComb = i; // assigning star position as per the chance percentage calculated above
					break;
				}
			}
		}
		// chance that thi star is not included in combination
		if (selectedComb != -1) {
			return GameProcess.instance.ColorComb [selectedComb]; // we found the combination as per probability
		} else {
			return GameProcess.instance.ColorComb [UnityEngine.Random.Range (0, GameProcess.instance.ColorComb.Count)];
		}
	}

	// change color of candy
	public void changeCandyColor(GameObject candy , int no , bool forGarbage = false) {
		// Keeps the old six-character prefix plus color digit for the leftover piece. Names
		// shorter than seven characters throw here.
		string  backupCandyName = candy.name.Substring(0,7);
		bool candyGBFound = false;

		// 0 --> candy with 0 tag
		if (candy.tag == "0"){
			candy.name = candy.name.Substring (0, 6) + no.ToString();
			// sp.name is the GameObject name just renamed above, so the rename must come first for
			// the sprite lookup to use the new color.
			tk2dSprite sp = candy.GetComponent <tk2dSprite>();
			sp.spriteId = sp.GetSpriteIdByName(sp.name.Substring (0, 6) + no.ToString());
			candyGBFound = true;
		}
		// 1 --> candy with 1 tag
		else if (candy.tag == "1") {
			candy.name = candy.name.Substring (0, 6) + no.ToString();
			tk2dSprite sp = candy.GetComponent <tk2dSprite>();
			sp.spriteId = sp.GetSpriteIdByName(sp.name.Substring (0, 6) + no.ToString());
			candyGBFound = true;
		}
		// 2 --> candy with 2 tag
		else if (candy.tag == "2") {
			candy.name = candy.name.Substring (0, 6) + no.ToString();
			tk2dSprite sp = candy.GetComponent <tk2dSprite>();
			sp.spriteId = sp.GetSpriteIdByName(sp.name.Substring (0, 6) + no.ToString());
			candyGBFound = true;
		}
		// 3 --> candy with 3 tag
		else if (candy.tag == "3") {
			candy.name = candy.name.Substring (0, 6) + no.ToString();
			tk2dSprite sp = candy.GetComponent <tk2dSprite>();
			sp.spriteId = sp.GetSpriteIdByName(sp.name.Substring (0, 6) + no.ToString());
			candyGBFound = true;
		}
		else if (candy.tag == "4") {
			candy.name = candy.name.Substring (0, 6) + no.ToString();
			tk2dSprite sp = candy.GetComponent <tk2dSprite>();
			sp.spriteId = sp.GetSpriteIdByName(sp.name.Substring (0, 6) + no.ToString()+"_Fish_Wrapper");
			candyGBFound = true;
		} 
		else if (candy.tag == "5") {
			candy.name = candy.name.Substring (0, 6) + no.ToString();
			tk2dSprite sp = candy.GetComponent <tk2dSprite>();
			sp.spriteId = sp.GetSpriteIdByName(sp.name.Substring (0, 6) + no.ToString()+"_Timer");
			candyGBFound = true;
		}
		else if (candy.tag == "6") {
			candy.name = candy.name.Substring (0, 6) + no.ToString();
			tk2dSprite sp = candy.GetComponent <tk2dSprite>();
			sp.spriteId = sp.GetSpriteIdByName(sp.name.Substring (0, 6) + no.ToString()+"_Fish_Time");
			candyGBFound = true;
		}
		else if (candy.tag == "7") {
			candy.name = candy.name.Substring (0, 6) + no.ToString();
			tk2dSprite sp = candy.GetComponent <tk2dSprite>();
			sp.spriteId = sp.GetSpriteIdByName(sp.name.Substring (0, 6) + no.ToString()+"_Fish_Moves");
			candyGBFound = true;
		}
		else if (candy.tag == "24") {
			candy.name = candy.name.Substring (0, 6) + no.ToString ();
			tk2dSprite sp = candy.GetComponent <tk2dSprite>();
			sp.SetSprite("flower-1");

			candyGBFound = true;
		} else if(candy.tag == "28"){
			candy.name = candy.name.Substring (0, 6) + no.ToString ();
			tk2dSprite sp = candy.GetComponent <tk2dSprite>();
			sp.SetSprite("flower-2");

			candyGBFound = true;
		}
		else if(candy.tag == "29"){
			candy.name = candy.name.Substring (0, 6) + no.ToString ();
			tk2dSprite sp = candy.GetComponent <tk2dSprite>();
			sp.SetSprite("water-drop");

			candyGBFound = true;
		}

		// Tags not listed above change nothing, so the leftover pieces are left alone. Only the
		// first leftover piece carrying the new name takes the candy's previous name and sprite.
		if (candyGBFound && !forGarbage) {
			foreach (GameObject lvl in _GarbageList) {
				if (lvl.name.Equals (candy.name.Substring(0, 7))) {
					lvl.name = backupCandyName;
					tk2dSprite sp = lvl.GetComponent <tk2dSprite>();
					sp.spriteId = sp.GetSpriteIdByName(sp.name.Substring (0, 7));
					break;
				}
			}
		}

	}
    //generic shuffle
    public  void ShuffleGenericList<T>(List<T> list)
    {
        System.Random rng = new System.Random();
        
        int n = list.Count;
        T value = default(T);
        // Shuffles from the end. k can equal n, so an item may stay in place, and an empty list is
        // left as it is.
        while (n >= 1)
        {
            n--;
            int k = rng.Next(n, list.Count);
            value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
