/*
 * Tests the menu side of the game: the loader scene, GameManager's startup lock handling, the
 * opening screens, the music and sound-effect managers, the level carousel with its padlocks and
 * Play button, the help screen, level loading and the link buttons. Each test starts from
 * GameTest's fresh engine and usually calls StartToMenu to reach the menu. It then drives the game
 * with "press" and "wait" commands, with each wait set just past a slide or delay. Assertions read
 * object positions and active state, PlayerPrefs, and the sound and url lines printed to Out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Find returns null for an unknown name, so a missing object throws here rather than reading
	/// 0.
	/// </summary>
	static float X(string name) { return Find<Transform>(name).position.x; }

	/// <summary>
	/// Gives an empty string when no padlock is active, and the names in Host.Objects order
	/// otherwise; tests compare against "" or a single "PadlockN".
	/// </summary>
	static string Padlocks() { return string.Join(" ", Host.Objects().Where(go => go.name.StartsWith("Padlock") && go.activeInHierarchy).Select(go => go.name)); }

	/// <summary>
	/// Trailing whitespace is trimmed first so the final newline does not leave an empty last
	/// element.
	/// </summary>
	static string LastLine(string text) { return text.TrimEnd().Split('\n').Last(); }

	// Only level n in view, and the carousel's buttons as level n leaves them.
	static void Shown(int n)
	{
		// A level in view sits at x 0 and any other at x 1500.
		for (int k = 1; k <= 8; k++)
			Assert.Equal(k == n ? 0f : 1500f, X("Level" + k));
		Assert.Equal(n < 8, On("Next"));
		Assert.Equal(n > 1, On("Back"));
		Assert.Equal(n == 1, On("Help"));
		// Go is gone once the carousel has been entered.
		Assert.False(On("Go"));
	}

	[Fact]
	public void LoadingScreen()
	{
		Host.Load(Scenes.First);
		UILabel percent = Find<UILabel>("Percent"), title = Find<UILabel>("PercentTitle"), message = Find<UILabel>("LoadMessage");
		UISlider slider = Find<UISlider>("Slider");
		Play("wait 0.02");
		// After 0.02 s the slider is already full and the labels are blank, yet the scene is still
		// the loader.
		Assert.Equal(1f, slider.sliderValue);
		Assert.Equal("", percent.text);
		Assert.Equal("", title.text);
		Assert.Equal("Zombie time!", message.text);
		Assert.Equal("_Loader", Application.loadedLevelName);
	}

	[Fact]
	public void GameStart()
	{
		StartToMenu();
		Assert.Equal("_Menu", Application.loadedLevelName);
		Assert.True(On("Go"));
		// With no saved prefs, the default start writes iniState 1 and leaves levels 2 to 8 saved
		// as unlocked.
		Assert.Equal(1, PlayerPrefs.GetInt("iniState"));
		for (int k = 2; k <= 8; k++)
			Assert.Equal(0, PlayerPrefs.GetInt("level" + k + "IsLocked"));
	}

	// GameManager.Start: reset first, then the first-run lock, then unlockAllLevels, then the saved locks read back.
	// A saved game has levels 2-7 won; `open` is the last level left unlocked.
	[Theory]
	[InlineData(false, false, false, 1)]
	[InlineData(true, false, false, 7)]
	[InlineData(true, false, true, 1)]
	[InlineData(true, true, true, 8)]
	public void Start_LocksInOrder(bool saved, bool unlockAll, bool reset, int open)
	{
		// iniState 1 marks a previous run, so the first-run lock would otherwise be skipped.
		if (saved) {
			PlayerPrefs.SetInt("iniState", 1);
			for (int k = 2; k <= 8; k++)
				PlayerPrefs.SetInt("level" + k + "IsLocked", k <= 7 ? 0 : 1);
		}
		// Settings go in as "name=value", and a bool prints as True or False.
		StartToMenu("unlockAllLevels=" + unlockAll, "resetGameState=" + reset);
		bool[] locked = { MenuManager.level2Locked, MenuManager.level3Locked, MenuManager.level4Locked, MenuManager.level5Locked,
			MenuManager.level6Locked, MenuManager.level7Locked, MenuManager.level8Locked };
		// For example, saved with neither flag gives open 7: levels 2 to 7 read back 0 and level 8
		// stays 1. Adding reset wipes the save and locks 2 to 8 (open 1), and adding unlockAll
		// after that opens all (open 8).
		for (int k = 2; k <= 8; k++) {
			Assert.Equal(k > open ? 1 : 0, PlayerPrefs.GetInt("level" + k + "IsLocked"));
			Assert.Equal(k > open, locked[k - 2]);
		}
		Assert.Equal(1, PlayerPrefs.GetInt("iniState"));
	}

	[Fact]
	public void OpeningScreens()
	{
		Scenes.Register("skipLoadScreens=false");
		Host.Load(Scenes.First);
		Play("wait 3.1");
		Renderer cover = ScreenManager.instance.coverScreen.GetComponent<Renderer>();
		// Each screen in turn with the cover faded clear, then none behind a black cover; the menu a second later.
		string[] screens = { "LogoScreen", "StudioScreen", "CreditScreen" };
		string[] waits = { "wait 6.9", "wait 6", "wait 4.2" };
		// Index 3 stands for no screen showing, when the cover must be fully black.
		for (int i = 0; i <= 3; i++) {
			for (int s = 0; s < 3; s++)
				Assert.Equal(s == i, On(screens[s]));
			Assert.Equal(i == 3 ? 1f : 0f, cover.material.color.a);
			Assert.Equal("_Loader", Application.loadedLevelName);
			if (i < 3)
				Play(waits[i]);
		}
		Play("wait 1");
		Assert.Equal("_Menu", Application.loadedLevelName);
	}

	[Fact]
	public void Music()
	{
		StartToMenu();
		AudioSource music = MusicManager.instance.audio;
		Assert.Contains("[sound] LogoMusic on MusicManager (once, volume 1)", Out.ToString());
		Assert.True(music.isPlaying);
		// GameManager.LoadMenu's request for menu music at 0.9 came before any level: ignored.
		Play("wait 9.9");
		// At 9.9 s the logo clip is still current; 0.2 s later the looped menu music replaces it.
		Assert.Equal("LogoMusic", music.clip.name);
		Play("wait 0.2");
		Assert.Contains("[sound] MenuMusic on MusicManager (loop, volume 0.6)", Out.ToString());
		Assert.True(music.isPlaying);
		Play("press Go", "wait 1.1", "press Play");
		// Pressing Play stops the music at once; game music starts only once the level has loaded.
		Assert.False(music.isPlaying);
		Play("wait 1.1");
		Assert.Contains("[sound] GameMusic on MusicManager (loop, volume 0.1)", Out.ToString());
		Assert.True(music.isPlaying);
		Assert.Equal("GameMusic", music.clip.name);
		// The loader's scene made again: its new managers give way to the kept ones.
		Host.Load("_Loader");
		Play("wait 0.1");
		// One LogoMusic line means the reloaded loader did not restart the music.
		Assert.Equal(1, Count("LogoMusic"));
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void SoundEffects()
	{
		StartToMenu();
		AudioSource sounds = AudioManager.instance.audio;
		// With true the 1 s clip still plays after 1.5 s; the false call replaces it and plays
		// once, then ends.
		GameEventManager.TriggerAudioSoundPlay(new AudioClip("Groan", 1f), true);
		Play("wait 1.5");
		Assert.True(sounds.isPlaying);
		GameEventManager.TriggerAudioSoundPlay(new AudioClip("Unlock", 1f), false);
		Assert.Equal("[sound] Unlock on AudioManager (once, volume 1)", LastLine(Out.ToString()));
		Assert.Equal("Unlock", sounds.clip.name);
		Assert.True(sounds.isPlaying);
		Play("wait 1.1");
		Assert.False(sounds.isPlaying);
		Host.Load("_Loader");
		GameEventManager.TriggerAudioSoundPlay(new AudioClip("Again", 1f), false);
		// After the loader is reloaded, a count of 1 shows the sound was played by one manager
		// only.
		Assert.Equal(1, Count("[sound] Again"));
	}

	[Fact]
	public void MenuCarousel()
	{
		StartToMenu();
		// Next is refused while level 1 slides in: the slide's end turns the colliders back on.
		Play("press Go", "press Next", "wait 1.1");
		Assert.Equal(1, MenuManager.menuLevelSelect);
		Shown(1);
		Assert.True(On("Play"));
		for (int n = 2; n <= 8; n++) {
			Play("press Next", "wait 1.1");
			Shown(n);
		}
		// Next is hidden on level 8 and Back on level 1; their events stop the carousel at 8 and 0.
		GameEventManager.TriggerGameLevelNext();
		Play("wait 1.1");
		Assert.Equal(8, MenuManager.menuLevelSelect);
		Shown(8);
		for (int n = 7; n >= 1; n--) {
			Play("press Back", "wait 1.1");
			Shown(n);
		}
		GameEventManager.TriggerGameLevelPrevious();
		Play("wait 1.1");
		// Back from level 1 drops the selection to 0 while level 1 stays in view.
		Assert.Equal(0, MenuManager.menuLevelSelect);
		Shown(1);
	}

	[Fact]
	public void LockedLevels()
	{
		StartToMenu("unlockAllLevels=false");
		Play("press Go", "wait 1.1", "press Next", "wait 1.1");
		Assert.True(On("Padlock2"));
		Assert.False(On("Play"));
		// The lock is read when a level slides in, so the change shows only after leaving the
		// level and coming back.
		PlayerPrefs.SetInt("level2IsLocked", 0);
		Play("press Back", "wait 1.1", "press Next", "wait 1.1");
		Assert.False(On("Padlock2"));
		Assert.True(On("Play"));
	}

	// Only level n is saved as locked: its padlock alone shows, and Play hides there only, going next and going back.
	[Theory]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(6)]
	[InlineData(7)]
	[InlineData(8)]
	public void Menu_EachLevelReadsItsOwnLock(int n)
	{
		StartToMenu();
		for (int k = 2; k <= 8; k++)
			PlayerPrefs.SetInt("level" + k + "IsLocked", k == n ? 1 : 0);
		Play("press Go", "wait 1.1");
		for (int k = 2; k <= 8; k++) {
			Play("press Next", "wait 1.1");
			// The padlock is empty until level n is reached and stays active after it, which is
			// why every step back shows it.
			Assert.Equal(k >= n ? "Padlock" + n : "", Padlocks());
			Assert.Equal(k != n, On("Play"));
		}
		for (int k = 7; k >= 2; k--) {
			Play("press Back", "wait 1.1");
			Assert.Equal("Padlock" + n, Padlocks());
			Assert.Equal(k != n, On("Play"));
		}
	}

	[Fact]
	public void Help()
	{
		StartToMenu();
		Play("press Go", "wait 1.1", "press Help", "wait 1.1");
		// It slides in to y 0, stays past 9.6 s, and is back at y 1000 by 11.1 s.
		Transform help = Find<Transform>("HelpScreen");
		Assert.Equal(0f, help.localPosition.y);
		Play("wait 8.5");
		Assert.Equal(0f, help.localPosition.y);
		Play("wait 1.5");
		Assert.Equal(1000f, help.localPosition.y);
	}

	[Fact]
	public void PlayLoadsTheSelectedLevel()
	{
		StartToMenu();
		Play("press Go", "wait 1.1", "press Play", "wait 0.9");
		// Play waits about a second: at 0.9 s the menu is still loaded.
		Assert.Equal("_Menu", Application.loadedLevelName);
		Play("wait 0.2");
		Assert.Equal("SewerDay", Application.loadedLevelName);
		Assert.Contains("[sound] GameMusic on MusicManager (loop, volume 0.1)", Out.ToString());
	}

	// GameManager.LoadGame on level n, locked or not, with every other level the other way round:
	// a locked level loads nothing (the stage music still starts), an unlocked one loads its scene.
	[Theory]
	[InlineData(2, true)]
	[InlineData(2, false)]
	[InlineData(3, true)]
	[InlineData(3, false)]
	[InlineData(4, true)]
	[InlineData(4, false)]
	[InlineData(5, true)]
	[InlineData(5, false)]
	[InlineData(6, true)]
	[InlineData(6, false)]
	[InlineData(7, true)]
	[InlineData(7, false)]
	[InlineData(8, true)]
	[InlineData(8, false)]
	public void LoadGame_LockedLevelLoadsNothing(int n, bool locked)
	{
		StartToMenu();
		for (int k = 2; k <= 8; k++)
			PlayerPrefs.SetInt("level" + k + "IsLocked", (k == n) == locked ? 1 : 0);
		Play("press Go", "wait 1.1");
		// Next is pressed n-1 times to bring level n into view.
		for (int k = 2; k <= n; k++)
			Play("press Next", "wait 1.1");
		// The start event is raised directly because Play is hidden on a locked level.
		GameEventManager.TriggerGameStart();
		Play("wait 1.1");
		Assert.Equal(locked ? "_Menu" : Scenes.Levels[n - 1], Application.loadedLevelName);
		Assert.Contains("[sound] GameMusic on MusicManager (loop, volume 0.1)", Out.ToString());
	}

	[Fact]
	public void BackToMenu()
	{
		StartLevel(1);
		Play("press Menu", "wait 1.1");
		Assert.Equal("_Menu", Application.loadedLevelName);
		// On return from a level the menu music plays at volume 0.9, not the 0.6 of the first
		// arrival.
		Assert.Contains("[sound] MenuMusic on MusicManager (loop, volume 0.9)", Out.ToString());
		Assert.True(On("Go"));
	}

	[Theory]
	[InlineData("URL_ULS", "http://www.developer-three.example")]
	[InlineData("URL_APPLE", "https://itunes.apple.com/us/app/zombdart-2/id000000000?mt=8")]
	[InlineData("URL_LANLAZA", "http://www.studio-one.example")]
	[InlineData("URL_JALDEVIA", "http://www.publisher-two.example")]
	[InlineData("URL_BRATALIN", "http://www.partner-four.example")]
	public void Links(string button, string url)
	{
		StartToMenu();
		Play("press " + button);
		// Each link button prints one "[url]" line as the latest output.
		Assert.Equal("[url] " + url, LastLine(Out.ToString()));
	}
}
