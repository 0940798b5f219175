using UnityEngine;

public class LevelSelectionHandler : MonoBehaviour {
	public static LevelSelectionHandler Instance;
	public GameObject[] levelLocks;
	public GameObject BtnUnlockAllLevels;

	void Awake () {
		Instance = this;
	}

	public void SetLockForImages () {
		for (int i = 0; i < levelLocks.Length; i++) {
			levelLocks [i].SetActive (i + 1 > PlayerPrefs.GetInt (GlobalVariables.sTotalUnlockedLevels, 1));
		}
	}

	public void RemoveLock () {
		if (PlayerPrefs.GetInt (GlobalVariables.sTotalUnlockedLevels, 1) >= 30) {
			BtnUnlockAllLevels.SetActive (false);
		}
	}

	public void CloseUnlockAlllvlsPop () {
		UnlockAlllevelsPop._inst.ClosePop ();
	}
}
