// The host's part, done here in the engine's place: it builds each level scene as its scene file
// would, then reads commands from standard input (see README.md), runs frames and prints them.
using System;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;

public static class Program
{
	/// <summary>
	/// The level's GamePlay as set by BuildScene; null while the Menu scene is loaded, so Show then
	/// skips the control and radar fields.
	/// </summary>
	public static GamePlay gamePlay;

	public static void Main ()
	{
		Open ("Level1");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			if (line.Trim () != string.Empty) {
				Console.WriteLine (Command (line));
			}
		}
	}

	/// <summary>
	/// Screen size and scene list are set before loading because Engine.Load resolves the index
	/// through Application.scenes and hands that name to buildScene; the list order fixes the
	/// indexes, so "Level5" loads as index 2.
	/// </summary>
	public static void Open (string scene)
	{
		Screen.width = 1920;
		Screen.height = 1080;
		Application.scenes = new string[] { "Menu", "Level1", "Level5", "Level6", "Level7" };
		Engine.buildScene = BuildScene;
		Engine.Load (Array.IndexOf (Application.scenes, scene));
	}

	static void BuildScene (string scene)
	{
		gamePlay = null;
		if (scene == "Menu") {
			return;
		}
		GamePlay level = new GamePlay ();
		// Every public Texture field gets a texture named after the field, so recorded draws can
		// be told apart by that name in Show and in the tests.
		foreach (FieldInfo field in typeof (GamePlay).GetFields ()) {
			if (field.FieldType == typeof (Texture)) {
				field.SetValue (level, new Texture { name = field.Name, width = 1 });
			}
		}
		// These style names are the names that Show prints and that the click command matches, for
		// any button drawn with one of these styles.
		level.guiSkin = Skin ("pause", "style1", "style2", "style3", "resume", "restart", "menu");
		level.guiSkin2 = Skin ("next", "menu", "restart");
		level.fpsController = new FPSController ();
		level.fpsInputController = new FPSInputController ();
		level.gunHandle = new GunHanddle ();
		level.radar = new RadarSystem ();
		level.elength = new enimieslength ();
		// Engine.Add runs each Start as the component is added, so the level, added last, starts
		// when its helpers are already in the scene.
		Engine.Add (level.fpsController);
		Engine.Add (level.fpsInputController);
		Engine.Add (level.gunHandle);
		Engine.Add (level.radar);
		Engine.Add (level.elength);
		Engine.Add (level);
		gamePlay = level;
	}

	static GUISkin Skin (params string[] names)
	{
		GUISkin skin = new GUISkin ();
		skin.customStyles = Array.ConvertAll (names, name => new GUIStyle { name = name });
		return skin;
	}

	public static string Command (string line)
	{
		// Words are split on single spaces; a command given without its argument throws
		// IndexOutOfRangeException.
		string[] words = line.Trim ().Split (' ');
		int number;
		switch (words [0]) {
		case "frames":
			for (int i = 0; i < int.Parse (words [1]); i++) {
				Engine.Frame (null, null);
			}
			return Show ();
		case "click":
			(GUIStyle style, Rect rect) button = GUI.buttons.Find (b => b.style.name == words [1]);
			if (button.style == null) {
				return "no button " + words [1] + " in the last frame";
			}
			// Clicks the centre of the rect in a new frame, e.g. x 100, y 50, 200 by 40 gives
			// (200, 70); it hits only if OnGUI draws the button there again.
			Engine.Frame ((button.rect.x + button.rect.width / 2, button.rect.y + button.rect.height / 2), null);
			return Show ();
		case "key":
			Engine.Frame (null, words [1]);
			return Show ();
		case "health":
			GamePlay.playerHealth = float.Parse (words [1]);
			return "playerHealth=" + GamePlay.playerHealth;
		case "score":
			GamePlay.score = int.Parse (words [1]);
			return "score=" + GamePlay.score;
		case "pref":
			// Whole numbers are stored as ints so that GetInt can read them, anything else as a
			// string, e.g. "pref SoundOn False".
			if (int.TryParse (words [2], out number)) {
				PlayerPrefs.SetInt (words [1], number);
			} else {
				PlayerPrefs.SetString (words [1], words [2]);
			}
			return words [1] + "=" + words [2];
		case "scene":
			number = Array.IndexOf (Application.scenes, words [1]);
			if (number < 0) {
				return "no scene " + words [1];
			}
			// Load rebuilds the scene without running a frame, so the output lists no draws or
			// buttons until "frames" runs one.
			Engine.Load (number);
			return Show ();
		}
		return "unknown command " + words [0];
	}

	/// <summary>
	/// Builds one status line, then one indented line for each texture and button recorded in the
	/// last frame and for each pref, in key order.
	/// </summary>
	static string Show ()
	{
		StringBuilder text = new StringBuilder ();
		text.Append (Application.loadedLevelName + " timeScale=" + Time.timeScale + " volume=" + AudioListener.volume + " isPause=" + GamePlay.isPause);
		if (gamePlay != null) {
			text.Append (" controls=" + (gamePlay.fpsController.enabled && gamePlay.fpsInputController.enabled && gamePlay.gunHandle.enabled) + " radar=" + gamePlay.radar.enabled);
		}
		text.Append (" ads=" + Advertisement.shown + " indicator=" + Handheld.activityIndicatorStarted);
		foreach ((Texture texture, Rect rect) draw in GUI.textures) {
			text.Append ("\n  texture " + draw.texture.name + " " + draw.rect);
		}
		foreach ((GUIStyle style, Rect rect) button in GUI.buttons) {
			text.Append ("\n  button " + button.style.name + " " + button.rect);
		}
		foreach (var pref in PlayerPrefs.values) {
			text.Append ("\n  " + pref.Key + "=" + pref.Value);
		}
		return text.ToString ();
	}
}
