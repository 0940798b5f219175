/*
 * Loads the settings XML from xmlUrl, then picks a more-games package to offer. LoadBaseXMLData
 * fills the product, promo, share, rate, ad and more-games fields from the root's child elements.
 * Whether or not the load failed, it then starts SaveMoreGameDetails. That routine takes the first
 * package key that is neither in the '#'-joined downloaded list nor installed, fetches its icon
 * relative to xmlUrl, and shows the more-games button only when such a package was found. A failed
 * load leaves the earlier values in place.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class ProductInfo {
	public string id;
}

public class ReadXML : MonoBehaviour {
	public const string DOWNLOADED_GAMES = "DownloadedGames";

	/// <summary>
	/// Where the settings are read from; the more-games icons are named relative to it.
	/// </summary>
	public string xmlUrl;

	public ProductInfo[] productIds;
	public string promoSuccessCode;
	public int promoCoins;
	public string shareMessage;
	public List<int> shareLevels;
	public int shareBonus;
	public string rateMessage;
	public List<int> rateLevels;
	public int rateBonus;
	public bool isUnityVideoOnTop;
	public string admobPlacementsInfo;
	public string otherAdsPlacementsInfo;
	public float adtoAdDelay;
	public string moreGamesPackage;
	public Dictionary<string, int> moreGamesPopupBundleIdsValues = new Dictionary<string, int> ();
	Dictionary<string, string> moreGamesIcons = new Dictionary<string, string> ();
	public string currentPackageMoreGame = string.Empty;
	public Texture2D moreGamesPopupTexture;

	public IEnumerator LoadBaseXMLData () {
		WWW www = new WWW (xmlUrl);
		yield return www;
		if (www.error != null) {
			Debug.Log ("Settings couldn't be loaded : " + www.error);
		} else {
			XElement xml = XDocument.Parse (www.text).Root;
			productIds = xml.Elements ("product").Select (p => new ProductInfo { id = (string)p }).ToArray ();
			promoSuccessCode = (string)xml.Element ("promoSuccessCode");
			// An explicit cast to int, bool or float throws when the element is missing or
			// malformed. That ends the routine before SaveMoreGameDetails starts.
			promoCoins = (int)xml.Element ("promoCoins");
			shareMessage = (string)xml.Element ("shareMessage");
			shareLevels = Levels (xml.Element ("shareLevels"));
			shareBonus = (int)xml.Element ("shareBonus");
			rateMessage = (string)xml.Element ("rateMessage");
			rateLevels = Levels (xml.Element ("rateLevels"));
			rateBonus = (int)xml.Element ("rateBonus");
			isUnityVideoOnTop = (bool)xml.Element ("isUnityVideoOnTop");
			admobPlacementsInfo = (string)xml.Element ("admobPlacementsInfo");
			otherAdsPlacementsInfo = (string)xml.Element ("otherAdsPlacementsInfo");
			adtoAdDelay = (float)xml.Element ("adtoAdDelay");
			moreGamesPackage = (string)xml.Element ("moreGamesPackage");
			moreGamesPopupBundleIdsValues = xml.Elements ("moreGame").ToDictionary (g => (string)g, g => (int)g.Attribute ("coins"));
			moreGamesIcons = xml.Elements ("moreGame").ToDictionary (g => (string)g, g => (string)g.Attribute ("icon"));
		}
		StartCoroutine (SaveMoreGameDetails ());
	}

	static List<int> Levels (XElement levels) {
		// "5,12,20" becomes [5, 12, 20]. int.Parse accepts spaces around a number but throws on an
		// empty item.
		return ((string)levels).Split (',').Select (int.Parse).ToList ();
	}

	public IEnumerator SaveMoreGameDetails () {
		string[] downloaded = PlayerPrefs.GetString (DOWNLOADED_GAMES).Split ('#');
		currentPackageMoreGame = moreGamesPopupBundleIdsValues.Keys.FirstOrDefault (p => !downloaded.Contains (p) && !AdsManager.Instance.isGameInstalled (p)) ?? string.Empty;
		if (currentPackageMoreGame != string.Empty) {
			WWW www = new WWW (new System.Uri (new System.Uri (xmlUrl), moreGamesIcons [currentPackageMoreGame]).AbsoluteUri);
			yield return www;
			moreGamesPopupTexture = www.texture;
		}
		// This also runs after a failed load, using whatever packages were stored before.
		MoreGamesPopupHandler.Instance.MoreGameButton.SetActive (currentPackageMoreGame != string.Empty);
	}
}
