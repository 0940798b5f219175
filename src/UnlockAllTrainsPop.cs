/*
 * Popup that fills two price labels from stored strings each time it is enabled, and hands a
 * chosen purchase index to Purchaser.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockAllTrainsPop : MonoBehaviour {
	public Text txt_cost;
	public Text txt_oldCost;
	void OnEnable () {
		// Shows "Buy" when no price has been stored under that product id.
		this.txt_oldCost.text = PlayerPrefs.GetString (AdsManager.Instance.productIds [6].id, "Buy");
		this.txt_cost.text = PlayerPrefs.GetString (AdsManager.Instance.productIds [9].id, "Buy");
	}
	public void ClosePop () {
		gameObject.SetActive (false);
	}
	public void BuyAllTrains (int index) {
		Purchaser.Instance.BuyProductID (index);
	}
}
