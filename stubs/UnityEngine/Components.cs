// Stand-in for the UnityEngine components and assets the scripts use: animation, sound, particles, bodies, colliders, GUI, WWW, location. Plain state, no rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public class AnimationClip : Object { public float length = 1; }

	public class AnimationState
	{
		public float speed = 1, time;
		public AnimationClip clip;
		public float length { get { return clip.length; } }
	}

	/// <summary>Clips by name; an unknown name is a blank one-second clip. A clip plays once, at its state's speed.</summary>
	public class Animation : Component
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationClip _clip;
		string playing;

		public AnimationClip clip { get { return _clip ?? (_clip = this["Default"].clip); } set { _clip = value; AddClip(value, value.name); } }

		public AnimationState this[string name]
		{
			get
			{
				// An unknown name makes and keeps a new state with a blank clip of that name,
				// where Unity returns null.
				if (!states.TryGetValue(name, out var s))
					states[name] = s = new AnimationState { clip = new AnimationClip { name = name } };
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string name) { this[name].clip = clip; }
		public bool Play() { return Play(clip.name); }
		public bool Play(string name)
		{
			if (!IsPlaying(name)) { playing = name; this[name].time = 0; }
			return true;
		}
		/// <summary>
		/// Switches to the clip at once with no blend, where Unity fades between clips over time.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void Stop() { playing = null; }
		public bool IsPlaying(string name) { return playing == name; }

		internal void Advance(float dt)
		{
			if (playing == null) return;
			var s = this[playing];
			s.time += dt * s.speed;
			if (s.time >= s.length) playing = null;
		}

		internal override void Cloned() { states = states.ToDictionary(p => p.Key, p => new AnimationState { speed = p.Value.speed, clip = p.Value.clip }); playing = null; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public bool IsAlive() { return isPlaying; }
	}

	public class Renderer : Component { }

	public class Camera : Component { public float depth; }

	public class Material : Object
	{
		public Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
		public void SetTextureScale(string property, Vector2 scale) { scales[property] = scale; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		public void WakeUp() { }
	}

	/// <summary>An axis-aligned box: center from the object's position, and size.</summary>
	public class Collider : Component
	{
		public Vector3 center, size = new Vector3(1, 1, 1);
		public bool isTrigger;

		/// <summary>
		/// Only position, center and size count here: the transform's rotation and scale are
		/// ignored, unlike Unity's box bounds.
		/// </summary>
		internal Vector3 Min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 Max { get { return transform.position + center + size * 0.5f; } }

		internal bool Overlaps(Collider o)
		{
			Vector3 a = Min, b = Max, c = o.Min, d = o.Max;
			return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
		}
	}

	public class BoxCollider : Collider { }

	/// <summary>Moves by the given motion and stands on y = 0 or on top of an enabled solid box it falls onto.</summary>
	public class CharacterController : Collider
	{
		public bool isGrounded { get; private set; }

		public void Move(Vector3 motion)
		{
			if (!enabled) return;
			float bottom = Min.y;
			var p = transform.position + motion;
			isGrounded = false;
			// The floor starts at y = 0, and only the tops of boxes are met; sides and ceilings
			// never stop the motion, unlike Unity's controller, which collides in every direction.
			float floor = 0;
			float x0 = p.x + center.x - size.x / 2, x1 = x0 + size.x;
			foreach (var box in Engine.Colliders().OfType<BoxCollider>().Where(b => !b.isTrigger).ToArray())
			{
				Vector3 lo = box.Min, hi = box.Max;
				if (x1 >= lo.x && x0 <= hi.x && bottom >= hi.y - 0.01f && hi.y > floor)
					floor = hi.y;
			}
			float newBottom = bottom + motion.y;
			if (motion.y <= 0 && newBottom <= floor)
			{
				p.y += floor - newBottom;
				isGrounded = true;
			}
			transform.position = p;
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class TextAsset : Object { public string text; }
	public class GUISkin : Object { }

	/// <summary>Records what is drawn this frame, for printing.</summary>
	public static class GUI
	{
		public static GUISkin skin;
		static Vector2 scroll;

		public static void Label(Rect position, string text) { Engine.gui.Add("GUI Label " + text); }
		/// <summary>
		/// Always answers false, so no click ever registers, where Unity returns true on the frame
		/// the button is clicked.
		/// </summary>
		public static bool Button(Rect position, string text) { Engine.gui.Add(string.Format("GUI Button {0} y={1:0}", text, position.y - scroll.y)); return false; }
		public static void DrawTexture(Rect position, Texture image, ScaleMode mode) { Engine.gui.Add("GUI Texture " + (image == null ? "" : image.name)); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect view) { scroll = scrollPosition; return scrollPosition; }
		public static void EndScrollView() { scroll = Vector2.zero; }
	}

	/// <summary>A real HTTP GET, finished when made; the setting GAME_SERVER replaces the scheme, host and port.</summary>
	public class WWW
	{
		static HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text = "", error;
		public Texture2D texture;
		public bool isDone = true;

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }

		public WWW(string url)
		{
			string server = System.Environment.GetEnvironmentVariable("GAME_SERVER");
			if (!string.IsNullOrEmpty(server))
			{
				var u = new Uri(url);
				url = server.TrimEnd('/') + u.PathAndQuery;
			}
			try
			{
				var response = http.GetAsync(url).Result;
				byte[] body = response.Content.ReadAsByteArrayAsync().Result;
				text = System.Text.Encoding.UTF8.GetString(body);
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				texture = new Texture2D { name = url };
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}
	}

	public struct LocationInfo { public float latitude, longitude; }

	/// <summary>The position comes from the setting LOCATION ("lat,lon").</summary>
	public class LocationService
	{
		public void Start() { }
		public void Stop() { }
		public LocationInfo lastData
		{
			get
			{
				var parts = (System.Environment.GetEnvironmentVariable("LOCATION") ?? "0,0").Split(',');
				return new LocationInfo { latitude = float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture), longitude = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) };
			}
		}
	}
}
