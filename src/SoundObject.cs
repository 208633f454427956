using UnityEngine;

/// <summary>
/// One voice of SoundManager's pool. The callback runs once when the sound ends or is stopped,
/// which is how SoundManager takes the object back.
/// </summary>
public class SoundObject : MonoBehaviour
{
	private AudioSource m_audioSource = null;
	private System.Action m_callback = null;
	private bool m_isPlaying = false;

	//----------------------------------------------------- Properties -----------------------------------------------
	private AudioSource audioSource
	{
		get
		{
			if (m_audioSource == null)
			{
				m_audioSource = GetComponent<AudioSource>();
				if (m_audioSource == null)
				{
					m_audioSource = gameObject.AddComponent<AudioSource>();
				}
			}
			return m_audioSource;
		}
	}

	//----------------------------------------------------- Events ---------------------------------------------------
	private void Update()
	{
		// A non-looping clip stops by itself once it has played its length.
		if (m_isPlaying && !audioSource.isPlaying)
		{
			m_isPlaying = false;
			_RunCallback();
		}
	}

	//----------------------------------------------------- Methods ---------------------------------------------------
	/// <summary>
	/// Playing again while still playing replaces the clip and the callback; the old callback is not
	/// run.
	/// </summary>
	public void PlaySound(AudioClip clip, System.Action callback, float volume, bool isLoop)
	{
		m_callback = callback;

		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.loop = isLoop;
		audioSource.pitch = 1.0f;
		audioSource.Play();

		m_isPlaying = true;
	}

	/// <summary>
	/// Does nothing when already stopped, so the callback never runs twice.
	/// </summary>
	public void StopSound()
	{
		if (!m_isPlaying)
		{
			return;
		}

		m_isPlaying = false;
		audioSource.Stop();
		_RunCallback();
	}

	private void _RunCallback()
	{
		// Cleared before the call, in case the callback plays this object again.
		System.Action callback = m_callback;
		m_callback = null;
		if (callback != null)
		{
			callback();
		}
	}
}
