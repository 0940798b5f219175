// Stand-in for the Facebook plug-in: prints the share and reports it done.
using UnityEngine;

public class FacebookHandler {
	public static FacebookHandler Instance = new FacebookHandler ();

	public void Share () {
		Debug.Log ("facebook: shared");
		AdsManager.Instance.ShareCallback ();
	}
}
