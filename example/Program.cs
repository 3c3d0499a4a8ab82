// The host example: plays Unity's part for the game's scripts. It registers the scenes, loads the
// first one, then runs the frame loop and takes a player's commands from standard input:
//   wait S       run frames of 1/60 s for S seconds of game time
//   click X Y    mouse button 0 goes down at screen pixel X, Y (1136 x 640, from the bottom left)
//   press NAME   a tap on the active button of that name whose collider is on, as NGUI delivers it
//   show         the screen as text
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
	const float Frame = 1f / 60f;

	public static void Main(string[] args)
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		try {
			Scenes.Register(args);
		} catch (Exception e) when (e is ArgumentException || e is FormatException) {
			Console.Error.WriteLine(e.Message + "; settings are name=value for GameManager's public fields");
			Environment.Exit(2);
		}
		Host.Load(Scenes.First);
		string line;
		while ((line = Console.ReadLine()) != null)
			Command(line);
	}

	/// <summary>Runs one command line as a player types it; blank lines and # comments are passed over.</summary>
	public static void Command(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		Console.WriteLine("> " + line.Trim());
		float x, y;
		switch (words[0]) {
		case "wait":
			if (words.Length == 2 && float.TryParse(words[1], out x)) {
				for (int i = Mathf.RoundToInt(x / Frame); i > 0; i--)
					Host.Step(Frame);
				return;
			}
			break;
		case "click":
			if (words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y)) {
				// As on a touch screen, the touch comes with the mouse button.
				Host.Mouse(new Vector3(x, y, 0), true);
				Host.Touches(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });
				Host.Step(Frame);
				return;
			}
			break;
		case "press":
			if (words.Length == 2) {
				Press(words[1]);
				return;
			}
			break;
		case "show":
			Show();
			return;
		}
		Console.WriteLine("commands: wait S | click X Y | press NAME | show");
	}

	// NGUI's order for a tap: OnMouseDown, OnPress(true), OnClick, OnPress(false), OnMouseUp; then a frame.
	static void Press(string name)
	{
		GameObject button = Host.Objects().FirstOrDefault(go => go.name == name && go.activeInHierarchy && go.GetComponent<GameButtons>() != null && go.GetComponent<Collider>() != null && go.GetComponent<Collider>().enabled);
		if (button == null) {
			Console.WriteLine("no button named " + name + " can be tapped now");
			return;
		}
		button.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
		Host.Step(Frame);
	}

	static void Show()
	{
		GameObject[] live = Host.Objects().Where(go => go.activeInHierarchy).ToArray();
		Console.WriteLine("level " + Application.loadedLevelName + ", time " + Time.time.ToString("F2") + " s");
		foreach (GameObject go in live) {
			UILabel label = go.GetComponent<UILabel>();
			if (label == null)
				continue;
			Vector3 p = go.transform.position;
			bool inView = Mathf.Abs(p.x) <= Screen.width / 2 && Mathf.Abs(p.y) <= Screen.height / 2;
			Console.WriteLine("  label " + go.name + " \"" + label.text.Replace("\n", "\\n") + "\" at (" + p.x.ToString("F0") + ", " + p.y.ToString("F0") + ")" + (inView ? "" : " off screen"));
		}
		Camera cam = Camera.main;
		if (cam != null)
			foreach (GameObject go in live) {
				Collider c = go.GetComponent<Collider>();
				if (c == null || !c.enabled)
					continue;
				Vector3 s = cam.WorldToScreenPoint(go.transform.position);
				string owner = go.transform.root == go.transform ? "" : go.transform.root.name + "/";
				Console.WriteLine("  aim " + owner + go.name + " [" + go.tag + "] at " + s.x.ToString("F0") + " " + s.y.ToString("F0"));
			}
		Console.WriteLine("  buttons: " + string.Join(" ", live.Where(go => go.GetComponent<GameButtons>() != null).Select(go => go.name)));
		foreach (var group in Scenes.Groups) {
			string[] on = group.Value.Where(go => go != null && go.activeInHierarchy).Select(go => go.name).ToArray();
			Console.WriteLine("  " + group.Key + " " + on.Length + "/" + group.Value.Length + ": " + string.Join(" ", on));
		}
	}
}
