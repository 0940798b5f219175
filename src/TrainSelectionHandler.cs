/*
 * Counts rewarded videos toward unlocking the selected train. Each watchSuccess call adds one to
 * that train's counter in PlayerPrefs.
 */
using UnityEngine;

public class TrainSelectionHandler : MonoBehaviour {
	public static TrainSelectionHandler Instance;
	public static int selectedVideoType;
	public int[] videosToUnlock = { 0, 2, 2, 3, 3, 4, 4, 5, 5, 6 };

	void Awake () {
		Instance = this;
	}

	public void SelectTrain (int index) {
		GlobalVariables.i_CurrentTrainSelected = index;
	}

	public void WatchVideo (int type) {
		selectedVideoType = type;
		AdsManager.Instance.ShowRewardedVideo (RewardType.None);
	}

	public string watchSuccess () {
		int train = GlobalVariables.i_CurrentTrainSelected;
		string watched = "TrainVideosWatched" + train;
		PlayerPrefs.SetInt (watched, PlayerPrefs.GetInt (watched) + 1);
		// Train 2 needs 2 videos: the first call returns "1", and the second unlocks the train and
		// returns "0". An index above 9 throws.
		int left = videosToUnlock [train] - PlayerPrefs.GetInt (watched);
		if (left > 0) {
			return left.ToString ();
		}
		GameManager.Instance.UnlockSelecteTrain (train);
		return "0";
	}
}
