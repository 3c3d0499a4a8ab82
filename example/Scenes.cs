// The host's scenes: what the editor's scenes would hold - every object and inspector value that the
// game's scripts read, wired as they read them. Blank placeholder art: clips with a name and a length,
// renderers with a colour.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Program loads this scene first through Host.Load. Every other scene is reached by name from
	/// the game's scripts, so the names registered below must match what they pass to
	/// Application.LoadLevel.
	/// </summary>
	public const string First = "Loading";
	/// <summary>
	/// All eight levels share the one Level builder. Index i here matches Titles[i], which Menu
	/// shows on the label Level(i+1).
	/// </summary>
	public static readonly string[] Levels = { "SewerDay", "SewerNight", "AlleyWay_Day", "AlleyWay_Night", "City_Day", "City_Night", "Warehouse", "Industrial_Room" };
	static readonly string[] Titles = { "Sewer Day", "Sewer Night", "Alley Way Day", "Alley Way Night", "City Day", "City Night", "Warehouse", "Industrial Room" };

	/// <summary>The scene's groups of marks that `show` lists: icons, hearts, zone marks, padlocks.</summary>
	public static readonly List<KeyValuePair<string, GameObject[]>> Groups = new List<KeyValuePair<string, GameObject[]>>();

	/// <summary>Registers every scene; each name=value sets that public field of the loader's GameManager.</summary>
	public static void Register(params string[] settings)
	{
		// All settings are parsed before any scene is registered. A bad one throws before anything
		// loads, and Program catches ArgumentException and FormatException and exits with code 2.
		List<KeyValuePair<FieldInfo, object>> values = new List<KeyValuePair<FieldInfo, object>>();
		foreach (string setting in settings) {
			string[] pair = setting.Split('=');
			// A setting without exactly one '=' splits into other than two parts and is rejected
			// like an unknown name. GetField without binding flags finds only public fields.
			FieldInfo field = pair.Length == 2 ? typeof(GameManager).GetField(pair[0]) : null;
			if (field == null)
				throw new ArgumentException("not a GameManager setting: " + setting);
			// The conversion runs under the invariant culture that Main sets first, so "x=0.5"
			// gives 0.5 for a float field. Text the field's type cannot parse throws
			// FormatException.
			values.Add(new KeyValuePair<FieldInfo, object>(field, Convert.ChangeType(pair[1], field.FieldType)));
		}
		Host.Register(First, Loading);
		// The closure keeps the parsed values, so every load of _Loader applies them to the
		// GameManager it makes.
		Host.Register("_Loader", () => Loader(values));
		Host.Register("_Menu", Menu);
		foreach (string level in Levels)
			Host.Register(level, Level);
	}

	/// <summary>
	/// localPosition is set after parenting, so position is relative to the parent. With a null
	/// parent it is a world position.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 position, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	static UILabel Label(string name, Transform parent, float x, float y, string text = "")
	{
		UILabel label = Make(name, parent, new Vector3(x, y, 0)).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Adds a MeshRenderer and colours its material. TweenColor and iTween.FadeTo change this
	/// renderer's colour.
	/// </summary>
	static Renderer Paint(GameObject go, Color color)
	{
		Renderer r = go.AddComponent<MeshRenderer>();
		r.material.color = color;
		return r;
	}

	/// <summary>
	/// Each clip is added under its own name, so scripts can play it by that name.
	/// </summary>
	static Animation Clips(GameObject go, params AnimationClip[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (AnimationClip clip in clips)
			a.AddClip(clip, clip.name);
		return a;
	}

	static AudioClip Sound(string name, float length = 1f) { return new AudioClip(name, length); }

	static Camera MainCamera()
	{
		// The MainCamera tag lets Camera.main find this camera; Show needs it for the aim lines.
		Camera cam = Make("Main Camera", null, new Vector3(0, 0, -10), "MainCamera").AddComponent<Camera>();
		return cam;
	}

	// A button with a collider just beyond the camera's near plane at a screen pixel, tagged Button on layer 10.
	static GameObject Button(string name, GameButtons.ButtonType type, Transform parent, Camera cam, float x, float y)
	{
		GameObject go = Make(name, parent, Vector3.zero, "Button");
		// Places the button one unit along the ray through pixel (x, y), so it appears at that
		// pixel. For example, 568 is half of the 1136 screen width, which centres the button.
		go.transform.position = cam.ScreenPointToRay(new Vector3(x, y, 0)).GetPoint(1f);
		go.layer = 10;
		go.AddComponent<GameButtons>().bType = type;
		// The box grows with the button's distance from the camera, so its on-screen size stays
		// near the same wherever the ray point lies.
		float size = 0.07f * Vector3.Distance(go.transform.position, cam.transform.position);
		Box(go, new Vector3(size, size, 0.01f));
		return go;
	}

	static GameObject[] Row(string name, int count, Transform parent, float x, float y, float dx)
	{
		GameObject[] row = new GameObject[count];
		for (int i = 0; i < count; i++)
			row[i] = Make(name + (i + 1), parent, new Vector3(x + i * dx, y, 0));
		// The group's key is the name in lower case plus "s", for example "hearts" or "zones".
		Groups.Add(new KeyValuePair<string, GameObject[]>(name.ToLower() + "s", row));
		return row;
	}

	static void Loading()
	{
		// Every scene builder clears Groups first, so show lists only the marks of the current
		// scene.
		Groups.Clear();
		ProgressBarManager bar = new GameObject("ProgressBar").AddComponent<ProgressBarManager>();
		bar.percentLabel = Label("Percent", bar.transform, 0, -40);
		bar.percentTitle = Label("PercentTitle", bar.transform, 0, 0, "Loading");
		bar.loadMessage = Label("LoadMessage", bar.transform, 0, 40);
		bar.progressBar = Make("Slider", bar.transform, new Vector3(0, -80, 0)).AddComponent<UISlider>();
	}

	static void Loader(List<KeyValuePair<FieldInfo, object>> settings)
	{
		Groups.Clear();
		// Scenes are built while the engine holds new objects, so Awake runs only after this
		// builder returns. It therefore sees the settings applied here.
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		foreach (KeyValuePair<FieldInfo, object> setting in settings)
			setting.Key.SetValue(game, setting.Value);

		GameObject music = new GameObject("MusicManager");
		music.AddComponent<AudioSource>();
		MusicManager mm = music.AddComponent<MusicManager>();
		mm.logoMusic = Sound("LogoMusic", 12f);
		mm.menuMusic = Sound("MenuMusic", 60f);
		mm.gameMusic = Sound("GameMusic", 90f);

		GameObject sounds = new GameObject("AudioManager");
		sounds.AddComponent<AudioSource>();
		sounds.AddComponent<AudioManager>();

		ScreenManager screens = new GameObject("ScreenManager").AddComponent<ScreenManager>();
		screens.logoScreen = Make("LogoScreen", null, Vector3.zero);
		screens.lanlaZaScreen = Make("StudioScreen", null, Vector3.zero);
		screens.creditScreen = Make("CreditScreen", null, Vector3.zero);
		screens.coverScreen = Make("CoverScreen", null, Vector3.zero);
		Paint(screens.coverScreen, Color.black);
		screens.coverScreen.AddComponent<TweenColor>();
		// Host.Prefab takes the splat out of the scene. The renderer and DestroyAfterSeconds added
		// below go on the prefab and are copied into every clone.
		screens.bloodFX = Host.Prefab(Make("BloodSplat", null, Vector3.zero));
		Paint(screens.bloodFX, Color.red);
		screens.bloodFX.AddComponent<DestroyAfterSeconds>().disableRenderer = false;
		// Only these three screens form the "screens" group; the cover screen is left out.
		Groups.Add(new KeyValuePair<string, GameObject[]>("screens", new[] { screens.logoScreen, screens.lanlaZaScreen, screens.creditScreen }));
	}

	static void Menu()
	{
		Groups.Clear();
		Camera cam = MainCamera();
		MenuManager menu = new GameObject("MenuManager").AddComponent<MenuManager>();
		Transform ui = Make("UI Root", null, Vector3.zero).transform;
		menu.parentUI = Make("Buttons", null, Vector3.zero);
		Transform buttons = menu.parentUI.transform;
		// Go, Play and Help stand in a centred column at y = 200, 120 and 40. Back and Next sit at
		// half height, 320, near the left and right edges.
		menu.goButton = Button("Go", GameButtons.ButtonType.LEVELSELECT, buttons, cam, 568, 200);
		menu.levelButton = Button("Play", GameButtons.ButtonType.PLAY, buttons, cam, 568, 120);
		menu.helpButton = Button("Help", GameButtons.ButtonType.HELP, buttons, cam, 568, 40);
		menu.backButton = Button("Back", GameButtons.ButtonType.PREVIOUS, buttons, cam, 150, 320);
		menu.nextButton = Button("Next", GameButtons.ButtonType.NEXT, buttons, cam, 986, 320);
		menu.backButton.AddComponent<TweenScale>();
		menu.nextButton.AddComponent<TweenScale>();
		// Each name here is also a member name of ButtonType, so Enum.Parse gives the button its
		// type. The five buttons run along y = 600 at x = 100, 334, 568, 802 and 1036.
		string[] links = { "URL_ULS", "URL_APPLE", "URL_LANLAZA", "URL_JALDEVIA", "URL_BRATALIN" };
		for (int i = 0; i < links.Length; i++)
			Button(links[i], (GameButtons.ButtonType)Enum.Parse(typeof(GameButtons.ButtonType), links[i]), buttons, cam, 100 + i * 234, 600);

		// At y = 1000, beyond the half-height of 320, so show marks the help screen off screen.
		// Its z is set to -3 on the next line.
		menu.helpScreen = Label("HelpScreen", ui, 0, 1000, "Throw at the targets, spare the victim, stop the zombies.").gameObject;
		menu.helpScreen.transform.localPosition = new Vector3(0, 1000, -3);
		menu.helpScreen.AddComponent<TweenPosition>();
		menu.levelObjects = new GameObject[8];
		// There are seven padlocks for eight levels, because level 1 has none. Padlock k is a
		// child of Level(k+1) and starts inactive.
		menu.lockedObjects = new GameObject[7];
		for (int i = 0; i < 8; i++) {
			// The labels start at x = 1500, off screen to the right. When each slide ends, its
			// tween sends SetCollidersEnabled to the MenuManager.
			menu.levelObjects[i] = Label("Level" + (i + 1), ui, 1500, 0, Titles[i]).gameObject;
			TweenPosition slide = menu.levelObjects[i].AddComponent<TweenPosition>();
			slide.eventReceiver = menu.gameObject;
			slide.callWhenFinished = "SetCollidersEnabled";
			if (i > 0) {
				menu.lockedObjects[i - 1] = Make("Padlock" + (i + 1), menu.levelObjects[i].transform, Vector3.zero);
				menu.lockedObjects[i - 1].active = false;
			}
		}
		Groups.Add(new KeyValuePair<string, GameObject[]>("padlocks", menu.lockedObjects));
	}

	static void Level()
	{
		Groups.Clear();
		// The near plane at z = -5, where MouseControl sets a weapon off under the cursor along the click's ray.
		Camera cam = MainCamera();
		// The camera stands at z = -10, so a near plane of 5 lies at z = -5, the player's depth.
		cam.nearClipPlane = 5;
		Make("Player", null, new Vector3(0, -2, -5), "Player");
		// A 100 by 100 box at z = 5, behind everything else in the level.
		Box(Make("RayCastPlane", null, new Vector3(0, 0, 5), "RayCastPlane"), new Vector3(100, 100, 0.1f));
		Make("FPS", null, Vector3.zero).AddComponent<GUIText>().gameObject.AddComponent<FPSDispay>();

		// Enemies: two spawners, each with its path (tagged with its own name) and an enemy prefab.
		string[] enemies = { "NewMaleZombie01", "NewFemaleZombie" };
		for (int side = 0; side < 2; side++) {
			// s mirrors each side: spawner 1 stands at x = -7 and spawner 2 at x = +7.
			float s = side == 0 ? -1 : 1;
			EnemySpawn spawn = Make("EnemySpawn" + (side + 1), null, new Vector3(7 * s, -2, -3.5f)).AddComponent<EnemySpawn>();
			spawn.faceDirection = 180;
			spawn.path = Make("Path" + (side + 1), null, Vector3.zero);
			spawn.path.tag = spawn.path.name;
			// Moving toward the centre, the nodes run 01, 02, 03 at |x| = 5, 2 and 0.6. They are
			// made in the order 01, 03, 02, so child order differs from name order.
			Make("Node01", spawn.path.transform, new Vector3(5 * s, -2, -4));
			Make("Node03", spawn.path.transform, new Vector3(0.6f * s, -2, -4.6f));
			Make("Node02", spawn.path.transform, new Vector3(2 * s, -2, -4.2f));
			// Only side 0's enemy, the male zombie, gets fadeObject set.
			spawn.enemyPrefab = Enemy(enemies[side], side == 0);
		}

		// The board stands close to where weapons set off (z = -5), so a throw lands before a target moves away.
		GameObject board = Make("GameBoard", null, new Vector3(0, 0, -3), "GameBoard");
		Box(board, new Vector3(8, 8, 0.2f));
		Paint(board, Color.white);
		GameBoard gb = board.AddComponent<GameBoard>();
		gb.unlockAudio = Sound("Unlock");
		gb.targets = new Transform[3];
		for (int i = 0; i < 3; i++) {
			float a = (90 + i * 120) * Mathf.Deg2Rad;
			// The targets sit on a circle of radius 2.5 at 90, 210 and 330 degrees: Target1 at (0,
			// 2.5), Target2 at about (-2.17, -1.25) and Target3 at about (2.17, -1.25). Each
			// stands 0.5 in front of the board.
			GameObject target = Make("Target" + (i + 1), board.transform, new Vector3(2.5f * Mathf.Cos(a), 2.5f * Mathf.Sin(a), -0.5f), "Target");
			Box(target, new Vector3(1, 1, 0.2f));
			Paint(target, Color.red);
			target.AddComponent<Target>().gBoard = gb;
			gb.targets[i] = target.transform;
		}

		GameObject victim = Make("Victim", board.transform, new Vector3(0, 0, -0.5f), "Victim");
		Box(victim, new Vector3(1.5f, 1.5f, 0.2f));
		victim.AddComponent<AudioSource>();
		Face face = victim.AddComponent<Face>();
		// Indexes 0 to 3 hold the hurt clips and index 4 the laugh. Every face and idle clip is
		// then added to the victim's Animation by name.
		face.faces = new AnimationClip[5];
		for (int i = 0; i < 4; i++)
			face.faces[i] = new AnimationClip("FaceHurt" + (i + 1), 1f);
		face.faces[4] = new AnimationClip("FaceLaugh", 1.5f);
		face.idleClip1 = new AnimationClip("Idle1", 2f);
		face.idleClip2 = new AnimationClip("Idle2", 2f);
		face.idleClip3 = new AnimationClip("Idle3", 3f);
		Clips(victim, face.faces[0], face.faces[1], face.faces[2], face.faces[3], face.faces[4], face.idleClip1, face.idleClip2, face.idleClip3);
		face.evilLaugh = Sound("EvilLaugh", 2f);
		face.audioOuch = new[] { Sound("Ouch1"), Sound("Ouch2"), Sound("Ouch3"), Sound("Ouch4") };

		MouseControl mouse = new GameObject("MouseControl").AddComponent<MouseControl>();
		mouse.mCamera = cam;
		mouse.dart = Weapon("Dart", "DartSpin");
		mouse.axe = Weapon("Axe", "AxeSpin");
		// The saw reuses the axe's spin clip.
		mouse.saw = Weapon("Saw", "AxeSpin");
		gb.mControl = mouse;

		// The HUD, in the UI's pixels from the screen's centre.
		Transform ui = Make("UI Root", null, Vector3.zero).transform;
		GUIManager gui = new GameObject("GUIManager").AddComponent<GUIManager>();
		// The HUD labels sit at y = 290, 30 pixels below the top edge at 320.
		gui.txtScore = Label("Score", ui, -500, 290);
		gui.txtLives = Label("Lives", ui, -400, 290);
		gui.txtLevel = Label("Level", ui, -300, 290);
		gui.txtWeaponTitle = Label("WeaponTitle", ui, 380, 290);
		gui.txtTries = Label("Tries", ui, 480, 290);
		gui.weaponIcon = Row("Icon", 3, ui, 300, 250, 40);
		gui.weaponIcon[0].name = "IconDart";
		gui.weaponIcon[1].name = "IconAxe";
		gui.weaponIcon[2].name = "IconSaw";
		gui.weaponLockedIcon = Make("IconLocked", ui, new Vector3(420, 250, 0));
		// Row registered the three weapon icons as "icons". This replaces that entry with all
		// four, the locked icon included.
		Groups[Groups.Count - 1] = new KeyValuePair<string, GameObject[]>("icons", new[] { gui.weaponIcon[0], gui.weaponIcon[1], gui.weaponIcon[2], gui.weaponLockedIcon });
		gui.heartLives = Row("Heart", 10, ui, -500, 250, 30);
		gui.zonesComplete = Row("Zone", 8, ui, -500, 210, 30);
		GameObject top = Make("AnchorTop", ui, new Vector3(0, 320, 0));
		gui.txtZonesMessage = Label("ZoneMessage", top.transform, 0, 50);
		gb.goMessage = gui.txtZonesMessage.gameObject;
		gb.goMessage.AddComponent<TweenPosition>();
		gb.goMessage.AddComponent<TweenColor>();
		Paint(gb.goMessage, Color.white);
		// Two full-screen overlays, each tagged with its own name. They start clear so their
		// colour tweens can bring them in.
		foreach (string tag in new[] { "CoverScreen", "RedScreen" }) {
			GameObject screen = Make(tag, ui, Vector3.zero, tag);
			Paint(screen, Color.clear);
			screen.AddComponent<TweenColor>();
		}

		Transform buttons = Make("Buttons", null, Vector3.zero).transform;
		Button("WeaponSelect", GameButtons.ButtonType.WEAPONSELECT, buttons, cam, 1076, 60);
		Button("Pause", GameButtons.ButtonType.PAUSE, buttons, cam, 1076, 580);
		Button("Menu", GameButtons.ButtonType.MENU, buttons, cam, 60, 580);
		// The reset button uses the PLAY type and sits at the screen's centre. The other three
		// buttons sit in the corners.
		gui.resetButton = Button("Reset", GameButtons.ButtonType.PLAY, buttons, cam, 568, 320);
	}

	static Transform Weapon(string name, string spin)
	{
		// Returns the prefab's Transform because MouseControl's weapon fields hold Transforms.
		GameObject go = Host.Prefab(new GameObject(name));
		go.tag = "Weapon";
		Paint(go, Color.white);
		Weapon weapon = go.AddComponent<Weapon>();
		weapon.audioHit = Sound(name + "Hit", 0.5f);
		weapon.audioBullseye = Sound("Bullseye", 1f);
		Clips(go, new AnimationClip(spin, 0.5f));
		go.AddComponent<AudioSource>();
		// Instantiate copies isEnabled, so every thrown clone also starts with Fall off.
		go.AddComponent<Fall>().enabled = false;
		return go.transform;
	}

	static GameObject Enemy(string name, bool fades)
	{
		GameObject go = Host.Prefab(new GameObject(name));
		NavMeshEnemy ai = go.AddComponent<NavMeshEnemy>();
		ai.pathColor = Color.red;
		// The speed is copied from moveSpeed once, here. Later changes to moveSpeed do not reach
		// the agent.
		go.AddComponent<NavMeshAgent>().speed = ai.moveSpeed;
		Clips(go, new AnimationClip("idle", 2f), new AnimationClip("walk", 1f), new AnimationClip("get_hit", 0.8f), new AnimationClip("attack", 1.2f));
		go.AddComponent<AudioSource>();
		EntityAudio audio = go.AddComponent<EntityAudio>();
		audio.ambientSounds = new[] { Sound(name + "Groan1", 2f), Sound(name + "Groan2", 2f) };
		audio.hurtSounds = new[] { Sound(name + "Hurt1", 0.6f), Sound(name + "Hurt2", 0.6f) };
		audio.hitSound = Sound(name + "Hit", 0.5f);
		audio.deathSound = Sound(name + "Death", 1.5f);
		GameObject body = Make("Body", go.transform, new Vector3(0, 0.8f, 0), "Zombie");
		Box(body, new Vector3(0.6f, 1.2f, 0.4f));
		Paint(body, Color.white);
		// The head, tagged ZombieHead, sits above the body at y = 1.6, with its own smaller box.
		// It is also the death effect's target.
		GameObject head = Make("Head", go.transform, new Vector3(0, 1.6f, 0), "ZombieHead");
		Box(head, new Vector3(0.4f, 0.4f, 0.4f));
		Paint(head, Color.white);
		EntityEffects fx = go.AddComponent<EntityEffects>();
		fx.fadeObject = fades;
		fx.deathFXTarget = head;
		// The death effect is a prefab of its own and gets no messages until it is cloned.
		fx.deathFX = Host.Prefab(new GameObject(name + "DeathFX"));
		Paint(fx.deathFX, Color.red);
		fx.deathFX.AddComponent<FadeOut>();
		return go;
	}
}
