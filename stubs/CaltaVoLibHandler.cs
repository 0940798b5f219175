// Stand-in for the native Android plug-in: prints dialogs and toasts. The player's answer comes back
// as the plug-in sends it, a message to AdsManager's AlertCallback or PromoCallback.
using System;
using System.Linq;
using UnityEngine;

public class CaltaVoLibHandler {
	public static CaltaVoLibHandler Instance = new CaltaVoLibHandler ();

	public void ShowAlert (string title, string msg, string yes, string no, bool withEditText) {
		Debug.Log ("Dialog " + title + ": " + msg + (withEditText ? " [code]" : "") + " [" + yes + "] [" + no + "]");
	}
	public void ShowToast (string msg) {
		Debug.Log ("Toast: " + msg);
	}

	/// <summary>
	/// The device's list of installed packages is INSTALLED_PACKAGES, comma-separated.
	/// </summary>
	public bool IsGameInstalled (string package) {
		return (Environment.GetEnvironmentVariable ("INSTALLED_PACKAGES") ?? "").Split (',', StringSplitOptions.RemoveEmptyEntries).Contains (package);
	}
}
