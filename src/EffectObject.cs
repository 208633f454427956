using UnityEngine;

public enum EffectType
{
	Foot
}

public delegate void endEventListner();

/// <summary>
/// Base for pooled effects. Shown and hidden by activating its gameObject; the trigger given to
/// ShowObject runs once on the next hide.
/// No Awake here: subclasses such as ParticleEffect have their own.
/// </summary>
public class EffectObject : MonoBehaviour
{
	protected bool m_isShow = false;
	protected Transform m_cachedTransform = null;
	private endEventListner m_eventTrigger = null;

	//----------------------------------------------------- Properties -----------------------------------------------
	public Transform cachedTransform
	{
		get
		{
			if (m_cachedTransform == null)
			{
				m_cachedTransform = transform;
			}
			return m_cachedTransform;
		}
	}

	//----------------------------------------------------- Methods ---------------------------------------------------
	public virtual void ShowObject(endEventListner eventTrigger = null)
	{
		m_eventTrigger = eventTrigger;
		m_isShow = true;
		gameObject.SetActive(true);
	}

	public virtual void HideObject()
	{
		m_isShow = false;
		gameObject.SetActive(false);

		// Cleared before the call, so the trigger runs once even if it shows this object again.
		endEventListner eventTrigger = m_eventTrigger;
		m_eventTrigger = null;
		if (eventTrigger != null)
		{
			eventTrigger();
		}
	}
}
