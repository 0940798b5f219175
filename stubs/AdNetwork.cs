// Part of the ad network stand-ins: an ad is a printed line. NO_FILL (comma-separated: admob, unity, vungle) names the networks that have no ad.
using System;
using System.Linq;
using UnityEngine;

static class AdNetwork {
	public static bool Filled (string network) {
		return !(Environment.GetEnvironmentVariable ("NO_FILL") ?? "").Split (',').Contains (network);
	}

	/// <summary>
	/// Plays the ad if the network has one; a video calls VideoRewardSuccess on its end, as the plug-ins do.
	/// </summary>
	public static bool Show (string network, string ad, bool video) {
		if (!Filled (network)) {
			Debug.Log (network + ": no " + ad);
			return false;
		}
		Debug.Log (network + ": " + ad + " shown");
		if (video) {
			AdsManager.Instance.VideoRewardSuccess ();
		}
		return true;
	}
}
