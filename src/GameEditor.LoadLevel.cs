/*
 * Rebuilds the level editor's grid from one level XML document. It clears the grid, then picks the
 * document: a file saved under the persistent data path, a bundled resource, or a document fetched
 * over HTTP. Each root element it finds is copied into the editor's fields. The comma-separated
 * Objectives list gates by position which further elements must be read. Block and candy rows are
 * then created from prefabs, left to right and top to bottom, each copying its sprite from a
 * palette object; sticks, goal paths, jam and edge markers are drawn onto the new blocks, and
 * feature coroutines start once their lists are filled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

public partial class GameEditor : MonoBehaviour
{
	/// <summary>
	/// Runs in one pass, and later steps depend on earlier ones. The block objects must exist
	/// before the empty-space scan and the jam and edge lookups by name. The cone lists must be
	/// read before the candy loop, which builds some sprite names from coneRow[0] and
	/// coneVariationId[0]. The order of elements inside the XML does not matter, because every read
	/// is a lookup by name on the root.
	/// </summary>
	void LoadLevel(){
		// Called before anything is created, because the later lookups by name such as Block_4_2
		// expect one object per position under BlockContainer.
		ClearGrid();

		// Palette objects whose children named Z_NN hold the sprite that each block or candy id
		// copies. If a path is not found, Find returns null and the later transform calls on it
		// throw.
		GameObject BlocksCollection = GameObject.Find("scrollForBlocks/ScrollableObjects/Objects");
		GameObject CandiesCollection = GameObject.Find("scrollForCandy/ScrollableObjects/Objects");

		// Starts empty. Every branch below replaces it, so which document is parsed depends only
		// on GamePlayUI.localPath, UserProfile.LevelName and Constants.currentUser.
		XDocument xdoc= new XDocument();
		// With localPath set, a file saved under Application.persistentDataPath is preferred, and
		// a named level in LevelName takes priority over the numbered CurrentLevel.
		if (GamePlayUI.localPath) 
		{
			if(UserProfile.LevelName != string.Empty)
			{
				// Path example: LevelName "Bonus" gives persistentDataPath + "/Level-Bonus.xml".
				// If that file does not exist, the bundled DefaultLevel text asset is parsed
				// instead, so a missing save loads a default layout.
				if(File.Exists((Application.persistentDataPath + "/" + "Level-"+UserProfile.LevelName+".xml").ToString())){
					xdoc= XDocument.Load((Application.persistentDataPath + "/" + "Level-"+UserProfile.LevelName+".xml").ToString());
				}else{
					// Resources.Load returns the asset; its ToString is the text that Parse reads
					// as XML.
					xdoc = XDocument.Parse(Resources.Load("Xmls/Levels/DefaultLevel").ToString());
				}
			}
			else
			{
				// With no level name, the number in UserProfile.CurrentLevel is used, so 12 gives
				// Level-12.xml. This path falls back to DefaultLevel in the same way.
				if(File.Exists((Application.persistentDataPath + "/" + "Level-"+UserProfile.CurrentLevel.ToString()+".xml").ToString()))
				{
					xdoc= XDocument.Load((Application.persistentDataPath + "/" + "Level-"+UserProfile.CurrentLevel.ToString()+".xml").ToString());
				}
				else
				{
					xdoc = XDocument.Parse(Resources.Load("Xmls/Levels/DefaultLevel").ToString());
				}
			}
		}
		else
		{
			// Without localPath, the user string "Res" reads the numbered level from the bundled
			// Resources. Any other user loads the file over HTTP from a folder named after that
			// user.
			if(Constants.currentUser.Equals("Res"))
			{
				xdoc = XDocument.Parse (Resources.Load ("Xmls/Levels/Level-" + UserProfile.CurrentLevel.ToString ()).ToString ());
			}
			else
			{
				// XDocument.Load with a web path is synchronous, so this call waits for the
				// response and throws if the download or the parse fails.
				xdoc = XDocument.Load(("http://levels.example/Test-Levels/DragMatch//"+Constants.currentUser+"/Levels/Level-"+UserProfile.CurrentLevel.ToString()+ ".xml").ToString());
			}
		}


		// TotalScreens gives the number of stacked boards, each 9 rows tall. Example: a value of 3
		// sets MultiboardEnabled, makes NoOfRowsForMultiBoard "27" and shows board 1 first.
		// Without the element, these fields keep their earlier values.
		if(xdoc.Root.Element("TotalScreens") != null){
			// TryParseInt is given 1 as its fallback value.
			MultiBoardValue = xdoc.Root.Element("TotalScreens").Value.TryParseInt(1);
			MultiboardEnabled = MultiBoardValue>1?true:false;
			CurrentDisplayBoard = 1;	
			NoOfRowsForMultiBoard = (MultiBoardValue*9).ToString() + string.Empty;
			LastBoardValue = MultiBoardValue;
		}	
		// Only the presence of QuestMode matters; its content is never read.
		if(xdoc.Root.Element("QuestMode") != null)
		{
			QuestModeEnable=true;
		}

		// These are deferred LINQ queries, so each Count() or ElementAt() call walks the document
		// again. Each BlockTag element is one grid row of comma-separated ids, in document order.
		var tempBlocks = from block in xdoc.Descendants("BlockTag")
			select block;

		var tempCandies = from candy in xdoc.Descendants("CandyTag")
			select candy;

		var tempStick = from stick in xdoc.Descendants("Stick")
			select stick;
		// Each Stick links two cells. Its four coordinates are kept as strings in parallel lists,
		// so index i of every stick list describes the same stick. The lists are appended to here,
		// not cleared.
		if(tempStick.Count()>0)
		{
			for(int i=0;i<tempStick.Count();i++)
			{
				XElement element = tempStick.ElementAt(i);
				stickBlock1RowId.Add (element.Element("Block1Row").Value);
				stickBlock1ColId.Add (element.Element("Block1Col").Value);
				stickBlock2RowId.Add (element.Element("Block2Row").Value);
				stickBlock2ColId.Add (element.Element("Block2Col").Value);
				// IsBreakable is required and must read "True" or "False" for bool.Parse to accept
				// it. A missing Count is stored as "0".
				isStickBreakable.Add (bool.Parse(element.Element("IsBreakable").Value));
				XElement breakCount=element.Element("Count");
				if (breakCount!=null) {
					stickBreakCount.Add(breakCount.Value);
				}
				else{
					stickBreakCount.Add("0");
				}
			}
		}

		// Grid size comes from the data: rows are the number of BlockTag elements, columns the
		// number of values in the first row. Example: 18 rows of 9 values give NoOfRows "18" and
		// NoOfColumns "9". ElementAt(0) throws if the document has no BlockTag.
		NoOfRows = tempBlocks.Count().ToString();
		NoOfColumns = tempBlocks.ElementAt (0).Value.ToString().Split(',').Length.ToString();
		// NoOfColors is required. Author is optional; without it, author keeps its earlier value.
		Colors = xdoc.Root.Element ("NoOfColors").Value;
		if (xdoc.Root.Element ("Author") != null) {
			author = xdoc.Root.Element ("Author").Value;
		}

		// Objectives is a positional list of "True"/"False" strings. By index: 0 score, 1 jelly, 2
		// order, 3 stone, 4 princess, 5 ingredient, 6 flower, 7 specialObject, 8 the boss fields,
		// 9 bears. Indexes 0 to 2 are read without length checks, so at least three entries are
		// needed. The comparison is case sensitive, so "true" counts as off.
		XElement isObj = xdoc.Root.Element ("Objectives");
		string[] arr = isObj.Value.Split (',');
		// TargetScore is required only when the score objective is on.
		if (arr [0].Equals ("True")) {
			score = true;
			targetScore = xdoc.Root.Element ("TargetScore").Value;
		}
		if (arr [1].Equals ("True")) {
			jelly = true;
		}
		// The length checks let shorter Objectives lists leave the later features off.
		if (arr.Length > 3 && arr [3].Equals ("True")) {
			stone = true;
		}
		// Princess data uses parallel lists indexed by shape number: X, Y, row size, column size
		// and flip. PrincessBlockX, PrincessBlockY, PrincessSizeRow, PrincessSizeCol, FillPrincess
		// and DoubleLayer are all required once this objective is on.
		if (arr.Length > 4 && arr [4].Equals ("True")) {
			princess = true;
			princessX = xdoc.Root.Element ("PrincessBlockX").Value.Split (',').ToList ();
			if (princessX.Count < 15) {
				// Pads with "-1" until index 15 exists. A list with 3 entries gets 13 more, for 16
				// in all; a list already at 15 or more gets none.
				for (int i = princessX.Count; i <= 15; i++) {
					princessX.Add ("-1");
				}
			}
			princessY = xdoc.Root.Element ("PrincessBlockY").Value.Split (',').ToList ();
			if (princessY.Count < 15) {
				for (int i = princessY.Count; i <= 15; i++) {
					princessY.Add ("-1");
				}
			}
			princessRow = xdoc.Root.Element ("PrincessSizeRow").Value.Split (',').ToList ();
			for (int i = 0; i < princessRow.Count; i++) {
				// A size above 100 marks a custom design: customDesign[i] is set and the first two
				// characters are dropped, so "103" becomes "3". Every entry must parse as an int,
				// or int.Parse throws.
				if (int.Parse (princessRow [i]) > 100) {
					customDesign [i] = true;
					princessRow [i] = princessRow [i].Substring (2);
				}	
			}
			if (princessRow.Count < 15) {
				for (int i = princessRow.Count; i <= 15; i++) {
					princessRow.Add ("-1");
				}
			}
			princessCol = xdoc.Root.Element ("PrincessSizeCol").Value.Split (',').ToList ();
			for (int i = 0; i < princessCol.Count; i++) {
				// Column sizes have the same prefix removed but do not set customDesign; only the
				// row value sets that flag.
				if (int.Parse (princessCol [i]) > 100) {
					princessCol [i] = princessCol [i].Substring (2);
				}
			}
			if (princessCol.Count < 15) {
				for (int i = princessCol.Count; i <= 15; i++) {
					princessCol.Add ("-1");
				}
			}

			// PrincessFlip is optional. When present, its booleans are padded with false to 15
			// entries. When absent, all 15 entries are false, so this list ends with 15 entries
			// while the string lists above end with 16.
			XElement fd = xdoc.Root.Element ("PrincessFlip");
			if (fd != null) {
				flipShape = fd.Value.Split (',').Select (bool.Parse).ToArray ().ToList ();
				int tempCount = 15 - flipShape.Count;

				for (int i = 0; i < tempCount; i++) {
					flipShape.Add (false);
				}
			} else {
				// Fifteen false entries, one per princess slot.
				flipShape = new List<bool> () { false, false, false, false, false, false, false, false, false, false, false, false, false, false, false };
			}
			// IsPrincessObj is optional and leaves isPrincessObj unchanged when missing.
			fillPrincess = bool.Parse (xdoc.Root.Element ("FillPrincess").Value);
			XElement princessAsObstacle = xdoc.Root.Element ("IsPrincessObj");
			if (princessAsObstacle != null) {
				isPrincessObj = bool.Parse (princessAsObstacle.Value);
			}
			doubleLayerPrincess = bool.Parse (xdoc.Root.Element ("DoubleLayer").Value);
			// The princess drawing coroutine starts only after every princess list has been
			// filled.
			StartCoroutine (setBirdVisually (0));
		}
			//ringggggggggggg
		if (xdoc.Root.Element ("RingBlockX") != null)
		{
			// Ring data does not depend on Objectives. Each of the seven ring elements is
			// optional, and any one of them sets ringggUsed, so setRingggVisually starts once,
			// after all of them are read.
			ringggX = xdoc.Root.Element ("RingBlockX").Value.Split (',').ToList ();
			if (ringggX.Count < 15) {
				// Pads to index 15 with "-1", the same as the princess lists.
				for (int i = ringggX.Count; i <= 15; i++) {
					ringggX.Add ("-1");
				}
			}
			ringggUsed=true;
		}
		if (xdoc.Root.Element ("RingBlockY") != null)
		{	
			ringggY = xdoc.Root.Element ("RingBlockY").Value.Split (',').ToList ();
			if (ringggY.Count < 15) {
				for (int i = ringggY.Count; i <= 15; i++) {
					ringggY.Add ("-1");
				}
			}
			ringggUsed=true;
		}
		if (xdoc.Root.Element ("RingSizeRow") != null) {
			ringggRow = xdoc.Root.Element ("RingSizeRow").Value.Split (',').ToList ();
			for (int i = 0; i < ringggRow.Count; i++) {
				// Uses the same custom-size rule as the princess rows: "105" becomes "5". Here the
				// flag goes to customRinggg rather than customDesign.
				if (int.Parse (ringggRow [i]) > 100) {
					customRinggg [i] = true;
					ringggRow [i] = ringggRow [i].Substring (2);
				}	
			}
			if (ringggRow.Count < 15) {
				for (int i = ringggRow.Count; i <= 15; i++) {
					ringggRow.Add ("-1");
				}
			}
			ringggUsed=true;
		}
		if (xdoc.Root.Element ("RingSizeCol") != null) {
			ringggCol = xdoc.Root.Element ("RingSizeCol").Value.Split (',').ToList ();
			for (int i = 0; i < ringggCol.Count; i++) {
				if (int.Parse (ringggCol [i]) > 100) {
					ringggCol [i] = ringggCol [i].Substring (2);
				}
			}
			if (ringggCol.Count < 15) {
				for (int i = ringggCol.Count; i <= 15; i++) {
					ringggCol.Add ("-1");
				}
			}
			ringggUsed=true;
		}
		if (xdoc.Root.Element ("RingColourId") != null)
		{
			// RingColourId holds one group per ring, separated by ';'. Each group is a comma list
			// of ints and becomes one int list in ringggColourId, in the same order. An empty
			// group makes int.Parse throw.
			ringggCandyId = xdoc.Root.Element ("RingColourId").Value.Split (';').ToList ();
			if (ringggCandyId.Count > 0) {
				foreach (string str in ringggCandyId) {
					ringggColourId.Add (str.Split (',').Select (int.Parse).ToArray ().ToList ());
				}
			}
			if (ringggCandyId.Count < 15) {
				for (int i = ringggCandyId.Count; i <= 15; i++) {
					// Only the string list is padded with empty strings to index 15;
					// ringggColourId keeps one entry per group that was read.
					ringggCandyId.Add (string.Empty);
				}
			}
			ringggUsed=true;
		}
		if (xdoc.Root.Element ("RingColourCount") != null)
		{
			// RingColourCount mirrors RingColourId group for group, so ringggColourCount[k] holds
			// the counts that belong to the ids in ringggColourId[k].
			ringggCandyCount = xdoc.Root.Element ("RingColourCount").Value.Split (';').ToList ();
			if (ringggCandyCount.Count > 0) {
				foreach (string str in ringggCandyCount) {
					ringggColourCount.Add (str.Split (',').Select (int.Parse).ToArray ().ToList ());
				}
			}
			if (ringggCandyCount.Count < 15) {
				for (int i = ringggCandyCount.Count; i <= 15; i++) {
					ringggCandyCount.Add (string.Empty);
				}
			}
			ringggUsed=true;
		}
		if(ringggUsed)
		{
			// Drawing starts only when at least one ring element was present.
			StartCoroutine (setRingggVisually ());
		}

			//end ringgggg

		if (arr [2].Equals ("True")) {
			// Orders pairs comma lists by position: No holds the order ids, while Counts and the
			// optional Prob hold values for those same positions. Example: No "2,5" and Counts
			// "10,4" set Orders[2] and Orders[5], with OrdersCount[2]="10" and OrdersCount[5]="4".
			order = true;
			string[] ordersNo = xdoc.Root.Element ("Orders").Element ("No").Value.Split (',');
			for (int i = 0; i < ordersNo.Length; i++) {
				Orders [int.Parse(ordersNo [i])] = true;
			}
			string[] ordersCount = xdoc.Root.Element ("Orders").Element ("Counts").Value.Split (',');
			for (int i = 0; i < ordersCount.Length; i++) {
				// Counts is indexed through ordersNo, so it may not have more entries than No.
				OrdersCount [int.Parse(ordersNo [i])] = ordersCount [i];
			}

			// The same BossAttackInterval element is read again under the boss objective; both
			// reads assign the same value.
			if (xdoc.Root.Element ("BossAttackInterval") != null) {
				bossAttackInterval = xdoc.Root.Element ("BossAttackInterval").Value;
			}
			XElement ordersProb= xdoc.Root.Element ("Orders").Element ("Prob");
			if (ordersProb != null) {
				string[] ordersProbs = ordersProb.Value.Split (',');
				for (int i = 0; i < ordersProbs.Length; i++) {
					// Prob follows the same positional pairing as Counts, through the ids in No.
					OrdersProb [int.Parse(ordersNo [i])] = ordersProbs [i];
				}
			}
		}

		if (arr.Length > 5 && arr [5].Equals ("True")) {
			// Ingredient is required once this objective is on. The entry and exit columns become
			// empty strings when their elements are missing or blank, so values from the previous
			// level never carry over.
			ingredient = true;
			targetIngredient = xdoc.Root.Element ("Ingredient").Value;
			XElement multiIngredientEnableCheck = xdoc.Root.Element ("MultiIngredientEnable");
			if (multiIngredientEnableCheck != null) {
				MultiIngredientEnable = false;
				// bool.TryParse writes false when the text is not a boolean, so a malformed value
				// switches the feature off.
				bool.TryParse(xdoc.Root.Element ("MultiIngredientEnable").Value, out MultiIngredientEnable);
			}
			XElement ingrdientExitColCheck = xdoc.Root.Element ("IngredientExitCol");
			if (ingrdientExitColCheck != null && ingrdientExitColCheck.Value.Length > 0) {
				ingredientExitCol=ingrdientExitColCheck.Value;
			}
			else{
				ingredientExitCol=string.Empty;
			}	

			XElement ingrdientEntryColCheck = xdoc.Root.Element ("IngredientEntryCol");
			if (ingrdientEntryColCheck != null && ingrdientEntryColCheck.Value.Length > 0) {
				ingredientEntryCol=ingrdientEntryColCheck.Value;
			}
			else{
				ingredientEntryCol=string.Empty;
			}	
		}
		if (arr.Length > 6 && arr [6].Equals ("True")) {
			flower = true;
		}
		if (arr.Length > 7 && arr [7].Equals ("True")) {
			// spObjCount is optional; without it, the earlier value stays.
			specialObject = true;
			if (xdoc.Root.Element ("spObjCount") != null) {
				spObjCount = xdoc.Root.Element ("spObjCount").Value;
			}
		}
		// Each boss is enabled only by the presence of its health element. The boss1, boss2 and
		// boss3 flags later decide which attack table bossAttacksList fills.
		if(arr.Length> 8 && arr[8].Equals("True"))
		{
			if(xdoc.Root.Element ("BossAttackInterval")!= null)
			{
				bossAttackInterval= xdoc.Root.Element("BossAttackInterval").Value;
			}
			if(xdoc.Root.Element ("boss1HealthCount") != null)
			{
				boss1=true;
				boss1HealthCount = xdoc.Root.Element ("boss1HealthCount").Value;
			}
			if(xdoc.Root.Element ("boss2HealthCount") != null)
			{
				boss2=true;
				boss2HealthCount = xdoc.Root.Element ("boss2HealthCount").Value;
			}
			if(xdoc.Root.Element ("boss3HealthCount") != null)
			{
				boss3=true;
				boss3HealthCount = xdoc.Root.Element ("boss3HealthCount").Value;
			}
		}
		// stripeHEnergy switches on bossOnFire. Once it is present, the six other energy elements
		// are required, while the two edge-match settings are optional.
		if (xdoc.Root.Element ("stripeHEnergy") != null)
		{
			bossOnFire = true;
			stripeHEnergy = xdoc.Root.Element ("stripeHEnergy").Value;
			stripeVEnergy = xdoc.Root.Element ("stripeVEnergy").Value;
			stripeLEnergy = xdoc.Root.Element ("stripeLEnergy").Value;
			stripeREnergy = xdoc.Root.Element ("stripeREnergy").Value;
			bombEnergy = xdoc.Root.Element ("bombEnergy").Value;
			rainbowEnergy = xdoc.Root.Element ("rainbowEnergy").Value;
			combEnergy = xdoc.Root.Element ("combEnergy").Value;
			if(xdoc.Root.Element ("MatchProbForEdgeBlocks") != null)
			{
				MatchProbForEdgeBlocks=xdoc.Root.Element ("MatchProbForEdgeBlocks").Value;
			}
			if(xdoc.Root.Element ("MatchProbForEdgeBlocksRandom") != null)
			{
				MatchProbForEdgeBlocksRandom=bool.Parse(xdoc.Root.Element ("MatchProbForEdgeBlocksRandom").Value);
			}
		}
		// Each rocket size is enabled only by the presence of its health element.
		if (xdoc.Root.Element ("rocket2x2Health") != null)
		{
			rocket2x2Health = true;
			rocket2x2HealthValue = xdoc.Root.Element ("rocket2x2Health").Value;
		}
		if (xdoc.Root.Element ("rocket3x3Health") != null)
		{
			rocket3x3Health = true;
			rocket3x3HealthValue = xdoc.Root.Element ("rocket3x3Health").Value;
		}
		if (xdoc.Root.Element ("coneBlockX") != null)
		{
			// The cone lists mirror the princess lists but are padded to index 5 (six entries)
			// instead of 15.
			coneX = xdoc.Root.Element ("coneBlockX").Value.Split (',').ToList ();
			if (coneX.Count < 5) {
				for (int i = coneX.Count; i <= 5; i++) {
					coneX.Add ("-1");
				}
			}
			isCone = true;
		}
		if (xdoc.Root.Element ("coneBlockY") != null)
		{
			coneY = xdoc.Root.Element ("coneBlockY").Value.Split (',').ToList ();
			if (coneY.Count < 5) {
				for (int i = coneY.Count; i <= 5; i++) {
					coneY.Add ("-1");
				}
			}
			isCone = true;
		}
		if (xdoc.Root.Element ("coneSizeRow") != null) {
			coneRow = xdoc.Root.Element ("coneSizeRow").Value.Split (',').ToList ();
			for (int i = 0; i < coneRow.Count; i++) {
				if (int.Parse (coneRow [i]) > 100) {
					// Cone rows and cone variation ids above 100 set customDesign. That array is
					// shared with princess and bears, so flags from different features at the same
					// index combine.
					customDesign [i] = true;
					coneRow [i] = coneRow [i].Substring (2);
				}	
			}
			if (coneRow.Count < 5) {
				for (int i = coneRow.Count; i <= 5; i++) {
					coneRow.Add ("-1");
				}
			}
			isCone = true;
		}
		if (xdoc.Root.Element ("coneSizeCol") != null) {
			coneCol = xdoc.Root.Element ("coneSizeCol").Value.Split (',').ToList ();
			for (int i = 0; i < coneCol.Count; i++) {
				if (int.Parse (coneCol [i]) > 100) {
					coneCol [i] = coneCol [i].Substring (2);
				}	
			}
			if (coneCol.Count < 5) {
				for (int i = coneCol.Count; i <= 5; i++) {
					coneCol.Add ("-1");
				}
			}
			isCone = true;
		}
		if (xdoc.Root.Element ("coneVariationId") != null) {
			coneVariationId = xdoc.Root.Element ("coneVariationId").Value.Split (',').ToList ();
			for (int i = 0; i < coneVariationId.Count; i++) {
				if (int.Parse (coneVariationId [i]) > 100) {
					customDesign [i] = true;
					coneVariationId [i] = coneVariationId [i].Substring (2);
				}	
			}
			if (coneVariationId.Count < 5) {
				for (int i = coneVariationId.Count; i <= 5; i++) {
					coneVariationId.Add ("-1");
				}
			}
			isCone = true;
		}

		// setConeVisually starts only if at least one cone element was found.
		if (isCone) {
			StartCoroutine (setConeVisually ());
		}
			
		// Bears repeat the princess layout with their own lists. FillBears, DoubleLayerBears and
		// all four position and size elements are required, and bearsFlip is optional and padded
		// to 15.
		if(arr.Length> 9 && arr[9].Equals("True"))
		{
			bears = true;
			bearsX = xdoc.Root.Element ("bearsBlockX").Value.Split (',').ToList ();
			if (bearsX.Count < 15) {
				for (int i = bearsX.Count; i <= 15; i++) {
					bearsX.Add ("-1");
				}
			}
			bearsY = xdoc.Root.Element ("bearsBlockY").Value.Split (',').ToList ();
			if (bearsY.Count < 15) {
				for (int i = bearsY.Count; i <= 15; i++) {
					bearsY.Add ("-1");
				}
			}
			bearsRow = xdoc.Root.Element ("bearsSizeRow").Value.Split (',').ToList ();
			for (int i = 0; i < bearsRow.Count; i++) {
				if (int.Parse (bearsRow [i]) > 100) {
					// Bear rows above 100 also write into the shared customDesign array.
					customDesign [i] = true;
					bearsRow [i] = bearsRow [i].Substring (2);
				}	
			}
			if (bearsRow.Count < 15) {
				for (int i = bearsRow.Count; i <= 15; i++) {
					bearsRow.Add ("-1");
				}
			}
			bearsCol = xdoc.Root.Element ("bearsSizeCol").Value.Split (',').ToList ();
			for (int i = 0; i < bearsCol.Count; i++) {
				if (int.Parse (bearsCol [i]) > 100) {
					bearsCol [i] = bearsCol [i].Substring (2);
				}	
			}
			if (bearsCol.Count < 15) {
				for (int i = bearsCol.Count; i <= 15; i++) {
					bearsCol.Add ("-1");
				}
			}
			XElement fd = xdoc.Root.Element ("bearsFlip");
			if (fd != null) {
				flipShapeBears = fd.Value.Split (',').Select (bool.Parse).ToArray ().ToList ();
				int tempCount = 15 - flipShapeBears.Count;
				for (int i = 0; i < tempCount; i++) {
					flipShapeBears.Add (false);
				}
			} else {
				flipShapeBears = new List<bool> () { false, false, false, false, false, false, false, false, false, false, false, false, false, false, false };
			}
			fillBears = bool.Parse (xdoc.Root.Element ("FillBears").Value);
			doubleLayerBears = bool.Parse (xdoc.Root.Element ("DoubleLayerBears").Value);
			StartCoroutine (setBearVisually ());
		}
		// An onfireCondition of "1" selects onFireOne; any other value selects onFireTwo.
		XElement bbee = xdoc.Root.Element ("onfireCondition");
		if (bbee != null) {
			if (bbee.Value.Equals ("1")) {
				onFireOne = true;
			} else {
				onFireTwo = true;
			}
			// totalMatchForOnFire is required whenever onfireCondition is present. An empty value
			// leaves the previous totalMatchForOnFire in place.
			var matchCount = xdoc.Root.Element ("totalMatchForOnFire").Value;
			if (matchCount != null && matchCount != string.Empty) {
				totalMatchForOnFire = xdoc.Root.Element ("totalMatchForOnFire").Value;
			}	
		}

		// Each colour diamond entry column and the shared exit column are copied as raw strings.
		// They become empty when the element is missing or blank, so none carries over from an
		// earlier load.
		XElement tempBlueDiamondCol=xdoc.Root.Element ("BlueDiamondEntryCol");
		XElement tempOrangetDiamondCol=xdoc.Root.Element ("OrangeDiamondEntryCol");
		XElement tempPurpleDiamondCol=xdoc.Root.Element ("PurpleDiamondEntryCol");
		XElement tempYellowDiamondCol=xdoc.Root.Element ("YellowDiamondEntryCol");
		XElement tempGreenDiamondCol=xdoc.Root.Element ("GreenDiamondEntryCol");
		XElement tempRedDiamondCol=xdoc.Root.Element ("RedDiamondEntryCol");
		XElement tempPinkDiamondCol=xdoc.Root.Element ("PinkDiamondEntryCol");
		XElement tempDiamondExitCol=xdoc.Root.Element ("ColorDiamondExitCol");

		if (tempBlueDiamondCol != null && tempBlueDiamondCol.Value.Length > 0) {
			blueDiamondEntryCol=tempBlueDiamondCol.Value;
		}
		else{
			blueDiamondEntryCol=string.Empty;
		}

		if (tempOrangetDiamondCol != null && tempOrangetDiamondCol.Value.Length > 0) {
			orangeDiamondEntryCol=tempOrangetDiamondCol.Value;
		}
		else{
			orangeDiamondEntryCol=string.Empty;
		}

		if (tempPurpleDiamondCol != null && tempPurpleDiamondCol.Value.Length > 0) {
			purpleDiamondEntryCol=tempPurpleDiamondCol.Value;
		}
		else{
			purpleDiamondEntryCol=string.Empty;
		}

		if (tempYellowDiamondCol != null && tempYellowDiamondCol.Value.Length > 0) {
			yellowDiamondEntryCol=tempYellowDiamondCol.Value;
		}
		else{
			yellowDiamondEntryCol=string.Empty;
		}

		if (tempGreenDiamondCol != null && tempGreenDiamondCol.Value.Length > 0) {
			greenDiamondEntryCol=tempGreenDiamondCol.Value;
		}
		else{
			greenDiamondEntryCol=string.Empty;
		}

		if (tempRedDiamondCol != null && tempRedDiamondCol.Value.Length > 0) {
			redDiamondEntryCol=tempRedDiamondCol.Value;
		}
		else{
			redDiamondEntryCol=string.Empty;
		}

		if (tempPinkDiamondCol != null && tempPinkDiamondCol.Value.Length > 0) {
			pinkDiamondEntryCol=tempPinkDiamondCol.Value;
		}
		else{
			pinkDiamondEntryCol=string.Empty;
		}

		if (tempDiamondExitCol != null && tempDiamondExitCol.Value.Length > 0) {
			diamondExitCol=tempDiamondExitCol.Value;
		}
		else{
			diamondExitCol=string.Empty;
		}



		// These local flags collect which counter items appear, either as FromTop drops or on the
		// candy grid. After both are scanned, the flags decide which counter elements are
		// required: BombCounter, RockCounter, MultiMatch, ColorBlast, Partypack, TimeAddValue and
		// MoveAddValue.
		bool bomb = false;
		bool rock = false;
		bool surprise = false;
		bool colorBlast = false;
		bool moveMmatch = false;
		bool partypack = false;
		bool posBug = false;
		bool timeFine = false;

		// FromTop lists the ids of items that fall from the top, with Counts and Interval paired
		// to them by position. The first matching branch wins: "4" sets rock, "8" bomb, "10"
		// moveMmatch, 19 to 25 surprise, 12 to 18 colorBlast, "36" posBug and "52" partypack. For
		// "9", continue skips only the remaining checks, after top[9] has already been set.
		XElement FromTop = xdoc.Root.Element ("FromTop");
		if (FromTop != null) {
			fromTop = true;
			string[] tops = xdoc.Root.Element ("FromTop").Element ("No").Value.Split (',');
			for (int i = 0; i < tops.Length; i++) {
				top [int.Parse (tops [i])] = true;
				if (tops [i].Equals ("4")) {
					rock = true;
				} else if (tops [i].Equals ("8")) {
					bomb = true;
				} else if (tops [i].Equals ("9")) {
					continue;
				} else if (tops [i].Equals ("10")) {
					moveMmatch = true;
				} else if (Mathf.Clamp (int.Parse (tops [i]), 19, 25) == int.Parse (tops [i])) {
					surprise = true;
				} else if (Mathf.Clamp (int.Parse (tops [i]), 12, 18) == int.Parse (tops [i])) {
					colorBlast = true;
				} else if (tops [i].Equals ("36")) {
					posBug = true;
				} else if (tops [i].Equals ("52")) {
					partypack = true;
				}

			}
			string[] topCounts = xdoc.Root.Element ("FromTop").Element ("Counts").Value.Split (',');
			for (int i = 0; i < tops.Length; i++) {
				// Counts and Interval must each have at least as many entries as No, since every
				// id is paired with the entry at its position.
				topCount [int.Parse (tops [i])] = topCounts [i];
			}
			string[] topIntervals = xdoc.Root.Element ("FromTop").Element ("Interval").Value.Split (',');
			for (int i = 0; i < tops.Length; i++) {
				topInterval [int.Parse (tops [i])] = topIntervals [i];
			}
			// Counter values are used only by ids in 12 to 25, 52, 54 to 61 and 1, in the order
			// those ids appear in No; other ids take no slot. Example: No "3,14,52" with Counter
			// "5,7" gives topCounter[14]="5" and topCounter[52]="7". If counters run out, the
			// length check skips the remaining ids.
			XElement counters = xdoc.Root.Element ("FromTop").Element ("Counter");
			if (counters != null) {
				string[] cur = counters.Value.Split (',');
				int countValue = 0;
				foreach (string s in tops) {
					if ((int.Parse (s) >= 12 && int.Parse (s) < 26) || (int.Parse (s) == 52) || (int.Parse (s) >= 54 && int.Parse (s) < 62) || (int.Parse (s) == 1)) {
						if (cur.Length > countValue) {
							topCounter [int.Parse (s)] = cur [countValue];
						}
						countValue++;
					}
				}
			}
		}

		// RowId, Direction and Interval are parallel lists. Each row id marks swipeRowId and takes
		// the direction and interval at the same position.
		XElement SwipeRow = xdoc.Root.Element ("SwipeRow");
		if (SwipeRow != null) {
			swipeRow = true;
			string[] rows = xdoc.Root.Element ("SwipeRow").Element ("RowId").Value.Split (',');
			foreach (string s in rows) {
				swipeRowId [int.Parse (s)] = true;
			}
			string[] rowDirection = xdoc.Root.Element ("SwipeRow").Element ("Direction").Value.Split (',');
			for (int i = 0; i < rows.Length; i++) {
				swipeRowDirection[int.Parse (rows[i])] = rowDirection [i];
			}
			string[] rowInterval = xdoc.Root.Element ("SwipeRow").Element ("Interval").Value.Split (',');
			for (int i = 0; i < rows.Length; i++) {
				swipeRowInterval[int.Parse (rows[i])] = rowInterval [i];
			}
		}

		// The per-board colour tables are rebuilt on every load: 9 boards by 8 colour slots,
		// filled with false and "-1". A colour stays off unless the level lists it, and board
		// numbers above 9 have no slot.
		ColorToDisplay_new.Clear ();
		ColorToDisplayProb_new.Clear ();
		for (int i = 0; i < 9; i++) {
			ColorToDisplay_new.Add(new List<bool>() { false, false, false, false, false, false,false,false });
			ColorToDisplayProb_new.Add(new List<string>() {"-1", "-1","-1","-1","-1","-1","-1","-1" });
		}
		XElement ColorToDisplay = xdoc.Root.Element ("ColorToDisplay");
		if (ColorToDisplay != null) {
			specifyColorToDisplay = true;
			List<XElement> colors = xdoc.Root.Element ("ColorToDisplay").Elements ("ColorNo").ToList();
			List<XElement> probs = xdoc.Root.Element ("ColorToDisplay").Elements ("ColorProb").ToList();
			// A single ColorNo without a board attribute is the one-board format: it fills both
			// the older ColorToDisplay arrays and board 0 of the new tables. Otherwise each board
			// from 1 to MultiBoardValue is looked up by its board attribute and written to slot
			// board-1. A board missing either ColorNo or ColorProb keeps the defaults.
			if (colors.Count == 1 && colors [0].Attribute ("board") == null) {
				string[] colorNos = xdoc.Root.Element ("ColorToDisplay").Element ("ColorNo").Value.Split (',');
				string[] probValues = xdoc.Root.Element ("ColorToDisplay").Element ("ColorProb").Value.Split (',');
				for (int i = 0; i < colorNos.Length; i++) {
					// this. is needed because the local XElement named ColorToDisplay hides the
					// field of the same name.
					this.ColorToDisplay [int.Parse (colorNos [i])] = true;
					ColorToDisplayProb [int.Parse (colorNos [i])] = probValues [i];
					ColorToDisplay_new[0][int.Parse (colorNos [i])] = this.ColorToDisplay [int.Parse (colorNos [i])];
					ColorToDisplayProb_new[0][int.Parse (colorNos [i])] = ColorToDisplayProb [int.Parse (colorNos [i])];
				}
			} else {
				for(int board=1;board <= MultiBoardValue;board++){
					// In this format, every ColorNo and ColorProb element needs a board attribute,
					// because the lambda reads Attribute("board").Value.
					XElement colorValue = colors.Find(o=>o.Attribute("board").Value == board.ToString());
					XElement probValue = probs.Find(o=>o.Attribute("board").Value == board.ToString());
					if (colorValue != null && probValue != null) {
						string[] colorNos = colorValue.Value.Split (',');
						string[] probValues = probValue.Value.Split (',');
						for (int i = 0; i < colorNos.Length; i++) {
							ColorToDisplay_new[board-1][int.Parse (colorNos [i])] = true;
							ColorToDisplayProb_new [board-1][int.Parse (colorNos [i])] = probValues [i];
						}
					}
				}
			}
		}

		XElement ColorToDisplayForBoss = xdoc.Root.Element ("ColorToDisplayForBoss");
		if (ColorToDisplayForBoss != null) {
			// Boss colours use the one-board format only and are enabled only by the presence of
			// ColorToDisplayForBoss.
			BossAttackIceCreamHealth=true;
			string[] colorNos = xdoc.Root.Element ("ColorToDisplayForBoss").Element ("ColorNoForBoss").Value.Split (',');
			string[] probValues = xdoc.Root.Element ("ColorToDisplayForBoss").Element ("ColorProbForBoss").Value.Split (',');
			for (int i = 0; i < colorNos.Length; i++) {
				this.ColorToDisplayForBoss [int.Parse (colorNos [i])] = true;
				ColorToDisplayProbForBoss [int.Parse (colorNos [i])] = probValues [i];
			}
		}

		XElement SwipeCol = xdoc.Root.Element ("SwipeCol");
		if (SwipeCol != null) {
			swipeCol = true;
			string[] cols = xdoc.Root.Element ("SwipeCol").Element ("ColId").Value.Split (',');
			foreach (string s in cols) {
				swipeColId[int.Parse (s)] = true;
			}
			string[] colDirection = xdoc.Root.Element ("SwipeCol").Element ("Direction").Value.Split (',');
			for (int i = 0; i < cols.Length; i++) {
				swipeColDirection[int.Parse (cols[i])] = colDirection [i];
			}
			string[] colInterval = xdoc.Root.Element ("SwipeCol").Element ("Interval").Value.Split (',');
			for (int i = 0; i < cols.Length; i++) {
				swipeColInterval[int.Parse (cols[i])] = colInterval [i];
			}
		}

		// A SwipeMode of "1" turns MovingMode off and any other value turns it on. Without the
		// element, MovingMode keeps its earlier value.
		XElement movingmode = xdoc.Root.Element ("SwipeMode");
		if (movingmode != null) {
			string value = movingmode.Value;
			if(value.Equals("1")){
				MovingMode = false;
			}
			else{
				MovingMode = true;
			}
		}

		// Star needs at least three comma-separated thresholds; any extra values are ignored.
		string[] stars = xdoc.Root.Element ("Star").Value.Split (',');
		star1 = stars [0];
		star2 = stars [1];
		star3 = stars [2];

		// Mode is required. "Moves" reads NoOfMoves, and any other value is treated as a timed
		// level that reads TotalTime.
		XElement Mode = xdoc.Root.Element ("Mode");
		if (Mode.Value.Equals ("Moves")) {
			this.moves = true;
			time = false;
			modeText = "No of Moves : ";
			moveORtime = xdoc.Root.Element ("NoOfMoves").Value;
		} else {
			this.time = true;
			this.moves = false;
			modeText = "Total Time : ";
			moveORtime = xdoc.Root.Element ("TotalTime").Value;
		}

		if (xdoc.Root.Element ("IdealRemainingMoves") != null) {
			IdealRemainingMoves = xdoc.Root.Element ("IdealRemainingMoves").Value;
		}

		// GoalPath holds one group per board, separated by '|'. Each group is a ';' list of
		// "row_col" cells, which the block loop matches against the group for the current board.
		XElement tempGoalPath = xdoc.Root.Element ("GoalPath");
		if (tempGoalPath != null) {
			(tempGoalPath.Value.Split ('|').ToList()).ForEach (o => {
				Goalpath.Add (o.Split (';').ToList ());
			});
		}


		XElement tempMultiGoalEnable = xdoc.Root.Element ("MultiGoalEnable");
		if (tempMultiGoalEnable != null) {
			MultiGoalEnable = false;
			// As with MultiIngredientEnable, a value that is not a boolean leaves MultiGoalEnable
			// false.
			bool.TryParse (xdoc.Root.Element ("MultiGoalEnable").Value, out MultiGoalEnable);
		}

		// count is the row index across all boards, and countValues is the board index, which
		// rises once every 9 rows. Example: rows 0 to 8 use board 0, row 9 moves to board 1 and
		// row 18 to board 2.
		int count = -1;
		int countValues = 0;
		foreach (XElement element in tempBlocks) {
			count++;
			string[] vals = element.Value.Split (',');
			if (count > 8 && count % 9 == 0) {
				countValues++;
			}
			int count2 = -1;
			foreach (string s in vals) {
				string temp;
				// Each id is turned into a palette child name with two digits, so 7 becomes Z_07
				// and 23 becomes Z_23. The palette child's sprite id is then copied onto the new
				// block.
				if (int.Parse (s) < 10) {
					temp = "Z_0" + s;
				} else {
					temp = "Z_" + s;
				}

				GameObject block = BlocksCollection.transform.Find (temp).gameObject;
				int ddd = block.transform.Find ("Sprite").GetComponent<tk2dSprite> ().spriteId;

				count2++;
				// Blocks are named Block_row_col and placed 0.7 units apart, starting from the
				// running BlockPosition_X and BlockPosition_Y. The tag stores the raw id string,
				// which the empty-space scan later compares with "0".
				Block = (GameObject)Instantiate (Resources.Load ("Prefabs/Block_Editor"));
				Block.transform.position = new Vector3 (BlockPosition_X, BlockPosition_Y, 0f);
				Block.name = "Block_" + count.ToString () + "_" + count2.ToString ();
				Block.transform.SetParent (BlockContainer.transform);
				Block.tag = s;
				// baseCollection is taken from the first block created and then kept for the rest
				// of the load.
				if (baseCollection == null) {
					baseCollection = Block.GetComponent<tk2dSprite> ().Collection;
				}
				BlockPosition_X = BlockPosition_X + 0.7f;

				// A block tagged 47 is drawn fully transparent, though its sprite id is still set.
				if (Block.tag == "47") {
					Block.GetComponent<tk2dSprite> ().color = new Color (0f, 0f, 0f, 0f);
				}
				Block.GetComponent<tk2dSprite> ().spriteId = ddd;

				// Collects every stick whose first cell is on this row, then keeps those whose
				// first column matches. If the second row is greater, stickH is shown; otherwise,
				// if the second column is greater, stickV is shown. When neither is greater, no
				// stick is drawn.
				if (stickBlock1RowId != null && stickBlock1RowId.Count > 0) {
					List<int> arrTemp = new List<int> ();
					int val = 0;
					foreach (string arrTempValue in stickBlock1RowId) {
						if (int.Parse (arrTempValue) == count) {
							arrTemp.Add (val);
						}
						val++;
					}
					if (arrTemp != null && arrTemp.Count > 0) {
						foreach (int valueId in arrTemp) {
							if (valueId != -1 && int.Parse (stickBlock1ColId [valueId]) == count2) {
								if (int.Parse (stickBlock2RowId [valueId]) > int.Parse (stickBlock1RowId [valueId])) {
									Block.transform.Find ("stickH").gameObject.SetActive (true);
									// For a breakable stick, the break count picks the sprite: "1"
									// and "2" have their own sprites, and anything else, including
									// the default "0", uses the plain breakable sprite.
									if (isStickBreakable [valueId]) {
										if (stickBreakCount [valueId] == "1") {
											Block.transform.Find ("stickH").GetComponent<tk2dSprite> ().SetSprite ("stickBreakable1");
										} else if (stickBreakCount [valueId] == "2") {
											Block.transform.Find ("stickH").GetComponent<tk2dSprite> ().SetSprite ("stickBreakable2");
										} else {
											Block.transform.Find ("stickH").GetComponent<tk2dSprite> ().SetSprite ("stickBreakable");
										}
									} else {
										Block.transform.Find ("stickH").GetComponent<tk2dSprite> ().SetSprite ("stick");
									}
								} else if (int.Parse (stickBlock2ColId [valueId]) > int.Parse (stickBlock1ColId [valueId])) {
									Block.transform.Find ("stickV").gameObject.SetActive (true);
									if (isStickBreakable [valueId]) {
										if (stickBreakCount [valueId] == "1") {
											Block.transform.Find ("stickV").GetComponent<tk2dSprite> ().SetSprite ("stickBreakable1");
										} else if (stickBreakCount [valueId] == "2") {
											Block.transform.Find ("stickV").GetComponent<tk2dSprite> ().SetSprite ("stickBreakable2");
										} else {
											Block.transform.Find ("stickV").GetComponent<tk2dSprite> ().SetSprite ("stickBreakable");
										}
									} else {
										Block.transform.Find ("stickV").GetComponent<tk2dSprite> ().SetSprite ("stick");
									}
								}
							}
						}
					}
				}

				// Goal path markers are set only when a group exists for this board. A cell is
				// matched by its global row and column, so "10_3" matches count 10 and count2 3.
				// Blocks on boards with no group keep the prefab's default.
				if (Goalpath != null && Goalpath.Count >= (countValues + 1) && Goalpath [countValues] != null && Goalpath [countValues].Count > 0) {
					int index = Goalpath [countValues].FindIndex(o=>o.Split('_')[0]==count.ToString() && o.Split('_')[1]==count2.ToString());
					if(index != -1){
						Block.transform.Find ("goalPath").gameObject.SetActive (true);
					}
					else{
						Block.transform.Find ("goalPath").gameObject.SetActive (false);
					}
				}
			}

			// At the end of each row, X returns to the left edge at -7 and Y steps down 0.7.
			BlockPosition_X = -7f;
			BlockPosition_Y = BlockPosition_Y - 0.7f;
		}

		// Positions are reset so the candy layer starts at the same origin as the blocks and lines
		// up cell for cell with them, at z -1.
		BlockPosition_X = -7f;
		BlockPosition_Y = 1.2f;


		int candyCount = -1;
		// Candies use the same row layout and palette lookup as blocks and are named
		// Candy_row_col. Their row index does not group rows into boards.
		foreach (XElement element in tempCandies) {
			candyCount++;
			string[] vals = element.Value.Split (',');
			int count2 = -1;
			foreach (string s in vals) {
				string temp;
				if (int.Parse (s) < 10) {
					temp = "Z_0" + s;
				} else {
					temp = "Z_" + s;
				}

				GameObject block = CandiesCollection.transform.Find (temp).gameObject;
				int ddd = block.transform.Find ("Sprite").GetComponent<tk2dSprite> ().spriteId;

				count2++;
				Candy = (GameObject)Instantiate (Resources.Load ("Prefabs/Candy_Editor"));
				Candy.transform.position = new Vector3 (BlockPosition_X, BlockPosition_Y, -1f);
				Candy.name = "Candy_" + candyCount.ToString () + "_" + count2.ToString ();
				Candy.transform.SetParent (CandyContainer.transform);
				Candy.tag = s;
				BlockPosition_X = BlockPosition_X + 0.7f;
				// Any non-zero tag is made fully opaque; tag "0" keeps the prefab's colour.
				if (Candy.tag != "0") {
					Candy.GetComponent<tk2dSprite> ().color = new Color (1f, 1f, 1f, 1f);
				}
				// Known tags set the local counter flags: 16 bomb, 12 rock, 17 timeFine, 18
				// moveMmatch, 21 to 27 colorBlast, 28 to 34 surprise, 52 or 54 posBug, and 99
				// partypack.
				if (Candy.tag == "16") {
					bomb = true;
				} else if (Candy.tag == "12") {
					rock = true;
				} else if (Candy.tag == "17") {
					timeFine = true;
				} else if (Candy.tag == "18") {
					moveMmatch = true;
				} else if (Candy.tag == "21") {
					colorBlast = true;
				} else if (Candy.tag == "22") {
					colorBlast = true;
				} else if (Candy.tag == "23") {
					colorBlast = true;
				} else if (Candy.tag == "24") {
					colorBlast = true;
				} else if (Candy.tag == "25") {
					colorBlast = true;
				} else if (Candy.tag == "26") {
					colorBlast = true;
				} else if (Candy.tag == "27") {
					colorBlast = true;
				} else if (Candy.tag == "28") {
					surprise = true;
				} else if (Candy.tag == "29") {
					surprise = true;
				} else if (Candy.tag == "30") {
					surprise = true;
				} else if (Candy.tag == "31") {
					surprise = true;
				} else if (Candy.tag == "32") {
					surprise = true;
				} else if (Candy.tag == "33") {
					surprise = true;
				} else if (Candy.tag == "34") {
					surprise = true;
				} else if (Candy.tag == "52" || Candy.tag == "54") {
					posBug = true;
				} else if (Candy.tag == "99") {
					partypack = true;
				}
				// For these four palette sprite ids, the candy sprite is chosen by name. The name
				// is the first 7 characters of the palette sprite name, then "-", the first cone
				// row size, "_" and the first cone variation id. This works only after coneRow and
				// coneVariationId have been filled.
				if (ddd == 181 || ddd == 179 || ddd == 178 || ddd == 146) {
					string spriteColor = block.transform.Find ("Sprite").GetComponent<tk2dSprite> ().CurrentSprite.name.Substring (0, 7);
					Candy.GetComponent<tk2dSprite> ().spriteId = Candy.GetComponent<tk2dSprite> ().GetSpriteIdByName (spriteColor + "-" + coneRow [0] + "_" + coneVariationId [0]);
				} else {
					Candy.GetComponent<tk2dSprite> ().spriteId = ddd;
				}
			}
			BlockPosition_X = -7f;
			BlockPosition_Y = BlockPosition_Y - 0.7f;
		}
		BlockPosition_X = -7f;
		BlockPosition_Y = 1.2f;

		// Counter elements are required only for items found in FromTop or on the grid. posBug
		// falls back to "1" when negBugMove is missing.
		if (bomb) {
			bombCounter = xdoc.Root.Element ("BombCounter").Value;
		}
		if (posBug) {
			XElement negBugMoveCount = xdoc.Root.Element ("negBugMove");
			if (negBugMoveCount != null) {
				negBugMove = negBugMoveCount.Value;
			} else {
				negBugMove = "1";
			}
		}
		if (rock) {
			rockMove = xdoc.Root.Element ("RockCounter").Value;
		}

		if (surprise) {
			surprisePowerCount = xdoc.Root.Element ("MultiMatch").Value;
		}
		// Surprise power ids map to fixed slots: 1 to 4 go to slots 0 to 3, 37 to slot 4 and 38 to
		// slot 5; any other id is ignored. SurprisePowerProb must exist whenever the list does,
		// with at least as many entries.
		XElement surprisePowerValues = xdoc.Root.Element ("SurprisePowerList");
		if (surprisePowerValues != null) {
			XElement probValues = xdoc.Root.Element ("SurprisePowerProb");
			string[] valuesList = surprisePowerValues.Value.Split (',');
			string[] probValue = probValues.Value.Split (',');
			for (int i = 0; i < valuesList.Count (); i++) {
				if (valuesList [i] == "1") {
					powerList [0] = true;
					powerProb [0] = probValue [i];
				} else if (valuesList [i] == "2") {
					powerList [1] = true;
					powerProb [1] = probValue [i];
				} else if (valuesList [i] == "3") {
					powerList [2] = true;
					powerProb [2] = probValue [i];
				} else if (valuesList [i] == "4") {
					powerList [3] = true;
					powerProb [3] = probValue [i];
				} else if (valuesList [i] == "37") {
					powerList [4] = true;
					powerProb [4] = probValue [i];
				} else if (valuesList [i] == "38") {
					powerList [5] = true;
					powerProb [5] = probValue [i];
				}
			}
		}

		// Powerblock ids 1 to 4 map to slots 0 to 3, 9 to slot 4, 10 to slot 5 and 11 to slot 6.
		// Id 11 also sets moveMmatch, so MoveAddValue becomes required further down.
		XElement powerBlockPowerValues = xdoc.Root.Element ("PowerblockPowerList");
		if (powerBlockPowerValues != null) {
			XElement probValues = xdoc.Root.Element ("PowerblockPowerProb");
			string[] valuesList = powerBlockPowerValues.Value.Split (',');
			string[] probValue = probValues.Value.Split (',');
			for (int i = 0; i < valuesList.Count (); i++) {
				if (valuesList [i] == "1") {
					powerBlockPowerList [0] = true;
					powerBlockPowerProb [0] = probValue [i];
				} else if (valuesList [i] == "2") {
					powerBlockPowerList [1] = true;
					powerBlockPowerProb [1] = probValue [i];
				} else if (valuesList [i] == "3") {
					powerBlockPowerList [2] = true;
					powerBlockPowerProb [2] = probValue [i];
				} else if (valuesList [i] == "4") {
					powerBlockPowerList [3] = true;
					powerBlockPowerProb [3] = probValue [i];
				} else if (valuesList [i] == "9") {
					powerBlockPowerList [4] = true;
					powerBlockPowerProb [4] = probValue [i];
				} else if (valuesList [i] == "10") {
					powerBlockPowerList [5] = true;
					powerBlockPowerProb [5] = probValue [i];
				} else if (valuesList [i] == "11") {
					moveMmatch = true;
					powerBlockPowerList [6] = true;
					powerBlockPowerProb [6] = probValue [i];
				}
			}
		}

		// Positive bug surprise ids index posBugSurprise directly, with the probability at the
		// same position. Each per-colour move, Hc, gift and time count that follows is optional
		// and is assigned only when present.
		XElement posBugSurpriseValues = xdoc.Root.Element ("PosBugSurprise");
		if (posBugSurpriseValues != null) {
			PosBugProb = true;
			XElement probValues = xdoc.Root.Element ("PosBugSurpriseProb");
			string[] valuesList = posBugSurpriseValues.Value.Split (',');
			string[] probValue = probValues.Value.Split (',');
			for (int i = 0; i < valuesList.Count (); i++) {
				posBugSurprise [int.Parse (valuesList [i])] = true;
				posBugSurpriseProb [int.Parse (valuesList [i])] = probValue [i];
			}
			XElement normalMoveCountValue = xdoc.Root.Element ("normalMoveCount");
			if (normalMoveCountValue != null) {
				normalMoveCount = normalMoveCountValue.Value;
			}
			XElement blueMoveCountValue = xdoc.Root.Element ("blueMoveCount");
			if (blueMoveCountValue != null) {
				blueMoveCount = blueMoveCountValue.Value;
			}
			XElement orangeMoveCountValue = xdoc.Root.Element ("orangeMoveCount");
			if (orangeMoveCountValue != null) {
				orangeMoveCount = orangeMoveCountValue.Value;
			}
			XElement purpleMoveCountValue = xdoc.Root.Element ("purpleMoveCount");
			if (purpleMoveCountValue != null) {
				purpleMoveCount = purpleMoveCountValue.Value;
			}
			XElement yellowMoveCountValue = xdoc.Root.Element ("yellowMoveCount");
			if (yellowMoveCountValue != null) {
				yellowMoveCount = yellowMoveCountValue.Value;
			}
			XElement greenMoveCountValue = xdoc.Root.Element ("greenMoveCount");
			if (greenMoveCountValue != null) {
				greenMoveCount = greenMoveCountValue.Value;
			}
			XElement redMoveCountValue = xdoc.Root.Element ("redMoveCount");
			if (redMoveCountValue != null) {
				redMoveCount = redMoveCountValue.Value;
			}
			XElement pinkMoveCountValue = xdoc.Root.Element ("pinkMoveCount");
			if (pinkMoveCountValue != null) {
				pinkMoveCount = pinkMoveCountValue.Value;
			}

			XElement normalHcCountValue = xdoc.Root.Element ("normalHcCount");
			if (normalHcCountValue != null) {
				normalHcCount = normalHcCountValue.Value;
			}
			XElement blueHcCountValue = xdoc.Root.Element ("blueHcCount");
			if (blueHcCountValue != null) {
				blueHcCount = blueHcCountValue.Value;
			}
			XElement orangeHcCountValue = xdoc.Root.Element ("orangeHcCount");
			if (orangeHcCountValue != null) {
				orangeHcCount = orangeHcCountValue.Value;
			}
			XElement purpleHcCountValue = xdoc.Root.Element ("purpleHcCount");
			if (purpleHcCountValue != null) {
				purpleHcCount = purpleHcCountValue.Value;
			}
			XElement yellowCountValue = xdoc.Root.Element ("yellowHcCount");
			if (yellowCountValue != null) {
				yellowHcCount = yellowCountValue.Value;
			}
			XElement greenHcCountValue = xdoc.Root.Element ("greenHcCount");
			if (greenHcCountValue != null) {
				greenHcCount = greenHcCountValue.Value;
			}
			XElement redHcCountValue = xdoc.Root.Element ("redHcCount");
			if (redHcCountValue != null) {
				redHcCount = redHcCountValue.Value;
			}
			XElement pinkHcCountValue = xdoc.Root.Element ("pinkHcCount");
			if (pinkHcCountValue != null) {
				pinkHcCount = pinkHcCountValue.Value;
			}

			XElement partypackCountValue = xdoc.Root.Element ("partypackCount");
			if (partypackCountValue != null) {
				partypackCount = partypackCountValue.Value;
			}
			XElement normalGiftCountValue = xdoc.Root.Element ("normalGiftCount");
			if (normalGiftCountValue != null) {
				normalGiftCount = normalGiftCountValue.Value;
			}
			XElement blueGiftCountValue = xdoc.Root.Element ("blueGiftCount");
			if (blueGiftCountValue != null) {
				blueGiftCount = blueGiftCountValue.Value;
			}
			XElement orangeGiftCountValue = xdoc.Root.Element ("orangeGiftCount");
			if (orangeGiftCountValue != null) {
				orangeGiftCount = orangeGiftCountValue.Value;
			}
			XElement purpleGiftCountValue = xdoc.Root.Element ("purpleGiftCount");
			if (purpleGiftCountValue != null) {
				purpleGiftCount = purpleGiftCountValue.Value;
			}
			XElement yellowGiftCountValue = xdoc.Root.Element ("yellowGiftCount");
			if (yellowGiftCountValue != null) {
				yellowGiftCount = yellowGiftCountValue.Value;
			}
			XElement greenGiftCountValue = xdoc.Root.Element ("greenGiftCount");
			if (greenGiftCountValue != null) {
				greenGiftCount = greenGiftCountValue.Value;
			}
			XElement redGiftCountValue = xdoc.Root.Element ("redGiftCount");
			if (redGiftCountValue != null) {
				redGiftCount = redGiftCountValue.Value;
			}
			XElement pinkGiftCountValue = xdoc.Root.Element ("pinkGiftCount");
			if (pinkGiftCountValue != null) {
				pinkGiftCount = pinkGiftCountValue.Value;
			}

			XElement normalTimeCountValue = xdoc.Root.Element ("normalTimeCount");
			if (normalTimeCountValue != null) {
				normalTimeCount = normalTimeCountValue.Value;
			}
			XElement blueTimeCountValue = xdoc.Root.Element ("blueTimeCount");
			if (blueTimeCountValue != null) {
				blueTimeCount = blueTimeCountValue.Value;
			}
			XElement orangeTimeCountValue = xdoc.Root.Element ("orangeTimeCount");
			if (orangeTimeCountValue != null) {
				orangeTimeCount = orangeTimeCountValue.Value;
			}
			XElement purpleTimeCountValue = xdoc.Root.Element ("purpleTimeCount");
			if (purpleTimeCountValue != null) {
				purpleTimeCount = purpleTimeCountValue.Value;
			}
			XElement yellowTimeCountValue = xdoc.Root.Element ("yellowTimeCount");
			if (yellowTimeCountValue != null) {
				yellowTimeCount = yellowTimeCountValue.Value;
			}
			XElement greenTimeCountValue = xdoc.Root.Element ("greenTimeCount");
			if (greenTimeCountValue != null) {
				greenTimeCount = greenTimeCountValue.Value;
			}
			XElement redTimeCountValue = xdoc.Root.Element ("redTimeCount");
			if (redTimeCountValue != null) {
				redTimeCount = redTimeCountValue.Value;
			}
			XElement pinkTimeCountValue = xdoc.Root.Element ("pinkTimeCount");
			if (pinkTimeCountValue != null) {
				pinkTimeCount = pinkTimeCountValue.Value;
			}
		}
		// Negative bug surprises follow the same pattern: ids index the arrays directly, and the
		// frog and lock counts are optional.
		XElement negBugSurpriseValues = xdoc.Root.Element ("NegBugSurprise");
		if (negBugSurpriseValues != null) {
			NegBugProb = true;
			XElement probValues = xdoc.Root.Element ("NegBugSurpriseProb");
			string[] valuesList = negBugSurpriseValues.Value.Split (',');
			string[] probValue = probValues.Value.Split (',');
			for (int i = 0; i < valuesList.Count (); i++) {
				negBugSurprise [int.Parse (valuesList [i])] = true;
				negBugSurpriseProb [int.Parse (valuesList [i])] = probValue [i];
			}
			XElement frogMoveCountValue = xdoc.Root.Element ("frogMoveCount");
			if (frogMoveCountValue != null) {
				frogMoveCount = frogMoveCountValue.Value;
			}
			XElement normalLockCountValue = xdoc.Root.Element ("normalLockCount");
			if (normalLockCountValue != null) {
				normalLockCount = normalLockCountValue.Value;
			}
			XElement blueLockCountValue = xdoc.Root.Element ("blueLockCount");
			if (blueLockCountValue != null) {
				blueLockCount = blueLockCountValue.Value;
			}
			XElement orangeLockCountValue = xdoc.Root.Element ("orangeLockCount");
			if (orangeLockCountValue != null) {
				orangeLockCount = orangeLockCountValue.Value;
			}
			XElement purpleLockCountValue = xdoc.Root.Element ("purpleLockCount");
			if (purpleLockCountValue != null) {
				purpleLockCount = purpleLockCountValue.Value;
			}
			XElement yellowLockCountValue = xdoc.Root.Element ("yellowLockCount");
			if (yellowLockCountValue != null) {
				yellowLockCount = yellowLockCountValue.Value;
			}
			XElement greenLockCountValue = xdoc.Root.Element ("greenLockCount");
			if (greenLockCountValue != null) {
				greenLockCount = greenLockCountValue.Value;
			}
			XElement redLockCountValue = xdoc.Root.Element ("redLockCount");
			if (redLockCountValue != null) {
				redLockCount = redLockCountValue.Value;
			}
			XElement pinkLockCountValue = xdoc.Root.Element ("pinkLockCount");
			if (pinkLockCountValue != null) {
				pinkLockCount = pinkLockCountValue.Value;
			}

		}
		// The attack list goes to one boss only: boss1 if it is set, otherwise boss2, otherwise
		// boss3. With several bosses enabled, only the first receives it. bossAttacksListProb is
		// required alongside the list.
		XElement bossAttackValues = xdoc.Root.Element ("bossAttacksList");
		if(bossAttackValues!=null)
		{
			BossAttackProb =true;
			XElement probValues = xdoc.Root.Element ("bossAttacksListProb");
			string[] valuesList = bossAttackValues.Value.Split (',');
			string[] probValue = probValues.Value.Split (',');
			if(boss1)
			{
				for (int i = 0; i < valuesList.Count (); i++) {
					boss1AttacksList [int.Parse (valuesList [i])] = true;
					boss1AttacksListProb [int.Parse (valuesList [i])] = probValue [i];
				}
			}
			else if(boss2)
			{
				for (int i = 0; i < valuesList.Count (); i++) {
					boss2AttacksList [int.Parse (valuesList [i])] = true;
					boss2AttacksListProb [int.Parse (valuesList [i])] = probValue [i];
				}
			}
			else if(boss3)
			{
				for (int i = 0; i < valuesList.Count (); i++) {
					boss3AttacksList [int.Parse (valuesList [i])] = true;
					boss3AttacksListProb [int.Parse (valuesList [i])] = probValue [i];
				}
			}
		}
		if (colorBlast) {
			// These counter elements are read only when the local flag set by FromTop, the candy
			// grid or the powerblock list is true.
			colorBlastCount = xdoc.Root.Element ("ColorBlast").Value;
		}
		if (partypack) {
			partypackCounter = xdoc.Root.Element ("Partypack").Value;
		}
		if (timeFine) {
			extraTime = xdoc.Root.Element ("TimeAddValue").Value;
		}
		if (moveMmatch) {
			extraMove = xdoc.Root.Element ("MoveAddValue").Value;
		}

		BlockPosition_X = -7f;
		BlockPosition_Y = 1.2f;

		// The running counts used for adding rows and columns start from the loaded grid size,
		// with no empty margins counted yet.
		CurrentAddedColumn = int.Parse (NoOfColumns);
		CurrentAddedRow = int.Parse (NoOfRows);

		CurrentAddedSpaceColumn = 0;
		CurrentAddedSpaceRow = 0;

		// The current board's rows start at (board-1)*9, so board 1 covers rows 0 to 8.
		int current_Rows_start = (CurrentDisplayBoard * 9) - 9;
		int current_Rows_end = current_Rows_start + int.Parse (NoOfRows);
		// For multi-board levels, the scan counts fully empty rows from the bottom of the current
		// board upwards, stopping at the first row holding any non-zero block. Example: if rows 7
		// and 8 are all "0", CurrentAddedSpaceRow becomes 2. Single-board levels leave both counts
		// at 0.
		if (MultiBoardValue > 1) {
			current_Rows_end = current_Rows_start + 9;
			for (int i = current_Rows_end - 1; i >= current_Rows_start; i--) {
				bool isEmpty = true;
				for (int j = 0; j < int.Parse (NoOfColumns); j++) {
					if (BlockContainer.transform.Find ("Block_" + i.ToString () + "_" + j.ToString ()).tag != "0") {
						isEmpty = false;
						break;
					}
				}
				if (isEmpty) {
					CurrentAddedSpaceRow++;
				} else {
					break;
				}
			}

			// Columns are scanned the same way, from the right edge inwards, over the current
			// board's rows only.
			for (int j = (int.Parse (NoOfColumns) - 1); j >= 0; j--) {
				bool isEmpty = true;
				for (int i = current_Rows_start; i < current_Rows_end; i++) {
					if (BlockContainer.transform.Find ("Block_" + i.ToString () + "_" + j.ToString ()).tag != "0") {
						isEmpty = false;
						break;
					}
				}
				if (isEmpty) {
					CurrentAddedSpaceColumn++;
				} else {
					break;
				}
			}
		}

		// JamBlocks is a ';' list of "row_col" suffixes. Each entry must name an existing block
		// that has a Block_Jam child, because the result of Find is used without a check.
		XElement JamBlocks = xdoc.Root.Element ("JamBlocks");
		if (JamBlocks != null) {
			this.JamBlocks = (JamBlocks.Value.Split (';').ToList ()).ToList ();
			count = 0;
			while (this.JamBlocks.Count > count) {
				BlockContainer.transform.Find ("Block_" + this.JamBlocks [count]).Find ("Block_Jam").GetComponent<Renderer> ().enabled = true;
				count++;
			}
		}

		// Edge blocks are numbered in list order: the first gets label 1, the second 2, and so on.
		// Entries with no matching block are skipped but still use up a number.
		XElement tempEdgeBlocks = xdoc.Root.Element ("EdgeBlocks");
		if (tempEdgeBlocks != null) {
			EdgeBlocks = (tempEdgeBlocks.Value.Split (';').ToList ()).ToList ();
			count = 0;
			while (EdgeBlocks.Count > count) {
				if (BlockContainer.transform.Find ("Block_" + EdgeBlocks [count]) != null) {
					BlockContainer.transform.Find ("Block_" + EdgeBlocks [count]).Find ("Edge").GetComponent<Renderer> ().enabled = true;
					BlockContainer.transform.Find ("Block_" + EdgeBlocks [count]).Find ("Edge/txt_Edge").GetComponent<Renderer> ().enabled = true;
					BlockContainer.transform.Find ("Block_" + EdgeBlocks [count]).Find ("Edge/txt_Edge").GetComponent<TextMesh> ().text = (count + 1).ToString () + string.Empty;
				}
				count++;
			}
		}
	}
}
