// Stand-in for the Google Play billing plug-in: GoogleSkuInfo, a product's store details. The stand-in reports
// them only for the products a test listed (GoogleIAB.ListProductForTest).
/// <summary>A product's store details: its id and its price as the store shows it.</summary>
public class GoogleSkuInfo
{
	internal GoogleSkuInfo(string productId, string price)
	{
		this.productId = productId;
		this.price = price;
	}

	public string productId { get; private set; }

	/// <summary>The price as a display string, with its currency.</summary>
	public string price { get; private set; }
}
