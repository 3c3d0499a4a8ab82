using System.Linq;
using UnityEngine;
using Xunit;

public class EntityTests : GameTest
{
	// The loader's GameManager sends the game to the menu a second after its Start; the level comes after that.
	static void Level(int n)
	{
		MenuManager.menuLevelSelect = n;
		Host.Load("_Loader");
		Play("wait 1.1");
		Host.Load(Scenes.Levels[n - 1]);
	}

	static NavMeshEnemy Zombie(string name) { return Find<NavMeshEnemy>(name + "(Clone)"); }

	[Fact]
	public void EnemySpawning()
	{
		Level(1);
		float start = Time.time;
		EnemySpawn[] spawns = { Find<EnemySpawn>("EnemySpawn1"), Find<EnemySpawn>("EnemySpawn2") };
		float[] after = new float[2];
		for (int f = 0; f < 125; f++) {
			Host.Step(1f / 60);
			for (int i = 0; i < 2; i++) {
				NavMeshEnemy e = Zombie(spawns[i].enemyPrefab.name);
				if (e != null && after[i] == 0) {
					after[i] = Time.time - start;
					Assert.Equal(spawns[i].transform.position, e.transform.position);
					Assert.Equal(180f, e.transform.eulerAngles.y, 3);
					Assert.Equal(spawns[i].path.name, e.pathName);
				}
			}
		}
		Assert.InRange(after[0], 0.5f, 2.05f);
		Assert.InRange(after[1], 0.5f, 2.05f);

		// A further spawn event (a cleared zone) brings one more from each spawner.
		GameEventManager.TriggerEntitySpawn();
		Play("wait 2.1");
		Assert.Equal(2, Host.Objects().Count(go => go.name == "NewMaleZombie01(Clone)"));
		Assert.Equal(2, Host.Objects().Count(go => go.name == "NewFemaleZombie(Clone)"));
	}

	[Fact]
	public void EnemyAI()
	{
		Level(7);
		Play("wait 3");
		NavMeshEnemy male = Zombie("NewMaleZombie01");

		// Warehouse: size and speed; the path's nodes sorted by name.
		Assert.Equal(0.9f, male.transform.localScale.x, 3);
		Assert.Equal(0.95f, Zombie("NewFemaleZombie").transform.localScale.x, 3);
		Assert.Equal(0.87f, male.GetComponent<NavMeshAgent>().speed, 3);
		Assert.Equal("Node01 Node02 Node03", string.Join(" ", male.nodes.Select(n => n.name)));

		// Hurt by a weapon out of reach: get_hit and a hurt sound, then back on patrol.
		male.state = NavMeshEnemy.State.HURT;
		Play("wait 0.1");
		Assert.True(male.animation.IsPlaying("get_hit"));
		Assert.Contains("[sound] NewMaleZombie01Hurt", Out.ToString());
		Play("wait 0.8");
		Assert.Equal(NavMeshEnemy.State.PATROL, male.state);

		// Within reach it attacks: 70% into the clip a red screen, a life lost and the hit sound, then a cool-down.
		for (int i = 0; i < 600 && male.state != NavMeshEnemy.State.ATTACK; i++)
			Host.Step(1f / 60);
		Assert.InRange(Vector3.Distance(male.transform.position, new Vector3(0, -2, -5)), 2.8f, 2.85f);
		Play("wait 0.9");
		Assert.Equal(9, GameManager.instance.playerLives);
		Color red = GameObject.FindWithTag("RedScreen").GetComponent<Renderer>().material.color;
		Assert.Equal(1f, red.r);
		Assert.InRange(red.a, 0.3f, 0.392f);
		Play("wait 1.65");
		Assert.Equal(1, Count("[sound] NewMaleZombie01Hit on NewMaleZombie01(Clone)"));
		// The player out of reach: no attack after the cool-down, back on patrol.
		GameObject.FindWithTag("Player").transform.position = new Vector3(0, -2, 50);
		Play("wait 3");
		Assert.Equal(NavMeshEnemy.State.PATROL, male.state);
		Assert.Equal(1, Count("[sound] NewMaleZombie01Hit on NewMaleZombie01(Clone)"));

		// Game over: the board sets every enemy idle, then pauses them; they stay so.
		GameEventManager.TriggerGameLivesUpdate(-10);
		Play("wait 0.2");
		Vector3 at = male.transform.position;
		Play("wait 10");
		Assert.Equal(NavMeshEnemy.State.IDLE, male.state);
		Assert.Equal(at, male.transform.position);
	}

