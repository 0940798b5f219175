// Stand-in for the Unity Ads plug-in (see AdNetwork.cs).
public class UnityVideoHandler {
	public static UnityVideoHandler Instance = new UnityVideoHandler ();

	public bool ShowRewardedAd () {
		return AdNetwork.Show ("unity", "rewarded video", true);
	}
	public bool ShowSkippableAd () {
		return AdNetwork.Show ("unity", "skippable video", true);
	}
}
