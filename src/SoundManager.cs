/*
 * Lazily created, scene-persistent audio singleton: the first access to instance instantiates the
 * Sound/SoundManager prefab, and its Awake initialises it once. Clips are looked up by a type/name
 * path and cached. Effects play on pooled SoundObject voices, at most five per clip, reused round
 * robin. Each voice returns itself to the pool through the callback it gets when its clip
 * finishes. Effects and named music tracks only start while the music setting read from
 * PlayerPrefsManager is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
public class SoundManager : MonoBehaviour 
{
	private static SoundManager s_instance;


	protected Transform m_cachedTransform;

	/// <summary>
	/// Idle voices, pre-filled with ten in CreateSoundPools and grown on demand by GetSoundObject.
	/// </summary>
	Queue<SoundObject> m_soundObjectPool = new Queue<SoundObject> ();
	[Serializable]
	public class ActiveSoundInfo
	{
		/// <summary>
		/// Position in activeSoundObjList of the voice used last.
		/// </summary>
		public int index = 0;
		public float lastPlayTime = 0;
		public List<SoundObject> activeSoundObjList = new List<SoundObject>();
	}
	Dictionary<AudioClip, ActiveSoundInfo> m_activeSoundInfo = new Dictionary<AudioClip, ActiveSoundInfo> ();
	Dictionary<string, AudioClip> m_sounds = new Dictionary<string, AudioClip> ();

	public GameObject soundSourcePool;
	public AudioSource bgmSource;

	bool m_isInited = false;
	bool m_bgmOn = false;

	/// <summary>
	/// Name of the last requested track, so repeated PlayBgm calls with the same name do nothing.
	/// </summary>
	string m_prevBgm = string.Empty;

	float m_bgmVolume = 0;
	float m_effectVolume = 0;



	public static SoundManager instance 
	{
		get 
		{
			if (s_instance == null) 
			{
				CreateSoundManager ();
			}

			return s_instance;
		}
	}
	public Transform cachedTransform
	{
		get 
		{
			if( m_cachedTransform == null)
				m_cachedTransform = transform;
			return m_cachedTransform;
		}
	}

	public static void CreateSoundManager ()
	{
		if (s_instance == null) 
		{
			GameObject soundManagerAsset	= ResourcesManager.LoadAsset<GameObject>("Sound/SoundManager");
			GameObject go					= Instantiate(soundManagerAsset);
			s_instance						= go.GetComponent <SoundManager> ();
		}
	}

	void Awake ()
	{
		// Keeps the manager across scene loads; OnDestroy clears s_instance so the next access
		// builds a new one.
		DontDestroyOnLoad (gameObject);

		_init ();
	}
	void OnDestroy ()
	{
		s_instance = null;
	}


	public void init()
	{
		_init ();
	}
	void _init ()
	{
		// Guarded so that Awake and init together load and pool only once.
		if (!m_isInited) 
		{
			m_bgmVolume = 1.0f;
			m_effectVolume = 1.0f;

			m_bgmOn = PlayerPrefsManager.IsOnMusic ();

			LoadSound ();
			CreateSoundPools ();

			m_isInited = true;
		}
	}
	/// <summary>
	/// Re-reads the music setting, then stops or restarts the current track to match it; both
	/// volumes are set back to full.
	/// </summary>
	public void ChangeVolum()
	{
		m_bgmVolume = 1.0f;
		m_effectVolume = 1.0f;

		m_bgmOn = PlayerPrefsManager.IsOnMusic ();

		if (!m_bgmOn) 
		{
			StopBgm ();
		}
		else 
		{
			if (!bgmSource.isPlaying) 
			{
				PlayBgm ();
			}
		}
	}
	public void setParent( Transform parent)
	{
		transform.parent = parent;
		transform.localPosition = Vector3.zero;
	}
	public void setParent( Camera camera)
	{
		transform.parent = camera.transform;
		transform.localPosition = Vector3.zero;
	}
	public void SoundClear()
	{
		m_sounds.Clear ();
	}
	public void LoadSound()
	{
		m_sounds.Clear ();
	}
	public void StopBgm()
	{
		bgmSource.Stop ();
	}
	public void PlayBgm()
	{
		bgmSource.Play ();
	}
	public void PlayBgm(SoundType soundType, string name, float volume = 1.0f)
	{
		if (m_prevBgm != name) 
		{
			AudioClip audioClip = _GetAudioClip (soundType, name);
			if (audioClip != null) 
			{
				bgmSource.clip = audioClip;

				if (m_bgmOn) 
				{
					bgmSource.volume = m_bgmVolume * volume;
					bgmSource.loop = true;
					bgmSource.pitch = 1.0f;
					bgmSource.Play ();
				}
			}
			// m_prevBgm is updated even when the clip is missing or music is off, so the same name
			// is not tried again until another track is requested.
			m_prevBgm = name;
		}
	}
		
	void  CreateSoundPools()
	{
		for (int i = 0; i < 10; i++) 
		{
			GameObject obj	= ResourcesManager.LoadAsset<GameObject>("Sound/SoundObject");
			GameObject go	= Instantiate(obj);
			go.transform.parent = soundSourcePool.transform;
			go.transform.localPosition = Vector3.zero;
			m_soundObjectPool.Enqueue(go.GetComponent<SoundObject>());
		}
	}
	SoundObject GetSoundObject ()
	{
		if (m_soundObjectPool.Count > 0) 
		{
			return m_soundObjectPool.Dequeue ();
		}

		// An empty pool creates a fresh voice instead of failing; that voice joins the pool when
		// its clip ends.
		GameObject obj	= ResourcesManager.LoadAsset<GameObject>("Sound/SoundObject");
		GameObject go	= Instantiate(obj);
		go.transform.parent = soundSourcePool.transform;
		go.transform.localPosition = Vector3.zero;
		return go.GetComponent<SoundObject>();
	}
	public void StopSound(SoundType soundType, string name)
	{
		AudioClip audioClip = _GetAudioClip (soundType, name);
		if (audioClip != null) 
		{
			if (m_activeSoundInfo.ContainsKey(audioClip)) 
			{
				ActiveSoundInfo info = m_activeSoundInfo[audioClip];
				if (info.activeSoundObjList.Count > 0) 
				{
					// This only stops the most recently used voice for the clip, not all of them. An
					// index left beyond the end by an ended voice means the last one in the list.
					info.activeSoundObjList [Mathf.Min (info.index, info.activeSoundObjList.Count - 1)].StopSound();
				}
			}
		}
	}
	public SoundObject PlayUISound(SoundType soundType, string name, bool isLoop = false)
	{
		// Effects are also silent while the music setting is off.
		if (m_bgmOn) 
		{
			AudioClip audioClip = _GetAudioClip (soundType, name);
			if (audioClip != null) 
			{
				ActiveSoundInfo info = null;
				if (m_activeSoundInfo.ContainsKey (audioClip)) {
					info = m_activeSoundInfo [audioClip];
				} else {
					info = new ActiveSoundInfo ();
					m_activeSoundInfo.Add(audioClip, info);
				}

				// With five voices busy, the next one in turn is restarted, e.g. index 4 wraps to
				// 0; otherwise a new voice is taken from the pool.
				if (info.activeSoundObjList.Count >= 5) 
				{
					info.index = (info.index + 1) % 5;
				}
				else 
				{
					info.activeSoundObjList.Add (GetSoundObject ());
					info.index = info.activeSoundObjList.Count - 1;
				}


				info.lastPlayTime = RealTime.time;


				SoundObject soundObj = info.activeSoundObjList [info.index];
				// The end callback removes the voice from this clip's list and returns it to the
				// pool.
				soundObj.PlaySound (audioClip, () => {
					info.activeSoundObjList.Remove (soundObj);
					m_soundObjectPool.Enqueue(soundObj);
				}, m_effectVolume, isLoop);
				return soundObj;
			}
		}
		return null;
	}
	public void PlaySound(SoundType soundType, string name, bool isLoop = false)
	{
		if (m_bgmOn) 
		{
			AudioClip audioClip = _GetAudioClip (soundType, name);
			if (audioClip != null) 
			{
				ActiveSoundInfo info = null;
				if (m_activeSoundInfo.ContainsKey (audioClip)) 
				{
					info = m_activeSoundInfo [audioClip];

					// Unlike PlayUISound, this drops a repeat of the same clip that comes within
					// 0.1 s of its last start.
					if (info.lastPlayTime + 0.1f > RealTime.time) 
					{
						return;
					}

				} 
				else 
				{
					info = new ActiveSoundInfo ();
					m_activeSoundInfo.Add(audioClip, info);
				}

				if (info.activeSoundObjList.Count >= 5) 
				{
					info.index = (info.index + 1) % 5;
				}
				else 
				{
					info.activeSoundObjList.Add (GetSoundObject ());
					info.index = info.activeSoundObjList.Count - 1;
				}


				info.lastPlayTime = RealTime.time;


				SoundObject soundObj = info.activeSoundObjList [info.index];
				soundObj.PlaySound (audioClip, () => {
					info.activeSoundObjList.Remove (soundObj);
					m_soundObjectPool.Enqueue(soundObj);
				}, m_effectVolume, isLoop);
			}
		}
	}




	AudioClip _GetAudioClip(SoundType soundType, string name)
	{
		// SoundType.effect with "shot" gives the key "effect/shot", which serves as both the cache
		// key and the resource path.
		string nameKey = string.Format("{0}/{1}", soundType.ToString(), name);
		AudioClip audioClip = null;
		if (m_sounds.ContainsKey (nameKey)) 
		{
			audioClip = m_sounds [nameKey];
		} 
		else 
		{
			audioClip = ResourcesManager.LoadAsset<AudioClip> (nameKey);
			// Failed loads are not cached, so a missing clip is loaded again on every request.
			if (audioClip != null) 
			{
				m_sounds.Add (nameKey, audioClip);
			} 
		}
		return audioClip;
	}

	public enum SoundType
	{
		bgm,
		effect,
		outofindex
	}

	public enum bgmSoundName
	{
		none = -1,
		bgm,
		outofindex
	}
	public enum effectSoundName
	{
		none = -1,
		main_btn,
		shot,
		shot_ready,
		thief_die,
		walk,
		outofindex
	}
}
