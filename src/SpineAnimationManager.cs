using UnityEngine;

/// <summary>
/// Plays the animations of the SkeletonAnimation on the same object, and runs EndEventTrigger when
/// a non-looping animation ends.
/// </summary>
public class SpineAnimationManager : MonoBehaviour
{
	private SkeletonAnimation m_skeletonAnimation = null;
	private string m_animationName = string.Empty;
	private bool m_loop = false;

	/// <summary>
	/// Set and cleared by the states; run once when the non-looping animation last played ends.
	/// </summary>
	public System.Action EndEventTrigger;

	//----------------------------------------------------- Properties -----------------------------------------------
	/// <summary>
	/// Found on first use rather than in Awake, so it does not depend on the order the components
	/// were added in.
	/// </summary>
	private SkeletonAnimation skeletonAnimation
	{
		get
		{
			if (m_skeletonAnimation == null)
			{
				m_skeletonAnimation = GetComponent<SkeletonAnimation>();
				if (m_skeletonAnimation != null)
				{
					m_skeletonAnimation.Complete += _OnComplete;
				}
			}
			return m_skeletonAnimation;
		}
	}

	//----------------------------------------------------- Methods ---------------------------------------------------
	public void CrossFadeAuto(string name, bool loop, float speed)
	{
		m_animationName = name;
		m_loop = loop;
		skeletonAnimation.SetAnimation(name, loop, speed);
	}

	private void _OnComplete(string name)
	{
		// An end of an animation that has since been replaced is ignored.
		if (m_loop || name != m_animationName)
		{
			return;
		}

		if (EndEventTrigger != null)
		{
			EndEventTrigger();
		}
	}
}
