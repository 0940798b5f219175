/*
 * xUnit tests that drive the game through Example's text commands and check PlayerPrefs, object
 * state and printed output. The static constructor builds Menu once, so the objects and statics
 * are shared by every test. xUnit runs the tests of one class one after another, which this shared
 * state needs. Each test's constructor lets 1000 seconds pass, clears PlayerPrefs and both
 * environment variables, and reloads Menu. Screen captures what commands print by swapping
 * Console.Out while they run.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class Jobs {
	static Jobs () {
		Example.Build ("Menu");
	}

	public Jobs () {
		// Waiting first lets routines parked on WaitForSeconds by an earlier test run out, before
		// the prefs are wiped.
		Example.Run ("wait 1000");
		PlayerPrefs.DeleteAll ();
		Environment.SetEnvironmentVariable ("NO_FILL", null);
		Environment.SetEnvironmentVariable ("INSTALLED_PACKAGES", null);
		Example.Run ("scene Menu");
	}

	static string Screen (params string[] commands) {
		TextWriter console = Console.Out;
		StringWriter screen = new StringWriter ();
		Console.SetOut (screen);
		try {
			// An exception escapes to the test here, unlike in Main, which prints it.
			Array.ForEach (commands, Example.Run);
			return screen.ToString ();
		} finally {
			// Restoring in finally keeps later output on the real console even when a command
			// throws.
			Console.SetOut (console);
		}
	}

	static int Coins {
		get { return PlayerPrefs.GetInt ("sTotalCoinsAvaliable"); }
	}

	[Fact]
	public void StartLoadsTheSettings () {
		AdsManager ads = AdsManager.Instance;
		Example.Run ("AdsManager Start");
		// Start is expected to load the settings file named in Build, so these values are that
		// file's contents.
		Assert.Equal ("trains.alltrains.offer", ads.productIds [9].id);
		Assert.Equal (new[] { 5, 12, 20 }, ads.rateLevels);
		Assert.Equal ("com.example.trainracer", ads.currentPackageMoreGame);
		string url = ads.xmlUrl;
		// A missing file makes the load fail. The fields keep the values read before, as the
		// promoCoins check afterwards shows.
		ads.xmlUrl += ".missing";
		Assert.Contains ("couldn't be loaded", Screen ("AdsManager Start"));
		ads.xmlUrl = url;
		Assert.Equal (2000, ads.promoCoins);
	}

	[Fact]
	public void PurchasesDeliver () {
		// Each product id is delivered through the store callback. The asserts expect the coins,
		// train 4 stored as TrainUnlocked3, all 30 levels unlocked and the unlock button hidden.
		Screen ("AdsManager PurchaseSuccess trains.coins25000", "AdsManager PurchaseSuccess trains.train4", "AdsManager PurchaseSuccess trains.alllevels.offer", "AdsManager PurchaseSuccess trains.noads");
		Assert.Equal (25000, Coins);
		Assert.Equal (1, PlayerPrefs.GetInt ("TrainUnlocked3"));
		Assert.Equal (30, PlayerPrefs.GetInt (GlobalVariables.sTotalUnlockedLevels));
		Assert.False (GamePlayManager.Instance.BtnUnlockAllleves.activeSelf);
		// After the no-ads purchase, gameplay statuses are expected to show no AdMob or Unity ad.
		Assert.DoesNotMatch ("admob|unity", Screen ("AdsManager SetStatus InGame", "AdsManager SetStatus InGame"));
	}

	[Fact]
	public void UnlockAllPopups () {
		PlayerPrefs.SetString ("trains.alltrains.offer", "$4.99");
		UnlockAllTrainsPop trains = GameObject.FindObjectOfType<UnlockAllTrainsPop> ();
		Assert.Contains ("alltrains.offer not completed", Screen ("UnlockAllTrainsPop SetActive true", "UnlockAllTrainsPop BuyAllTrains 9"));
		Assert.Equal ("$4.99 Buy", trains.txt_cost.text + " " + trains.txt_oldCost.text);
		Assert.False (PlayerPrefs.HasKey ("TrainUnlocked1"));

		UnlockAlllevelsPop levels = UnlockAlllevelsPop._inst;
		Screen ("UnlockAlllevelsPop SetActive true");
		// While the levels popup is open, the last button's collider and UIOBJ are expected off,
		// and back on after ClosePop.
		Assert.False (levels.AlllvlBtns [29].GetComponent<BoxCollider> ().enabled || levels.UIOBJ.activeSelf);
		Screen ("UnlockAlllevelsPop ClosePop");
		Assert.True (levels.AlllvlBtns [29].GetComponent<BoxCollider> ().enabled && levels.UIOBJ.activeSelf);
	}

	[Fact]
	public void PromoCodePaysOnce () {
		// The code is expected to match regardless of case. The second spelling is refused as
		// already used, and the total stays at one payout of 2000.
		Screen ("AdsManager PromoCallback freeCoins");
		Assert.Contains ("one time", Screen ("AdsManager PromoCallback FREECOINS"));
		Assert.Contains ("Invalid", Screen ("AdsManager PromoCallback COINS"));
		Assert.Equal (2000, Coins);
	}

	[Fact]
	public void ShareAndRatePayOnce () {
		// Level 4 is expected to raise no share or rate dialog, while levels 3 and 5 raise one.
		// Once the game is rated, a repeat request at 5 gets none.
		Assert.DoesNotContain ("Dialog", Screen ("AdsManager ShowShareDialog 4", "AdsManager ShowRateDialog 4"));
		Assert.Contains ("Dialog", Screen ("AdsManager ShowShareDialog 3", "AdsManager AlertCallback yes", "AdsManager ShareCallback"));
		Assert.Contains ("Dialog", Screen ("AdsManager ShowRateDialog 5", "AdsManager AlertCallback yes", "AdsManager RateGame"));
		Assert.DoesNotContain ("Dialog", Screen ("AdsManager ShowRateDialog 5"));
		// A share from train selection is expected to unlock the selected train, 6, without adding
		// coins.
		Screen ("scene TrainSelectionPage", "TrainSelectionHandler SelectTrain 6", "AdsManager ShareCallback");
		Assert.Equal (1, PlayerPrefs.GetInt ("TrainUnlocked6"));
		Assert.Equal (2000, Coins);
	}

	[Fact]
	public void RewardedVideosPay () {
		// Completing with 300 credits 300, and the double-reward video is expected to add 300
		// more, for 600.
		Screen ("scene Level1", "GamePlayManager LevelComplete 300");
		Assert.Single (Regex.Matches (Screen ("AdsManager ShowRewardedVideo DoubleReward"), "video shown"));
		Assert.Equal (600, Coins);
		Assert.False (GamePlayManager.Instance.Btn_Doublereward.activeSelf);
		// Three more videos bring the total to 1600, and after the failure the state is expected
		// to be back at Playing.
		Screen ("AdsManager ShowRewardedVideo None", "GamePlayManager LevelFailed", "AdsManager ShowRewardedVideo None", "AdsManager ShowRewardedVideo None");
		Assert.Equal (1600, Coins);
		Assert.Equal (eGAME_STATE.Playing, GlobalVariables.mGameState);

		// Video type 1 is expected to pay 500. After SelectTrain 2, each WatchVideo 0 counts
		// toward train 2's two videos, as watchSuccess returns.
		Screen ("scene TrainSelectionPage", "TrainSelectionHandler WatchVideo 1", "TrainSelectionHandler SelectTrain 2");
		Assert.Equal (2100, Coins);
		Assert.Contains ("Watch 1 more", Screen ("TrainSelectionHandler WatchVideo 0"));
		Assert.Contains ("train unlocked", Screen ("TrainSelectionHandler WatchVideo 0"));
		Assert.Equal (1, PlayerPrefs.GetInt ("TrainUnlocked2"));
	}

	[Fact]
	public void VideoWaterfall () {
		Example.Run ("scene TrainSelectionPage");
		// Removing networks one by one: without unity the video comes from vungle, then from
		// admob. With all three empty, no coins are added beyond the earlier two 500s.
		Environment.SetEnvironmentVariable ("NO_FILL", "unity");
		Assert.Contains ("vungle: rewarded video shown", Screen ("TrainSelectionHandler WatchVideo 1"));
		Environment.SetEnvironmentVariable ("NO_FILL", "unity,vungle");
		Assert.Contains ("admob: rewarded video shown", Screen ("TrainSelectionHandler WatchVideo 1"));
		Environment.SetEnvironmentVariable ("NO_FILL", "unity,vungle,admob");
		Screen ("TrainSelectionHandler WatchVideo 1");
		Assert.Equal (1000, Coins);
	}

	[Fact]
	public void PlacementsAlternateAndWait () {
		// Two Menu statuses are expected to sign in only once.
		Assert.Single (Regex.Matches (Screen ("AdsManager SetStatus Menu", "AdsManager SetStatus Menu"), "signed in"));
		// In-game placements are expected to alternate interstitial and skippable video. The next
		// skippable video is held back until the clock has moved 30 seconds.
		Assert.Contains ("interstitial shown", Screen ("AdsManager SetStatus InGame"));
		Assert.Contains ("skippable video shown", Screen ("AdsManager SetStatus InGame"));
		Assert.Contains ("interstitial shown", Screen ("AdsManager SetStatus InGame"));
		Assert.DoesNotContain ("unity", Screen ("AdsManager SetStatus InGame", "wait 29", "AdsManager SetStatus InGame"));
		Assert.Contains ("skippable video shown", Screen ("wait 1", "AdsManager SetStatus InGame"));
	}

	[Fact]
	public void MoreGamesInstallPaysOnce () {
		// With nothing installed, returning from the store pays nothing. Once the package is
		// installed, one return pays 2000, the next package is offered, and a further return pays
		// nothing more.
		Screen ("AdsManager Start", "MoreGamesPopupHandler OpenMoreGame", "AdsManager OnApplicationPause false");
		Environment.SetEnvironmentVariable ("INSTALLED_PACKAGES", "com.example.trainracer");
		Screen ("MoreGamesPopupHandler OpenMoreGame", "AdsManager OnApplicationPause false", "AdsManager OnApplicationPause false");
		Assert.Equal (2000, Coins);
		Assert.Equal ("com.example.cargotrains", AdsManager.Instance.currentPackageMoreGame);
	}

	[Fact]
	public void AddCoinsReportsAndQuitAlertQuits () {
		int total = 0;
		// The event is expected to report the running total, 700 and then 1000.
		AdsManager.CoinsAdded report = coins => total = coins;
		AdsManager.CoinsAddedEvent += report;
		Screen ("AdsManager AddCoins 700", "AdsManager AddCoins 300");
		AdsManager.CoinsAddedEvent -= report;
		Assert.Equal (1000, total);
		// Answering no to the quit alert is expected not to quit, and a later yes is expected to
		// quit.
		Assert.DoesNotContain ("quit", Screen ("AdsManager ShowAlertDialog Quit? Yes No Quit", "AdsManager AlertCallback no"));
		Assert.Contains ("quit", Screen ("AdsManager AlertCallback yes"));
	}
}
