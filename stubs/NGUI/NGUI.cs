// Stand-in for the NGUI kit's types (UICamera, UIButton, EventDelegate, UILabel, UIRoot, RealTime):
// a touch or the host's click on a button runs its onClick delegates; no drawing.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Sits on a camera. While useTouch is on, a touch that begins over a collider clicks the UIButton
/// on that collider's object.
/// </summary>
public class UICamera : MonoBehaviour
{
	public static List<UICamera> list = new List<UICamera>();

	public bool useKeyboard = true;
	public bool useMouse = true;
	public bool useController = true;
	public bool useTouch = true;

	void Awake()
	{
		list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}

	void Update()
	{
		if (!useTouch)
			return;
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase != TouchPhase.Began)
				continue;
			Vector3 world = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0f));
			Collider2D collider = Physics2D.OverlapPoint(world);
			UIButton button = collider != null ? collider.GetComponent<UIButton>() : null;
			if (button != null)
				button.OnClick();
		}
	}

	/// <summary>
	/// The host's click on the shown button whose object has that name, refused (false) while no
	/// camera takes touches.
	/// </summary>
	public static bool Click(string objectName)
	{
		GameObject go = GameObject.Find(objectName);
		UIButton button = go != null ? go.GetComponent<UIButton>() : null;
		if (button == null || !list.Exists(cam => cam.useTouch && cam.gameObject.activeInHierarchy))
			return false;
		button.OnClick();
		return true;
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public void OnClick()
	{
		foreach (EventDelegate del in new List<EventDelegate>(onClick))
			del.Execute();
	}
}

/// <summary>
/// A target behaviour and the name of its method to call; cloned with its object, the target
/// follows to the clone.
/// </summary>
[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate()
	{
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(target, null);
	}
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIRoot : MonoBehaviour
{
	public int manualWidth = 640;
	public int manualHeight = 1136;
}

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
}
