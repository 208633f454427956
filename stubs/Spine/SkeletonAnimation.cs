// Stand-in for the Spine runtime's SkeletonAnimation: a skin and facing, and one named animation at a
// time that ends after its length (set per name on the prefab, as skeleton data would hold it).
using System;
using System.Collections.Generic;
using UnityEngine;

public class Skeleton
{
	public string Skin { get; private set; }
	public bool FlipX { get; set; }

	public void SetSkin(string skinName)
	{
		Skin = skinName;
	}
}

public class SkeletonAnimation : MonoBehaviour
{
	public List<string> animationNames = new List<string>();
	public List<float> animationLengths = new List<float>();
	public bool loop;
	public float timeScale = 1f;

	Skeleton m_skeleton = new Skeleton();
	float m_time;

	public Skeleton skeleton { get { return m_skeleton; } }

	public string AnimationName { get; private set; }

	/// <summary>
	/// Raised once with the animation's name when a non-looping animation has played its length.
	/// </summary>
	public event Action<string> Complete;

	public void SetLength(string animationName, float seconds)
	{
		animationNames.Add(animationName);
		animationLengths.Add(seconds);
	}

	public void SetAnimation(string animationName, bool loop, float speed)
	{
		AnimationName = animationName;
		this.loop = loop;
		timeScale = speed;
		m_time = 0f;
	}

	void Update()
	{
		if (AnimationName == null || loop || m_time < 0f)
			return;
		m_time += Time.deltaTime * timeScale;
		int index = animationNames.IndexOf(AnimationName);
		if (m_time >= (index >= 0 ? animationLengths[index] : 1f))
		{
			m_time = -1f;
			if (Complete != null)
				Complete(AnimationName);
		}
	}
}
