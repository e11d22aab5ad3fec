// Stand-in for Unity's built-in components (UnityEngine): renderers, colliders, camera, lights,
// animation, navigation and audio. State only, kept and readable; no drawing, sound or nav mesh.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		[NonSerialized] readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public int renderQueue = 2000;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1f, 1f);

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			renderQueue = source.renderQueue;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(0, 0, 0, 0);
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Renderer : Component
	{
		[SerializeField] bool enabledValue = true;
		[SerializeField] Material sharedMaterialValue = new Material();
		[NonSerialized] Material instance;

		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }

		/// <summary>The renderer's own copy of its shared material, made on first use.</summary>
		public Material material
		{
			get { return instance ?? (instance = new Material(sharedMaterialValue)); }
			set { instance = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		[SerializeField] bool enabledValue = true;
		public bool isTrigger;

		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }

		internal float worldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>The nearest non-trigger collider that the ray meets within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (var c in UnityHost.ActiveColliders())
			{
				// Trigger colliders are always skipped in this stub, whereas Unity's Raycast hits
				// them by default.
				if (c.isTrigger) continue;
				Vector3 oc = ray.origin - c.worldCenter;
				float b = Vector3.Dot(oc, ray.direction);
				float disc = b * b - (oc.sqrMagnitude - c.worldRadius * c.worldRadius);
				if (disc < 0f) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0f) t = 0f;
				if (t > best || (hitInfo.collider != null && t == best)) continue;
				best = t;
				hitInfo.collider = c;
				hitInfo.distance = t;
				hitInfo.point = ray.origin + ray.direction * t;
			}
			return hitInfo.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float nx = local.x / (local.z * TanHalf * Aspect), ny = local.y / (local.z * TanHalf);
			return new Vector3((nx + 1f) / 2f * Screen.width, (ny + 1f) / 2f * Screen.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			float nx = 2f * s.x / Screen.width - 1f, ny = 2f * s.y / Screen.height - 1f;
			var dir = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1f);
			return new Ray(transform.position, transform.rotation * dir);
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Projector : Behaviour
	{
		public Material material = new Material();
		public float farClipPlane = 100f;
	}

	public class ParticleSystem : Component
	{
		public bool loop;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Only a flag is set in this stub; Unity emits particles.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class Animation : Behaviour
	{
		/// <summary>The clip that Play started last (no clips run here).</summary>
		public string lastPlayed { get; private set; }

		/// <summary>
		/// Always true in this stub; Unity returns false when there is no clip of that name.
		/// </summary>
		public bool Play(string animationName)
		{
			lastPlayed = animationName;
			return true;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string fullName;

		public int nameHash { get { return Animator.StringToHash(fullName); } }

		/// <summary>Takes the full name ("Base Layer.Shoot") or the short one ("Shoot").</summary>
		public bool IsName(string stateName)
		{
			return fullName != null && (stateName == fullName || "Base Layer." + stateName == fullName);
		}
	}

	public class Animator : Behaviour
	{
		public const string IdleState = "Base Layer.Idle";

		/// <summary>Host data: a bool parameter and the state it sends the animator into while true.</summary>
		public Dictionary<string, string> transitions = new Dictionary<string, string>();
		[NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		[NonSerialized] string state = IdleState;

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { fullName = state }; }

		/// <summary>
		/// These three do nothing in this stub, while in Unity they jump the current state's time
		/// and set the look-at weight and position.
		/// </summary>
		public void ForceStateNormalizedTime(float normalizedTime) { }
		public void SetLookAtWeight(float weight) { }
		public void SetLookAtPosition(Vector3 lookAtPosition) { }

		/// <summary>The animator step: the first transition whose bool is true names the state.</summary>
		internal void Step()
		{
			state = IdleState;
			foreach (var t in transitions)
				if (GetBool(t.Key)) { state = t.Value; break; }
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		[NonSerialized] Vector3? destination;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		public void Stop() { destination = null; }

		/// <summary>Moves straight toward the destination at speed; there is no mesh.</summary>
		internal void Step(float deltaTime)
		{
			if (destination == null || speed <= 0f) return;
			Vector3 to = destination.Value - transform.position;
			float step = speed * deltaTime;
			// stoppingDistance is not read in this stub, so the agent goes all the way to the
			// destination; Unity's agent stops that far short of it.
			transform.position = to.magnitude <= step ? destination.Value : transform.position + to.normalized * step;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		[NonSerialized] float playingUntil = float.NegativeInfinity;
		[NonSerialized] bool looping;

		public bool isPlaying { get { return looping || Time.time < playingUntil; } }

		public void Play()
		{
			if (clip == null) return;
			looping = loop;
			// Unity's Play restarts the clip; this stub keeps whichever end time is later.
			playingUntil = Math.Max(playingUntil, Time.time + clip.length / pitch);
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot != null) playingUntil = Math.Max(playingUntil, Time.time + oneShot.length / pitch);
		}
	}
}
