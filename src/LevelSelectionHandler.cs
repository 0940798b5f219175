/*
 * Reflects the unlocked-level count from PlayerPrefs, which defaults to 1, on the lock images and
 * the unlock-all button. Closing the popup is passed on to UnlockAlllevelsPop.
 */
using UnityEngine;

public class LevelSelectionHandler : MonoBehaviour {
	public static LevelSelectionHandler Instance;
	public GameObject[] levelLocks;
	public GameObject BtnUnlockAllLevels;

	void Awake () {
		Instance = this;
	}

	public void SetLockForImages () {
		int unlocked = PlayerPrefs.GetInt (GlobalVariables.sTotalUnlockedLevels, 1);
		for (int i = 0; i < levelLocks.Length; i++) {
			// With 3 levels unlocked, LevelLock1 to LevelLock3 are hidden and LevelLock4 onward
			// are shown.
			levelLocks [i].SetActive (i + 1 > unlocked);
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
