// Stand-in for the Crashlytics analytics plug-in: prints each event.
using UnityEngine;

public static class CrashlyticsHandler {
	public static void TrackPurchaseEvent (string productId) {
		Debug.Log ("analytics: purchase " + productId);
	}
	public static void TrackEvent (ReachedPage page, int levelNum) {
		Debug.Log ("analytics: " + page + " " + levelNum);
	}
}
