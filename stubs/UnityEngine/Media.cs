// Stand-in for the Unity 4 engine (UnityEngine): sound, animation, the navigation agent, renderers
// and the other small parts the scripts touch. Nothing is heard or drawn: each sound is printed,
// clips are placeholders with a name and a length, and renderers only hold a colour.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool playOnAwake = true;
		bool playing;
		double started;

		// True from Play until the clip's length has passed, unless it loops; false after Stop.
		public bool isPlaying { get { return playing && clip != null && (loop || Engine.now < started + clip.length); } }

		public void Play()
		{
			playing = true;
			started = Engine.now;
			if (clip != null)
				Engine.Print("[sound] " + clip.name + " on " + name + (loop ? " (loop" : " (once") + ", volume " + volume + ")");
		}
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null)
				Engine.Print("[sound] " + clip.name + " on " + name + " (one shot)");
		}
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public string name;
		public float length;
		public float speed = 1f;
		public int layer;
		public WrapMode wrapMode;
		public float time;
		internal bool playing;
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, length = clip.length });
		}

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		// Plays the state, unless it is playing already, and stops the others on its layer.
		public void CrossFade(string animation) { CrossFade(animation, 0.3f); }
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState state = this[animation];
			if (state == null)
				return;
			foreach (AnimationState s in states)
				if (s != state && s.layer == state.layer)
					s.playing = false;
			if (!state.playing) {
				state.playing = true;
				state.time = 0;
			}
		}

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }
		public void Stop() { foreach (AnimationState s in states) s.playing = false; }

		// A state that does not loop ends once its length has played at its speed.
		internal override void Tick(float dt)
		{
			if (!enabled)
				return;
			foreach (AnimationState s in states)
				if (s.playing) {
					s.time += dt * Mathf.Abs(s.speed);
					if (s.time >= s.length && s.wrapMode != WrapMode.Loop && s.wrapMode != WrapMode.PingPong)
						s.playing = false;
				}
		}

		internal override void AfterClone()
		{
			states = states.ConvertAll(s => new AnimationState { name = s.name, length = s.length, speed = s.speed, layer = s.layer, wrapMode = s.wrapMode });
		}
	}

	// No nav mesh here: the agent moves its transform straight toward the destination at its speed.
	public class NavMeshAgent : Behaviour
	{
		public Vector3 destination;
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float stoppingDistance;
		public Vector3 velocity;

		internal override void Tick(float dt)
		{
			if (!enabled || speed <= 0f || dt <= 0f) {
				velocity = Vector3.zero;
				return;
			}
			Vector3 from = transform.position;
			transform.position = Vector3.MoveTowards(from, destination, speed * dt);
			velocity = (transform.position - from) / dt;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;

		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }

		internal override void AfterClone()
		{
			if (mat != null)
				mat = new Material { name = mat.name, color = mat.color };
		}
	}

	public class MeshRenderer : Renderer { }

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { }
	}

	// Editor drawing: nothing is drawn here.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
