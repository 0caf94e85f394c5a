// Stand-in for the engine's camera, rendering, animation, audio and immediate-mode GUI. Nothing is
// drawn or heard: cameras project points, renderers and materials hold their values, animations and
// sounds play for their length, and GUI buttons answer the mouse.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// A perspective camera: fieldOfView is vertical, in degrees; screen points have their origin at
	// the bottom left, and z is the distance along the camera's forward axis.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float aspect = (float)Screen.width / Screen.height;

		public static Camera main
		{
			get
			{
				foreach(Camera c in Engine.LiveComponents<Camera>())
					if(c.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}

		float Tan { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		Vector3 View(Vector3 s, float z) { return new Vector3((s.x / Screen.width * 2 - 1) * Tan * aspect * z, (s.y / Screen.height * 2 - 1) * Tan * z, z); }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (l.z * Tan * aspect) + 1) / 2 * Screen.width, (l.y / (l.z * Tan) + 1) / 2 * Screen.height, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return transform.position + transform.rotation * View(s, s.z); }
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(transform.position, transform.rotation * View(s, 1)); }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true, receiveShadows = true;
		public Material material;
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth, endWidth;
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
		internal override void Cloned() { positions = (Vector3[])positions.Clone(); }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float maxEnergy = 1;
		public int particleCount;
		public void Emit() { particleCount++; }
		public void ClearParticles() { particleCount = 0; }
	}

	public class ParticleAnimator : Component
	{
		public bool autodestruct;
	}

	public enum WrapMode { Default, Once, Loop }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1, length, time;
		public WrapMode wrapMode;
	}

	// Plays one state at a time; a state that does not loop stops after its length.
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationState current;

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public void AddClip(AnimationClip clip, string name) { states.Add(new AnimationState { name = name, length = clip.length, wrapMode = clip.wrapMode }); }
		public bool isPlaying { get { return current != null; } }
		public bool Play() { return states.Count > 0 && Play(states[0].name); }
		public bool Play(string name)
		{
			current = this[name];
			if(current != null)
				current.time = 0;
			return current != null;
		}
		public void CrossFade(string name) { Play(name); }
		public void Stop() { current = null; }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		internal void Tick(float dt)
		{
			if(current == null)
				return;
			current.time += dt * current.speed;
			if(current.wrapMode != WrapMode.Loop && current.time >= current.length)
				current = null;
		}
		internal override void Cloned()
		{
			string playing = current == null ? null : current.name;
			states = states.ConvertAll(s => new AnimationState { name = s.name, speed = s.speed, length = s.length, wrapMode = s.wrapMode });
			current = playing == null ? null : this[playing];
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	// Plays until its clip's length has passed (in real time), or until stopped when it loops.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		bool playing;
		float start;

		public bool isPlaying { get { return playing && clip != null && (loop || Time.realtimeSinceStartup - start < clip.length); } }
		public void Play()
		{
			playing = true;
			start = Time.realtimeSinceStartup;
		}
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		internal override void Cloned() { playing = false; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle();
	}

	// GUI rects run from the top left; a button is true on the frame the mouse is released inside it.
	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white;
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;

		internal static void BeginFrame()
		{
			groups.Clear();
			offset = new Vector2(0, 0);
		}
		public static void BeginGroup(Rect r)
		{
			groups.Push(offset);
			offset = new Vector2(offset.x + r.x, offset.y + r.y);
		}
		public static void EndGroup() { offset = groups.Pop(); }
		public static void DrawTexture(Rect r, Texture image) { }
		public static bool Button(Rect r, string text) { return Clicked(r); }
		public static bool Button(Rect r, Texture image) { return Clicked(r); }

		static bool Clicked(Rect r)
		{
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && r.Contains(new Vector2(m.x - offset.x, Screen.height - m.y - offset.y));
		}
	}
}
