/*
 * Drives the example host through its text commands and checks what the level does to static
 * state: health, prefs, volume, time scale, ad count, loading indicator and the textures and
 * buttons of the last frame. The constructor resets prefs, ad count, indicator, time scale, volume
 * and score, then opens Level1, which builds a fresh GamePlay. Run feeds each command to
 * Program.Command and ignores the printed result. The assertions then read GUI.textures,
 * GUI.buttons, Program.gamePlay's components and the static fields directly.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine's state is static, as in Unity: the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts Level1 as the example does, then drives it with the example's commands.
public class GamePlayTests
{
	public GamePlayTests ()
	{
		// Prefs sit in a static dictionary, so they are cleared before Open, which lets the level
		// start from empty prefs.
		PlayerPrefs.values.Clear ();
		Advertisement.shown = 0;
		Handheld.activityIndicatorStarted = false;
		Time.timeScale = 1;
		AudioListener.volume = 1;
		GamePlay.score = 0;
		Program.Open ("Level1");
	}

	static void Run (params string[] commands)
	{
		foreach (string command in commands) {
			Program.Command (command);
		}
	}

	static bool Drawn (string texture)
	{
		return GUI.textures.Exists (draw => draw.texture.name == texture);
	}

	static bool ControlsOn ()
	{
		return Program.gamePlay.fpsController.enabled && Program.gamePlay.fpsInputController.enabled && Program.gamePlay.gunHandle.enabled;
	}

	[Fact]
	public void LevelStartResetsHealthHeliDownSoundAndPause ()
	{
		// A frame must run before "click pause", because a click only finds buttons that were
		// recorded in the last frame.
		Run ("frames 1", "click pause", "health 0", "pref HeliDown 1", "scene Level7");
		Assert.Equal (1000, GamePlay.playerHealth);
		Assert.Equal (0, PlayerPrefs.GetInt ("HeliDown"));
		Assert.Equal ("True", PlayerPrefs.GetString ("SoundOn"));
		Assert.Equal (1, AudioListener.volume);
		Assert.False (GamePlay.isPause);
		Assert.True (Advertisement.isReady ());
	}

	[Fact]
	public void SoundOnFalseMutesAndStays ()
	{
		Run ("pref SoundOn False", "scene Level1");
		Assert.Equal (0, AudioListener.volume);
		Assert.Equal ("False", PlayerPrefs.GetString ("SoundOn"));
	}

	[Fact]
	public void PlayingScreenDrawsOverlayPauseButtonAndHealthBar ()
	{
		Run ("frames 1");
		Assert.True (Drawn ("texLevel1"));
		Assert.Contains (GUI.buttons, button => button.style.name == "pause");
		// The bar width tracks health: at 500, after the 1000 that a level starts with, it is
		// expected to be half the full width, 291.5 / 2 = 145.75, which matches 145.8 to one
		// decimal.
		Assert.Equal (291.5, GUI.textures.Find (draw => draw.texture.name == "clockFG").rect.width, 1);
		Run ("health 500", "frames 1");
		Assert.Equal (145.8, GUI.textures.Find (draw => draw.texture.name == "clockFG").rect.width, 1);
	}

	[Fact]
	public void PauseFreezesTheLevelWithOneAdAndResumeUndoesIt ()
	{
		Run ("frames 1", "click pause", "frames 5");
		Assert.True (GamePlay.isPause);
		Assert.False (ControlsOn ());
		Assert.False (Program.gamePlay.radar.enabled);
		// With timeScale 0, smoothDeltaTime is 0, so Engine.time and any pending Invoke or
		// WaitForSeconds stop while the game is paused.
		Assert.Equal (0, Time.timeScale);
		Assert.True (Drawn ("pause3"));
		Assert.Equal (1, Advertisement.shown);
		Run ("click resume", "frames 1");
		Assert.False (GamePlay.isPause);
		Assert.True (ControlsOn () && Program.gamePlay.radar.enabled);
		Assert.Equal (1, Time.timeScale);
		Assert.False (Drawn ("pause3"));
		Run ("key escape", "frames 1");
		Assert.True (GamePlay.isPause);
		Assert.Equal (2, Advertisement.shown);
	}

	[Fact]
	public void PauseRestartReloadsTheLevelUnpaused ()
	{
		GamePlay first = Program.gamePlay;
		// The restart click asks for a level load, which Engine.Frame carries out at the end of
		// that same frame, so a new GamePlay is already in place.
		Run ("frames 1", "click pause", "click restart");
		Assert.Equal ("Level1", Application.loadedLevelName);
		Assert.NotSame (first, Program.gamePlay);
		Assert.False (GamePlay.isPause);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void LeavingTheSceneStartsTheLoadingIndicator ()
	{
		Run ("frames 1", "click pause", "click menu");
		Assert.True (Handheld.activityIndicatorStarted);
		Assert.Equal ("Menu", Application.loadedLevelName);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void GameOverStopsThePlayerWithOneAdAndSavesABeatenScore ()
	{
		// Three frames of game over are expected to show only one ad.
		Run ("pref bestScore 30", "score 40", "health 0", "frames 3");
		Assert.False (ControlsOn ());
		Assert.Equal (1, Advertisement.shown);
		Assert.True (Drawn ("gameOver"));
		Assert.Equal (40, PlayerPrefs.GetInt ("bestScore"));
		Run ("click restart");
		Assert.Equal ("Level1", Application.loadedLevelName);
		Assert.Equal (1000, GamePlay.playerHealth);
	}

	[Fact]
	public void GameOverKeepsABestScoreThatWasNotBeaten ()
	{
		Run ("pref bestScore 50", "score 40", "health 0", "frames 1");
		Assert.Equal (50, PlayerPrefs.GetInt ("bestScore"));
	}

	[Fact]
	public void GameOverOnLevel5DrawsGameOver5 ()
	{
		Run ("scene Level5", "health 0", "frames 1");
		Assert.True (Drawn ("gameOver5"));
		Assert.False (Drawn ("gameOver"));
	}

	[Fact]
	public void ClearedLevel1ShowsItsPanelAfterTwoSecondsAndNextLoadsLevel5 ()
	{
		// Each frame adds 0.02 seconds at timeScale 1, so 90 frames are 1.8 seconds, short of the
		// two-second delay, and 20 more reach 2.2 seconds.
		Run ("pref Enemies 1", "frames 90");
		Assert.False (Drawn ("levelCleared"));
		Run ("frames 20");
		Assert.True (Drawn ("levelCleared"));
		Assert.False (ControlsOn () || Program.gamePlay.radar.enabled);
		Assert.Equal (1, Advertisement.shown);
		Run ("click next");
		Assert.Equal (1, PlayerPrefs.GetInt ("LevelStatus"));
		Assert.Equal ("Level5", Application.loadedLevelName);
	}

	[Theory]
	[InlineData ("Level5", 2, "Level6")]
	[InlineData ("Level6", 3, "Level7")]
	public void NextSavesTheLevelStatusAndLoadsTheNextScene (string scene, int status, string next)
	{
		// 110 frames are 2.2 seconds, which is past the delay before the panel and its next button
		// appear.
		Run ("scene " + scene, "pref Enemies 1", "pref HeliDown 1", "frames 110", "click next");
		Assert.Equal (status, PlayerPrefs.GetInt ("LevelStatus"));
		Assert.Equal (next, Application.loadedLevelName);
	}

	[Fact]
	public void Level7SavesLevelStatus4AtOnceAndItsPanelLater ()
	{
		// The status is expected after a single frame, while the panel appears only after 111
		// frames, about 2.2 seconds.
		Run ("scene Level7", "pref HeliDown 1", "frames 1");
		Assert.Equal (4, PlayerPrefs.GetInt ("LevelStatus"));
		Assert.False (Drawn ("levelCleared"));
		Run ("frames 110");
		Assert.True (Drawn ("levelCleared"));
		Assert.False (ControlsOn ());
	}
}
