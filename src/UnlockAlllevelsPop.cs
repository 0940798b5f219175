/*
 * Popup that shows stored prices for unlocking all levels. While it is open, it turns off the
 * level buttons' box colliders and hides UIOBJ, and ClosePop turns both back on. Awake keeps the
 * most recent instance in the static _inst.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockAlllevelsPop : MonoBehaviour {
	public Text txt_cost;
	public Text txt_oldCost;
	public GameObject[] AlllvlBtns;
	public GameObject UIOBJ;

	public static UnlockAlllevelsPop _inst;
	void Awake () {
		_inst = this;	
	}
	void OnEnable () {
		this.txt_cost.text = PlayerPrefs.GetString (AdsManager.Instance.productIds [8].id, "Buy");
		this.txt_oldCost.text = PlayerPrefs.GetString (AdsManager.Instance.productIds [7].id, "Buy");
		for (int i = 0; i < this.AlllvlBtns.Length; i++) {
			
			// Every entry must have a BoxCollider, or GetComponent returns null and this line
			// throws. With the collider off, raycasts no longer hit the button.
			this.AlllvlBtns [i].GetComponent<BoxCollider> ().enabled = false;
		}
		UIOBJ.SetActive (false);
	}
	public void ClosePop () {
		
		gameObject.SetActive (false);
		for (int i = 0; i < this.AlllvlBtns.Length; i++) {
			
			this.AlllvlBtns [i].GetComponent<BoxCollider> ().enabled = true;
		}
		UIOBJ.SetActive (true);
	}
	public void BuyAllLevels (int index) {
		Purchaser.Instance.BuyProductID (index);
	}
}