	[Fact]
	public void EnemySounds()
	{
		new GameObject("AudioManager").AddComponent<AudioSource>().gameObject.AddComponent<AudioManager>();
		GameObject zombie = new GameObject("Zombie");
		zombie.AddComponent<AudioSource>();
		EntityAudio sounds = zombie.AddComponent<EntityAudio>();
		sounds.ambientSounds = new[] { new AudioClip("Groan", 2f) };
		sounds.hurtSounds = new[] { new AudioClip("Hurt", 0.6f) };
		sounds.hitSound = new AudioClip("Hit", 0.5f);
		sounds.deathSound = new AudioClip("Death", 1.5f);

		// An ambient groan 6 to 10 s on.
		Play("wait 5.9");
		Assert.Equal(0, Count("Groan"));
		Play("wait 4.2");
		Assert.Equal(1, Count("[sound] Groan on Zombie"));

		// The enemy's messages: hit and hurt on its own source, death through the sound-effects player.
		zombie.SendMessage("OnPlayEnemyHitSound");
		zombie.SendMessage("OnPlayEnemyRandomHurtSound");
		zombie.SendMessage("OnPlayEnemyDeathSound");
		Assert.Contains("[sound] Hit on Zombie", Out.ToString());
		Assert.Contains("[sound] Hurt on Zombie", Out.ToString());
		Assert.Contains("[sound] Death on AudioManager", Out.ToString());

		// Paused: the source stops and no groan comes.
		GameEventManager.TriggerGamePause();
		Play("wait 0.1");
		Assert.False(sounds.audio.isPlaying);
		Play("wait 12");
		GameEventManager.TriggerGameUnPause();
		Assert.Equal(1, Count("Groan"));
	}

	[Fact]
	public void EnemyDeathEffect()
	{
		Level(1);
		Play("wait 2.1");
		Vector3 head = Zombie("NewFemaleZombie").GetComponent<EntityEffects>().deathFXTarget.transform.position;
		GameEventManager.TriggerEntityDeath();
		Assert.Equal(head, Find<FadeOut>("NewFemaleZombieDeathFX(Clone)").transform.position);

		// The female goes at once, the male fades out over 4 s, then goes.
		Play("wait 0.1");
		Assert.Null(Zombie("NewFemaleZombie"));
		Play("wait 1.9");
		Assert.Equal(0.5f, Zombie("NewMaleZombie01").GetComponentInChildren<MeshRenderer>().material.color.a, 1);
		Play("wait 2.1");
		Assert.Null(Zombie("NewMaleZombie01"));
	}

	[Fact]
	public void VictimFace()
	{
		Level(1);
		Play("wait 0.1");
		Animation face = Find<Face>("Victim").animation;
		Assert.True(face.IsPlaying("Idle1"));
		GameEventManager.TriggerGameTriesUpdate(2);
		Play("wait 0.1");
		Assert.True(face.IsPlaying("Idle2"));

		// A hurt face with its own ouch, a weapon having hit the victim.
		GameEventManager.TriggerEntitySoundPlayRandomHurt();
		Play("wait 0.1");
		int n = Enumerable.Range(1, 4).Single(i => face.IsPlaying("FaceHurt" + i));
		Assert.Contains("[sound] Ouch" + n + " on Victim (one shot)", Out.ToString());
		Play("wait 1");
		Assert.True(face.IsPlaying("Idle2"));

		// The laugh face at once, the laugh half a second later.
		GameEventManager.TriggerEntityLaugh();
		Play("wait 0.4");
		Assert.True(face.IsPlaying("FaceLaugh"));
		Assert.DoesNotContain("EvilLaugh", Out.ToString());
		Play("wait 0.2");
		Assert.Contains("[sound] EvilLaugh on Victim (one shot)", Out.ToString());

		// Now and then the idle cycle picks idle3.
		int idle3 = 0;
		for (int f = 0; f < 3600; f++, Host.Step(1f / 60))
			idle3 += face.IsPlaying("Idle3") ? 1 : 0;
		Assert.True(idle3 > 0);
	}

