// Stand-in for the store: no purchase completes here. A paid purchase is the store's own callback, AdsManager.PurchaseSuccess.
using UnityEngine;

public class Purchaser {
	public static Purchaser Instance = new Purchaser ();

	public void BuyProductID (int index) {
		Debug.Log ("store: purchase of " + AdsManager.Instance.productIds [index].id + " not completed");
	}
}
