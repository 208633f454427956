// Stand-in for the engine's assets, storage, output, audio, particles, 2D colliders and camera
// (UnityEngine.Resources, PlayerPrefs, Debug, Application, AudioClip, AudioSource, ParticleSystem,
// Collider2D, CircleCollider2D, Physics2D, Camera). Sounds are blank: a name and a length, and a
// line printed where a device would play or stop them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	/// <summary>
	/// The assets the host registered under their paths. A game object registered here is a prefab:
	/// it and its children never run scripts (register it before adding its components); its clones do.
	/// </summary>
	public static class Resources
	{
		static Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset)
		{
			if (asset is GameObject)
				((GameObject)asset).m_isAsset = true;
			s_assets[path] = asset;
		}

		public static Object Load(string path, Type type)
		{
			Object asset;
			return s_assets.TryGetValue(path, out asset) && type.IsInstanceOfType(asset) ? asset : null;
		}

		internal static void Clear()
		{
			s_assets.Clear();
		}
	}

	/// <summary>
	/// Kept in a plain text file, one "key=value" a line, written on every change. The file is the
	/// PLAYERPREFS_FILE environment variable, else PlayerPrefs.txt in the user's local data folder.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "UnityPlayerPrefs", "PlayerPrefs.txt");
				return path;
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int split = line.IndexOf('=');
							if (split > 0)
								s_values[line.Substring(0, split)] = line.Substring(split + 1);
						}
					}
				}
				return s_values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Values.ContainsKey(key) && int.TryParse(Values[key], out value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			return Values.ContainsKey(key) ? Values[key] : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value.Replace("\n", " ");
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		internal static void Reload()
		{
			s_values = null;
		}

		static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in s_values)
				lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine("[log] " + message);
		}
	}

	public static class Application
	{
		public static void OpenURL(string url)
		{
			Console.WriteLine("[url] " + url);
		}
	}

	/// <summary>
	/// A blank clip: a name and a length in seconds, no samples.
	/// </summary>
	public sealed class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	/// <summary>
	/// Plays in real time (time scale does not pause it). A non-looping clip stops after its length.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float pitch = 1f;
		bool m_playing;
		float m_startTime;

		public bool isPlaying
		{
			get
			{
				if (m_playing && !loop && (clip == null || Time.realtimeSinceStartup - m_startTime >= clip.length / pitch))
					m_playing = false;
				return m_playing;
			}
		}

		public void Play()
		{
			m_playing = true;
			m_startTime = Time.realtimeSinceStartup;
			Console.WriteLine("[sound] play " + (clip != null ? clip.name : "(none)") + (loop ? " (loop)" : ""));
		}

		public void Stop()
		{
			if (isPlaying)
				Console.WriteLine("[sound] stop " + clip.name);
			m_playing = false;
		}
	}

	/// <summary>
	/// Alive for duration plus startLifetime seconds of scaled time after Play (while looping, until
	/// Stop).
	/// </summary>
	public sealed class ParticleSystem : Component
	{
		public bool loop = true;
		public float duration = 5f;
		public float startLifetime = 5f;
		bool m_playing;
		float m_startTime;

		public void Play()
		{
			m_playing = true;
			m_startTime = Time.time;
		}

		public void Stop()
		{
			m_playing = false;
		}

		public void Clear()
		{
		}

		public bool IsAlive()
		{
			return m_playing && (loop || Time.time - m_startTime < duration + startLifetime);
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public abstract bool OverlapPoint(Vector2 point);
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		public override bool OverlapPoint(Vector2 point)
		{
			Vector2 center = transform.position;
			return (point - center).magnitude <= radius;
		}
	}

	public static class Physics2D
	{
		/// <summary>
		/// The enabled collider of an active object under the point; where several are, the one in
		/// front (lowest z).
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D found = null;
			foreach (GameObject go in Engine.ActiveObjects())
			{
				Collider2D collider = go.GetComponent<Collider2D>();
				if (collider != null && collider.enabled && collider.OverlapPoint(point)
					&& (found == null || go.transform.position.z < found.transform.position.z))
					found = collider;
			}
			return found;
		}
	}

	/// <summary>
	/// Orthographic only: orthographicSize is half the view's height in world units, centred on the
	/// camera's position.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2f * orthographicSize / Screen.height;
			Vector3 center = transform.position;
			return new Vector3(center.x + (position.x - Screen.width / 2f) * unitsPerPixel,
				center.y + (position.y - Screen.height / 2f) * unitsPerPixel, center.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pixelsPerUnit = Screen.height / (2f * orthographicSize);
			Vector3 center = transform.position;
			return new Vector3(Screen.width / 2f + (position.x - center.x) * pixelsPerUnit,
				Screen.height / 2f + (position.y - center.y) * pixelsPerUnit, position.z - center.z);
		}
	}
}
