/*
 * Keeps coins and train unlocks in PlayerPrefs: the total is read from its key on every access. A
 * purchase shows a toast when the total is too low; otherwise it subtracts the price and unlocks
 * the train.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public static GameManager Instance;

	void Awake () {
		Instance = this;
	}

	public int totalCoins {
		get { return PlayerPrefs.GetInt ("sTotalCoinsAvaliable"); }
	}

	public void UnlockSelecteTrain (int index) {
		PlayerPrefs.SetInt ("TrainUnlocked" + index, 1);
	}

	public void UnlockAllTrains () {
		// Unlocks trains 1 to 9 only; index 0 is never set here.
		for (int i = 1; i < 10; i++) {
			UnlockSelecteTrain (i);
		}
	}

	public void RequestToBuyTrain (int price, int index, GAME_STATE state) {
		if (totalCoins < price) {
			AdsManager.Instance.ShowToast ("Not enough coins");
			return;
		}
		PlayerPrefs.SetInt ("sTotalCoinsAvaliable", totalCoins - price);
		UnlockSelecteTrain (index);
	}
}
