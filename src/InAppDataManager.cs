/*
 * Loads in-app SKU and gold offer definitions from XML resources into lists. It then connects the
 * billing client and, when the connection reports, overwrites each matching SKU's price and
 * currency with the store's values. A purchase started by PurchaseProduct goes through
 * OnPurchaseFlowFinishedAction to either server verification (VerifyPurchases, then
 * GetResponceFromServer) or straight to purchaseResult, which grants the reward and raises
 * OnPurchaseCompleted. The responceState flag makes purchaseResult act once per attempt, so
 * timeout coroutines and server replies race and the first caller wins. Response codes 7 and -1008
 * set ErrorCode and reconnect, so the connect handler can collect already-owned products, replay
 * them through CompletePendingTransaction and consume them.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using System;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using LannoLin.Controllers;

/// <summary>
/// The fields below describe one purchase in flight at a time, since PurchaseProduct overwrites pId
/// and the per-purchase flags that the callbacks read.
/// </summary>
public class InAppDataManager : Singleton<InAppDataManager> {

	/// <summary>
	/// Cached parse of the InAppData resource. InitInAppXML fills it only while it is null.
	/// </summary>
	public XDocument xDoc_InAppData;
	/// <summary>
	/// Filled from XML and later updated in place with store values on connect. Lookups by sku use
	/// SingleOrDefault, so two entries sharing a sku make those lookups throw.
	/// </summary>
	public List<SkuData> InAppData = new List<SkuData>();
	public List<GoldData> GoldsData = new List<GoldData>();

	/// <summary>
	/// SKU strings copied from InAppData by InitInAppProducts, without duplicates.
	/// </summary>
	[HideInInspector] public List<string> InAppSKUs = new List<string>();
	/// <summary>
	/// Number of products the billing client reported when a normal connection finished.
	/// </summary>
	[HideInInspector]public int ProductListReceived = 0;
	/// <summary>
	/// Order id for the current purchase: the store order id when one is available, otherwise a
	/// generated id. It is cleared by SendStatusToServer after a successful update.
	/// </summary>
	[HideInInspector]public string OrderReceiptId = string.Empty;
	/// <summary>
	/// Guard for purchaseResult, set on its first call so later callers (timers, server replies)
	/// are ignored. Only PurchaseProduct, VerifyPurchases and the pending replay reset it.
	/// </summary>
	private bool responceState = false;

	[HideInInspector]public float UsdAmount = 0f;
	[HideInInspector]public string CurrancyCode = "USD";
	[HideInInspector]public bool isVerifiedInApp = false;
	/// <summary>
	/// While true, purchaseResult grants the reward without raising OnPurchaseCompleted or showing
	/// the success popup. Awake sets it for the startup connection, and the pending replay sets it
	/// per item.
	/// </summary>
	private bool CalledFromAwake = false;
	private bool BadResponse = false;

	/// <summary>
	/// True from PurchaseProduct until the next purchase-finished callback, which separates
	/// user-started purchases from callbacks handled through the ErrorCode branch.
	/// </summary>
	private bool CalledFromPurchase = false;

	private string DetectedCountry;
	private UM_PurchaseResult um_purchaseresult;

	private static string _samsungGroupId = "YOUR_SAMSUNG_GROUP_ID";

	public static string SamsungGroupId{
		get {
			return _samsungGroupId;
		}
	}

	/// <summary>
	/// Product id of the purchase in progress. purchaseResult grants nothing on success while it is
	/// empty.
	/// </summary>
	string pId = string.Empty;
	/// <summary>
	/// Raised with the product id and whether the purchase succeeded.
	/// </summary>
	public static event Action<string, bool> OnPurchaseCompleted;

	public static event Action<string> OnCountyCodeReceived;

	/// <summary>
	/// Products the store reports as owned but not yet granted. They are filled on connect and
	/// replayed by CompletePendingTransaction.
	/// </summary>
	private List<string> lstPendingPurchaseData = new List<string> ();
	/// <summary>
	/// Products waiting to be consumed. ActionProductConsumedAction removes each finished one and
	/// starts the next.
	/// </summary>
	private List<string> lstPendingPurchaseConsume = new List<string> ();

	/// <summary>
	/// Runs before OnEnable, so the connect handler is subscribed before InitSkus calls Connect.
	/// The handler unsubscribes itself after one run.
	/// </summary>
	void Awake()
	{
		CalledFromAwake = true;
		UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
	}

	void OnEnable()
	{
		UM_InAppPurchaseManager.Client.OnPurchaseFinished 	+= OnPurchaseFlowFinishedAction;
		AndroidInAppPurchaseManager.ActionProductConsumed 	+= ActionProductConsumedAction;

		Debug.Log ("IADM :: InitInAppProducts Called");
		// Order matters: GetInAppData must fill InAppData before InitInAppProducts copies its
		// SKUs.
		GetInAppData ();
		InitInAppProducts ();
		GetGoldData ();

	}

	void OnDisable()
	{
		UM_InAppPurchaseManager.Client.OnPurchaseFinished 	-= OnPurchaseFlowFinishedAction;
		AndroidInAppPurchaseManager.ActionProductConsumed 	-= ActionProductConsumedAction;

	}

	/// <summary>
	/// Copies SKUs, then delays the billing Connect by 0.3 seconds through Invoke. Invoke finds the
	/// target by name, so renaming InitSkus breaks it silently.
	/// </summary>
	public void InitInAppProducts()
	{
		if(InAppData != null || InAppData.Count >= 1)
		{
			foreach(SkuData skudata in InAppData)
			{
				if(!InAppSKUs.Contains(skudata.sku))
				{
					InAppSKUs.Add(skudata.sku);
				}
			}
		}
		Invoke("InitSkus", 0.3f);
	}

	private void InitSkus()
	{
		UM_InAppPurchaseManager.Client.Connect();
	}

	public void InitInAppXML()
	{
		if(xDoc_InAppData == null)
		{
			xDoc_InAppData = XMLParser.ParseXML("DataFiles/InAppData", XMLParser.FileLocation.ApplicationResource);
		}
	}

	/// <summary>
	/// Parses gold offers only while GoldsData is empty, so repeated OnEnable calls add nothing.
	/// The resource is still read on every call.
	/// </summary>
	public void GetGoldData()
	{
		XDocument goldData = XMLParser.ParseXML("DataFiles/GoldsData", XMLParser.FileLocation.ApplicationResource);
		int rankOffset = 0;
		if(GoldsData == null || GoldsData.Count <= 0)
		{
			List<XElement> skudetail = goldData.Descendants("skudetail").ToList();
			foreach(XElement _skudetail in skudetail)
			{
				GoldData _goldata = GetGoldOfferData(_skudetail);
				if(_goldata != null)
				{
					if(!GoldsData.Contains(_goldata))
					{
						GoldsData.Add(_goldata);
					}
					rankOffset++;
				}
			}
		}
	}

	/// <summary>
	/// Each Attribute(...).Value throws NullReferenceException if that attribute is missing. A
	/// non-numeric id or discount yields 0, because TryParse overwrites the out value.
	/// </summary>
	private GoldData GetGoldOfferData(XElement golddetail)
	{
		if(golddetail != null)
		{
			string psku = golddetail.Attribute("sku").Value;
			string pprice = golddetail.Attribute("price").Value;
			int pid = 1;
			int.TryParse(golddetail.Attribute("id").Value, out pid);
			string prewardtext = golddetail.Attribute("rewardtext").Value;
			string pinappdescription = golddetail.Attribute("description").Value;
			// The stored actualprice gets a dollar prefix, e.g. "4.99" becomes "$4.99".
			string pactualprice = "$" + golddetail.Attribute("actualprice").Value;

			List<PurchaseRewards> rewardsdata = new List<PurchaseRewards>();
			int pdiscount = 0;
			int.TryParse(golddetail.Attribute ("discount").Value, out pdiscount);
			if (golddetail.HasElements)
			{
				foreach(var reward in golddetail.Elements("reward"))
				{
					string prewardtype = reward.Attribute("rewardtype").Value;
					int prewardvalue = 0;
					int.TryParse(reward.Attribute("reward").Value, out prewardvalue);

					PurchaseRewards pr = new PurchaseRewards(prewardtype, prewardvalue);
					// PurchaseRewards defines no Equals, so Contains compares references and never
					// filters a freshly built reward.
					if(!rewardsdata.Contains(pr))
					{
						rewardsdata.Add(pr);
					}
				}
			}
			return new GoldData(psku, pprice, pid, prewardtext, pinappdescription, rewardsdata, pdiscount, pactualprice);
		}
		return null;
	}

	/// <summary>
	/// Same pattern as GetGoldData, but on the cached XDocument that InitInAppXML loads first.
	/// </summary>
	public void GetInAppData()
	{
		InitInAppXML();
		int rankOffset = 0;
		if(InAppData == null || InAppData.Count <= 0)
		{
			List<XElement> skudetail = xDoc_InAppData.Descendants("skudetail").ToList();
			foreach(XElement _skudetail in skudetail)
			{
				// Elements from Descendants are never null, so the parser never returns null here.
				SkuData _skudata = GetSKUOfferData(_skudetail);
				if(!InAppData.Contains(_skudata))
				{
					InAppData.Add(_skudata);
				}
				rankOffset++;
			}
		}
	}

	private SkuData GetSKUOfferData(XElement skudetail)
	{
		if(skudetail != null)
		{
			string psku = skudetail.Attribute("sku").Value;
			string pprice = skudetail.Attribute("price").Value;
			string pbaseprice = skudetail.Attribute("baseprice").Value;
			string pcurrancycode = skudetail.Attribute("currancyCode").Value;
			// float.Parse throws on a non-numeric baseprice, which aborts the whole catalog load.
			// This value is replaced by the store's PriceAmountMicros once billing connects.
			float ppriceamountmicros = float.Parse(pbaseprice);
			int piscosumable = 1;
			int piid = 1;
			int.TryParse(skudetail.Attribute("iscosumable").Value, out piscosumable);
			int.TryParse(skudetail.Attribute("id").Value, out piid);
			string prewardtext = skudetail.Attribute("rewardtext").Value;
			string pinappdescription = skudetail.Attribute("description").Value;
			string pactualprice = "$" + skudetail.Attribute("actualprice").Value;

			List<PurchaseRewards> rewardsdata = new List<PurchaseRewards>();

			int pdiscount = 0;
			int.TryParse(skudetail.Attribute ("discount").Value, out pdiscount);
			if(skudetail.HasElements)
			{
				foreach(var reward in skudetail.Elements("reward"))
				{
					
					string prewardtype = reward.Attribute("rewardtype").Value;
					int prewardvalue = 0;
					int.TryParse(reward.Attribute("reward").Value, out prewardvalue);

					PurchaseRewards pr = new PurchaseRewards(prewardtype, prewardvalue);
					if(!rewardsdata.Contains(pr))
					{
						rewardsdata.Add(pr);
					}
				}
			}
			
			return new SkuData(psku, pcurrancycode, pprice, piscosumable, piid, prewardtext, pinappdescription, rewardsdata, pbaseprice, ppriceamountmicros, pdiscount, pactualprice);
		}
		return null;
	}

	/// <summary>
	/// With AWSSync on, it waits for the gold fetch or the timeout, and either one leads to
	/// purchaseResult(true). With AWSSync off, it grants immediately. The subscription is removed
	/// in OnUserGoldReceived.
	/// </summary>
	private void CheckForUserServerData()
	{
		if(Constants.AWSSync)
		{
			DataBaseManager.OnUserGoldDetailFetched += OnUserGoldReceived;
			StartCoroutine("ThresholdTimerForAWSResponse");
			if (!Singleton<DataBaseManager>.Instance.isSyncBefore)
			{
				Singleton<DataBaseManager>.Instance.GetUserProfileData (UserProfile.uniqueId);
			}
			else
			{
				Singleton<DataBaseManager>.Instance.GetUserGold ();
			}
		}
		else{
			OnUserGoldReceived(true);
		}
	}

	/// <summary>
	/// Fallback that grants the purchase after DefaultThresoldTime if the gold fetch never reports.
	/// OnUserGoldReceived stops it by name.
	/// </summary>
	IEnumerator ThresholdTimerForAWSResponse()
	{
		yield return new WaitForSeconds(UserProfile.DefaultThresoldTime);
		purchaseResult (true,null,true);
	}

	/// <summary>
	/// Unsubscribes first, so a late second notification does nothing. The responceState check
	/// skips granting if the timer already did.
	/// </summary>
	void OnUserGoldReceived(bool isReceived = false) 
	{
		DataBaseManager.OnUserGoldDetailFetched -= OnUserGoldReceived;
		if (!responceState)
		{
			StopCoroutine ("ThresholdTimerForAWSResponse");
			purchaseResult (true, null, true);
		}
	}

	/// <summary>
	/// Posts the purchase JSON, signature, currency code and the SKU's priceamountmicros for
	/// verification. An unknown product id makes GetSkuDataForKey return null, and reading
	/// priceamountmicros then throws. responceState is reset so this attempt can report.
	/// </summary>
	private void VerifyPurchases(UM_PurchaseResult result)
	{
		responceState = false;
		string _url = "http://iap-verify.example/games/verify_google.php";
		WWWForm form =new WWWForm();
		form.AddField("data", result.Google_PurchaseInfo.OriginalJson);
		form.AddField("signature", result.Google_PurchaseInfo.Signature);
		form.AddField("currencycode",CurrancyCode);
		form.AddField ("price", GetSkuDataForKey(result.product.id).priceamountmicros.ToString());
		form.AddField ("isnew","1");

		// Started by name so ThresholdTimerForServerResponse can stop it with
		// StopCoroutine(string), which only affects coroutines started by name.
		StartCoroutine("GetResponceFromServer", new WWW(_url, form));
		OrderReceiptId = result.Google_PurchaseInfo.OrderId;
	}

	IEnumerator GetResponceFromServer(WWW purchaseData)
	{
		StartCoroutine("ThresholdTimerForServerResponse");
		// Waits for the download to finish, then stops the timeout so it cannot report a failure
		// afterwards.
		yield return purchaseData;
		StopCoroutine("ThresholdTimerForServerResponse");
		bool purchaseState = false;
		
		if(purchaseData.error == null)
		{
			// Body " TRUE\n" trims and lowercases to "true", so purchaseState becomes true. Any
			// body containing "true", such as "untrue", also counts.
			purchaseState = purchaseData.text.Trim().ToLower().Contains("true") ? true : false;

			if(!purchaseState)
			{
				isVerifiedInApp = true;
			}
			else
			{
				isVerifiedInApp = false;
			}
		}
		else
		{
			Debug.Log("Purchase Verification Error.."+ purchaseData.error);
		}
		// A request error leaves purchaseState false, so it is reported as a failed purchase.
		if(purchaseState)
		{
			CheckForUserServerData();
		}
		else
		{
			purchaseResult(purchaseState,null, true);
		}
	}

	/// <summary>
	/// Timeout: stops the pending request and reports failure. Because the request coroutine never
	/// resumes, purchaseResult sees only this call.
	/// </summary>
	IEnumerator ThresholdTimerForServerResponse()
	{
		yield return new WaitForSeconds(UserProfile.DefaultThresoldTime);
		StopCoroutine("GetResponceFromServer");
		purchaseResult(false,null, true);
	}

	/// <summary>
	/// Example: "$4.99" with discount "20" strips to "4.99", then 4.99*100/80 = 6.2375, formatted
	/// "6.24", giving "$6.24". The format adds thousands commas (1234.5 gives "1,234.50"). Discount
	/// "100" divides by zero and yields float infinity instead of throwing.
	/// </summary>
	public string GetActualPriceFromDiscount(string inappPrice, string discountprice)
	{
		string pointpartOfPrice = Regex.Replace(inappPrice, "[^0-9.,]", string.Empty);
		float actualPrice = (float.Parse(pointpartOfPrice) * 100)/(100 - float.Parse(discountprice));
		string humanReadablePrice = inappPrice.Replace(pointpartOfPrice, actualPrice.ToString("##,#0.00", CultureInfo.InvariantCulture));
		return humanReadablePrice;
	}
	
	/// <summary>
	/// Acts once per attempt because of responceState. It logs analytics, then either grants the
	/// reward or reports failure.
	/// </summary>
	public void purchaseResult(bool boolpurchaseResult, UM_PurchaseResult result = null, bool shouldUpdateAWS = true)
	{
		if(!responceState)
		{
			responceState = true;
			string purchaseData = null;
			string purchaseSignature = null;
			// Store signature and data are captured only for Local users with a result. Otherwise
			// a missing order id is generated as short id + "-" + a random int from 200000 up to
			// 499999.
			if(result != null && Singleton<IpAddressManager>.Instance.gameUserType == IpAddressManager.GameUser.Local)
			{
				OrderReceiptId = result.Google_PurchaseInfo.OrderId;
				purchaseSignature = result.Google_PurchaseInfo.Signature;
				purchaseData = result.Google_PurchaseInfo.OriginalJson;
			}
			else
			{
				if(string.IsNullOrEmpty(OrderReceiptId))
				{
					OrderReceiptId = UserProfile.instance.GetShortUniqueId()+"-"+UnityEngine.Random.Range(200000,500000);
				}
			}
			if (Constants.AWSSync)
			{
				Singleton<DataBaseManager>.Instance.InsertUserPurchaseData (false);
				// The product id comes from PlayerPrefs, written by PurchaseProduct or the pending
				// replay. An unknown id leaves _skudata null, and the next line throws.
				string _pId		= PlayerPrefs.GetString ("ProductId", string.Empty);
				SkuData _skudata =  GetSkuDataForKey(_pId);
				// Value in cents, e.g. baseprice "2.50" gives 250.
				float purchaseValue =  (_skudata.baseprice.TryParseFloat(0.99f) * 100f);
				Singleton<GameAnalyticsController> .Instance.InAppTracking("Gems", _skudata.inappdescription, "ShopScreen", purchaseValue.ToString(), purchaseData, purchaseSignature);
			}
			
			if(boolpurchaseResult)
			{
				if(pId != string.Empty)
				{
					// Grants the rewards for pId and adds its baseprice to the TotalSpentAmount
					// kept in PlayerPrefs.
					SkuData tempSkuData = GetSkuDataForKey(pId);
					UserProfile.ProcessInAppReward(tempSkuData);
					float tmpSpentAmount = PlayerPrefs.GetFloat("TotalSpentAmount", 0);
					tmpSpentAmount += tempSkuData.baseprice.TryParseFloat(0);
					UserProfile.UpdateSpentAmount(tmpSpentAmount, true);
					if (!Constants.AWSSync)
					{
						Singleton<DataBaseManager>.Instance.DisableCommonSync(false);
					}
					// Only user-facing flows raise the event and show the success popup.
					// CalledFromAwake is then cleared for the next call.
					if(!CalledFromAwake)
					{
						if (OnPurchaseCompleted != null)
							OnPurchaseCompleted(pId, true);
						StartCoroutine (Singleton<StackManager>.Instance.ShowInappSuccessWithDelay (tempSkuData));
					}
					else
					{
					}
					CalledFromAwake = false;
				}
			}

			else
			{
				// On failure, listeners get false and common sync is disabled again.
				if (OnPurchaseCompleted != null)
					OnPurchaseCompleted(pId, false);
				
				Singleton<DataBaseManager>.Instance.DisableCommonSync(false);
			}
		}
	}

	/// <summary>
	/// Resets the per-purchase state and stores the product id in PlayerPrefs for purchaseResult's
	/// analytics. It enables common sync with a 30-second value. Debug builds skip the store and
	/// grant at once.
	/// </summary>
	public void PurchaseProduct(string productId)
	{
		pId = productId;
		responceState = false;
		CalledFromAwake = false;
		isVerifiedInApp = false;
		PlayerPrefs.SetString ("ProductId", pId);
		Singleton<DataBaseManager>.Instance.EnableCommonSync(true, 30f);
		ErrorCode = string.Empty;
		CalledFromPurchase = true;
		CalledFromAwake = false;

		if(Debug.isDebugBuild)
		{
			if(string.IsNullOrEmpty(OrderReceiptId))
			{
				OrderReceiptId = UserProfile.instance.GetShortUniqueId()+"-"+UnityEngine.Random.Range(200000,500000);
			}
			purchaseResult(true, null, true);
		}
		else
		{
			UM_InAppPurchaseManager.instance.Purchase(productId);
		}
	}
	
	/// <summary>
	/// On a successful server update, clears the order id, amount and verification flag, ready for
	/// the next purchase.
	/// </summary>
	public void SendStatusToServer()
	{
		if (Constants.AWSSync){
			Singleton<DataBaseManager>.Instance.UpdateUserPurchaseData((DataBaseManager.RequestStatus obj)=>{
				if(obj == DataBaseManager.RequestStatus.Success){
					OrderReceiptId = string.Empty;
					UsdAmount = 0f;
					isVerifiedInApp = false;
				}
			});
		}
	}

	/// <summary>
	/// Looks up a gold offer by sku. SingleOrDefault returns null when none matches and throws when
	/// several do.
	/// </summary>
	public GoldData GetSkuDataForKey1(string _sku)
	{
		GoldData skudata = GoldsData.SingleOrDefault(item => item.sku == _sku);
		return skudata;
	}

	public SkuData GetSkuDataForKey(string _sku)
	{
		SkuData skudata = InAppData.SingleOrDefault(item => item.sku == _sku);
		return skudata;
	}

	/// <summary>
	/// Tries an exact description match first. Otherwise it drops the first word and matches any
	/// description containing the rest, e.g. "Buy 500 Gems" becomes "500 Gems". A one-word
	/// description leaves an empty string, which every description contains, so several entries
	/// make SingleOrDefault throw.
	/// </summary>
	public SkuData GetSkuDataForDescriptions(string _description)
	{

		if (InAppData.SingleOrDefault (item => item.inappdescription == _description) != null) {
			return InAppData.SingleOrDefault (item => item.inappdescription == _description);
		} else {
			string[] arry = _description.Split (' ');
			string paymentName = string.Empty;
		
			for (int i = 1; i < arry.Length; i++) {
				paymentName += arry [i] + " ";
			}
			paymentName = paymentName.Trim ();

			if (InAppData.SingleOrDefault (item => item.inappdescription.Contains (paymentName)) != null) {
				return InAppData.SingleOrDefault (item => item.inappdescription.Contains (paymentName));
			}
		}
		return null;
	}

	/// <summary>
	/// Replays each pending product through purchaseResult, resetting responceState per item so
	/// each one is granted. With ErrorCode "8", only the first item is shown to the user and the
	/// rest are granted silently. The list is cleared at the end even when nothing was replayed.
	/// </summary>
	public void CompletePendingTransaction()
	{
		Debug.Log ("IADM :: CompletePending lstPendingPurchaseData :: " + lstPendingPurchaseData.Count);
		int loopcount = 0;
		if (lstPendingPurchaseData.Count > 0) {
			// Both comparisons test the same empty string, so this passes whenever uniqueId is not
			// empty.
			if (UserProfile.uniqueId != String.Empty || UserProfile.uniqueId != string.Empty) {
				foreach (string skuname in lstPendingPurchaseData) {
					Debug.Log ("IADM :: CompletePending productdetails :: " + skuname);
					Singleton<DataBaseManager>.Instance.EnableCommonSync(true, UserProfile.DefaultThresoldTime);
					PlayerPrefs.SetString ("ProductId", skuname);
					if(!UnityEngine.Debug.isDebugBuild)
					{
						bool isbought = UM_InAppPurchaseManager.Client.IsProductPurchased (skuname);
						isbought = true;
						if (isbought) {
							responceState = false;
							if (ErrorCode == "8" && loopcount == 0) {
								CalledFromAwake = false;
							} else {
								CalledFromAwake = true;
							}
							isVerifiedInApp = true;
							UsdAmount = GetSkuDataForKey (skuname).baseprice.TryParseFloat (0.99f);
							// Generated order id: short unique id + "_" + total in-app count.
							OrderReceiptId = OrderReceiptId = UserProfile.instance.GetShortUniqueId () + "_" + UserProfile.GetTotalInAppCount ();
							purchaseResult (true, null, true);
						}
					}
					else
					{
						responceState = false;
						if (ErrorCode == "8" && loopcount == 0) {
							CalledFromAwake = false;
						} else {
							CalledFromAwake = true;
						}
						isVerifiedInApp = true;
						UsdAmount = GetSkuDataForKey (skuname).baseprice.TryParseFloat (0.99f);
						OrderReceiptId = OrderReceiptId = UserProfile.instance.GetShortUniqueId () + "_" + UserProfile.GetTotalInAppCount ();
						purchaseResult (true, null, true);
					}
					loopcount++;
				}
			}
		}
		Debug.Log ("IADM ::lstPendingPurchaseData :: lstPendingPurchaseData.Clear");
		lstPendingPurchaseData.Clear ();
	}

	/// <summary>
	/// Computes the same undiscounted price as GetActualPriceFromDiscount, keeping the currency
	/// text around the number.
	/// </summary>
	public string RemoveCurrenncySymbol(string inappPrice, string discountprice)
	{
		string pointpartOfPrice = Regex.Replace(inappPrice, "[^0-9.,]", string.Empty);
		float actualPrice = (float.Parse(pointpartOfPrice) * 100)/(100 - float.Parse(discountprice));
		string humanReadablePrice = inappPrice.Replace(pointpartOfPrice, actualPrice.ToString("##,#0.00", CultureInfo.InvariantCulture));
		return humanReadablePrice;
	}

	#region Action Methods
	/// <summary>
	/// Consumes queued products one at a time. Each successful consume removes its SKU and starts
	/// the next queued one, so the chain stops on the first failure.
	/// </summary>
	public void ActionProductConsumedAction(BillingResult result) {
		Debug.Log ("IADM ::ActionProductConsumedAction :: ");
		if (result.IsSuccess) {
			Debug.Log ("IADM ::ActionProductConsumedAction :: " + result.Purchase.SKU +" :: "+ lstPendingPurchaseConsume.Count);
			if (lstPendingPurchaseConsume.Count > 0) {
				int index = lstPendingPurchaseConsume.FindIndex (f => f == result.Purchase.SKU);
				if (index > -1) {
					lstPendingPurchaseConsume.RemoveAt (index);
				}
				if (lstPendingPurchaseConsume.Count > 0) {
					UM_InAppPurchaseManager.Client.Consume (lstPendingPurchaseConsume [0]);
				}
			}
		}
	}

	/// <summary>
	/// Empty for a normal connection. Set to "7" or "8" by OnPurchaseFlowFinishedAction before it
	/// reconnects.
	/// </summary>
	private string ErrorCode = string.Empty;
	private void OnBillingConnectFinishedAction(UM_BillingConnectionResult result) {
		Debug.Log ("IADM :: OnBilling Connect");
		if (ErrorCode == string.Empty) {
			// Normal connection: copies the store's currency, localized price and micros into
			// matching entries and recomputes actualprice when a discount is set. Owned products
			// are queued as pending. CurrancyCode ends up holding the last matched product's code.
			foreach (UM_InAppProduct product in UM_InAppPurchaseManager.InAppProducts) {
				if (product.IsPurchased) {
					Debug.Log ("IADM :: OnBilling Connect : " + product.id + " ::"+ product.IsPurchased);
				}
				Debug.Log ("IADM :: OnBilling Connect : " + product.CurrencyCode + " ::"+ product.LocalizedPrice);
				int _index = InAppData.FindIndex (f => f.sku == product.id);
				if (_index > -1) {
					InAppData[_index].currencycode = product.CurrencyCode;
					CurrancyCode = product.CurrencyCode;
					DetectedCountry = product.CurrencyCode;
					InAppData[_index].currencycode = product.CurrencyCode;
					InAppData[_index].price = product.LocalizedPrice;
					InAppData [_index].priceamountmicros = product.PriceAmountMicros;

					if (InAppData [_index].discount > 0) {
						InAppData[_index].actualprice = GetActualPriceFromDiscount (product.LocalizedPrice, InAppData[_index].discount.ToString());
					}
					if (product.IsPurchased) {
						lstPendingPurchaseData.Add (product.id);
					}
				}
			}
			ProductListReceived = UM_InAppPurchaseManager.InAppProducts.Count;
		} else if(ErrorCode == "7" || ErrorCode == "8") {
			Debug.Log ("IADM :: OnBilling Connect : lstPendingPurchaseData.Count :: " + lstPendingPurchaseData.Count);
			foreach (UM_InAppProduct product in UM_InAppPurchaseManager.InAppProducts) {
				if (product.IsPurchased) {
					Debug.Log ("IADM :: OnBilling Connect Error 7: " + product.id + " ::"+ product.IsPurchased);
					lstPendingPurchaseConsume.Add (product.id);
				}
				if (product.IsPurchased && !lstPendingPurchaseData.Contains(product.id)) {
					Debug.Log ("IADM :: OnBilling Connect : Add Product  :: " + product.id);
					lstPendingPurchaseData.Add (product.id);
				}
			}
			// Indexing [0] throws ArgumentOutOfRangeException if no pending product exists.
			Debug.Log ("IADM :: OnBilling Connect : lstPendingPurchaseData.Count :: " + lstPendingPurchaseData[0]);
			// For "7", the first entry is dropped before the replay. OnPurchaseFlowFinishedAction
			// adds the refused product before reconnecting and already reports it itself.
			if (ErrorCode != "8") {
				lstPendingPurchaseData.RemoveAt (0);
			}

			if (lstPendingPurchaseData.Count > 0) {
				CompletePendingTransaction ();
				for (int i = 0; i < lstPendingPurchaseData.Count; i++) {
					UM_InAppPurchaseManager.Client.Consume (lstPendingPurchaseData [i]);
				}
			}

			// Reset so the next connection takes the normal path.
			ErrorCode = string.Empty;
		} else {
			Debug.Log ("IADM :: OnBilling Connect Else Part");
			foreach (UM_InAppProduct product in UM_InAppPurchaseManager.InAppProducts) {
				if (product.IsPurchased) {
					Debug.Log ("IADM :: OnBilling Connect Error 7: " + product.id + " ::"+ product.IsPurchased);
				}
			}
		}
		// One-shot handler: every path that reconnects subscribes it again before calling Connect.
		UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;
	}

	/// <summary>
	/// For user purchases, Live users are verified on the server, and other users are granted with
	/// a generated id. Code 7 is treated as success and then triggers the recovery reconnect. Code
	/// -1008 reports nothing yet and reconnects with ErrorCode "8". Any other failure reports
	/// false.
	/// </summary>
	private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
	{
		Debug.Log ("IADM :: OnPurchaseFlow  Called :: "+ CalledFromPurchase +" :: "+CalledFromAwake+ " :: "+ ErrorCode);

		if (CalledFromPurchase) {
			if (result.isSuccess) {
				if(Singleton<IpAddressManager>.Instance.gameUserType == IpAddressManager.GameUser.Live)
				{
					OrderReceiptId = result.Google_PurchaseInfo.OrderId;
					VerifyPurchases (result);
				}
				else
				{
					OrderReceiptId = OrderReceiptId = UserProfile.instance.GetShortUniqueId() + "_" + UserProfile.GetTotalInAppCount();
					purchaseResult(true, null, true);
				}
			}
			else 
			{
				Debug.Log ("IADM :: OnPurchaseFlow 2  Called :: else 2 :: "+ result.ResponceCode);

				if (result.ResponceCode == 7) {
					if (Singleton<IpAddressManager>.Instance.gameUserType == IpAddressManager.GameUser.Live) {
						OrderReceiptId = result.Google_PurchaseInfo.OrderId;
						VerifyPurchases (result);
					}
					else
					{
						OrderReceiptId = UserProfile.instance.GetShortUniqueId()+"_"+UserProfile.GetTotalInAppCount();
						purchaseResult(true, null, true);
					}
				}else if(result.ResponceCode != -1008){
					purchaseResult (false, null, true);
				}

				if (result.ResponceCode == 7) {
					//This error means that the current user has already purchased the product.
					lstPendingPurchaseData.Add (result.product.id);
					CalledFromPurchase = false;
					ErrorCode = "7";
					UM_InAppPurchaseManager.Client.Consume (result.product.id);
					UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
					UM_InAppPurchaseManager.Client.Connect ();
				}

				if (result.ResponceCode == -1008) {
					CalledFromPurchase = false;
					ErrorCode = "8";
					UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
					UM_InAppPurchaseManager.Client.Connect ();
				}
			
			} 
		} else {
			// Callbacks not started by PurchaseProduct act only while ErrorCode is "7", treating
			// them as the already-owned product.
			if (ErrorCode == "7") {
				Debug.Log ("IADM :: OnPurchaseFlow  14  Called :: ErrorCode 1");
				OrderReceiptId = result.Google_PurchaseInfo.OrderId;
				if(Singleton<IpAddressManager>.Instance.gameUserType == IpAddressManager.GameUser.Live)
				{
					VerifyPurchases (result);
				}
				else
				{
					OrderReceiptId = OrderReceiptId = UserProfile.instance.GetShortUniqueId() + "_" + UserProfile.GetTotalInAppCount();
					purchaseResult(true, null, true);
				}
			}
		}
		// Cleared on every path, so a later unsolicited callback goes to the ErrorCode branch.
		CalledFromPurchase = false;
	}
	#endregion Action Methods

	/// <summary>
	/// Maps the currency code last seen on connect to a language code. EUR, unknown codes and a
	/// null value before any connection all return an empty string.
	/// </summary>
	public string getLanguageFromCurrancyCode()
	{
		string _languageName = string.Empty;
		switch (DetectedCountry) {
		case "EUR":
			break;
		case "CZK":
			_languageName = "CS";
			break;
		case "DKK":
			_languageName = "DA";
			break;
		case "IDR":
			_languageName = "IN";
			break;
		case "JPY":
			_languageName = "JA";
			break;
		case "KRW":
			_languageName = "KO";
			break;
		case "MYR":
			_languageName = "MS";
			break;
		case "NOK":
			_languageName = "NO";
			break;
		case "PLN":
			_languageName = "PL";
			break;
		case "RUB":
			_languageName = "RU";
			break;
		case "SEK":
			_languageName = "SV";
			break;
		case "TRY":
			_languageName = "TR";
			break;
		case "VND":
			_languageName = "VN";
			break;
		case "CNY":
			_languageName = "ZHsi";
			break;
		default:
			break;
		}
		return _languageName;
	}

	/// <summary>
	/// Maps a two-letter country code to a language code. MY and SG both give "MS", and unknown
	/// codes give an empty string.
	/// </summary>
	public string GetcountryFromAlphaCode(string alpha2Code)
	{
		string _countryCode = string.Empty;
		switch (alpha2Code) {
		case "FR":
			_countryCode = "FR";
			break;
		case "CZ":
			_countryCode = "CS";
			break;
		case "DK":
			_countryCode = "DA";
			break;
		case "DE":
			_countryCode = "DE";
			break;
		case "ES":
			_countryCode = "ES";
			break;
		case "FI":
			_countryCode = "FI";
			break;
		case "ID":
			_countryCode = "ID";
			break;
		case "IT":
			_countryCode = "IT";
			break;
		case "JP":
			_countryCode = "JA";
			break;
		case "KR":
			_countryCode = "KO";
			break;
		case "MY":
		case "SG":
			_countryCode = "MS";
			break;
		case "NL":
			_countryCode = "NL";
			break;
		case "NO":
			_countryCode = "NO";
			break;
		case "PT":
			_countryCode = "PT";
			break;
		case "PL":
			_countryCode = "PL";
			break;
		case "RU":
			_countryCode = "RU";
			break;
		case "SE":
			_countryCode = "SV";
			break;
		case "TR":
			_countryCode = "TR";
			break;
		case "VN":
			_countryCode = "VN";
			break;
		case "CN":
			_countryCode = "ZHsi";
			break;
		default:
			break;
		}
		return _countryCode;
	}
}

/// <summary>
/// Plain holder for one gold offer. It defines no Equals, so list Contains checks compare
/// references.
/// </summary>
public class GoldData
{
	public string sku { get; set; }
	public string price { get; set; }
	public int id { get; set; }
	public string rewardtext { get; set; }
	public string inappdescription { get; set; }
	public List<PurchaseRewards> purchaserewardsdata { get; set; }
	public int discount { get; set;}
	public string actualprice { get; set;}

	public GoldData(string _sku, string _price, int _id, string _rewardtext, string _inappdescription, List<PurchaseRewards> _purchaserewardsdata, int _discount, string _actualprice)
	{
		sku = _sku;
		price = _price;
		id = _id;
		rewardtext = _rewardtext;
		inappdescription = _inappdescription;
		purchaserewardsdata = _purchaserewardsdata;
		discount = _discount;
		actualprice = _actualprice;
	}
}


/// <summary>
/// Holder for one store SKU. price starts as the XML value and becomes the store's localized price.
/// priceamountmicros starts as the parsed baseprice and becomes the store's micros value.
/// </summary>
public class SkuData
{
	public string sku { get; set; }
	public string currencycode { get; set; }
	public string price { get; set; }
	public string baseprice { get; set; }
	public int isconsumable { get; set; }
	public int id { get; set; }
	public string rewardtext { get; set; }
	public string inappdescription { get; set; }
	public List<PurchaseRewards> purchaserewardsdata { get; set; }
	public float priceamountmicros { get; set; }
	public int discount { get; set;}
	public string actualprice { get; set;}
	
	public SkuData(string _sku, string _currencycode, string _price, int _isconsumable, int _id, string _rewardtext, string _inappdescription, List<PurchaseRewards> _purchaserewardsdata, string _baseprice, float _priceamountmicros, int _discount, string _actualprice)
	{
		sku = _sku;
		currencycode = _currencycode;
		price = _price;
		isconsumable = _isconsumable;
		id = _id;
		rewardtext = _rewardtext;
		inappdescription = _inappdescription;
		purchaserewardsdata = _purchaserewardsdata;
		baseprice = _baseprice;
		priceamountmicros = _priceamountmicros;
		discount = _discount;
		actualprice = _actualprice;
	}
}

/// <summary>
/// Reward type and amount granted by a purchase. It has reference equality only, so duplicate XML
/// rewards are all kept.
/// </summary>
public class PurchaseRewards
{
	public string rewardtype { get; set; }
	public int rewardvalue { get; set; }
	
	public PurchaseRewards(string _rewardtype, int _rewardvalue)
	{
		rewardtype = _rewardtype;
		rewardvalue = _rewardvalue;
	}
}
