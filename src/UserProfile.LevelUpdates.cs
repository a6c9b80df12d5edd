/*
 * Keeps the profile's in-memory progress lists and their XML documents in step: regular levels,
 * theme or special-episode levels, date-keyed cage-mode entries, and purchase records. Each update
 * method looks up an existing entry by its key, merges or replaces it, and rewrites the matching
 * XML element. When no entry exists, it appends a new entry and a new XML node instead. After
 * every append, the regular and theme lists are rebuilt sorted by level number. Purchase elements
 * are numbered as the element count plus one, and UpdatePurchaseDetailsNode depends on that
 * numbering to find the newest purchase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public partial class UserProfile : MonoBehaviour
{
	/// <summary>
	/// Merges an attempt's LevelData into the stored record with the same LevelNo.
	/// IsSpecialEpisodeLevel picks _ThemelevelDetails over _levelDetails. For an existing record,
	/// stars, score, remaining moves and EasyLevelRetry keep the larger of the stored and new
	/// values, status becomes 1, and FB_Id, balances and user type come from the profile. A level
	/// with no record is appended with status 1, the list is re-sorted, and a new XML node is
	/// written.
	/// </summary>
	public void UpdateLevelData(LevelData data, bool doSaveXML = true, bool IsSpecialEpisodeLevel = false)
	{
		if (IsSpecialEpisodeLevel)
		{
			int num = _ThemelevelDetails.FindIndex((LevelData o) => o.LevelNo == data.LevelNo);
			if (num != -1)
			{
				data.FB_Id = Singleton<FacebookManager>.Instance.MeId;
				// Keeps the better result rather than the latest one. For example, stored 3 stars
				// and a new run of 2 gives 3, while stored 1 and new 2 gives 2. Score, moves and
				// EasyLevelRetry below use the same comparison.
				data.LevelStar = ((data.LevelStar >= _ThemelevelDetails[num].LevelStar) ? data.LevelStar : _ThemelevelDetails[num].LevelStar);
				data.LevelScore = ((data.LevelScore >= _ThemelevelDetails[num].LevelScore) ? data.LevelScore : _ThemelevelDetails[num].LevelScore);
				data.RemainingMoves = ((data.RemainingMoves >= _ThemelevelDetails[num].RemainingMoves) ? data.RemainingMoves : _ThemelevelDetails[num].RemainingMoves);
				// From here through DifficultyBy, a field assigned to itself keeps the value the
				// caller passed. Only the lines that compare against the stored entry or read
				// profile state change data.
				data.CompTime = data.CompTime;
				data.StartTime = data.StartTime;
				data.EasyLevelRetry = ((data.EasyLevelRetry >= _ThemelevelDetails[num].EasyLevelRetry) ? data.EasyLevelRetry : _ThemelevelDetails[num].EasyLevelRetry);
				data.status = 1;
				data.RemainingObjectives = data.RemainingObjectives;
				data.E_AverageRemainingObj = data.E_AverageRemainingObj;
				data.EM_AverageRemainingObj = data.EM_AverageRemainingObj;
				data.M_AverageRemainingObj = data.M_AverageRemainingObj;
				data.MP_AverageRemainingObj = data.MP_AverageRemainingObj;
				data.H_AverageRemainingObj = data.H_AverageRemainingObj;
				data.StartSession = data.StartSession;
				data.EndSession = data.EndSession;
				data.DiagonalStripesCreated = data.DiagonalStripesCreated;
				data.PowerCombinationsWithoutRainbow = data.PowerCombinationsWithoutRainbow;
				data.PowerCombinationsWithRainbow = data.PowerCombinationsWithRainbow;
				data.TapBlasts = data.TapBlasts;
				data.RainbowTapCounts = data.RainbowTapCounts;
				data.PowersCreated = data.PowersCreated;
				data.TotalSpentCoin = data.TotalSpentCoin;
				data.TotalSpentGems = data.TotalSpentGems;
				data.BoostPowerUsed = data.BoostPowerUsed;
				data.InGamePowerUsed = data.InGamePowerUsed;
				data.TotalRescueCount = data.TotalRescueCount;
				data.TotalMultiRescueCount = data.TotalMultiRescueCount;
				data.MaxRescueCount = data.MaxRescueCount;
				data.HardLevelRetry = data.HardLevelRetry;
				data.SpecialLevelRetry = data.SpecialLevelRetry;
				data.MediumPlusLevelRetry = data.MediumPlusLevelRetry;
				data.MediumLevelRetry = data.MediumLevelRetry;
				data.EasyMediumLevelRetry = data.EasyMediumLevelRetry;
				data.TotalLevelRetry = data.TotalLevelRetry;
				data.TwoRainbowCombined = data.TwoRainbowCombined;
				data.ObjectiveType = data.ObjectiveType;
				data.CoinRewards = data.CoinRewards;
				data.HammerPower = data.HammerPower;
				data.SwapPower = data.SwapPower;
				data.VerticleStripe = data.VerticleStripe;
				data.HorizontalStripe = data.HorizontalStripe;
				data.RainbowPower = data.RainbowPower;
				data.BombPower = data.BombPower;
				data.OnFirePower = data.OnFirePower;
				data.MovesPlusPower = data.MovesPlusPower;
				data.LifeRefillCoins = data.LifeRefillCoins;
				data.LevelSequence = data.LevelSequence;
				// Balances and user type are snapshots taken at update time from the profile, not
				// values carried in by the caller.
				data.TotalCoins = CurrencyBalance;
				data.TotalGems = GemsBalance;
				data.UserType = currentUserType.ToString();
				data.PurchaseCount = data.PurchaseCount;
				data.ShopOpenCount = data.ShopOpenCount;
				data.DifficultyBy = data.DifficultyBy;
				// Writing back at the same index keeps the list's LevelNo ordering, so no re-sort
				// is needed on this path.
				_ThemelevelDetails[num] = data;
				// The third argument routes the XML write to the theme document, where the element
				// is matched by level number and current theme.
				UpdateXmlData(data, doSaveXML, true);
				return;
			}
			// A first record for this level only gets status set. There is no stored value to
			// compare the best scores against.
			data.status = 1;
			_ThemelevelDetails.Add(data);
			// OrderBy followed by ToList builds a new list and reassigns the field. Any code still
			// holding the old list reference will not see this entry.
			_ThemelevelDetails = _ThemelevelDetails.OrderBy((LevelData o) => o.LevelNo).ToList();
			AddNewDataToXML(data, doSaveXML, true);
			return;
		}
		// Regular-level path; it is the same merge as the theme path but against _levelDetails and
		// the main level XML.
		int num2 = _levelDetails.FindIndex((LevelData o) => o.LevelNo == data.LevelNo);
		if (num2 != -1)
		{
			data.FB_Id = Singleton<FacebookManager>.Instance.MeId;
			data.LevelStar = ((data.LevelStar >= _levelDetails[num2].LevelStar) ? data.LevelStar : _levelDetails[num2].LevelStar);
			data.LevelScore = ((data.LevelScore >= _levelDetails[num2].LevelScore) ? data.LevelScore : _levelDetails[num2].LevelScore);
			data.RemainingMoves = ((data.RemainingMoves >= _levelDetails[num2].RemainingMoves) ? data.RemainingMoves : _levelDetails[num2].RemainingMoves);
			data.CompTime = data.CompTime;
			data.StartTime = data.StartTime;
			data.EasyLevelRetry = ((data.EasyLevelRetry >= _levelDetails[num2].EasyLevelRetry) ? data.EasyLevelRetry : _levelDetails[num2].EasyLevelRetry);
			data.status = 1;
			data.RemainingObjectives = data.RemainingObjectives;
			data.E_AverageRemainingObj = data.E_AverageRemainingObj;
			data.EM_AverageRemainingObj = data.EM_AverageRemainingObj;
			data.M_AverageRemainingObj = data.M_AverageRemainingObj;
			data.MP_AverageRemainingObj = data.MP_AverageRemainingObj;
			data.H_AverageRemainingObj = data.H_AverageRemainingObj;
			data.StartSession = data.StartSession;
			data.EndSession = data.EndSession;
			data.DiagonalStripesCreated = data.DiagonalStripesCreated;
			data.PowerCombinationsWithoutRainbow = data.PowerCombinationsWithoutRainbow;
			data.PowerCombinationsWithRainbow = data.PowerCombinationsWithRainbow;
			data.TapBlasts = data.TapBlasts;
			data.RainbowTapCounts = data.RainbowTapCounts;
			data.PowersCreated = data.PowersCreated;
			data.TotalSpentCoin = data.TotalSpentCoin;
			data.TotalSpentGems = data.TotalSpentGems;
			data.BoostPowerUsed = data.BoostPowerUsed;
			data.InGamePowerUsed = data.InGamePowerUsed;
			data.TotalRescueCount = data.TotalRescueCount;
			data.TotalMultiRescueCount = data.TotalMultiRescueCount;
			data.MaxRescueCount = data.MaxRescueCount;
			data.HardLevelRetry = data.HardLevelRetry;
			data.SpecialLevelRetry = data.SpecialLevelRetry;
			data.MediumPlusLevelRetry = data.MediumPlusLevelRetry;
			data.MediumLevelRetry = data.MediumLevelRetry;
			data.EasyMediumLevelRetry = data.EasyMediumLevelRetry;
			data.TotalLevelRetry = data.TotalLevelRetry;
			data.TwoRainbowCombined = data.TwoRainbowCombined;
			data.ObjectiveType = data.ObjectiveType;
			data.CoinRewards = data.CoinRewards;
			data.HammerPower = data.HammerPower;
			data.SwapPower = data.SwapPower;
			data.VerticleStripe = data.VerticleStripe;
			data.HorizontalStripe = data.HorizontalStripe;
			data.RainbowPower = data.RainbowPower;
			data.BombPower = data.BombPower;
			data.OnFirePower = data.OnFirePower;
			data.MovesPlusPower = data.MovesPlusPower;
			data.LifeRefillCoins = data.LifeRefillCoins;
			data.LevelSequence = data.LevelSequence;
			data.TotalCoins = CurrencyBalance;
			data.TotalGems = GemsBalance;
			data.UserType = currentUserType.ToString();
			data.PurchaseCount = data.PurchaseCount;
			data.ShopOpenCount = data.ShopOpenCount;
			data.DifficultyBy = data.DifficultyBy;
			_levelDetails[num2] = data;
			// The default isSpeciallevel of false sends this to the regular level document.
			UpdateXmlData(data, doSaveXML);
			return;
		}
		data.status = 1;
		_levelDetails.Add(data);
		_levelDetails = _levelDetails.OrderBy((LevelData o) => o.LevelNo).ToList();
		AddNewDataToXML(data, doSaveXML, false);
	}

	/// <summary>
	/// Cage-mode entries are keyed by their StartingDate string, not by level number. An existing
	/// entry is replaced by the passed object, and only TotalCoins and TotalGems are refreshed from
	/// the profile. There is no best-value merge here. Both XML calls pass true whatever doSaveXML
	/// is.
	/// </summary>
	public void UpdateCageModeLevelData(CageModeLevelData data, bool doSaveXML = true)
	{
		int num = _CageModeLevelDetails.FindIndex((CageModeLevelData o) => o.StartingDate == data.StartingDate);
		if (num != -1)
		{
			data.LevelScore = data.LevelScore;
			data.RemainingMoves = data.RemainingMoves;
			data.RemainingObjectives = data.RemainingObjectives;
			data.StartSession = data.StartSession;
			data.EndSession = data.EndSession;
			data.TotalSpentCoin = data.TotalSpentCoin;
			data.TotalSpentGems = data.TotalSpentGems;
			data.BoostPowerUsed = data.BoostPowerUsed;
			data.InGamePowerUsed = data.InGamePowerUsed;
			data.PayingUser = data.PayingUser;
			data.StartTime = data.StartTime;
			data.CompTime = data.CompTime;
			data.TotalRescueCount = data.TotalRescueCount;
			data.TotalMultiRescueCount = data.TotalMultiRescueCount;
			data.HammerPower = data.HammerPower;
			data.SwapPower = data.SwapPower;
			data.VerticleStripe = data.VerticleStripe;
			data.HorizontalStripe = data.HorizontalStripe;
			data.RainbowPower = data.RainbowPower;
			data.BombPower = data.BombPower;
			data.OnFirePower = data.OnFirePower;
			data.MovesPlusPower = data.MovesPlusPower;
			data.TotalCoins = CurrencyBalance;
			data.TotalGems = GemsBalance;
			_CageModeLevelDetails[num] = data;
			UpdateCageModeXmlData(data, true);
			return;
		}
		_CageModeLevelDetails.Add(data);
		AddNewDataToCageModeXML(data, true);
	}

	/// <summary>
	/// Ensures a placeholder record exists before play. It does nothing if a record for the level
	/// already exists. In cage mode, LevelNumber and IsSpecialLevel are ignored, and the record is
	/// created for the current server date instead.
	/// </summary>
	public void CreatenodeWithDefaultValue(int LevelNumber, bool IsSpecialLevel = false)
	{
		if (levelmode != LevelMode.Cage)
		{
			if (IsSpecialLevel)
			{
				int num = _ThemelevelDetails.FindIndex((LevelData o) => o.LevelNo == LevelNumber);
				if (num == -1)
				{
					// The new record carries only identity fields and current balances. Every
					// other field starts at its type's default until UpdateLevelData fills it.
					LevelData levelData = new LevelData
					{
						EpisodeNumber = GetEpisodeNumberFromLevelNumber(LevelNumber, IsSpecialLevel),
						Unique_Id = uniqueId,
						FB_Id = Singleton<FacebookManager>.Instance.MeId,
						LevelNo = LevelNumber,
						TotalCoins = CurrencyBalance,
						TotalGems = GemsBalance
					};
					_ThemelevelDetails.Add(levelData);
					_ThemelevelDetails = _ThemelevelDetails.OrderBy((LevelData o) => o.LevelNo).ToList();
					// Passes true for saving, so a new placeholder is always handed to the XML
					// writer with saving requested.
					AddNewDataToXML(levelData, true, true);
				}
			}
			else
			{
				int num2 = _levelDetails.FindIndex((LevelData o) => o.LevelNo == LevelNumber);
				if (num2 == -1)
				{
					LevelData levelData2 = new LevelData
					{
						EpisodeNumber = GetEpisodeNumberFromLevelNumber(LevelNumber, IsSpecialLevel),
						Unique_Id = uniqueId,
						FB_Id = Singleton<FacebookManager>.Instance.MeId,
						LevelNo = LevelNumber,
						TotalCoins = CurrencyBalance,
						TotalGems = GemsBalance
					};
					_levelDetails.Add(levelData2);
					_levelDetails = _levelDetails.OrderBy((LevelData o) => o.LevelNo).ToList();
					// Same placeholder creation as the theme branch, but into the regular list and
					// document.
					AddNewDataToXML(levelData2, true, false);
				}
			}
		}
		else if (levelmode == LevelMode.Cage)
		{
			CreateCageModeLevelNode();
		}
	}

	public void CreateCageModeLevelNode()
	{
		// Today's server date in yyyy-MM-dd form is the key, so at most one cage-mode entry is
		// created per calendar day.
		string Date = Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd");
		if (_CageModeLevelDetails.FindIndex((CageModeLevelData o) => o.StartingDate == Date) == -1)
		{
			// The starting values are zero counters, "NA" remaining objectives, CompTime "0",
			// "0_0" for each power field, and a StartTime with seconds precision. StartSession
			// records the session count when the entry was made.
			CageModeLevelData cageModeLevelData = new CageModeLevelData
			{
				Unique_Id = uniqueId,
				StartingDate = Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd"),
				LevelNo = CurrentLevel,
				LevelScore = 0,
				RemainingMoves = 0,
				RemainingObjectives = "NA",
				StartSession = Singleton<SessionManager>.Instance.SessionCount,
				EndSession = 0,
				TotalSpentCoin = 0,
				TotalSpentGems = 0,
				BoostPowerUsed = 0,
				InGamePowerUsed = 0,
				PayingUser = 0,
				StartTime = Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd HH':'mm':'ss"),
				CompTime = "0",
				TotalRescueCount = 0,
				TotalMultiRescueCount = 0,
				HammerPower = "0_0",
				SwapPower = "0_0",
				VerticleStripe = "0_0",
				HorizontalStripe = "0_0",
				RainbowPower = "0_0",
				BombPower = "0_0",
				OnFirePower = "0_0",
				MovesPlusPower = "0_0",
				TotalCoins = CurrencyBalance,
				TotalGems = GemsBalance
			};
			_CageModeLevelDetails.Add(cageModeLevelData);
			AddNewDataToCageModeXML(cageModeLevelData, true);
		}
	}

	/// <summary>
	/// Re-records an already known purchase object as a new XML element and list entry. The id is
	/// the current element count plus one, so with 4 elements the new one gets id 5. TotalGold,
	/// TotalGems, Unique_Id and currentEpisode come from the profile now, not from data.
	/// </summary>
	public void AddOldPurchaseDeteilsInXML(UserPurchaseDetails data)
	{
		var num = 0;
		// Counts children of the element named Resources, but the new node is added under Root.
		// The numbering stays consistent only while the root element is named Resources.
		num = xdoc_purchaseDetails.Element("Resources").Elements("PurchasedProduct").Select((XElement e) => e).Count();
		num++;
		xdoc_purchaseDetails.Root.Add(new XElement("PurchasedProduct", new XAttribute("id", num), new XAttribute("sku", data.sku), new XAttribute("price", data.price), new XAttribute("Order_Id", data.Order_Id), new XAttribute("Unique_Id", uniqueId), new XAttribute("CurrancyCode", data.CurrancyCode), new XAttribute("LastUnlockedLevel", data.LastUnlockedLevel), new XAttribute("LevelRetry", data.LevelRetry), new XAttribute("TotalGold", CurrencyBalance), new XAttribute("TotalGems", GemsBalance), new XAttribute("InAppType", data.InAppType), new XAttribute("PurchaseDate", data.PurchaseDate), new XAttribute("fbLogin", data.FBLogin), new XAttribute("SessionCount", data.SessionCount), new XAttribute("ShopOpenCount", data.ShopOpenCount), new XAttribute("currentEpisode", GetEpisodeNumberFromLevelNumber(data.LastUnlockedLevel, false)), new XAttribute("PlayingDay", data.PlayingDay), new XAttribute("Verified", data.Verified), new XAttribute("Baseprice", data.Baseprice), new XAttribute("PurchasedGems", data.PurchasedGems), new XAttribute("ProcessComplete", data.ProcessComplete), new XAttribute("Plateform", data.Plateform)));
		CommitPurchaseDataXML();
		// Unique_Id is set on the object only after the XML is committed. The XML attribute
		// already used uniqueId directly.
		data.Unique_Id = uniqueId;
		_PurchaseDetails.Add(data);
	}

	/// <summary>
	/// Records a new purchase in both the purchase XML and _PurchaseDetails, with ProcessComplete
	/// at 0. UpdatePurchaseDetailsNode later marks it complete. LevelRetry is the TotalLevelRetry
	/// of the last unlocked level's record, or 0 when that level has no record.
	/// </summary>
	public void CreatePurchaseDetailsNode(string sku, string price, int CoinsBalance, int ReasonId)
	{
		var num = 0;
		LevelData levelData = GetLevelData(LastUnlokedLevel, false);
		if (levelData != null)
		{
			num = levelData.TotalLevelRetry;
		}
		// The SKU entry supplies InAppType, Baseprice and PurchasedGems. PurchasedGems is parsed
		// from rewardtext, falling back to 0 when the text is not a number.
		SkuData skuDataForKey = Singleton<InAppDataManager>.Instance.GetSkuDataForKey(sku);
		var num2 = 0;
		num2 = xdoc_purchaseDetails.Element("Resources").Elements("PurchasedProduct").Select((XElement e) => e).Count();
		num2++;
		// The XML keeps the full price string and stores fbLogin as the bool itself, which
		// XAttribute writes as true or false.
		xdoc_purchaseDetails.Root.Add(new XElement("PurchasedProduct", new XAttribute("id", num2), new XAttribute("sku", sku), new XAttribute("price", price), new XAttribute("Order_Id", Singleton<InAppDataManager>.Instance.OrderReceiptId), new XAttribute("Unique_Id", uniqueId), new XAttribute("CurrancyCode", Singleton<InAppDataManager>.Instance.CurrancyCode), new XAttribute("LastUnlockedLevel", LastUnlokedLevel), new XAttribute("LevelRetry", num), new XAttribute("TotalGold", CurrencyBalance), new XAttribute("TotalGems", GemsBalance), new XAttribute("InAppType", skuDataForKey.inappdescription), new XAttribute("PurchaseDate", Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd HH':'mm':'ss")), new XAttribute("fbLogin", Singleton<FacebookManager>.Instance.isUserLoggedIn()), new XAttribute("SessionCount", Singleton<SessionManager>.Instance.SessionCount), new XAttribute("ShopOpenCount", GetShopOpenCount()), new XAttribute("currentEpisode", GetEpisodeNumberFromLevelNumber(LastUnlokedLevel, false)), new XAttribute("PlayingDay", instance.GetPlayingDay()), new XAttribute("Verified", Singleton<InAppDataManager>.Instance.isVerifiedInApp ? 1 : 0), new XAttribute("Baseprice", skuDataForKey.baseprice), new XAttribute("PurchasedGems", ExtentionMenthods.TryParseInt(skuDataForKey.rewardtext, 0)), new XAttribute("ProcessComplete", 0), new XAttribute("Plateform", instance.PlatForm)));
		CommitPurchaseDataXML();
		UserPurchaseDetails userPurchaseDetails = new UserPurchaseDetails();
		// Drops the first character, so "$4.99" becomes "4.99". The price must be at least one
		// character long, or Remove throws.
		userPurchaseDetails.price = price.Remove(0, 1);
		userPurchaseDetails.Baseprice = skuDataForKey.baseprice;
		userPurchaseDetails.Order_Id = Singleton<InAppDataManager>.Instance.OrderReceiptId;
		userPurchaseDetails.Unique_Id = uniqueId;
		userPurchaseDetails.CurrancyCode = Singleton<InAppDataManager>.Instance.CurrancyCode;
		userPurchaseDetails.PurchaseDate = Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd HH':'mm':'ss");
		userPurchaseDetails.PurchasedGems = ExtentionMenthods.TryParseInt(skuDataForKey.rewardtext, 0);
		userPurchaseDetails.InAppType = skuDataForKey.inappdescription;
		userPurchaseDetails.Plateform = instance.PlatForm;
		userPurchaseDetails.PlayingDay = instance.GetPlayingDay();
		userPurchaseDetails.ProcessComplete = 0;
		userPurchaseDetails.ProcessType = "0";
		userPurchaseDetails.SessionCount = Singleton<SessionManager>.Instance.SessionCount;
		userPurchaseDetails.ShopOpenCount = GetShopOpenCount();
		userPurchaseDetails.Verified = (Singleton<InAppDataManager>.Instance.isVerifiedInApp ? 1 : 0);
		userPurchaseDetails.LastUnlockedLevel = LastUnlokedLevel;
		// The list entry stores login as 1 or 0, unlike the bool text written to the XML
		// attribute.
		userPurchaseDetails.FBLogin = (Singleton<FacebookManager>.Instance.isUserLoggedIn() ? 1 : 0);
		userPurchaseDetails.LevelRetry = num;
		userPurchaseDetails.sku = sku;
		_PurchaseDetails.Add(userPurchaseDetails);
	}

	/// <summary>
	/// Marks the most recent purchase by taking the element whose id equals the element count. This
	/// matches the count-plus-one numbering only while ids run contiguously from 1. The matching
	/// _PurchaseDetails entry, found by Order_Id, then gets the value parsed back from the
	/// attribute. The list is expected to contain that Order_Id.
	/// </summary>
	public void UpdatePurchaseDetailsNode(int processcomplete = 1)
	{
		int id = 0;
		// With no purchase elements, id is 0 and nothing matches, so only the commit below runs.
		id = xdoc_purchaseDetails.Element("Resources").Elements("PurchasedProduct").Select((XElement e) => e).Count();
		string orderid = string.Empty;
		XElement xElement = (from temp1 in xdoc_purchaseDetails.Root.Elements("PurchasedProduct")
			where temp1.Attribute("id").Value == id.ToString()
			select temp1).FirstOrDefault();
		if (xElement != null)
		{
			xElement.Attribute("ProcessComplete").Value = processcomplete.ToString();
			orderid = xElement.Attribute("Order_Id").Value;
			PurchaseDetails.Find((UserPurchaseDetails f) => f.Order_Id == orderid).ProcessComplete = ExtentionMenthods.TryParseInt(xElement.Attribute("ProcessComplete").Value, 0);
		}
		CommitPurchaseDataXML();
	}

	/// <summary>
	/// Writes a LevelData into its existing XML element, or appends one when none is found. Theme
	/// elements must match both LevelNo and _currentTheme, so the same level number in different
	/// themes stays separate. LevelNo attributes that fail to parse are read as 0.
	/// </summary>
	public void UpdateXmlData(LevelData data, bool doSaveXML = true, bool isSpeciallevel = false)
	{
		if (isSpeciallevel)
		{
			XElement xElement = (from o in Theme_xdoc_levelData.Root.Descendants("level")
				where ExtentionMenthods.TryParseInt(o.Attribute("LevelNo").Value, 0) == data.LevelNo && o.Attribute("Theme").Value == _currentTheme
				select o).FirstOrDefault();
			if (xElement == null)
			{
				// A missing theme element is created, and the caller's doSaveXML is passed
				// through.
				AddNewDataToXML(data, doSaveXML, true);
				return;
			}
			xElement.Attribute("Theme").Value = _currentTheme + "";
			UpdateXmlElementData(xElement, data);
			if (doSaveXML)
			{
				CommitThemeLevelDataXML();
			}
			return;
		}
		XElement xElement2 = (from o in xdoc_levelData.Root.Descendants("level")
			where ExtentionMenthods.TryParseInt(o.Attribute("LevelNo").Value, 0) == data.LevelNo
			select o).FirstOrDefault();
		if (xElement2 == null)
		{
			// A missing regular element is created with saving requested, regardless of doSaveXML.
			AddNewDataToXML(data, true, false);
			return;
		}
		UpdateXmlElementData(xElement2, data);
		if (doSaveXML)
		{
			CommitLevelDataXML();
		}
	}

	/// <summary>
	/// Finds the cage-mode element by exact StartingDate string. It updates that element in place,
	/// or appends a new one when the date has none. Save is deferred only for the in-place update
	/// when doSaveXML is false.
	/// </summary>
	public void UpdateCageModeXmlData(CageModeLevelData data, bool doSaveXML = true)
	{
		XElement xElement = (from o in xdoc_CageModeLevelData.Root.Descendants("level")
			where o.Attribute("StartingDate").Value == data.StartingDate
			select o).FirstOrDefault();
		if (xElement == null)
		{
			AddNewDataToCageModeXML(data, true);
			return;
		}
		UpdateCageModeXmlElementData(xElement, data);
		if (doSaveXML)
		{
			CommitCageModeXML();
		}
	}
}
