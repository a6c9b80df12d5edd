/*
 * Decides whether the player is a paying user and what the most they have paid is, then chooses
 * which in-app SKUs to offer next. GetHighestPurchasedSkuPrice combines the stored highest price
 * with the purchases listed in a persistent XML file, saves the result and can raise
 * OnSalePurchaseUpdate. GetNextHighestSku depends on the isPayingUser and HighestPayAmount values
 * that method sets. isDisplayResult returns a random yes or no.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Linq;
using System.Linq;

public class Paying_NonPayingMangaer : Singleton<Paying_NonPayingMangaer> 
{
	[HideInInspector]
	public bool isPayingUser;
	[HideInInspector]
	public float HighestPayAmount;
	[HideInInspector]
	public float HighestNextAmount;
	[HideInInspector]
	public bool isShowPopup;

	public static event Action OnSalePurchaseUpdate;

	void Start () 
	{
		HighestPayAmount = PlayerPrefs.GetFloat("HighestPayAmount",0);
	}

	void RemoveLastSaleValue()
	{
		if(PlayerPrefs.HasKey("ThemeSpecialSale_Christmas2016"))
		{
			PlayerPrefs.DeleteKey("ThemeSpecialSale_Christmas2016");
		}
	}

	public void GetHighestPurchasedSkuPrice(bool isPurchase = false)
	{
		if(GamePlayUI.withCreator)
		{

		}
		else
		{
			// A stored positive amount alone marks the user as paying, even when the XML lists no
			// purchases.
			if(HighestPayAmount > 0)
			{
				isPayingUser = true;
			}

			XDocument doc  = null;
			doc = XMLParser.ParseXML("PurchaseDetails.xml",XMLParser.FileLocation.PersistantResource, true, false);
			List<XElement> purchasedLists = doc.Root.Descendants("PurchasedProduct").ToList();
			foreach(var purchasedProduct in purchasedLists)
			{
				isPayingUser = true;
				string skuid = purchasedProduct.Attribute("sku").Value+"";

				// Each purchased sku is looked up in InAppDataManager, its baseprice is parsed as
				// a float, and the highest value is kept.
				SkuData data = Singleton<InAppDataManager>.Instance.GetSkuDataForKey(skuid);

				if(float.Parse(data.baseprice) > HighestPayAmount)
				{
					HighestPayAmount = float.Parse(data.baseprice);
				}
			}

			if(!isPayingUser)
			{
				HighestPayAmount = 0;
			}

			PlayerPrefs.SetFloat("HighestPayAmount",HighestPayAmount);

			if(isPurchase)
			{
				if(OnSalePurchaseUpdate!=null)
				{
					OnSalePurchaseUpdate();
				}
			}

		}
	}

	//<---------------------------new pricing follow------------------------------
	public List<SkuData> GetNextHighestSku()
	{
		List<SkuData> data = null;
		if(GamePlayUI.withCreator)
		{
			
		}
		
		else
		{
			if(isPayingUser)
			{
				// For paying users, takes the first SKU in InAppData order with an id from 14 to
				// 23 priced above the highest paid, then every SKU in that range at exactly that
				// price. For example, a highest of 4.99 and a first higher price of 9.99 yields
				// all 9.99 SKUs in the range.
				SkuData Data1 = Singleton<InAppDataManager>.Instance.InAppData.Find(f =>
				                                                                       float.Parse(f.baseprice) > HighestPayAmount &&
				                                                                       f.id >= 14 && f.id <= 23);
				if(Data1 != null)
				{
					HighestNextAmount = float.Parse(Data1.baseprice);
					data = Singleton<InAppDataManager>.Instance.InAppData.FindAll(f =>
					                                                                       float.Parse(f.baseprice) == float.Parse(Data1.baseprice) &&
					                                                                       f.id >= 14 && f.id <= 23).ToList();
					
					data = data.OrderBy(f=>f.baseprice).ToList();
				}
				else
				{
					// When nothing is priced higher, the two most expensive SKUs in the range are
					// offered, and the top price becomes HighestNextAmount.
					data = Singleton<InAppDataManager>.Instance.InAppData.FindAll(f => f.id >= 14 && f.id <= 23).ToList();//14-23
					
					data = data.OrderByDescending(f=>float.Parse(f.baseprice)).Take(2).ToList();
					HighestNextAmount = float.Parse(data[0].baseprice);
				}
			}
			else
			{
				data = Singleton<InAppDataManager>.Instance.InAppData.FindAll(f =>
				                                                                    f.id >= 12 && f.id <= 13).ToList();
				
				// Non-paying users get ids 12 and 13, ordered by the baseprice text, and the first
				// one's price becomes HighestNextAmount.
				data = data.OrderBy(f=>f.baseprice).ToList();
				HighestNextAmount = float.Parse(data[0].baseprice) ;
			}
		}
		return data ;
	}

	/// <summary>
	/// Shuffles the list in place and returns the same list: walking n down from the end, slot n
	/// swaps with a random index from n to the last.
	/// </summary>
	List<T> ShuffleGenericList<T>(List<T> list)
	{
		System.Random r = new System.Random();
		int n = list.Count;
		while (n >= 1)
		{
			n--;
			int k = r.Next(n, list.Count);
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
		return list;
	}

	public bool isDisplayResult()
	{
		if(GamePlayUI.withCreator)
		{
			return false;
		}
		else
		{
			// Holds ten 0s and ten 1s, shuffled and then indexed at random, so true and false each
			// come up about half the time.
			List<int> isDisplayResult = new List<int>{0,1,0,1,0,1,0,1,0,1,0,1,0,1,0,1,0,1,0,1};
			isDisplayResult = ShuffleGenericList(isDisplayResult);
			if(isDisplayResult[UnityEngine.Random.Range(0,isDisplayResult.Count)]==0)
				return false;
			else
				return true;
		}
	}
}
