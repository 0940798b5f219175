// Stand-in for the Vungle plug-in (see AdNetwork.cs).
public class VungleAdsHandler {
	public static VungleAdsHandler Instance = new VungleAdsHandler ();

	public bool ShowRewardAd () {
		return AdNetwork.Show ("vungle", "rewarded video", true);
	}
}
