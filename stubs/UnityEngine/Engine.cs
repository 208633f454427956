// Stand-in for the engine's player loop, time, input and screen (UnityEngine.Time, Input, Touch,
// Screen, Coroutine, WaitForSeconds). Engine is the host's handle: Frame runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the engine. Until the first Frame (the scene load), Awake waits: the first
	/// Frame wakes every behaviour of an active object in creation order, as a loaded scene does.
	/// After that, Awake runs when a component joins an active object or its object becomes active.
	/// Prefabs registered with Resources never wake; their clones do.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_pending = new List<MonoBehaviour>();
		static List<MonoBehaviour> s_live = new List<MonoBehaviour>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static bool s_loaded;
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		/// <summary>
		/// One frame of deltaTime real seconds: Awake still due, Start, Update, coroutines, LateUpdate.
		/// The input set for this frame is cleared after it.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);
			if (!s_loaded)
			{
				s_loaded = true;
				WakeAll();
			}
			List<MonoBehaviour> live = new List<MonoBehaviour>(s_live);
			foreach (MonoBehaviour behaviour in live)
			{
				if (!behaviour.m_started && IsRunning(behaviour))
				{
					behaviour.m_started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in live)
			{
				if (behaviour.m_started && IsRunning(behaviour))
					Call(behaviour, "Update");
			}
			foreach (Coroutine coroutine in new List<Coroutine>(s_coroutines))
			{
				if (!coroutine.isDone && coroutine.Ready())
					coroutine.Step();
			}
			s_coroutines.RemoveAll(c => c.isDone);
			foreach (MonoBehaviour behaviour in live)
			{
				if (behaviour.m_started && IsRunning(behaviour))
					Call(behaviour, "LateUpdate");
			}
			Input.ClearFrame();
		}

		/// <summary>
		/// Drops every object (OnDestroy runs for the woken behaviours), and puts time, input, screen,
		/// registered assets and player prefs back to a fresh start.
		/// </summary>
		public static void Reset()
		{
			foreach (MonoBehaviour behaviour in new List<MonoBehaviour>(s_live))
				Call(behaviour, "OnDestroy");
			s_objects.Clear();
			s_pending.Clear();
			s_live.Clear();
			s_coroutines.Clear();
			s_loaded = false;
			Time.Reset();
			Input.ClearFrame();
			Screen.SetResolution(640, 1136, true);
			Resources.Clear();
			PlayerPrefs.Reload();
		}

		/// <summary>
		/// Every game object that is active in the hierarchy.
		/// </summary>
		public static List<GameObject> ActiveObjects()
		{
			return s_objects.FindAll(go => go.activeInHierarchy);
		}

		static bool IsRunning(MonoBehaviour behaviour)
		{
			return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		static void WakeAll()
		{
			foreach (MonoBehaviour behaviour in new List<MonoBehaviour>(s_pending))
				Wake(behaviour);
		}

		internal static void WakeTree(GameObject root)
		{
			if (!s_loaded || !root.activeInHierarchy)
				return;
			foreach (MonoBehaviour behaviour in new List<MonoBehaviour>(s_pending))
			{
				for (Transform t = behaviour.transform; t != null; t = t.m_parent)
				{
					if (t.gameObject == root)
					{
						Wake(behaviour);
						break;
					}
				}
			}
		}

		static void Wake(MonoBehaviour behaviour)
		{
			if (behaviour.m_awoken || !behaviour.gameObject.activeInHierarchy)
				return;
			behaviour.m_awoken = true;
			s_pending.Remove(behaviour);
			s_live.Add(behaviour);
			Call(behaviour, "Awake");
		}

		/// <summary>
		/// Calls the named message method (any access, declared on the type or a base) if it has one.
		/// </summary>
		static void Call(MonoBehaviour behaviour, string methodName)
		{
			Type type = behaviour.GetType();
			string key = type.FullName + "." + methodName;
			MethodInfo method;
			if (!s_methods.TryGetValue(key, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				s_methods[key] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine);
			s_coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		internal static void StopInactiveCoroutines()
		{
			foreach (Coroutine coroutine in s_coroutines)
			{
				if (!coroutine.m_owner.gameObject.activeInHierarchy)
					coroutine.isDone = true;
			}
		}
	}

	public class YieldInstruction
	{
	}

	/// <summary>
	/// Waits in scaled time; 0 resumes on the next frame, even at time scale 0.
	/// </summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		IEnumerator m_routine;
		float m_resumeTime;
		int m_yieldFrame;
		Coroutine m_waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
		}

		internal bool isDone { get; set; }

		internal bool Ready()
		{
			if (!m_owner.gameObject.activeInHierarchy)
			{
				isDone = true;
				return false;
			}
			if (m_waitFor != null && !m_waitFor.isDone)
				return false;
			return Time.frameCount > m_yieldFrame && Time.time >= m_resumeTime;
		}

		internal void Step()
		{
			m_waitFor = null;
			m_resumeTime = 0f;
			m_yieldFrame = Time.frameCount;
			if (!m_routine.MoveNext())
			{
				isDone = true;
				return;
			}
			if (m_routine.Current is WaitForSeconds)
				m_resumeTime = Time.time + ((WaitForSeconds)m_routine.Current).m_seconds;
			else if (m_routine.Current is Coroutine)
				m_waitFor = (Coroutine)m_routine.Current;
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; }
		public static int frameCount { get; private set; }

		static Time()
		{
			timeScale = 1f;
		}

		internal static void Advance(float realDelta)
		{
			frameCount++;
			realtimeSinceStartup += realDelta;
			deltaTime = realDelta * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = 0f;
			frameCount = 0;
			deltaTime = 0f;
			realtimeSinceStartup = 0f;
			timeScale = 1f;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	/// <summary>
	/// Input of the current frame, set by the host before Engine.Frame and cleared after it.
	/// </summary>
	public static class Input
	{
		static Touch[] s_touches = new Touch[0];
		static HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		static bool[] s_mouseButtons = new bool[3];

		public static Touch[] touches { get { return s_touches; } }
		public static int touchCount { get { return s_touches.Length; } }
		public static Vector3 mousePosition { get; private set; }

		public static bool GetKeyDown(KeyCode key)
		{
			return s_keysDown.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return s_mouseButtons[button];
		}

		public static void SetTouches(params Touch[] frameTouches)
		{
			s_touches = frameTouches;
		}

		public static void SetKeyDown(KeyCode key)
		{
			s_keysDown.Add(key);
		}

		internal static void ClearFrame()
		{
			s_touches = new Touch[0];
			s_keysDown.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }

		static Screen()
		{
			SetResolution(640, 1136, true);
		}

		public static void SetResolution(int newWidth, int newHeight, bool fullscreen)
		{
			width = newWidth;
			height = newHeight;
		}
	}
}
