// Stand-in for the Play Games sign-in plug-in: prints the sign-in.
using UnityEngine;

public enum SignInEvent {
	None
}

public class PlayGameServicesHandler {
	public static PlayGameServicesHandler Instance = new PlayGameServicesHandler ();

	public void AuthenticateOrLogin (SignInEvent signInEvent) {
		Debug.Log ("play games: signed in");
	}
}
