// A stand-in for the Unity engine, not the engine itself: only the members that GamePlay calls, and
// the frame loop (Engine) that the engine runs. Nothing is rendered: draws and buttons are recorded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add ((this, methodName, Engine.time + time));
		}

		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Resume (routine);
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class Screen
	{
		public static int width;
		public static int height;
	}

	public static class Time
	{
		public static float timeScale = 1;

		public static float smoothDeltaTime {
			// Fixed at 0.02 seconds times timeScale, unlike Unity, where it follows measured frame
			// times; 50 frames make one second, and timeScale 0 stops Engine.time.
			get { return 0.02f * timeScale; }
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Mathf
	{
		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Math.Clamp (t, 0f, 1f);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString ()
		{
			return string.Format ("(x:{0:F1}, y:{1:F1}, width:{2:F1}, height:{3:F1})", x, y, width, height);
		}
	}

	public static class Input
	{
		public static string keyDown;

		public static bool GetKeyDown (string name)
		{
			return name == keyDown;
		}
	}

	public static class PlayerPrefs
	{
		public static SortedDictionary<string, object> values = new SortedDictionary<string, object> ();

		public static void SetInt (string key, int value)
		{
			values [key] = value;
		}

		public static int GetInt (string key)
		{
			return values.TryGetValue (key, out object value) && value is int ? (int)value : 0;
		}

		public static void SetString (string key, string value)
		{
			values [key] = value;
		}

		public static string GetString (string key)
		{
			return values.TryGetValue (key, out object value) && value is string ? (string)value : "";
		}

		/// <summary>
		/// Empty in this stub, unlike Unity, which writes the prefs to disk; here they live only in
		/// values.
		/// </summary>
		public static void Save ()
		{
		}
	}

	public class Texture
	{
		public string name;
		public int width;
	}

	public class GUIStyle
	{
		public string name;
		public int fontSize;
		public float fixedWidth;
		public float fixedHeight;
	}

	public class GUISkin
	{
		public GUIStyle[] customStyles;
		public GUIStyle horizontalSlider = new GUIStyle ();
		public GUIStyle horizontalSliderThumb = new GUIStyle ();
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static int depth;
		public static List<(Texture texture, Rect rect)> textures = new List<(Texture, Rect)> ();
		public static List<(GUIStyle style, Rect rect)> buttons = new List<(GUIStyle, Rect)> ();
		public static (float x, float y)? click;

		public static void DrawTexture (Rect position, Texture image)
		{
			textures.Add ((image, position));
		}

		/// <summary>
		/// The image is ignored in this stub, which records only the style and rect, unlike Unity,
		/// which draws the image on the button.
		/// </summary>
		public static bool Button (Rect position, Texture image, GUIStyle style)
		{
			return Button (position, string.Empty, style);
		}

		public static bool Button (Rect position, string text, GUIStyle style)
		{
			buttons.Add ((style, position));
			return click.HasValue && click.Value.x >= position.x && click.Value.x < position.x + position.width
				&& click.Value.y >= position.y && click.Value.y < position.y + position.height;
		}
	}

	public static class Application
	{
		public static string[] scenes;
		public static int loadedLevel;
		public static int levelToLoad = -1;

		public static string loadedLevelName {
			get { return scenes [loadedLevel]; }
		}

		public static void LoadLevel (int index)
		{
			levelToLoad = index;
		}
	}

	public enum AndroidActivityIndicatorStyle
	{
		Large
	}

	public static class Handheld
	{
		public static bool activityIndicatorStarted;

		/// <summary>
		/// Empty in this stub; Unity sets the indicator's style on Android.
		/// </summary>
		public static void SetActivityIndicatorStyle (AndroidActivityIndicatorStyle style)
		{
		}

		public static void StartActivityIndicator ()
		{
			activityIndicatorStarted = true;
		}
	}

	// The engine's frame loop. The host sets buildScene, which adds the components of a scene by name.
	public static class Engine
	{
		public static Action<string> buildScene;
		public static List<MonoBehaviour> scene = new List<MonoBehaviour> ();
		public static float time;
		internal static List<(MonoBehaviour component, string method, float at)> invokes = new List<(MonoBehaviour, string, float)> ();
		static List<(IEnumerator routine, float at)> coroutines = new List<(IEnumerator, float)> ();

		public static void Add (MonoBehaviour component)
		{
			scene.Add (component);
			Call (component, "Start");
		}

		public static void Load (int index)
		{
			scene.Clear ();
			invokes.Clear ();
			coroutines.Clear ();
			GUI.textures.Clear ();
			GUI.buttons.Clear ();
			Application.loadedLevel = index;
			buildScene (Application.loadedLevelName);
		}

		public static void Frame ((float x, float y)? click, string key)
		{
			time += Time.smoothDeltaTime;
			List<(MonoBehaviour component, string method, float at)> due = invokes.FindAll (i => i.at <= time);
			invokes.RemoveAll (i => i.at <= time);
			foreach (var invoke in due) {
				Call (invoke.component, invoke.method);
			}
			List<(IEnumerator routine, float at)> resumed = coroutines.FindAll (c => c.at <= time);
			coroutines.RemoveAll (c => c.at <= time);
			foreach (var coroutine in resumed) {
				Resume (coroutine.routine);
			}
			GUI.click = click;
			Input.keyDown = key;
			GUI.textures.Clear ();
			GUI.buttons.Clear ();
			foreach (MonoBehaviour component in scene.ToArray ()) {
				Call (component, "OnGUI");
			}
			GUI.click = null;
			Input.keyDown = null;
			if (Application.levelToLoad >= 0) {
				int index = Application.levelToLoad;
				Application.levelToLoad = -1;
				Load (index);
			}
		}

		// Runs a coroutine to its next yield, then keeps it until the time that a WaitForSeconds asks
		// for, or the next frame.
		internal static void Resume (IEnumerator routine)
		{
			if (routine.MoveNext ()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				coroutines.Add ((routine, time + (wait != null ? wait.seconds : 0)));
			}
		}

		static void Call (MonoBehaviour component, string method)
		{
			MethodInfo info = component.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null) {
				info.Invoke (component, null);
			}
		}
	}
}
