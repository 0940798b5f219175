/*
 * Opens the Play Store page of AdsManager's current more-games package, setting a public static
 * flag first.
 */
using UnityEngine;

public class MoreGamesPopupHandler : MonoBehaviour {
	public static MoreGamesPopupHandler Instance;
	public static bool isInstallingMoreGames;
	public GameObject MoreGameButton;

	void Awake () {
		Instance = this;
	}

	public void OpenMoreGame () {
		isInstallingMoreGames = true;
		Application.OpenURL ("market://details?id=" + AdsManager.Instance.currentPackageMoreGame);
	}
}
