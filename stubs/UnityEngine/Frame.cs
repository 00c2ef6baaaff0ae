// Stand-in for Unity's player loop: EngineHost drives frames (Start, Update, coroutines, LateUpdate, Destroy), Time and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static string ResourcesPath;
		public static string DataPath, StreamingAssetsPath;
		public static RuntimePlatform Platform = RuntimePlatform.Android;

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<GameObject> s_destroyQueue = new List<GameObject>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		const float kFixedDeltaTime = 0.02f;
		static double s_fixedTime;

		#region Host calls
		/// <summary>
		/// One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, pending Destroy, then WaitForEndOfFrame.
		/// </summary>
		public static void Frame(float deltaTime = 1f / 30f)
		{
			Time.s_frameCount++;
			// Unlike Unity, which caps deltaTime at Time.maximumDeltaTime, this step is never
			// clamped, so a large deltaTime passed to Frame reaches scripts and the FixedUpdate
			// count in full.
			Time.s_deltaTime = deltaTime * Time.timeScale;
			Time.s_time += Time.s_deltaTime;
			Time.s_unscaledTime += deltaTime;

			foreach (var mb in Behaviours(false))
				if (!mb.m_started && mb.m_awoken && Live(mb))
				{
					mb.m_started = true;
					if (Call(mb, FindMethod(mb.GetType(), "Start", 0), null) is IEnumerator routine)
						mb.StartCoroutine(routine);
				}
			for (; s_fixedTime + kFixedDeltaTime <= Time.s_time + 1e-6; s_fixedTime += kFixedDeltaTime)
				Send("FixedUpdate");
			Send("Update");
			foreach (var c in s_coroutines.ToArray())
				if (!c.m_done && !(c.m_wait is WaitForEndOfFrame) && c.Ready())
					c.Step();
			Send("LateUpdate");
			foreach (var go in s_destroyQueue.ToArray())
			{
				s_destroyQueue.Remove(go);
				go.DestroyNow();
			}
			foreach (var c in s_coroutines.Where(c => c.m_wait is WaitForEndOfFrame).ToArray())
				if (!c.m_done)
					c.Step();
		}

		public static void RunFrames(int frames, float deltaTime = 1f / 30f)
		{
			for (int i = 0; i < frames; i++)
				Frame(deltaTime);
		}

		/// <summary>
		/// Runs frames covering the given seconds of frame time (timeScale slows the game's clock, not this count).
		/// </summary>
		public static void RunSeconds(float seconds, float deltaTime = 1f / 30f)
		{
			RunFrames((int)Math.Ceiling(seconds / deltaTime - 1e-4), deltaTime);
		}

		/// <summary>
		/// Runs frames until done() is true or maxRealSeconds of wall-clock time pass; frames are paced a little so
		/// background requests can finish.
		/// </summary>
		public static bool RunUntil(Func<bool> done, float maxRealSeconds = 10f)
		{
			var watch = Stopwatch.StartNew();
			while (!done())
			{
				if (watch.Elapsed.TotalSeconds > maxRealSeconds)
					return false;
				Frame();
				Thread.Sleep(1);
			}
			return true;
		}

		public static void Reset()
		{
			foreach (var go in s_objects.Where(g => g.transform.parent == null).ToArray())
				go.DestroyNow();
			s_objects.Clear();
			s_destroyQueue.Clear();
			s_coroutines.Clear();
			s_fixedTime = 0;
			Time.Reset();
			PlayerPrefs.DeleteAll();
			Caching.Clear();
		}
		#endregion

		#region Script calls
		static IEnumerable<MonoBehaviour> Behaviours(bool started)
		{
			return s_objects.ToArray().SelectMany(g => g.m_components.OfType<MonoBehaviour>().ToArray()).Where(mb => !started || mb.m_started);
		}

		static bool Live(Behaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

		static void Send(string method)
		{
			foreach (var mb in Behaviours(true))
				if (Live(mb))
					Call(mb, FindMethod(mb.GetType(), method, 0), null);
		}

		internal static void Wake(Component c)
		{
			if (!(c is Behaviour b))
				return;
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				Message(b, "Awake");
			}
			if (Live(b))
				Message(b, "OnEnable");
		}

		internal static MethodInfo FindMethod(Type type, string name, int args, object value = null)
		{
			if (value == null && s_methods.TryGetValue((type, name, args), out var cached))
				return cached;
			MethodInfo found = null;
			for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition
						&& (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
			if (value == null)
				s_methods[(type, name, args)] = found;
			return found;
		}

		/// <summary>
		/// Calls a script method by name, as Unity does for messages; false when the script has no such method.
		/// </summary>
		internal static bool Message(Component c, string method, object value = null)
		{
			var m = FindMethod(c.GetType(), method, value == null ? 0 : 1, value);
			if (m == null)
				return false;
			var result = Call(c, m, value == null ? null : new[] { value });
			if (result is IEnumerator routine && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
				mb.StartCoroutine(routine);
			return true;
		}

		static object Call(Component c, MethodInfo m, object[] args)
		{
			if (m == null)
				return null;
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
		#endregion
	}

	public static class Time
	{
		internal static double s_time, s_unscaledTime;
		internal static float s_deltaTime;
		internal static int s_frameCount;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static float timeScale { get; set; } = 1f;
		// Frame time, not the wall clock, so a run is the same at any speed.
		public static float realtimeSinceStartup { get { return (float)s_unscaledTime; } }

		internal static void Reset()
		{
			s_time = s_unscaledTime = 0;
			s_deltaTime = 0;
			s_frameCount = 0;
			timeScale = 1f;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal string m_methodName;
		internal object m_wait;
		internal int m_frame;
		internal double m_until;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
			EngineHost.s_coroutines.Add(this);
		}

		internal bool Ready()
		{
			if (Time.s_frameCount <= m_frame)
				return false;
			switch (m_wait)
			{
				case WaitForSeconds w: return Time.s_time + 1e-6 >= m_until;
				case CustomYieldInstruction y: return !y.keepWaiting;
				case Coroutine c: return c.m_done;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		internal void Step()
		{
			try
			{
				if (!m_routine.MoveNext())
				{
					Finish();
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Finish();
				return;
			}
			m_wait = m_routine.Current;
			m_frame = Time.s_frameCount;
			if (m_wait is WaitForSeconds w)
				m_until = Time.s_time + w.m_seconds;
			else if (m_wait is IEnumerator nested)
				m_wait = m_owner.StartCoroutine(nested);
		}

		// A coroutine that waits on this one goes on in the same frame, as in Unity.
		void Finish()
		{
			Stop();
			foreach (var waiting in EngineHost.s_coroutines.Where(c => c.m_wait == this).ToArray())
				if (!waiting.m_done)
					waiting.Step();
		}

		internal void Stop()
		{
			m_done = true;
			EngineHost.s_coroutines.Remove(this);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// Unity's CustomYieldInstruction implements IEnumerator, with a MoveNext that returns
	/// keepWaiting; this stub is no enumerator, and the coroutine step in Coroutine.Ready reads
	/// keepWaiting directly.
	/// </summary>
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal Func<bool> m_poll;

		public bool isDone
		{
			get
			{
				if (!m_done && m_poll != null && m_poll())
					m_done = true;
				return m_done;
			}
		}
		/// <summary>
		/// Progress jumps from 0 to 1 at completion here, while Unity reports the values in between
		/// as an operation advances.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}
}
