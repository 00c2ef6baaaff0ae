// Stand-in for Unity's art, render, audio and physics types: plain holders of the values the code sets; nothing is drawn or simulated, and 2D point and ray queries answer from the colliders' boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum FontStyle { Normal }
	public enum HorizontalWrapMode { Overflow }
	public enum VerticalWrapMode { Overflow }
	public enum TextAnchor { LowerLeft }
	public enum RenderMode { ScreenSpaceOverlay }
	public enum TextureFormat { RGB24 }

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public byte[] bytes { get { return m_bytes; } }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// The size, format and mip flag are ignored, and ReadPixels and Apply below do nothing, so
		/// unlike Unity no pixels are ever copied into the texture.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { }

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
		public void Apply() { }
	}

	public class Sprite : Object
	{
		/// <summary>
		/// Every sprite reports this fixed 100 by 100 pixel rect and 1 by 1 unit bounds, where
		/// Unity takes both from the sprite's texture region and its pixels-per-unit.
		/// </summary>
		public Rect rect { get; } = new Rect(0, 0, 100, 100);
		public Bounds bounds { get; } = new Bounds { size = new Vector3(1, 1, 0) };
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

		public Texture mainTexture { get; set; }
		public void SetFloat(string name, float value) { m_values[name] = value; }
	}

	public class Font : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying turns true whenever a clip is set and stays true until Stop, whereas in Unity
		/// it goes false by itself when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
		public void Stop() { isPlaying = false; }
	}

	#region Rendering
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingLayerID { get; set; }
		public string sortingLayerName { set { sortingLayerID = SortingLayer.NameToID(value); } }
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 size { get { return sprite != null ? (Vector2)sprite.bounds.size : Vector2.zero; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteMask : Renderer
	{
		public void updateSprites() { }
	}

	public static class SortingLayer
	{
		static readonly List<string> s_names = new List<string> { "Default" };

		public static int NameToID(string name)
		{
			if (!s_names.Contains(name))
				s_names.Add(name);
			return s_names.IndexOf(name);
		}
	}

	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public int sortingOrder { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

		// The camera tagged MainCamera, as in Unity.
		public static Camera main
		{
			get
			{
				foreach (var go in EngineHost.s_objects)
				{
					var camera = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (camera != null && camera.enabled)
						return camera;
				}
				return null;
			}
		}

		#region Orthographic mapping
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 local = new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(local.x / unit + Screen.width / 2f, local.y / unit + Screen.height / 2f, local.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.rotation * Vector3.forward); }
		#endregion
	}
	#endregion

	#region Animation and particles
	public struct AnimatorStateInfo
	{
		internal int m_hash;
		internal float m_time;

		public bool IsName(string name) { return Animator.StringToHash(name) == m_hash; }
		public float normalizedTime { get { return m_time; } }
	}

	// No controller assets load here, so an Animator only keeps the state and parameters the code sets.
	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_parameters = new Dictionary<int, object>();
		int m_state;
		float m_stateTime;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		/// <summary>
		/// The hash here is the .NET ordinal string hash, which can differ from one process to the
		/// next, while Unity's StringToHash gives the same ID for a name on every run, so a hash
		/// stored between runs will not match.
		/// </summary>
		public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(StringComparison.Ordinal); }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			m_state = stateNameHash;
			m_stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_hash = m_state, m_time = m_stateTime }; }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { m_parameters[id] = true; }
		public void ResetTrigger(int id) { m_parameters[id] = false; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { m_parameters[id] = value; }
	}

	public class ParticleSystem : Component
	{
		public class MinMaxCurve
		{
			public float constantMin;
			public float constantMax;
		}
		public class EmissionModule
		{
			public MinMaxCurve rate { get; set; }
		}
		public class ShapeModule
		{
			public float radius { get; set; }
		}

		readonly EmissionModule m_emission = new EmissionModule();
		readonly ShapeModule m_shape = new ShapeModule();

		public EmissionModule emission { get { return m_emission; } }
		public ShapeModule shape { get { return m_shape; } }
		public float startSize { get; set; }
		public float time { get; set; }
		public void Play() { }
	}
	#endregion

	#region Physics2D
	// A collider is a box in the plane of its object: a plain collider covers only the point at its
	// position, a box collider its size, both scaled and moved with the object's transform.
	public class Collider2D : Behaviour
	{
		internal virtual Vector2 boxSize { get { return Vector2.zero; } }

		internal bool Contains(Vector2 point)
		{
			Vector3 center = transform.position;
			Vector3 scale = transform.lossyScale;
			// Only the position and lossy scale shape the box; unlike Unity, the object's rotation
			// does not turn the collider.
			return Mathf.Abs(point.x - center.x) <= Mathf.Abs(boxSize.x * scale.x) / 2f
				&& Mathf.Abs(point.y - center.y) <= Mathf.Abs(boxSize.y * scale.y) / 2f;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
		internal override Vector2 boxSize { get { return size; } }
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic { get; set; }
		public Vector2 velocity { get; set; }
	}

	public struct RaycastHit2D
	{
		internal RaycastHit2D(Collider2D collider) { this.collider = collider; }
		public Collider2D collider { get; }
	}

	// Queries answer from the enabled colliders of the active objects that hold the point; every
	// ray of the code has a zero direction, so a ray tests its origin alone.
	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point) { return hits(point).FirstOrDefault(); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(hits(origin).FirstOrDefault()); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return hits(origin).Select(x => new RaycastHit2D(x)).ToArray(); }

		static IEnumerable<Collider2D> hits(Vector2 point)
		{
			return EngineHost.s_objects.Where(g => g.activeInHierarchy).ToArray()
				.SelectMany(go => go.m_components.OfType<Collider2D>().Where(c => c.enabled && c.Contains(point)));
		}
	}
	#endregion
}
