/*
 * Runs the in-level HUD and the end-of-level panels: each OnGUI pass reads the loaded scene name
 * and the PlayerPrefs flags "HeliDown" and "Enemies" to decide whether the level is cleared. Once
 * Wait sets levelDone, it slides in a cleared panel whose buttons record "LevelStatus" and load
 * other scenes. Otherwise it draws the gameplay overlay or the pause dialog depending on isPause,
 * shows a game-over panel when playerHealth reaches zero, and draws a health bar. Static fields
 * such as score, playerHealth, isPause and isHideCrossOver are shared with other scripts, and
 * every panel disables the player's movement, input, gun and radar components while it is shown.
 */
using UnityEngine;
using System.Collections;

public class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Compared with the stored "bestScore" when the player dies; the larger value is saved.
	/// </summary>
	public static int score;
	int bestScore;
	public static bool isPause;
	public static bool isHideCrossOver;
	public GUISkin guiSkin;

	public Texture texPause;
	public Texture clockBG;
	public Texture texScore;
	public Texture texBest;
	public Texture clockFG;
	public Texture texBG;
	public Texture gameOver;
	public Texture gamePause;
	public Texture texLevel1;
	public Texture LevelBreak;
	public static bool isSnipper;
	int timeReload;
	public static bool isReadarShow;
	public static bool isTextureFireZoom;

	/// <summary>
	/// 1000 counts as full health in OnGUI, other values are scaled against 1000, and zero or below
	/// switches to the game-over panel.
	/// </summary>
	public static float playerHealth=1000;
	float clockFGMaxWidth;
	public static bool isGameOver=true;
	/// <summary>
	/// Starts at 100 so that at full health currentHealth / 100 gives a ratio of 1.
	/// </summary>
	float currentHealth;
	float btnHealthX;
	float btnHealthY;
	float btnHealthWidth;
	float btnHealthHeight;
	float newBarWidth;
	public Texture pause2;
	/// <summary>
	/// Screen size is read once when the component is created; some Rects use these values and
	/// others read Screen.width and Screen.height live.
	/// </summary>
	float SW=Screen.width;
	float SH=Screen.height;

	public FPSController fpsController;
	public FPSInputController fpsInputController;
	public GunHanddle gunHandle;
	GunHanddle gunHanddle;
	public static bool isRedarShowing;
	public RadarSystem radar;

	/// <summary>
	/// Set false after the first pause ad and back to true on Resume, so each pause shows at most
	/// one ad.
	/// </summary>
	public bool isDeathAds=true;
	public bool isPauseAds=true;
	/// <summary>
	/// One-shot flags reset in Start, so the death ad and the completion ad each show at most once
	/// per scene load.
	/// </summary>
	public bool deathad;
	public bool completead;

	public enimieslength elength;
	public Texture gameOver2;
	public GUISkin guiSkin2;

	void Update()
	{
	}

	void Start ()
	{
	

		// The second argument turns test mode off.
		UnityEngine.Advertisements.Advertisement.Initialize("YOUR_GAME_ID",false);

		// Cleared on every scene start, so the Level6 and Level7 completion checks only fire after
		// something in this run sets the flag to 1.
		PlayerPrefs.SetInt ("HeliDown", 0);
		// Panels start a tenth of the screen width to the left and ease toward 0 through the Lerp
		// calls.
		moveSetting = -0.1f;
		deathad = true;
		completead = true;
		levelDone = false;
		loadResources ();
		// playerHealth is static and survives scene loads, so it has to be reset here.
		playerHealth=1000;
		loadResources ();
		clockFGMaxWidth = clockFG.width;
		currentHealth = 100;
		// Bar sizes depend only on screen height; with SH 1080 the width is 358.56, height 46.44,
		// x 129.6 and y 51.84.
		btnHealthWidth = SH * 0.332f;
		btnHealthHeight = SH * 0.043f;
		btnHealthX = SH * 0.12f;
		btnHealthY = SH * 0.048f;
		// Any stored value other than "False", including a missing key, counts as sound on and is
		// written back as "True".
		if (PlayerPrefs.GetString ("SoundOn") == "False") {
			AudioListener.volume = 0;
		} else {
			PlayerPrefs.SetString ("SoundOn", "True");
			AudioListener.volume = 1;
		}
		isPause = false;

	}

	void loadResources ()
	{
	}


	bool levelDone;
	float moveSetting;
	public Texture pause3;
	public Texture levelCleared;
	public Texture gameOver5;
	void OnGUI ()
	{
		// Level7 needs only HeliDown; LevelStatus 4 is written and saved on every pass while this
		// holds.
		if (Application.loadedLevelName == "Level7" && PlayerPrefs.GetInt ("HeliDown") == 1) {
			PlayerPrefs.SetInt ("LevelStatus", 4);
			PlayerPrefs.Save ();
			// OnGUI runs several times per frame, so Invoke is queued on every call while Level7
			// is done. The first Wait sets levelDone about 2 seconds later, and only then is the
			// cleared panel drawn.
			Invoke ("Wait", 2f);
			if (levelDone) {
				if (completead) {
					completead = false;

				}
				fpsController.enabled = false;
				fpsInputController.enabled = false;
				gunHandle.enabled = false;
				isHideCrossOver = true;

				radar.enabled = false;
				// Each pass moves a fraction of the remaining distance; at 60 fps the factor is
				// about 0.025, so -0.1 becomes -0.0975.
				moveSetting = Mathf.Lerp (moveSetting, 0f, 1.5f * Time.smoothDeltaTime);


				GUI.DrawTexture (new Rect (Screen.width * moveSetting, Screen.height * 0.15f, Screen.width * 0.5f, Screen.height * 0.7f), levelCleared);
				// The button text is empty, so the custom style supplies the art; Load starts the
				// activity indicator before the scene load, and scene index 0 is the menu.
				if (GUI.Button (new Rect (Screen.width * (moveSetting + 0.09f), Screen.height * 0.6f, Screen.width * 0.25f, Screen.height * 0.1f), string.Empty, guiSkin.customStyles [6])) {
					Time.timeScale = 1;
					isPause = false;
					StartCoroutine (Load ());
					Application.LoadLevel (0);
					Time.timeScale = 1;	
				}
				if (GUI.Button (new Rect (Screen.width * (moveSetting + 0.12f), Screen.height * 0.375f, Screen.width * 0.25f, Screen.height * 0.1f), string.Empty, guiSkin.customStyles [5])) {
					Time.timeScale = 1;
					StartCoroutine (Load ());
					Application.LoadLevel (Application.loadedLevel);

					fpsController.enabled = true;
					fpsInputController.enabled = true;
					gunHandle.enabled = true;
					isHideCrossOver = false;
					Time.timeScale = 1;	
				}
			}
		}
		// Level6 needs both HeliDown and Enemies; moveSetting is reset to -0.1 on every pass, so
		// this panel stays at that offset.
		if (Application.loadedLevelName == "Level6" && PlayerPrefs.GetInt ("HeliDown") == 1 && PlayerPrefs.GetInt ("Enemies") == 1) {
			moveSetting = -0.1f;
			Invoke ("Wait", 2f);
			if (levelDone) {
				if (completead) {

					Debug.Log ("Level Completed");
					if (UnityEngine.Advertisements.Advertisement.isReady ()) {
						UnityEngine.Advertisements.Advertisement.Show ();
					}


					completead = false;

				}
				fpsController.enabled = false;
				fpsInputController.enabled = false;
				gunHandle.enabled = false;
				isHideCrossOver = true;

				radar.enabled = false;


				GUI.DrawTexture (new Rect (Screen.width * moveSetting, Screen.height * 0.15f, Screen.width * 0.5f, Screen.height * 0.7f), levelCleared);
				// Next level: saves LevelStatus 3 and then loads scene index 4.
				if (GUI.Button (new Rect (Screen.width * (moveSetting + 0.12f), Screen.height * 0.375f, Screen.width * 0.25f, Screen.height * 0.1f), string.Empty, guiSkin2.customStyles [0])) {
					PlayerPrefs.SetInt ("LevelStatus", 3);
					PlayerPrefs.Save ();
					StartCoroutine (Load ());
					Application.LoadLevel (4);
				}
				if (GUI.Button (new Rect (SW * (moveSetting + 0.11f), SH * 0.5f, SW * 0.25f, SH * 0.1f), string.Empty, guiSkin2.customStyles [1])) {
					Time.timeScale = 1;
					StartCoroutine (Load ());
					Application.LoadLevel (0);
				}
				if (GUI.Button (new Rect (Screen.width * (moveSetting + 0.07f), Screen.height * 0.65f, Screen.width * 0.25f, Screen.height * 0.1f), string.Empty, guiSkin2.customStyles [2])) {
					print ("m pressing Restart");
					Time.timeScale = 1;
					StartCoroutine (Load ());
					Application.LoadLevel(Application.loadedLevel);
	
					fpsController.enabled = true;
					fpsInputController.enabled = true;
					gunHandle.enabled = true;
					isHideCrossOver = false;
					Time.timeScale = 1;	
				}
			}
		}
		// Level1 and Level5 count as cleared as soon as the Enemies flag is 1.
		if (Application.loadedLevelName == "Level1" || Application.loadedLevelName == "Level5") {
			if (PlayerPrefs.GetInt ("Enemies") == 1) {

				moveSetting = -0.1f;
				Invoke ("Wait", 2f);
				if (levelDone) {


					fpsController.enabled = false;
					fpsInputController.enabled = false;
					gunHandle.enabled = false;
					isHideCrossOver = true;

					radar.enabled = false;

					GUI.DrawTexture (new Rect (Screen.width * moveSetting, Screen.height * 0.15f, Screen.width * 0.5f, Screen.height * 0.7f), levelCleared);
					if (GUI.Button (new Rect (Screen.width * (moveSetting + 0.15f), Screen.height * 0.35f, Screen.width * 0.25f, Screen.height * 0.1f), string.Empty, guiSkin2.customStyles [0])) {
						// Level1 saves LevelStatus 1 and loads scene 2; Level5 saves LevelStatus 2
						// and loads scene 3.
						if (Application.loadedLevelName == "Level1") {
							Time.timeScale = 1;
							PlayerPrefs.SetInt ("LevelStatus", 1);
							PlayerPrefs.Save ();
							StartCoroutine (Load ());
							Application.LoadLevel (2);

							Time.timeScale = 1;
							fpsController.enabled = true;
							fpsInputController.enabled = true;
							gunHandle.enabled = true;

							isHideCrossOver = false;
							radar.enabled = true;
						}
						if (Application.loadedLevelName == "Level5") {

							Time.timeScale = 1;

							PlayerPrefs.SetInt ("LevelStatus", 2);
							PlayerPrefs.Save ();
							StartCoroutine (Load ());
							Application.LoadLevel (3);

							Time.timeScale = 1;
							fpsController.enabled = true;
							fpsInputController.enabled = true;
							gunHandle.enabled = true;

							isHideCrossOver = false;
							radar.enabled = true;

						}
					}
					if (GUI.Button (new Rect (SW * (moveSetting + 0.11f), SH * 0.5f, SW * 0.25f, SH * 0.1f), string.Empty, guiSkin2.customStyles [1])) {
						StartCoroutine (Load ());
						Application.LoadLevel (0);
					}
					if (GUI.Button (new Rect (Screen.width * (moveSetting + 0.07f), Screen.height * 0.65f, Screen.width * 0.25f, Screen.height * 0.1f), string.Empty, guiSkin2.customStyles [2])) {
						print ("m pressing Restart");
						Time.timeScale = 1;
						StartCoroutine (Load ());
						Application.LoadLevel (Application.loadedLevel);

						fpsController.enabled = true;
						fpsInputController.enabled = true;
						gunHandle.enabled = true;
						isHideCrossOver = false;
						Time.timeScale = 1;	
					}
					// Runs after the buttons are drawn; completead keeps the ad to one per scene
					// load.
					if (completead) {

						Debug.Log ("Level Completed");
						if (UnityEngine.Advertisements.Advertisement.isReady ()) {
							UnityEngine.Advertisements.Advertisement.Show ();
						}


						completead = false;

					}
				}
			}
		}
		// Both radar flags are cleared on each pass; the pause dialog sets isReadarShow back to
		// true and the game-over path sets isRedarShowing to true, so they only reflect the
		// current pass.
		isRedarShowing = false;

		isReadarShow = false;
		GUI.skin = guiSkin;
		// Font sizes follow screen width; a 1920-wide screen gives 48 for style 2 and 192 for
		// style 3.
		guiSkin.customStyles [2].fontSize = Screen.width / 40;
		guiSkin.customStyles [3].fontSize = Screen.width / 10;

		if (!isPause && playerHealth > 0) {
			GUI.depth = 0;
			DrawGamePlayGUI ();

		}
		if (isPause && playerHealth > 0) {
			DrawPauseDialog ();
		}		
		guiSkin.customStyles [1].fontSize = Screen.width / 30;
		if (playerHealth > 0) {

			// With SH 1080, full health gives 358.56 / 1.23 ≈ 291.5 pixels, and health 500 gives
			// 500 / 1000 × 358.56 / 1.23 ≈ 145.8.
			if (playerHealth == 1000) {
				newBarWidth = currentHealth / 100 * btnHealthWidth / 1.23f;
			} else {
				currentHealth = playerHealth;
				newBarWidth = currentHealth / 1000 * btnHealthWidth / 1.23f;
			}
			
		}
		// Game over: player control stops, and a death ad and a best-score save happen on the
		// first qualifying pass.
		if (playerHealth <= 0) {
			fpsController.enabled = false;
			fpsInputController.enabled = false;
			gunHandle.enabled = false;	
			print ("Player Health Down");
			if (deathad) {

				Debug.Log ("GameOver");
				if (UnityEngine.Advertisements.Advertisement.isReady ()) {
					UnityEngine.Advertisements.Advertisement.Show ();
				}


				deathad = false;

			}
			// A missing key reads as 0, so any positive score is saved the first time.
			if (score > PlayerPrefs.GetInt ("bestScore")) {
				bestScore = score;
				PlayerPrefs.SetInt ("bestScore", bestScore);
				PlayerPrefs.Save ();
			}
			moveSetting = Mathf.Lerp (moveSetting, 0f, 1.5f * Time.smoothDeltaTime);
			// Level1 uses gameOver and Level5 to Level7 use gameOver5; in any other scene no panel
			// texture is drawn, but the buttons still appear.
			if (Application.loadedLevelName == "Level1") {
				GUI.DrawTexture (new Rect (Screen.width * moveSetting, Screen.height * 0.15f, Screen.width * 0.5f, Screen.height * 0.7f), gameOver);
			}
			if (Application.loadedLevelName == "Level5" || Application.loadedLevelName == "Level6" || Application.loadedLevelName == "Level7") {
				GUI.DrawTexture (new Rect (Screen.width * moveSetting, Screen.height * 0.15f, Screen.width * 0.5f, Screen.height * 0.7f), gameOver5);
			}
			isRedarShowing = true;
			
			if (GUI.Button (new Rect (Screen.width * (moveSetting + 0.12f), Screen.height * 0.375f, Screen.width * 0.25f, Screen.height * 0.1f), string.Empty, guiSkin.customStyles [5])) {
				Time.timeScale = 1;
				StartCoroutine (Load ());
				isPause = false;
				print ("Restart");
				Application.LoadLevel (Application.loadedLevel);
	
				fpsController.enabled = true;
				fpsInputController.enabled = true;
				gunHandle.enabled = true;
				isHideCrossOver = false;
				Time.timeScale = 1;	
				
				
			}
			if (GUI.Button (new Rect (Screen.width * (moveSetting + 0.09f), Screen.height * 0.6f, Screen.width * 0.25f, Screen.height * 0.1f), string.Empty, guiSkin.customStyles [6])) {
				Time.timeScale = 1;
				StartCoroutine (Load ());
				Application.LoadLevel (0);
				Time.timeScale = 1;
				fpsController.enabled = true;
				fpsInputController.enabled = true;
				gunHandle.enabled = true;
				isHideCrossOver = false;
			}
			
			
		}
		DrawHealthBar ();
		
	}

	/// <summary>
	/// Skipped while paused or dead; clockBG is drawn after clockFG, so it is painted over the
	/// fill.
	/// </summary>
	private void DrawHealthBar ()
	{
		if (isPause || playerHealth <= 0) {
			return;
		}
		GUI.DrawTexture (new Rect (SH * 0.162f, SH * 0.065f + SH * 0.065f * 0.3f, newBarWidth, btnHealthHeight - btnHealthHeight * 1.6f), clockFG);
		GUI.DrawTexture (new Rect (btnHealthX, btnHealthY, btnHealthWidth, btnHealthHeight), clockBG);
	}

	/// <summary>
	/// Called by name through Invoke, so renaming it breaks the three Invoke("Wait", 2f) calls.
	/// </summary>
	void Wait ()
	{
		levelDone = true;
	}
	/// <summary>
	/// Freezes the game with timeScale 0 while it is shown; each button sets timeScale back to 1
	/// before resuming or loading a scene.
	/// </summary>
	void DrawPauseDialog ()
	{
		isPause = true;
		isHideCrossOver = false;
		isReadarShow = true;
		// The skin's slider is sized to match the health bar.
		guiSkin.horizontalSlider.fixedWidth = btnHealthWidth;
		guiSkin.horizontalSlider.fixedHeight = btnHealthHeight;
		guiSkin.horizontalSliderThumb.fixedWidth = btnHealthWidth * 0.1f;
		guiSkin.horizontalSliderThumb.fixedHeight = btnHealthHeight;
		moveSetting = Mathf.Lerp (moveSetting, 0f, 1.5f * Time.smoothDeltaTime);
		GUI.DrawTexture (new Rect (Screen.width * moveSetting, Screen.height * 0.15f, Screen.width * 0.5f, Screen.height * 0.7f), pause3);
		radar.enabled = false;
		if (isPause) {
			Time.timeScale = 0;
			if (isPauseAds) {
				if (UnityEngine.Advertisements.Advertisement.isReady ()) {
					UnityEngine.Advertisements.Advertisement.Show ();
				}
				isPauseAds = false;
			}

			// Resume: restores audio and the radar, clears the pause and re-enables control;
			// isPauseAds is reset so the next pause can show an ad.
			if (GUI.Button (new Rect (Screen.width * (moveSetting + 0.15f), Screen.height * 0.35f, Screen.width * 0.25f, Screen.height * 0.1f), string.Empty, guiSkin.customStyles [4])) {
				isPauseAds = true;



				AudioListener.volume = 1;
				radar.enabled = true;


				isPause = false;
				Time.timeScale = 1;
				fpsController.enabled = true;
				fpsInputController.enabled = true;
				gunHandle.enabled = true;
				isHideCrossOver = false;
			}
			// Restart: reloads the current scene by name and clears isPause, because that static
			// would otherwise survive the load.
			if (GUI.Button (new Rect (SW * (moveSetting + 0.11f), SH * 0.5f, SW * 0.25f, SH * 0.1f), string.Empty, guiSkin.customStyles [5])) {
				AudioListener.volume = 1;
				Time.timeScale = 1;
				StartCoroutine (Load ());
				isPause = false;
				print ("Restart");
				Application.LoadLevel (Application.loadedLevel);
		
				fpsController.enabled = true;
				fpsInputController.enabled = true;
				gunHandle.enabled = true;
				isHideCrossOver = false;
			}
			// Menu: loads scene index 0 with time running again.
			if (GUI.Button (new Rect (Screen.width * (moveSetting + 0.07f), Screen.height * 0.65f, Screen.width * 0.25f, Screen.height * 0.1f), string.Empty, guiSkin.customStyles [6])) {
				Time.timeScale = 1;
				
				StartCoroutine (Load ());
				isHideCrossOver = false;
				Application.LoadLevel (0);
			}
		}
		
	}

	/// <summary>
	/// Draws the texLevel1 overlay and a pause button in the top-left corner, a square one tenth of
	/// the screen wide.
	/// </summary>
	void DrawGamePlayGUI ()
	{
		GUI.DrawTexture (new Rect (SW * 0.19f, SH * 0.1f, SW * 0.59f, SH * 0.6f), texLevel1);
		// levelDone is set by Wait when a level is done, so the pause button and Escape stop
		// working once the cleared panel is up.
		if (!levelDone) {
			// Pressing Escape pauses the same way the button does.
			if (GUI.Button (new Rect (SW * 0f, SH * 0.02f, SW * 0.1f, SH * 0.1f), texPause, guiSkin.customStyles [0]) || Input.GetKeyDown ("escape")) {
				isPause = true;
				fpsController.enabled = false;
				fpsInputController.enabled = false;
				gunHandle.enabled = false;
				isHideCrossOver = true;
				return;
			}
		}
		
	}

	/// <summary>
	/// Shows the large Android activity indicator; callers start this coroutine right before
	/// Application.LoadLevel.
	/// </summary>
	private IEnumerator Load ()
	{
		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator ();
		yield return new WaitForSeconds (0);
	}
}
