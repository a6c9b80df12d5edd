/// <summary>
/// Holds one store purchase: the Google purchase JSON and signature, price, SKU and transaction ID.
/// The three-argument constructor leaves price and SKU for their setters.
/// </summary>
public class PurchaseData
{
	public string GooglePurchaseJson
	{
		get;
		set;
	}

	public string GooglePurhcaseSignature
	{
		get;
		set;
	}

	public string ProductPrice
	{
		get;
		set;
	}

	public string ProductSKU
	{
		get;
		set;
	}

	public string TransactionID
	{
		get;
		set;
	}

	public PurchaseData()
	{
		// Empty.
	}

	public PurchaseData(string _GooglePurchaseJson, string _GooglePurhcaseSignature, string _TransactionID)
	{
		this.GooglePurchaseJson = _GooglePurchaseJson;
		this.GooglePurhcaseSignature = _GooglePurhcaseSignature;
		this.TransactionID = _TransactionID;
	}
}
