/*
 * Drives whole levels as a player would. Each test enters a level through the menu, turns world
 * points into screen clicks, and lets time pass through the host's "wait" command. Checks read the
 * HUD labels, whether objects are active, where weapons end up, and the sound lines printed to
 * Out. Throw and ClearZone skip input: one puts a weapon in flight at a chosen point, the other
 * acts out all three targets shrinking. This lets a test reach a state directly, such as a cleared
 * zone, a miss or a hit on a chosen zombie part. Settings passed to Enter go to Scenes.Register
 * before the first scene loads.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	// From the menu straight into level n, as GameManager.LoadGame joins them, and on past its "Go!".
	static void Enter(int n, params string[] settings)
	{
		// menuLevelSelect is set before the level scene loads. Scenes.Levels is zero-based, so
		// level n is at index n - 1.
		StartToMenu(settings);
		MenuManager.menuLevelSelect = n;
		Host.Load(Scenes.Levels[n - 1]);
		Play("wait 4.1");
	}

	static Transform Get(string name) { return Find<Transform>(name); }
	/// <summary>
	/// Counts which of row1 through rowN are active. For example, Lit("Heart", 10) gives 9 when
	/// only Heart10 is off.
	/// </summary>
	static int Lit(string row, int n) { return Enumerable.Range(1, n).Count(i => On(row + i)); }
	/// <summary>
	/// Lists the active icons in this fixed order, so a single active icon returns just its name.
	/// </summary>
	static string Icons() { return string.Join(" ", new[] { "IconDart", "IconAxe", "IconSaw", "IconLocked" }.Where(On)); }
	static GameBoard Board() { return Find<GameBoard>("GameBoard"); }
	/// <summary>
	/// The transform's up axis in world space, used to follow the board's turn.
	/// </summary>
	static Vector3 Up(Transform t) { return t.rotation * Vector3.up; }
	/// <summary>
	/// Zero while the forward axis lies along ±z. Any flip or turn off the view axis makes it
	/// positive.
	/// </summary>
	static float Tilt(Transform t) { return Mathf.Abs(t.forward.x) + Mathf.Abs(t.forward.y); }

	static void ClickAt(Vector3 world)
	{
		// WorldToScreenPoint gives pixels from the bottom left. The click command takes whole
		// pixels, so the point can land up to half a pixel off.
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Play("click " + Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y));
	}

	// A point of the board halfway out between Target2 and Target3, clear of every target and the victim.
	static void ClickBoard() { ClickAt(Get("GameBoard").TransformPoint(new Vector3(0, -2.5f, 0))); }

	// What each Target does once it has shrunk, for all three.
	static void ClearZone(GameBoard gb)
	{
		// Starts the check three times on the board itself, so it runs on the board's coroutine
		// schedule as frames pass.
		for (int i = 0; i < 3; i++)
			gb.StartCoroutine(gb.CheckTargets());
	}

	// As MouseControl throws: the weapon's prefab made at a point, flying to targetPos, here half a unit short of it.
	static Weapon Throw(string kind, Vector3 at)
	{
		MouseControl mc = Find<MouseControl>("MouseControl");
		// Any kind other than "Dart" or "Axe" gives the saw.
		Transform prefab = kind == "Dart" ? mc.dart : kind == "Axe" ? mc.axe : mc.saw;
		// Instantiate returns an Object, and the prefab is a Transform, so the clone is cast back
		// before its Weapon is read.
		Weapon w = ((Transform)UnityEngine.Object.Instantiate(prefab, at - new Vector3(0, 0, 0.5f), Quaternion.identity)).GetComponent<Weapon>();
		w.targetPos = at;
		return w;
	}

	static string Fate(Weapon w)
	{
		// Goes first: a weapon destroyed after its fall compares equal to null, and its components
		// can no longer be read.
		if (w == null)
			return "gone";
		if (w.GetComponent<Fall>().enabled)
			return "falls";
		// A weapon that is neither falling nor parented is still in flight.
		return w.transform.parent != null ? "stuck on " + w.transform.parent.name : "flying";
	}

	/// <summary>
	/// Compares vectors within a distance and prints both vectors when the check fails.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float within)
	{
		Assert.True((expected - actual).magnitude < within, "expected " + expected + ", got " + actual);
	}

	[Fact]
	public void Pause()
	{
		Enter(1);
		Play("wait 4");
		NavMeshEnemy zombie = Find<NavMeshEnemy>("NewMaleZombie01(Clone)");
		Play("press Pause");
		// Marks how much had been printed before the pause, so the later check sees only the
		// output from the paused time.
		int heard = Out.ToString().Length;
		// A click on a target while paused throws nothing.
		ClickAt(Get("Target1").position);
		Assert.Null(Find<Weapon>("Dart(Clone)"));
		Play("wait 20");

		// Unpaused, both zombies reach the player by 17 s and attack; paused, none attacks or groans.
		Assert.Equal(NavMeshEnemy.State.PATROL, zombie.state);
		Assert.Equal(10, GameManager.instance.playerLives);
		Assert.DoesNotContain("Zombie", Out.ToString().Substring(heard));
	}

	[Fact]
	public void WeaponSelect()
	{
		// Each press moves to the next weapon, dart to axe to saw and back to dart. The title,
		// icon and tries label follow, with 60 axes, 40 saws and 99 darts.
		Enter(1);
		Play("press WeaponSelect");
		Assert.Equal("IconAxe", Icons());
		Assert.Equal("Axes:", Text("WeaponTitle"));
		Assert.Equal("60", Text("Tries"));
		Assert.Equal(2, GameManager.instance.weaponType);

		Play("press WeaponSelect");
		Assert.Equal("IconSaw", Icons());
		Assert.Equal("Saws:", Text("WeaponTitle"));
		Assert.Equal("40", Text("Tries"));
		Assert.Equal(3, GameManager.instance.weaponType);

		Play("press WeaponSelect");
		Assert.Equal("IconDart", Icons());
		Assert.Equal("Darts:", Text("WeaponTitle"));
		Assert.Equal("99", Text("Tries"));
		Assert.Equal(1, GameManager.instance.weaponType);
	}

	// Levels 1-2 lock axe and saw to the dart, 3-4 give the axe for both, 5-8 the saw for both; allowAllWeapons grants the choice.
	[Theory]
	[InlineData(2, false, 1, "Dart", true)]
	[InlineData(3, false, 1, "Axe", false)]
	[InlineData(5, false, 1, "Saw", false)]
	[InlineData(2, false, 2, "Dart", true)]
	[InlineData(4, false, 2, "Axe", false)]
	[InlineData(5, false, 2, "Saw", false)]
	[InlineData(1, true, 1, "Axe", false)]
	[InlineData(2, true, 2, "Saw", false)]
	public void WeaponSet_GrantsByLevelUnlessAllWeaponsAllowed(int level, bool all, int presses, string thrown, bool locked)
	{
		// bool.ToString makes the setting "allowAllWeapons=True" or "allowAllWeapons=False".
		Enter(level, "allowAllWeapons=" + all);
		for (int i = 0; i < presses; i++)
			Play("press WeaponSelect");
		// The click throws whichever weapon the level grants. For example, level 3 without
		// allowAllWeapons throws an axe after one press and shows no lock icon.
		ClickBoard();
		Assert.NotNull(Find<Weapon>(thrown + "(Clone)"));
		Assert.Equal(locked, On("IconLocked"));
	}

	[Fact]
	public void Throwing()
	{
		Enter(1);
		ClickAt(Get("Target1").position);
		Weapon dart = Find<Weapon>("Dart(Clone)");
		// Set off at z = -5 toward the hit on the target's face, in front of the board (z = -3.1).
		Assert.Equal(-5f, dart.transform.position.z);
		// The target point lies half a unit in front of the board, within 1.25 of the target's
		// centre in x and y.
		Assert.Equal(-3.6f, dart.targetPos.z, 3);
		Vector3 off = dart.targetPos - Get("Target1").position;
		Assert.True(Mathf.Abs(off.x) < 1.25f && Mathf.Abs(off.y) < 1.25f);

		ClickBoard();
		// A second click inside the cooldown throws nothing, so only the first dart exists.
		Assert.Single(Host.Objects(), go => go.name == "Dart(Clone)");

		// After the cooldown; the Pause button (layer 10) is passed through to the plane behind it.
		Play("wait 0.75", "click 1076 580");
		// The newest Weapon is the last one in the host's object order.
		Weapon second = Host.Objects().Select(go => go.GetComponent<Weapon>()).Last(w => w != null);
		Assert.NotSame(dart, second);
		Assert.Equal(4.95f, second.targetPos.z, 3);
	}

	[Theory]
	[InlineData(1, "Axe")]
	[InlineData(2, "Saw")]
	public void Throwing_AxesAndSawsSpendThrowsAndStopAtNone(int presses, string kind)
	{
		Enter(1);
		for (int i = 0; i < presses; i++)
			Play("press WeaponSelect");
		ClickBoard();
		// One throw spends one: 60 becomes 59 for axes, and 40 becomes 39 for saws.
		Assert.Equal(kind == "Axe" ? "59" : "39", Text("Tries"));
		// Down to the last throw, as the throws in between leave it.
		if (kind == "Axe")
			GameManager.instance.axeThrows = 1;
		else
			GameManager.instance.sawThrows = 1;
		// Past the cooldown, so the last throw goes out.
		Play("wait 0.8");
		ClickBoard();
		Assert.Equal("0", Text("Tries"));
		// With no throws left, the thrown weapon is gone and a new click throws nothing. The label
		// stays at 0 and does not go negative.
		Play("wait 9");
		Assert.Null(Find<Weapon>(kind + "(Clone)"));
		ClickBoard();
		Assert.Null(Find<Weapon>(kind + "(Clone)"));
		Assert.Equal("0", Text("Tries"));
	}

	[Fact]
	public void Throwing_NotWhileOverAButtonNorOnATouchedButton()
	{
		// With touch simulated, the Pause button's pixel no longer passes the click through as it
		// does in Throwing. The touch is recorded and no dart is thrown.
		Enter(1, "simulateTouch=true");
		Play("click 1076 580");
		Assert.Null(Find<Weapon>("Dart(Clone)"));
		Assert.Equal("Button", MouseControl.touchedObject);

		GameObject select = Get("WeaponSelect").gameObject;
		// While the finger is down on WeaponSelect no throw happens. Just after it lifts, the
		// restarted cooldown still blocks the click.
		select.SendMessage("OnMouseDown");
		ClickBoard();
		select.SendMessage("OnMouseUp");
		ClickBoard();
		Assert.Null(Find<Weapon>("Dart(Clone)"));
		// The cooldown starts again once the finger leaves the button.
		Play("wait 0.75");
		ClickBoard();
		Assert.NotNull(Find<Weapon>("Dart(Clone)"));
	}

	[Fact]
	public void WeaponHits()
	{
		// A hit shrinks the target to 0.1, disables its collider, and leaves the dart parented to
		// the board with both sounds played.
		Enter(1);
		Transform target = Get("Target1");
		ClickAt(target.position);
		Weapon dart = Find<Weapon>("Dart(Clone)");
		Play("wait 1");
		Assert.Contains("[sound] Bullseye on AudioManager", Out.ToString());
		Assert.Contains("[sound] DartHit on Dart(Clone) (one shot)", Out.ToString());
		Assert.Equal(0.1f, target.localScale.x);
		Assert.False(target.GetComponent<Collider>().enabled);
		Assert.Equal("stuck on GameBoard", Fate(dart));

		// It falls off after fallAfter (5 s) and is gone 3 s later.
		Play("wait 4.2");
		// 5.2 s after the throw it is still stuck, so the count to its fall begins once it sticks,
		// not at the throw.
		Assert.Equal("stuck on GameBoard", Fate(dart));
		Play("wait 0.5");
		Assert.Equal("falls", Fate(dart));
		Play("wait 3");
		Assert.Equal("gone", Fate(dart));
	}

	[Fact]
	public void Weapon_FallsOffOnAMissAndOnALevelReset()
	{
		Enter(1);
		// A point above the board hits nothing, and the dart falls within 0.2 s.
		Weapon miss = Throw("Dart", new Vector3(0, 5, -4.5f));
		Play("wait 0.2");
		Assert.Equal("falls", Fate(miss));

		Weapon stuck = Throw("Axe", Get("GameBoard").TransformPoint(new Vector3(0, -2.5f, 0)));
		Play("wait 0.5");
		Assert.Equal("stuck on GameBoard", Fate(stuck));
		// Setting resetLevel drops weapons that are already stuck.
		Board().resetLevel = true;
		Play("wait 0.05");
		Assert.Equal("falls", Fate(stuck));
	}

	[Theory]
	[InlineData("GameBoard", "stuck on GameBoard", "DartHit on Dart(Clone) (one shot)")]
	[InlineData("Victim", "falls", "Ouch")]
	[InlineData("RayCastPlane", "gone", "")]
	[InlineData("SewerRoom", "gone", "")]
	[InlineData("Untagged", "gone", "")]
	public void CheckHit_ByTag(string name, string fate, string sound)
	{
		Enter(1);
		Transform hit = Get(name);
		if (hit == null) {
			// Walls and untagged props: the example's scenes have none.
			hit = new GameObject(name).transform;
			hit.tag = name;
			hit.position = new Vector3(6, 0, -4);
			hit.gameObject.AddComponent<BoxCollider>();
		}
		// The board is aimed at its blank point, because its centre is not clear of the targets
		// and the victim.
		Vector3 at = name == "GameBoard" ? hit.TransformPoint(new Vector3(0, -2.5f, 0)) : hit.position;
		Weapon dart = Throw("Dart", at);
		Play("wait 0.3");
		Assert.Equal(fate, Fate(dart));
		// An empty expected sound matches any output, so those rows check only the weapon's fate
		// and the score.
		Assert.Contains(sound, Out.ToString());
		// Only a hit on the victim costs a point, 15 to 14, and starts its hurt face.
		Assert.Equal(name == "Victim" ? "14" : "15", Text("Score"));
		Assert.Equal(name == "Victim", Find<Face>("Victim").hurtTime > 0);
	}

	[Theory]
	[InlineData("Zombie", "Dart", false)]
	[InlineData("ZombieLeftArm", "Axe", false)]
	[InlineData("ZombieRightArm", "Saw", false)]
	[InlineData("ZombieLeftLeg", "Dart", false)]
	[InlineData("ZombieRightLeg", "Axe", false)]
	[InlineData("ZombieHead", "Dart", false)]
	[InlineData("ZombieHead", "Axe", true)]
	[InlineData("ZombieHead", "Saw", true)]
	public void CheckHit_ZombiePartsHurtAndOnlyAxeOrSawToTheHeadKills(string part, string kind, bool dies)
	{
		Enter(1);
		NavMeshEnemy zombie = Find<NavMeshEnemy>("NewFemaleZombie(Clone)");
		// The head tag goes on child 1 and every other part tag on child 0, so only the tag tells
		// the parts apart.
		Transform hit = zombie.transform.GetChild(part == "ZombieHead" ? 1 : 0);
		hit.tag = part;
		Weapon w = Throw(kind, hit.position);
		Play("wait 0.3");
		Assert.Equal("gone", Fate(w));
		// A killed zombie's reference compares equal to null once it is destroyed.
		Assert.Equal(dies, zombie == null);
		Assert.Equal(dies, Out.ToString().Contains("NewFemaleZombieDeath on AudioManager"));
		Assert.Equal(!dies, Out.ToString().Contains("NewFemaleZombieHurt"));
	}

	[Theory]
	[InlineData(1, 2.5f)]
	[InlineData(2, 2.5f)]
	[InlineData(3, 2.25f)]
	[InlineData(4, 2.25f)]
	[InlineData(5, 2f)]
	[InlineData(6, 2f)]
	[InlineData(7, 1.75f)]
	[InlineData(8, 1.75f)]
	public void Targets_GrowToTheLevelsSize(int level, float size)
	{
		// The size falls by 0.25 every two levels: 2.5 for levels 1–2 down to 1.75 for levels 7–8.
		Enter(level);
		for (int i = 1; i <= 3; i++)
			Assert.Equal(size, Get("Target" + i).localScale.x);
	}

	[Fact]
	public void TargetsAndZones()
	{
		Enter(1);
		NavMeshEnemy male = Find<NavMeshEnemy>("NewMaleZombie01(Clone)"), female = Find<NavMeshEnemy>("NewFemaleZombie(Clone)");
		// Hitting all three targets 0.8 s apart clears zone 1 and kills both zombies.
		for (int i = 1; i <= 3; i++) {
			ClickAt(Get("Target" + i).position);
			Play("wait 0.8");
		}
		Assert.Equal("Zone: 1 Complete!", Text("ZoneMessage"));
		Assert.Equal(1, GameManager.instance.gameZone);
		Assert.Equal(1, Lit("Zone", 8));
		Assert.Contains("NewMaleZombie01Death on AudioManager", Out.ToString());
		Assert.Contains("NewFemaleZombieDeath on AudioManager", Out.ToString());
		Assert.Equal(0.1f, Get("Target1").localScale.x);

		// Three seconds on, the targets have grown back. "Go!" comes two seconds later, and two
		// more seconds bring new zombies in place of the old ones.
		Play("wait 3");
		Assert.Equal("Get Ready", Text("ZoneMessage"));
		Assert.Equal(2.5f, Get("Target3").localScale.x);
		Assert.True(Get("Target3").GetComponent<Collider>().enabled);
		Play("wait 2");
		Assert.Equal("Go!", Text("ZoneMessage"));
		Play("wait 2");
		Assert.True(male == null && female == null);
		Assert.Equal(NavMeshEnemy.State.PATROL, Find<NavMeshEnemy>("NewMaleZombie01(Clone)").state);
		Assert.Equal(NavMeshEnemy.State.PATROL, Find<NavMeshEnemy>("NewFemaleZombie(Clone)").state);
	}

	// Degrees a second about the view axis, counter-clockwise as seen from the camera positive.
	static float Spin(Transform board)
	{
		Vector3 a = Up(board);
		Play("wait 1");
		Vector3 b = Up(board);
		// This is the signed angle between the two up vectors. For example, (0, 1, 0) turning to
		// (-sin 10°, cos 10°, 0) gives cross z = sin 10° and dot = cos 10°, so +10.
		return Mathf.Atan2(Vector3.Cross(a, b).z, Vector3.Dot(a, b)) * Mathf.Rad2Deg;
	}

	[Fact]
	public void SpinningBoard()
	{
		Enter(1);
		Transform board = Get("GameBoard");
		// Zone 0 spins at +10, zone 1 at -20 and zone 2 at +30. The sign alternates and the speed
		// grows by 10 per zone.
		Assert.InRange(Spin(board), 9.5f, 10.5f);
		ClearZone(Board());
		Play("wait 3");
		Assert.InRange(Spin(board), -20.5f, -19.5f);
		ClearZone(Board());
		Play("wait 3");
		Assert.InRange(Spin(board), 29.5f, 30.5f);
	}

	// Never in the even zone before; in the odd zone 6 s after it begins.
	[Theory]
	[InlineData(2, 1, true)]
	[InlineData(4, 3, true)]
	[InlineData(6, 5, true)]
	[InlineData(7, 7, true)]
	[InlineData(8, 7, true)]
	[InlineData(1, 1, false)]
	[InlineData(3, 5, false)]
	[InlineData(5, 3, false)]
	public void Board_FlipsOnEvenLevelsAndLevel7InOddZones(int level, int zone, bool flips)
	{
		Enter(level);
		Transform board = Get("GameBoard");
		// The zone is set directly, so no clear, spawn or message happens.
		GameManager.instance.gameZone = zone - 1;
		// Seven seconds into the zone before, the board is still flat.
		Play("wait 7");
		Assert.Equal(0f, Tilt(board));
		GameManager.instance.gameZone = zone;
		Play("wait 5.5");
		Assert.Equal(0f, Tilt(board));
		Play("wait 1.5");
		Assert.Equal(flips, Tilt(board) > 0.1f);
	}

	[Fact]
	public void FlipsAlternateAxesAndEndOnTheSavedRotation()
	{
		Enter(2);
		Transform board = Get("GameBoard");
		ClearZone(Board());
		Play("wait 5.5");
		Assert.Equal(0f, Tilt(board));
		for (int flip = 0; flip < 2; flip++) {
			Vector3 saved = Up(board);
			// Keeps the last up axis before any tilt, waiting up to 900 frames (15 s) for the flip
			// to begin.
			for (int i = 0; i < 900 && Tilt(board) < 1e-4f; i++) {
				saved = Up(board);
				Host.Step(1 / 60f);
			}
			float began = Time.time;
			Play("wait 1");
			// The first flip turns about the world's up axis, the next about its right axis.
			Vector3 f = board.forward;
			Assert.True(Mathf.Abs(flip == 0 ? f.y : f.x) < 1e-3f && Mathf.Abs(flip == 0 ? f.x : f.y) > 0.1f, "flip " + flip + ": " + f);
			// Waits up to 1200 frames (20 s) for the board to face the camera again.
			for (int i = 0; i < 1200 && Tilt(board) > 1e-4f; i++)
				Host.Step(1 / 60f);
			// A whole turn, 355 degrees at |2 * -20 + 1| degrees a second.
			Assert.InRange(Time.time - began, 8.8f, 9.4f);
			Near(Vector3.forward, board.forward, 1e-4f);
			Near(saved, Up(board), 0.01f);
		}
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(6)]
	[InlineData(7)]
	public void WinningALevel(int level)
	{
		// With unlocking off, the saved prefs show that winning unlocked the next level.
		Enter(level, "unlockAllLevels=false");
		// Zone 7 plus the cleared zone makes the eighth, the last one.
		GameManager.instance.gameZone = 7;
		ClearZone(Board());
		Play("wait 0.1");
		Assert.Equal("Zone: 8 Complete!", Text("ZoneMessage"));
		Play("wait 3");
		Assert.Equal("You Have Survived!", Text("ZoneMessage"));
		Play("wait 2.4");
		Assert.Equal("Next Level Unlocked!", Text("ZoneMessage"));
		Assert.EndsWith("[sound] Unlock on AudioManager (once, volume 1)", Out.ToString().Trim());
		Assert.Contains("level" + (level + 1) + "IsLocked=0", File.ReadAllLines(Host.PlayerPrefsPath));
		Assert.Equal(level + 1, MenuManager.menuLevelSelect);

		// 0.1 + 3 + 2.4 + 8.5 = 14 s after the clear the cover is black. At 15.5 s the next scene
		// is loaded, and index level in the zero-based list is level + 1.
		Play("wait 8.5");
		Assert.Equal(Color.black, GameObject.FindWithTag("CoverScreen").GetComponent<Renderer>().material.color);
		Play("wait 1.5");
		Assert.Equal(Scenes.Levels[level], Application.loadedLevelName);
	}

	[Fact]
	public void WinningLevel8EndsAtTheMenu()
	{
		// The last level gets its own message and returns to the menu with level 1 selected.
		Enter(8);
		GameManager.instance.gameZone = 7;
		ClearZone(Board());
		Play("wait 3.4");
		Assert.Equal("You may have Survived,\nbut tommorrow is another day...", Text("ZoneMessage"));
		Assert.EndsWith("[sound] Unlock on AudioManager (once, volume 1)", Out.ToString().Trim());
		Play("wait 15.5");
		Assert.Equal("_Menu", Application.loadedLevelName);
		Assert.Equal(1, MenuManager.menuLevelSelect);
	}

	[Theory]
	[InlineData(true, "Game Over!")]
	[InlineData(false, "Your Dead!")]
	public void GameOver(bool byScore, string message)
	{
		Enter(1);
		Transform board = Get("GameBoard");
		// Before the end: an axe in hand and a zone cleared, for the restart to undo.
		Play("press WeaponSelect");
		// Leaves an axe selected and one zone cleared, so the restart has something to undo.
		ClearZone(Board());
		Play("wait 5.2");
		// By score, each 0.8 s round spends a point on the victim. By lives, the rounds wait for
		// zombie attacks. Both stop after 60 rounds at most.
		for (int i = 0; i < 60 && (byScore ? GameManager.instance.playerScore > 0 : GameManager.instance.playerLives > 0); i++) {
			if (byScore)
				ClickAt(Get("Victim").position);
			Play("wait 0.8");
		}
		Play("wait 0.6");
		Assert.Equal(message, Text("ZoneMessage"));
		Assert.Contains("[sound] EvilLaugh on Victim (one shot)", Out.ToString());
		Assert.All(Host.Objects().Select(go => go.GetComponent<NavMeshEnemy>()).Where(e => e != null), e => Assert.Equal(NavMeshEnemy.State.IDLE, e.state));
		Play("wait 2.6");
		// Turned away to (270, 180, 0): x = 270 is a gimbal angle, so the axes are compared.
		Near(Quaternion.Euler(270, 180, 0) * Vector3.forward, board.forward, 1e-3f);
		Near(Quaternion.Euler(270, 180, 0) * Vector3.up, Up(board), 1e-3f);
		Assert.False(On("Reset"));
		Play("wait 1");
		Assert.True(On("Reset"));
		// During game over, clicking the victim throws nothing.
		ClickAt(Get("Victim").position);
		Assert.Null(Find<Weapon>("Axe(Clone)"));

		// Reset reloads the level, and every counter and HUD row is back at its start.
		Play("press Reset", "wait 5.2");
		Assert.Equal("SewerDay", Application.loadedLevelName);
		Assert.Equal("Go!", Text("ZoneMessage"));
		Assert.Equal("15", Text("Score"));
		Assert.Equal("99", Text("Tries"));
		Assert.Equal("Darts:", Text("WeaponTitle"));
		Assert.Equal("IconDart", Icons());
		Assert.Equal(10, Lit("Heart", 10));
		Assert.Equal(0, Lit("Zone", 8));
		Assert.False(On("Reset"));
		Assert.Equal(0, GameManager.instance.gameZone);
	}

	[Fact]
	public void Hud()
	{
		// The level label shows 3, and a hit on the victim drops the score from 15 to 14.
		Enter(3);
		Assert.Equal("3", Text("Level"));
		ClickAt(Get("Victim").position);
		Play("wait 0.5");
		Assert.Equal("14", Text("Score"));

		// Waits up to 30 s in 0.1 s steps for a zombie attack to cost a life.
		for (int i = 0; i < 300 && GameManager.instance.playerLives == 10; i++)
			Play("wait 0.1");
		Assert.Equal("9", Text("Lives"));
		Assert.Equal(9, Lit("Heart", 10));
		Assert.False(On("Heart10"));
		// A life won back lights the tenth heart again.
		GameEventManager.TriggerGameLivesUpdate(1);
		Assert.True(On("Heart10"));

		ClearZone(Board());
		Play("wait 0.5");
		Assert.Equal("Zone: 1 Complete!", Text("ZoneMessage"));
		// Its tween runs again from the top, (0, 50), down to (0, -400) in 1 s.
		Assert.InRange(Get("ZoneMessage").localPosition.y, -200f, -150f);
		Play("wait 0.6");
		// Past the tween's 1 s, the message rests at (0, -400), and the first zone light is on.
		Assert.Equal(new Vector3(0, -400, 0), Get("ZoneMessage").localPosition);
		Assert.True(On("Zone1"));
		Assert.Equal(1, Lit("Zone", 8));
	}
}