	[Fact]
	public void ScreenEffects()
	{
		Level(1);
		Renderer red = GameObject.FindWithTag("RedScreen").GetComponent<Renderer>();
		GameEventManager.TriggerUISpriteColor(red.gameObject, 0.5f, Color.red, Color.clear);
		Assert.Equal(Color.red, red.material.color);
		Play("wait 0.5");
		Assert.Equal(Color.clear, red.material.color);
		GameEventManager.TriggerEffectsScreenBlood();
		Play("wait 0.1");
		Assert.True(Find<DestroyAfterSeconds>("BloodSplat(Clone)").renderer.enabled);

		// The cover fades in through the camera fade 7 s on, over 3 s; fading out removes it 5 s later.
		GameEventManager.TriggerScreenFadeIn();
		Play("wait 6.9");
		Assert.Null(Find<MeshRenderer>("iTween Camera Fade"));
		Assert.Null(Find<DestroyAfterSeconds>("BloodSplat(Clone)"));
		Play("wait 3.2");
		Assert.Equal(1f, Find<MeshRenderer>("iTween Camera Fade").material.color.a);
		GameEventManager.TriggerScreenFadeOut();
		Play("wait 10.1");
		Assert.Equal(0f, Find<MeshRenderer>("iTween Camera Fade").material.color.a);
		Play("wait 2");
		Assert.Null(Find<MeshRenderer>("iTween Camera Fade"));
	}

	[Fact]
	public void SpawnedObjectHelpers()
	{
		GameObject splat = new GameObject("Splat");
		Renderer look = splat.AddComponent<MeshRenderer>();
		Collider box = splat.AddComponent<BoxCollider>();
		splat.AddComponent<DestroyAfterSeconds>();
		Renderer fx = new GameObject("FX").AddComponent<MeshRenderer>();
		fx.gameObject.AddComponent<FadeOut>();
		Fall fall = new GameObject("Debris").AddComponent<Fall>();
		Move move = new GameObject("Sign").AddComponent<Move>();
		move.initSpeed = new Vector3(0, 5, 0);
		move.targetPos = new Vector3(2, 1, 0);
		move.moveDelay = 1;
		move.moveSpeed = 6;
		GUIText fps = new GameObject("FPS").AddComponent<GUIText>();
		fps.gameObject.AddComponent<FPSDispay>();

		Play("wait 0.5");
		Assert.False(look.enabled);
		Assert.False(box.enabled);
		Assert.Equal(0.5f, fx.material.color.a, 1);
		Assert.True(fx.transform.position.y > 0);
		Assert.True(fall.transform.position.y < 0 && fall.transform.position.z < 0);
		Assert.Equal(new Vector3(0, 5, 0), move.transform.position);
		Assert.Equal("FPS: 60.0", fps.text);

		Play("wait 0.6");
		Assert.Null(Find<FadeOut>("FX"));
		Play("wait 2");
		Assert.Null(Find<Fall>("Debris"));
		Assert.NotNull(Find<DestroyAfterSeconds>("Splat"));
		Assert.Equal(new Vector3(2, 1, 0), move.transform.position);
		Play("wait 2");
		Assert.Null(Find<DestroyAfterSeconds>("Splat"));
	}

	[Theory]
	[InlineData(NavMeshEnemy.PatrolType.LOOP, "a B c a B c a")]
	[InlineData(NavMeshEnemy.PatrolType.PINGPONG, "a B c B a B c")]
	[InlineData(NavMeshEnemy.PatrolType.ONCE, "a B c")]
	public void PatrolPath_VisitsTheNodesInOrder(NavMeshEnemy.PatrolType type, string order)
	{
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(0, 0, 50);
		GameObject path = new GameObject("Route");
		path.tag = "Route";
		foreach (string node in new[] { "c", "a", "B" })
			new GameObject(node).transform.parent = path.transform;
		path.transform.GetChild(0).position = new Vector3(2, 0, 0);
		path.transform.GetChild(2).position = new Vector3(1, 0, 0);
		GameObject go = new GameObject("Walker");
		Animation clips = go.AddComponent<Animation>();
		foreach (string clip in new[] { "idle", "walk", "get_hit", "attack" })
			clips.AddClip(new AnimationClip(clip, 1f), clip);
		NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
		NavMeshEnemy enemy = go.AddComponent<NavMeshEnemy>();
		enemy.pathName = "Route";
		enemy.patrolType = type;
		enemy.rndIdleInPatrol = false;
		enemy.moveSpeed = 4;
		go.transform.position = new Vector3(-1, 0, 0);

		string visited = "";
		Vector3 heading = new Vector3(9, 9, 9);
		for (int f = 0; f < 180; f++) {
			Host.Step(1f / 60);
			if (agent.destination != heading && visited.Split(' ').Length < 8) {
				heading = agent.destination;
				visited += " " + enemy.nodes.First(n => n.position == heading).name;
			}
		}
		Assert.Equal(order, visited.Trim());
	}
}
