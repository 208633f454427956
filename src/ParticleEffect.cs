/*
 * Plays a ParticleSystem when the effect is shown. A non-looping system hides itself once its
 * particles can have finished. Hiding stops the system and clears its particles.
 */
using UnityEngine;
using System.Collections;

public class ParticleEffect : EffectObject
{
  

  private ParticleSystem	m_particle	= null;

	private void Awake()
	{
    m_particle = GetComponent<ParticleSystem>();
    if (m_particle == null)
    {
      // Adds a ParticleSystem when the object lacks one, so m_particle is set after Awake.
      m_particle = this.gameObject.AddComponent<ParticleSystem>();
    }
	}

  public override void ShowObject(endEventListner eventTrigger = null)
	{
    base.ShowObject(eventTrigger);

		if (m_particle != null)
		{
      m_particle.Play();
			if (m_particle.loop == false)
			{
				// Waits for the last particle's lifetime after emission ends: startLifetime 1 and
				// duration 2 hide after 3 seconds.
				StartCoroutine(delayHideObject(m_particle.startLifetime + m_particle.duration));
			}
    }

  }

	private IEnumerator delayHideObject(float time)
	{
		yield return new WaitForSeconds(time);
		HideObject();
	}

  public override void HideObject()
  {
    if (m_isShow == false)
      return;
    base.HideObject();
    if (m_particle != null)
    {
      m_particle.Stop();
      m_particle.Clear();
      m_particle.IsAlive();
    }
  }
}
