using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine, its own PlayerPrefs file, a seeded Random and the game's statics as at launch.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Out = new StringWriter();
	readonly string prefs = Path.GetTempFileName();

	protected GameTest()
	{
		Host.Reset();
		Host.Output = Out;
		Host.PlayerPrefsPath = prefs;
		UnityEngine.Random.seed = 7;
		MenuManager.menuLevelSelect = 0;
		MenuManager.level2Locked = MenuManager.level3Locked = MenuManager.level4Locked = MenuManager.level5Locked = true;
		MenuManager.level6Locked = MenuManager.level7Locked = MenuManager.level8Locked = true;
		MouseControl.fingerOverButton = false;
		GameButtons.weaponNumber = 0;
		PlayerPrefsX.setInitialState = false;
		Scenes.Register();
	}

	public void Dispose()
	{
		Host.Reset();
		File.Delete(prefs);
	}

	/// <summary>Runs the host example's commands, as a player types them.</summary>
	protected static void Play(params string[] commands)
	{
		foreach (string command in commands)
			Program.Command(command);
	}

	/// <summary>Starts the game as the example does, with the given GameManager settings, and waits until the menu is up.</summary>
	protected static void StartToMenu(params string[] settings)
	{
		Scenes.Register(settings);
		Host.Load(Scenes.First);
		Play("wait 2.5");
	}

	/// <summary>From the menu into level n (unlocked), and on until its "Go!".</summary>
	protected static void StartLevel(int n)
	{
		StartToMenu();
		Play("press Go", "wait 1.1");
		for (int i = 1; i < n; i++)
			Play("press Next", "wait 1.1");
		Play("press Play", "wait 1.1", "wait 4.1");
	}

	protected static T Find<T>(string name) where T : Component
	{
		foreach (GameObject go in Host.Objects())
			if (go.name == name && go.GetComponent<T>() != null)
				return go.GetComponent<T>();
		return null;
	}

	protected static string Text(string label) { return Find<UILabel>(label).text; }

	/// <summary>Whether the named object is active in the scene.</summary>
	protected static bool On(string name) { return Find<Transform>(name).gameObject.activeInHierarchy; }

	/// <summary>How many times the text was printed.</summary>
	protected int Count(string text) { return Out.ToString().Split(text).Length - 1; }
}
