// The host's part: builds the scene the game would load, starts it, then takes the taps,
// the plug-ins' and the stores' callbacks and the rest of the game's calls as typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Main builds the scene once and then runs one command per input line until input ends. The tests
/// call Build and Run directly instead.
/// </summary>
public static class Example {
	static void Main (string[] args) {
		Build (args.Length > 0 ? args [0] : "Menu");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			try {
				Run (line);
			} catch (Exception e) {
				// A failing command only prints its message, and the loop goes on.
				// MethodInfo.Invoke wraps the called method's exception, so InnerException holds
				// the message that matters.
				Debug.Log ("Error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	public static void Build (string scene) {
		Application.identifier = "com.example.trains";
		Application.productName = "Trains";
		Make<AdsManager> ("AdsManager").xmlUrl = new Uri (Path.Combine (AppContext.BaseDirectory, "settings.xml")).AbsoluteUri;
		Make<GameManager> ("GameManager");
		GamePlayManager gamePlay = Make<GamePlayManager> ("GamePlayManager");
		gamePlay.BtnUnlockAllleves = new GameObject ("BtnUnlockAllleves");
		gamePlay.Btn_Doublereward = new GameObject ("Btn_Doublereward") { activeSelf = false };
		LevelSelectionHandler levelSelection = Make<LevelSelectionHandler> ("LevelSelectionHandler");
		// There are thirty lock images. LevelLock1 starts hidden and the rest shown, which matches
		// one unlocked level, the default that SetLockForImages reads.
		levelSelection.levelLocks = Enumerable.Range (1, 30).Select (i => new GameObject ("LevelLock" + i) { activeSelf = i > 1 }).ToArray ();
		levelSelection.BtnUnlockAllLevels = new GameObject ("BtnUnlockAllLevels");
		// Both unlock-all popups start inactive, so the Start pass at the end of Build skips them.
		UnlockAlllevelsPop levelsPop = Make<UnlockAlllevelsPop> ("UnlockAlllevelsPop", false);
		levelsPop.AlllvlBtns = Enumerable.Range (1, 30).Select (i => Make<BoxCollider> ("LevelButton" + i).gameObject).ToArray ();
		levelsPop.UIOBJ = new GameObject ("UIOBJ");
		levelsPop.txt_cost = Make<Text> ("UnlockAlllevelsPop.txt_cost");
		levelsPop.txt_oldCost = Make<Text> ("UnlockAlllevelsPop.txt_oldCost");
		Make<TrainSelectionHandler> ("TrainSelectionHandler");
		UnlockAllTrainsPop trainsPop = Make<UnlockAllTrainsPop> ("UnlockAllTrainsPop", false);
		trainsPop.txt_cost = Make<Text> ("UnlockAllTrainsPop.txt_cost");
		trainsPop.txt_oldCost = Make<Text> ("UnlockAllTrainsPop.txt_oldCost");
		Make<MoreGamesPopupHandler> ("MoreGamesPopupHandler").MoreGameButton = new GameObject ("MoreGameButton") { activeSelf = false };
		Make<UIHandlerWhenBuy> ("UIHandlerWhenBuy").txt_rewadEarnd = Make<Text> ("txt_rewadEarnd");
		// Loading the scene only records its name here, so every object made above stays.
		SceneManager.LoadScene (scene);
		// Start runs after every Awake, and only on objects that are active at this point.
		// Iterating over a copy lets a Start make new GameObjects without breaking the loop.
		foreach (GameObject gameObject in GameObject.all.ToArray ()) {
			if (gameObject.activeSelf) {
				gameObject.SendMessage ("Start");
			}
		}
	}

	/// <summary>
	/// AddComponent runs Awake at once. With active false the object still wakes but gets no
	/// OnEnable.
	/// </summary>
	static T Make<T> (string name, bool active = true) where T : Component, new () {
		return new GameObject (name) { activeSelf = active }.AddComponent<T> ();
	}

	/// <summary>
	/// One command: "scene NAME", "wait SECONDS", "prefs", or "OBJECT METHOD [ARGS]", which calls that method,
	/// private ones too as Unity's messages reach them, on a component of the object or on the object itself.
	/// </summary>
	public static void Run (string line) {
		// Runs of spaces count as one, so an argument cannot itself contain a space.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		switch (words [0]) {
		case "scene":
			SceneManager.LoadScene (words [1]);
			return;
		case "wait":
			// The number is read with a dot as the decimal sign whatever the machine's culture, so
			// "wait 1.5" passes one and a half seconds.
			MonoBehaviour.PassTime (float.Parse (words [1], CultureInfo.InvariantCulture));
			return;
		case "prefs":
			foreach (var pref in PlayerPrefs.all) {
				Console.WriteLine (pref.Key + " = " + pref.Value);
			}
			return;
		}
		// First throws when no object has the name, and Main then prints the error. With duplicate
		// names the earliest object made wins. Inactive objects are found too.
		GameObject target = GameObject.all.First (g => g.name == words [0]);
		string[] args = words.Skip (2).ToArray ();
		// The GameObject is tried before its components, which are tried in the order they were
		// added. So SetActive reaches the GameObject's own method.
		foreach (object receiver in target.components.Prepend<object> (target)) {
			// A method fits when it has at least as many parameters as there are arguments, and no
			// more required parameters than arguments. The fit with the fewest parameters wins, so
			// "GameManager UnlockSelecteTrain 3" calls the one-parameter method.
			MethodInfo method = receiver.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where (m => m.Name == words [1] && m.GetParameters ().Length >= args.Length && m.GetParameters ().Count (p => !p.IsOptional) <= args.Length)
				.OrderBy (m => m.GetParameters ().Length).FirstOrDefault ();
			if (method != null) {
				// Arguments that are left out take the parameters' default values. Each given
				// argument is converted to its parameter's type, so "3" becomes the int 3.
				object result = method.Invoke (receiver, method.GetParameters ().Select ((p, i) => i < args.Length ? Parse (args [i], p.ParameterType) : p.DefaultValue).ToArray ());
				if (method.ReturnType != typeof (void)) {
					Console.WriteLine (result);
				}
				return;
			}
		}
		throw new MissingMethodException (words [0], words [1]);
	}

	static object Parse (string arg, Type type) {
		// Enum values are parsed by member name, case-sensitively, so "Quit" gives AlertType.Quit.
		// Everything else goes through Convert.ChangeType, so "true" becomes a bool.
		return type.IsEnum ? Enum.Parse (type, arg) : Convert.ChangeType (arg, type, CultureInfo.InvariantCulture);
	}
}
