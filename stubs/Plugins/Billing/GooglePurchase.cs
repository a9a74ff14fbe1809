// Stand-in for the Google Play billing plug-in: GooglePurchase, a purchase the billing service reports.
/// <summary>A purchase of one product and its state.</summary>
public class GooglePurchase
{
	/// <summary>The state of a purchase.</summary>
	public enum GooglePurchaseState
	{
		Purchased,
		Canceled,
		Refunded
	}

	internal GooglePurchase(string productId, GooglePurchaseState purchaseState)
	{
		this.productId = productId;
		this.purchaseState = purchaseState;
	}

	/// <summary>The product (SKU) bought.</summary>
	public string productId { get; private set; }

	public GooglePurchaseState purchaseState { get; private set; }

	public override string ToString()
	{
		return "<GooglePurchase> productId: " + productId + ", purchaseState: " + purchaseState;
	}
}
