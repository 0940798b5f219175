// Stand-in for the AdMob plug-in (see AdNetwork.cs).
using UnityEngine;

public class AdmobHandler {
	public static AdmobHandler Instance = new AdmobHandler ();
	public static event System.Action<bool> VideoAdLoadStatusEvent;

	public bool ShowIntersitial () {
		return AdNetwork.Show ("admob", "interstitial", false);
	}
	public void RequestInterstitial () {
		Debug.Log ("admob: interstitial requested");
	}
	public void RequestRewardBasedVideo () {
		bool loaded = AdNetwork.Filled ("admob");
		VideoAdLoadStatusEvent (loaded);
		if (loaded) {
			AdNetwork.Show ("admob", "rewarded video", true);
		}
	}
}
