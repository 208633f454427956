using UnityEngine;

/// <summary>
/// Plays the animations of the SkeletonAnimation on the same object, and runs EndEventTrigger when
/// a non-looping animation ends.
/// </summary>
public class SpineAnimationManager : MonoBehaviour
{
	private SkeletonAnimation m_skeletonAnimation = null;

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
		skeletonAnimation.SetAnimation(name, loop, speed);
	}

	/// <summary>
	/// The skeleton raises Complete only for the non-looping animation it is playing, so a replaced
	/// animation never ends here.
	/// </summary>
	private void _OnComplete(string name)
	{
		if (EndEventTrigger != null)
		{
			EndEventTrigger();
		}
	}
}
