// Stand-in for Unity's art, render, audio and physics types: plain holders of the values the code sets; nothing is drawn or simulated.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Rect rect { get; set; } = new Rect(0, 0, 100, 100);
		public Bounds bounds { get; set; } = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public void SetFloat(string name, float value) { m_values[name] = value; }
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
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
		public void Play() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
		public void Stop() { isPlaying = false; }
	}

	#region Rendering
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get { return SortingLayer.IDToName(sortingLayerID); } set { sortingLayerID = SortingLayer.NameToID(value); } }
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		Sprite m_sprite;
		Vector2 m_size;

		public Sprite sprite { get { return m_sprite; } set { m_sprite = value; } }
		public Color color { get; set; } = Color.white;
		public Vector2 size
		{
			get { return m_size == Vector2.zero && m_sprite != null ? (Vector2)m_sprite.bounds.size : m_size; }
			set { m_size = value; }
		}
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
		public static string IDToName(int id) { return id >= 0 && id < s_names.Count ? s_names[id] : string.Empty; }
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
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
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
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { m_parameters[id] = false; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { m_parameters[id] = value; }
		public void SetInteger(string name, int value) { m_parameters[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_parameters[id] = value; }
	}

	public class ParticleSystem : Component
	{
		public class MinMaxCurve
		{
			public float constantMin;
			public float constantMax;
			public float constant { get { return constantMax; } set { constantMin = constantMax = value; } }
			public MinMaxCurve() { }
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}
		public class EmissionModule
		{
			public MinMaxCurve rate { get; set; } = new MinMaxCurve(10f);
		}
		public class ShapeModule
		{
			public float radius { get; set; } = 1f;
		}
		public class MainModule
		{
			public float duration { get; set; } = 5f;
			public bool loop { get; set; } = true;
			public MinMaxCurve startSize { get; set; } = new MinMaxCurve(1f);
		}

		readonly EmissionModule m_emission = new EmissionModule();
		readonly ShapeModule m_shape = new ShapeModule();
		readonly MainModule m_main = new MainModule();

		public EmissionModule emission { get { return m_emission; } }
		public ShapeModule shape { get { return m_shape; } }
		public MainModule main { get { return m_main; } }
		public float startSize { get { return m_main.startSize.constant; } set { m_main.startSize = value; } }
		public float time { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { isPlaying = false; time = 0f; }
	}
	#endregion

	#region Physics2D
	public class Collider2D : Behaviour
	{
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic { get; set; }
		public Vector2 velocity { get; set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	// Colliders here have no shapes, so queries hit nothing, as on an empty board.
	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point) { return null; }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return new RaycastHit2D[0]; }
	}
	#endregion
}
