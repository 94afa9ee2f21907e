// Stand-in for the Unity engine's built-in components (camera, rendering, text, particles, physics,
// audio, animation): state only. Nothing is drawn or heard and bodies don't move; a ray hits box
// colliders.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 100f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
					if (((Camera)o).enabled && ((Camera)o).gameObject.tag == "MainCamera")
						return (Camera)o;
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public float pixelWidth { get { return Screen.width * rect.width; } }

		public float GetScreenWidth() { return Screen.width; }
		public float GetScreenHeight() { return Screen.height; }

		// An orthographic view of 2*orthographicSize world units in height, centred on the camera.
		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		/// <summary>
		/// Treats the camera as orthographic and unrotated over the whole screen, unlike Unity,
		/// which applies the camera's projection, rotation and viewport rect.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (position.x - Screen.width / 2f) * UnitsPerPixel, centre.y + (position.y - Screen.height / 2f) * UnitsPerPixel, centre.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 centre = transform.position;
			return new Vector3((position.x - centre.x) / UnitsPerPixel + Screen.width / 2f, (position.y - centre.y) / UnitsPerPixel + Screen.height / 2f, position.z - centre.z);
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(position), transform.TransformDirection(Vector3.forward)); }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Gives a new shader for any name, unlike Unity, which returns null when no shader has
		/// that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> positions = new List<Vector3>();
		public float startWidth, endWidth;
		public Color startColor, endColor;

		public void SetVertexCount(int count) {
			while (positions.Count < count)
				positions.Add(Vector3.zero);
			positions.RemoveRange(count, positions.Count - count);
		}

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }

		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public bool enabled = true;

		public void ClearParticles() { }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>The nearest hit among the enabled colliders of the scene's active objects.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider collider in Object.FindObjectsOfType(typeof(Collider))) {
				RaycastHit hit;
				if (collider.enabled && collider.Raycast(ray, out hit, distance)) {
					hitInfo = hit;
					distance = Vector3.Distance(ray.origin, hit.point);
					found = true;
				}
			}
			return found;
		}
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction, bounciness;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public PhysicMaterial material = new PhysicMaterial();

		/// <summary>
		/// Only a BoxCollider can be hit here, since other colliders keep the base Enter, which
		/// answers false; Unity also hits sphere, capsule and mesh colliders.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			float t;
			if (!Enter(ray, distance, out t))
				return false;
			hitInfo.point = ray.origin + ray.direction * t;
			hitInfo.collider = this;
			return true;
		}

		/// <summary>How far along the ray it enters the collider, if within the distance.</summary>
		internal virtual bool Enter(Ray ray, float distance, out float t) {
			t = 0f;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		// In the box's own space the ray stays a line, o + d*t with t the world distance; it is cut
		// by the three pairs of faces in turn.
		internal override bool Enter(Ray ray, float distance, out float t) {
			Vector3 local = transform.InverseTransformPoint(ray.origin);
			Vector3 step = transform.InverseTransformPoint(ray.origin + ray.direction) - local;
			float[] o = { local.x, local.y, local.z }, d = { step.x, step.y, step.z };
			float[] c = { center.x, center.y, center.z }, half = { Mathf.Abs(size.x) / 2f, Mathf.Abs(size.y) / 2f, Mathf.Abs(size.z) / 2f };
			float near = 0f, far = distance;
			for (int axis = 0; axis < 3; axis++) {
				float low = c[axis] - half[axis], high = c[axis] + half[axis];
				if (d[axis] == 0f) {
					if (o[axis] < low || o[axis] > high)
						near = far + 1f;
					continue;
				}
				float t1 = (low - o[axis]) / d[axis], t2 = (high - o[axis]) / d[axis];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			t = near;
			return near <= far;
		}

		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
	}

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, freezeRotation, useGravity = true;
		public RigidbodyInterpolation interpolation;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		/// <summary>
		/// Adds the force straight to velocity, unlike Unity's default mode, which scales it by the
		/// physics step and divides by mass.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force; }

		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }

		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop even for a clip that is not looped; in Unity it turns
		/// false when such a clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f, time;
		public WrapMode wrapMode;
		public AnimationClip clip;
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		string playing;

		public AnimationState this[string name] {
			get {
				// An unknown name makes a new state here, where Unity's indexer returns null.
				if (!states.TryGetValue(name, out AnimationState state))
					states[name] = state = new AnimationState { name = name };
				return state;
			}
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }

		public bool isPlaying { get { return playing != null; } }

		public bool Play() { return Play(clip == null ? "" : clip.name); }

		public bool Play(string animation) {
			playing = animation;
			this[animation].time = 0f;
			// Always answers true, even with no clip, where Unity returns false when nothing can
			// be played.
			return true;
		}

		public void Stop() { playing = null; }

		public void Rewind() {
			foreach (AnimationState state in states.Values)
				state.time = 0f;
		}

		/// <summary>A frame of the playing state at its speed; a clip played Once (or Default) stops at its length.</summary>
		internal void Advance(float deltaTime) {
			if (playing == null)
				return;
			AnimationState state = this[playing];
			state.time += deltaTime * state.speed;
			if (state.clip != null && (state.wrapMode == WrapMode.Default || state.wrapMode == WrapMode.Once) && state.time >= state.clip.length)
				Stop();
		}
	}
}
