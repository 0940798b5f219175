/*
 * Records level results in GlobalVariables. Completion stores the reward, credits it through
 * AdsManager and shows the double-reward button. Failure sets the video-coins flag, and
 * VWatchedContinue returns the state to Playing.
 */
using UnityEngine;

public class GamePlayManager : MonoBehaviour {
	public static GamePlayManager Instance;
	public GameObject BtnUnlockAllleves;
	public GameObject Btn_Doublereward;
	public int rewardAmount;

	void Awake () {
		Instance = this;
	}

	public void LevelComplete (int coins) {
		GlobalVariables.mGameState = eGAME_STATE.LevelComplete;
		rewardAmount = coins;
		AdsManager.Instance.AddCoins (coins);
		Btn_Doublereward.SetActive (true);
	}

	public void LevelFailed () {
		GlobalVariables.mGameState = eGAME_STATE.LevelFailed;
		GlobalVariables.LevelFailCoinsForVideo = true;
	}

	public void VWatchedContinue () {
		GlobalVariables.mGameState = eGAME_STATE.Playing;
	}
}
