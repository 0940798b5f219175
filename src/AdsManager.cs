/*
 * Runs the game's purchases, ads and player rewards from one component that survives scene loads.
 * Store product IDs are matched by index to coin grants or train and level unlocks. Coin totals
 * and one-time flags are kept in PlayerPrefs, so they survive restarts. SetStatus is called on
 * each page change: it shows the ad configured for that page, then may preload an interstitial.
 * Rewarded videos fall back across UnityVideoHandler, VungleAdsHandler and AdmobHandler, and
 * VideoRewardSuccess pays out according to the currentRewardType that ShowRewardedVideo stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Runtime.InteropServices;


public enum ReachedPage {
	Menu,
	TrainSelection,
	LevelSelection,
	InGame
}

public class AdsManager : ReadXML
{
	private static AdsManager _instance = null;
	/// <summary>
	/// Finds the scene instance on first access and caches it; this stays null if no AdsManager
	/// exists yet.
	/// </summary>
	public static AdsManager Instance {
		get {
			if(_instance == null)
			{
				_instance = FindObjectOfType<AdsManager>();
			}
			return _instance;
		}
	}

	ReachedPage currentPage;
	RewardType currentRewardType;
	AlertType alertType;

	public static int countToEnabelUnlockAllTrainsPop;
	public static int contToEnabelUnlockAllLvls;

	/// <summary>
	/// Only AddCoins raises this event, passing the new stored total. Paths that write the coin key
	/// directly, such as purchases, video rewards and share, do not raise it.
	/// </summary>
	public delegate void CoinsAdded(int total);
	public static event CoinsAdded CoinsAddedEvent;

	/// <summary>
	/// Holds empty, "admob" or "others" and decides whose turn it is on pages where both ad sources
	/// are configured.
	/// </summary>
	private string alternativeAdsString = string.Empty;
	/// <summary>
	/// Cleared while a video ad is pending and restored by MakeRequestAdAvailable after adtoAdDelay
	/// seconds.
	/// </summary>
	protected internal bool canRequestAd = true;
	string allTrainIDs = string.Empty;
	void Awake()
	{
		// The object survives scene loads, so the AdMob load-status subscription on the next line
		// is made only once.
		DontDestroyOnLoad(this.gameObject);
		AdmobHandler.VideoAdLoadStatusEvent +=AdmobVideoHandler;
	}

	void Start()
	{
		StartCoroutine(LoadBaseXMLData());
		// The install flag is written only after a successful request, so a failed report is
		// retried on a later launch.
		if (!PlayerPrefs.HasKey("CountIncreasedOnInstall"))
		{
			StartCoroutine(IncreaseInstallCount());
		}

	}



	/// <summary>
	/// Maps a product ID by its position in productIds. For example, index 2 adds 25000 coins.
	/// Indexes 6 and 9 both unlock all trains, and 7 and 8 both unlock all levels.
	/// </summary>
	public void PurchaseSuccess(string productId){
		if (productId == productIds [0].id) {
			PurchasedNoAds();
		}
		else if (productId == productIds [1].id) {
			purchasedAmount(10000);
		}else if (productId == productIds [2].id) {
			purchasedAmount(25000);
		}else if (productId == productIds [3].id) {
			purchasedAmount(55000);
		}else if (productId == productIds [4].id) {
			purchasedAmount(125000);
		}else if (productId == productIds [5].id) {
			purchasedAmount(300000);
		}else if (productId == productIds [6].id) {
			RequestToUnlockAllTrains ();
		}else if (productId == productIds [7].id) {
			RequestToUnlockAllLevels ();
		}else if (productId == productIds [8].id) {
			RequestToUnlockAllLevels ();
		}else if (productId == productIds [9].id) {
			RequestToUnlockAllTrains ();
		}
		else if (productId == productIds [10].id) {
			RequestTo2ndTrain ();
		}
		else if (productId == productIds [11].id) {
			RequestTo3rdTrain ();
		}
		else if (productId == productIds [12].id) {
			RequestTo4thTrain ();
		}
		else if (productId == productIds [13].id) {
			RequestTo5thTrain ();
		}
		else if (productId == productIds [14].id) {
			RequestTo6thTrain ();
		}
		else if (productId == productIds [15].id) {
			RequestTo7thTrain ();
		}
		else if (productId == productIds [16].id) {
			RequestTo8thTrain ();
		}
		else if (productId == productIds [17].id) {
			RequestTo9thTrain ();
		}
		else if (productId == productIds [18].id) {
			RequestTo10thTrain ();
		}


		// Runs for every product ID, whether or not it matched an entry above.
		CrashlyticsHandler.TrackPurchaseEvent(productId);

		Debug.Log ("purchased successfully : "+productId);

	}

	void RequestToUnlockAllLevels () {
		// Stores 30 as the unlocked level count, then refreshes only the handlers that exist in
		// the current scene.
		PlayerPrefs.SetInt(GlobalVariables.sTotalUnlockedLevels,30);
		if (LevelSelectionHandler.Instance) {
			LevelSelectionHandler.Instance.SetLockForImages();
			LevelSelectionHandler.Instance.RemoveLock();
			LevelSelectionHandler.Instance.CloseUnlockAlllvlsPop();
		}
		if (GamePlayManager.Instance) {
			GamePlayManager.Instance.BtnUnlockAllleves.SetActive(false);
		}
	}

	void RequestToUnlockAllTrains () {
		GameManager.Instance.UnlockAllTrains ();

	}

	/// <summary>
	/// Train indexes passed to UnlockSelecteTrain are zero-based, so the 2nd train is index 1.
	/// </summary>
	void RequestTo2ndTrain () {
		GameManager.Instance.UnlockSelecteTrain(1);

	}
	void RequestTo3rdTrain () {
		GameManager.Instance.UnlockSelecteTrain(2);

	}
	void RequestTo4thTrain () {
		GameManager.Instance.UnlockSelecteTrain(3);

	}
	void RequestTo5thTrain () {
		GameManager.Instance.UnlockSelecteTrain(4);

	}
	void RequestTo6thTrain () {
		GameManager.Instance.UnlockSelecteTrain(5);

	}
	void RequestTo7thTrain () {
		GameManager.Instance.UnlockSelecteTrain(6);

	}
	void RequestTo8thTrain () {
		GameManager.Instance.UnlockSelecteTrain(7);

	}
	void RequestTo9thTrain () {
		GameManager.Instance.UnlockSelecteTrain(8);

	}
	void RequestTo10thTrain () {
		GameManager.Instance.UnlockSelecteTrain(9);

	}
		
	void purchasedAmount(int _amount)
	{
		// A missing coin key reads as 0, so the first purchase of 10000 stores 10000.
		PlayerPrefs.SetInt ("sTotalCoinsAvaliable", PlayerPrefs.GetInt ("sTotalCoinsAvaliable") + _amount);
	}
		

	void PurchasedNoAds()
	{
		PlayerPrefs.SetString("noadsdata", "success");

	}


	/// <summary>
	/// Only the key's presence counts; the stored value is never read.
	/// </summary>
	bool isPurchasedNoads()
	{
		if(PlayerPrefs.HasKey("noadsdata"))
		{
			return true;
		}
		return false;
	}

	IEnumerator IncreaseInstallCount()
	{
		WWW www = new WWW("http://installs.example/gamedownload/installcount.php?gamesid="+Application.identifier);
		yield return www;
		if (www.error == null)
		{
			Debug.Log("Download count increased Successfully");
			PlayerPrefs.SetString ("CountIncreasedOnInstall","Increased");
		}
		else
		{
			Debug.Log("Download count couldn't be increased");
		}
	}

	public bool isGameInstalled(string packageName){
		return CaltaVoLibHandler.Instance.IsGameInstalled (packageName);
	}

	/// <summary>
	/// Example: with 1200 stored, AddCoins(300, true) saves 1500, shows a toast and passes 1500 to
	/// subscribers. A zero or negative amount never shows a toast.
	/// </summary>
	public void AddCoins(int addCoins,bool showToast = false){
		int currentCoins = PlayerPrefs.GetInt ("sTotalCoinsAvaliable", 0);
		currentCoins += addCoins;
		PlayerPrefs.SetInt ("sTotalCoinsAvaliable",currentCoins);
		if (showToast && addCoins > 0) {
			ShowToast (addCoins + " Coins added successfully");
		}
		if (CoinsAddedEvent != null) {
			CoinsAddedEvent.Invoke (currentCoins);
		}
	}

	public void ShowAlertDialog(string msg,string yesButtonName,string noButtonName = null,AlertType currentAlert = AlertType.None){
		// Remembered so that AlertCallback knows which action a "yes" answer should run.
		alertType = currentAlert;
		if (string.IsNullOrEmpty (noButtonName)) {
			noButtonName = string.Empty;
		}
		CaltaVoLibHandler.Instance.ShowAlert (Application.productName, msg, yesButtonName, noButtonName, false);
	}

	public void ShowDialogWithEdittext(string msg,string yesButtonName,string noButtonName){
		CaltaVoLibHandler.Instance.ShowAlert (Application.productName, msg, yesButtonName, noButtonName, true);
	}

	public void ShowPromoPopup(string msg){
		ShowDialogWithEdittext (msg, "Ok", "Cancel");
	}

	void PromoCallback(string enteredCode){
		Debug.Log ("Promocode entered is :: " + enteredCode);
		// The code is compared case-insensitively. Each used code is appended in lower case with a
		// "_" prefix to PromoSuccessCodes, so "Gift" is saved as "_gift" and later entries of it
		// are rejected.
		if (!string.IsNullOrEmpty (promoSuccessCode) && enteredCode.ToLower().Equals (promoSuccessCode.ToLower())) {
			if (!PlayerPrefs.GetString ("PromoSuccessCodes", string.Empty).Contains ("_" + promoSuccessCode.ToLower ())) {
				PlayerPrefs.SetString ("PromoSuccessCodes", PlayerPrefs.GetString ("PromoSuccessCodes") + "_" + promoSuccessCode.ToLower ());
				PromoSuccess ();
				ShowToast ("Promo code applied successfully");
			} else {
				ShowToast ("Promo code is valid for one time");
			}
		} else {
			ShowToast ("Invalid code entered");
		}
	}

	void PromoSuccess(){
		AddCoins (promoCoins, true);
	}

	void AlertCallback(string input){
		Debug.Log ("Alert dialog call back :: " + input);
		// Only the exact answer "yes" acts; any other callback input is ignored.
		if (input.Equals ("yes")) {
			switch(alertType){
			case AlertType.Quit:
				Application.Quit ();
				break;
			case AlertType.Rate:
				RateGame ();
				break;
			case AlertType.Share:
				FacebookHandler.Instance.Share();
				break;
		
			}
		}
	}

	public void ShowShareDialog(){
		ShowAlertDialog (shareMessage, "Share", "Cancel", AlertType.Share);
	}

	public void ShowShareDialog(int currentLevel){
		// Shows the dialog only on levels listed in shareLevels.
		if (shareLevels.Contains (currentLevel)) {
			ShowAlertDialog (shareMessage, "Share", "Cancel", AlertType.Share);
		}
	}

	public void ShareCallback(){
		// The bonus is paid once. It is computed from GameManager's in-memory totalCoins rather
		// than the stored key.
		if (!IsShared) {
			PlayerPrefs.SetInt ("sTotalCoinsAvaliable", GameManager.Instance.totalCoins + shareBonus);
			PlayerPrefs.SetString ("SharedAlready","Done");
		}
		// On the train selection page, sharing also retries buying the currently selected train.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "TrainSelectionPage") {
			GameManager.Instance.RequestToBuyTrain (0, GlobalVariables.i_CurrentTrainSelected, UnityEngine.GAME_STATE.TRAIN_SELECTION);
		}
	}

	public bool IsShared{
		get{ 
			return PlayerPrefs.HasKey ("SharedAlready");
		}
	}

	public void ShowRateDialog(){
		if (!IsRated) {
			ShowAlertDialog (rateMessage, "Ok", "Cancel", AlertType.Rate);
		}
	}

	public void ShowRateDialog(int currentLevel){
		if (rateLevels.Contains (currentLevel) && !IsRated) {
			ShowAlertDialog (rateMessage, "Ok", "Cancel", AlertType.Rate);
		}
	}

	public void RateGame(){
		// Opens the store page every time, but pays rateBonus only on the first rating.
		Application.OpenURL ("market://details?id=" + Application.identifier);
		if (!IsRated) {
			AddCoins (rateBonus, true);
			PlayerPrefs.SetString ("RatedAlready","Done");
		}
	}

	public bool IsRated{
		get{ 
			return PlayerPrefs.HasKey ("RatedAlready");
		}
	}

	public void ShowToast(string msg){
		CaltaVoLibHandler.Instance.ShowToast (msg);
	}

	public void HandleMoreGamesDownload(){
		// Pays only if the promoted package is now installed. Installed packages are kept as a
		// "#"-joined list under DOWNLOADED_GAMES.
		if (!isGameInstalled (currentPackageMoreGame)) {
			return;
		}
		if (!PlayerPrefs.HasKey (DOWNLOADED_GAMES)) {
			PlayerPrefs.SetString (DOWNLOADED_GAMES, currentPackageMoreGame);
		} else {
			PlayerPrefs.SetString (DOWNLOADED_GAMES, PlayerPrefs.GetString (DOWNLOADED_GAMES) + "#" + currentPackageMoreGame);
		}
		AddCoins (moreGamesPopupBundleIdsValues [currentPackageMoreGame],false);
		if (moreGamesPopupBundleIdsValues [currentPackageMoreGame] > 0) {
			ShowToast ("Thank you for installing, You have earned " + moreGamesPopupBundleIdsValues [currentPackageMoreGame] + " coins");
		}
		MoreGamesPopupHandler.Instance.MoreGameButton.SetActive (false);
		// Clearing the current package stops a later resume from paying for the same install
		// again.
		currentPackageMoreGame = string.Empty;
		moreGamesPopupTexture = null;
		StartCoroutine (SaveMoreGameDetails ());
	}

	public void ShowRewardedVideo(RewardType type){
		currentRewardType = type;
		// With isUnityVideoOnTop set, this tries UnityVideoHandler first, using a rewarded ad for
		// real rewards or a skippable one for None. It then tries Vungle and finally requests an
		// AdMob video. Otherwise AdMob is requested first, and AdmobVideoHandler falls back if
		// loading fails.
		if (isUnityVideoOnTop) {
			if (type != RewardType.None ? !UnityVideoHandler.Instance.ShowRewardedAd () : !UnityVideoHandler.Instance.ShowSkippableAd ()) {
				if (!VungleAdsHandler.Instance.ShowRewardAd ()) {
					AdmobHandler.Instance.RequestRewardBasedVideo ();
				}
			}

		} else {
			// request admob video 
			AdmobHandler.Instance.RequestRewardBasedVideo();
		}
	}

	/// <summary>
	/// Raised by AdmobHandler when a video load finishes. On failure it tries the remaining
	/// providers in the order that suits isUnityVideoOnTop.
	/// </summary>
	void AdmobVideoHandler(bool loaded){
		if (!loaded) {
			if (isUnityVideoOnTop) {
				VungleAdsHandler.Instance.ShowRewardAd();
			} else {
				if(!UnityVideoHandler.Instance.ShowRewardedAd()){
					VungleAdsHandler.Instance.ShowRewardAd();

				}
			}
		}
	}

	public void VideoRewardSuccess(){
		Debug.Log ("VideoRewardSuccess here");
		switch (currentRewardType) {
		// A None reward is resolved by the active scene and game state, not by the caller.
		case RewardType.None:
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "TrainSelectionPage")
			{
				// Video type 1 grants 500 coins and returns early. Otherwise watchSuccess returns
				// "0" once the train is unlocked, or the number of videos still needed.
				if (TrainSelectionHandler.selectedVideoType == 1)
				{
					PlayerPrefs.SetInt ("sTotalCoinsAvaliable", PlayerPrefs.GetInt ("sTotalCoinsAvaliable") + 500);
					ShowToast ("Congratulations! " + 500 + " coins added successfully");
					return;
				}
				else if (TrainSelectionHandler.Instance != null)
				{
					string result = TrainSelectionHandler.Instance.watchSuccess ();
					if (result == "0")
					{
						ShowToast ("Congratulations! train unlocked. Play with more trains..!");
					}
					else
					{
						ShowToast ("Watch " + result + " more video's to Unlock the train");
					}

				}

			}

			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.Contains ("Level") || UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.Contains ("Multiplayer"))
			{
				// A completed level pays 500. A failed level pays 500 only while
				// LevelFailCoinsForVideo is set, which is cleared after paying. Any other state
				// resumes play.
				if (GlobalVariables.mGameState == eGAME_STATE.LevelComplete)
				{
					PlayerPrefs.SetInt ("sTotalCoinsAvaliable", PlayerPrefs.GetInt ("sTotalCoinsAvaliable") + 500);
					ShowToast ("Congratulations! " + 500 + " coins added successfully");
				}
				else if (GlobalVariables.mGameState == eGAME_STATE.LevelFailed && GlobalVariables.LevelFailCoinsForVideo)
				{
					PlayerPrefs.SetInt ("sTotalCoinsAvaliable", PlayerPrefs.GetInt ("sTotalCoinsAvaliable") + 500);
					ShowToast ("Congratulations! " + 500 + " coins added successfully");
					Debug.Log ("Level Failed");
					GlobalVariables.LevelFailCoinsForVideo = false;
				}
				else
				{
					if (GamePlayManager.Instance)
					{
						GamePlayManager.Instance.VWatchedContinue ();
					}
				}
			}
			break;
		case RewardType.Coins:

			break;
		case RewardType.DoubleReward:
			if(GamePlayManager.Instance){
				GamePlayManager.Instance.Btn_Doublereward.SetActive(false);
				AddCoins(GamePlayManager.Instance.rewardAmount,false);
				ShowToast("Double Reward added");
			}
			break;
		case RewardType.WatchToResume:
			
			break;
		}
		// Resets the type so that a later success without a new request is treated as None.
		currentRewardType = RewardType.None;
	}

	public void SetStatusWithDelay(ReachedPage page,float delay,int levelNum = 0){
		StartCoroutine (SetStatus (page,delay, levelNum));
	}

	/// <summary>
	/// Waits delay seconds, then calls the synchronous overload.
	/// </summary>
	IEnumerator SetStatus(ReachedPage page,float delay,int levelNum = 0){
		yield return new WaitForSeconds (delay);
		SetStatus (page, levelNum);
	}

	public void SetStatus(ReachedPage page,int levelNum = 0){
		// The first visit to the menu triggers a Play Games sign-in, and a flag is saved so this
		// happens only once.
		if (page == ReachedPage.Menu && !PlayerPrefs.HasKey ("GameOpenedForFirstTime")) {
			PlayGameServicesHandler.Instance.AuthenticateOrLogin (SignInEvent.None);
			PlayerPrefs.SetString ("GameOpenedForFirstTime","PlayedAlready");
		}
		currentPage = page;
		// The page's enum value is the placement number: Menu 0, TrainSelection 1, LevelSelection
		// 2, InGame 3.
		ShowAds ((int)page);
		if (canRequestAd) {
			RequestAd ();
		}
		CrashlyticsHandler.TrackEvent (page, levelNum);
	}
	private void OnApplicationPause(bool isPaused)
	{
		
		if(!isPaused)
		{
			// On resume after a more-games install flow, checks for the install and pays for it.
			// The flag is then cleared either way.
			if (MoreGamesPopupHandler.isInstallingMoreGames && MoreGamesPopupHandler.Instance != null) {
				HandleMoreGamesDownload ();
			}
			MoreGamesPopupHandler.isInstallingMoreGames = false;
		}
	}
	public void ShowMoreGames(){
		// A value containing "com." is treated as a package ID; anything else is searched as a
		// publisher name.
		if (moreGamesPackage.Contains ("com.")) {
            Application.OpenURL ("market://details?id=" + moreGamesPackage);
		} else {
			Application.OpenURL ("market://search?q=pub:" + moreGamesPackage);
		}
	}

	void ShowAds(int num){
		if(isPurchasedNoads() )
		{
			return;
		}
		// When both sources list this page, they alternate. AdMob's interstitial is tried first
		// and passes the turn only if it actually shows. The other side plays a None-type video,
		// hands the turn back and locks further requests for adtoAdDelay seconds.
		if (admobPlacementsInfo.Contains (num.ToString ()) && otherAdsPlacementsInfo.Contains (num.ToString ())) {
			if (alternativeAdsString == string.Empty || alternativeAdsString == "admob") {
				if(AdmobHandler.Instance.ShowIntersitial()){
					alternativeAdsString = "others";
				}
			} else {
				if (canRequestAd) {
					canRequestAd = false;
					alternativeAdsString = "admob";
					StartCoroutine (MakeRequestAdAvailable ());
					ShowRewardedVideo(RewardType.None);
				}
			}
		} else if (admobPlacementsInfo.Contains (num.ToString ())) {
			AdmobHandler.Instance.ShowIntersitial ();
		} else if (otherAdsPlacementsInfo.Contains (num.ToString ())) {
			if (canRequestAd) {
				canRequestAd = false;
				StartCoroutine (MakeRequestAdAvailable ());
				ShowRewardedVideo(RewardType.None);
			}
		}
	}

	/// <summary>
	/// Restores the request gate after the delay and preloads the next interstitial.
	/// </summary>
	public IEnumerator MakeRequestAdAvailable(){
		yield return new WaitForSeconds (adtoAdDelay);
		canRequestAd = true;
		RequestAd ();
	}

	void RequestAd(){
		if(isPurchasedNoads() )
		{
			return;
		}
		// Preloads an AdMob interstitial only in game and only when it is AdMob's turn.
		if (currentPage == ReachedPage.InGame) {
			if (alternativeAdsString == string.Empty || alternativeAdsString == "admob") {
				AdmobHandler.Instance.RequestInterstitial ();
			}
		}
	}
}
