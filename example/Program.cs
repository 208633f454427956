// The host example: does the engine's part for the game's scripts. It builds what the scene and its
// prefabs would hold (Scene.cs), then runs frames of 1/30 s, reading one command a line from standard
// input, and prints a screen line after each:
//   wait S      runs frames for S seconds
//   tap X Y     a finger touches screen pixel (X, Y), origin bottom left, and lifts on the next frame
//   click NAME  the shown button named NAME is clicked
//   key escape  the back key goes down for one frame
// A line starting with # is a comment.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 1f / 30f;

	public static int Main()
	{
		Camera camera = Scene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				continue;
			if (!Run(words))
				Console.WriteLine("[host] unknown command: " + line.Trim());
			Console.WriteLine(ScreenLine(camera));
		}
		return 0;
	}

	/// <summary>
	/// Runs frames of FrameTime for that many seconds.
	/// </summary>
	public static void Wait(float seconds)
	{
		int frames = (int)Math.Round(seconds / FrameTime);
		for (int i = 0; i < frames; i++)
			Engine.Frame(FrameTime);
	}

	static bool Run(string[] words)
	{
		switch (words[0])
		{
			case "wait":
				if (words.Length != 2)
					return false;
				Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				return true;
			case "tap":
				if (words.Length != 3)
					return false;
				Vector2 position = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				Input.SetTouches(new Touch { fingerId = 0, position = position, phase = TouchPhase.Began });
				Engine.Frame(FrameTime);
				Input.SetTouches(new Touch { fingerId = 0, position = position, phase = TouchPhase.Ended });
				Engine.Frame(FrameTime);
				return true;
			case "click":
				if (words.Length != 2)
					return false;
				if (!UICamera.Click(words[1]))
					Console.WriteLine("[host] no click on " + words[1]);
				Engine.Frame(FrameTime);
				return true;
			case "key":
				if (words.Length != 2 || words[1] != "escape")
					return false;
				Input.SetKeyDown(KeyCode.Escape);
				Engine.Frame(FrameTime);
				return true;
		}
		return false;
	}

	/// <summary>
	/// Game time, the game state, the shown panels with their shown labels, and each active unit
	/// with its screen pixel and state.
	/// </summary>
	public static string ScreenLine(Camera camera)
	{
		List<string> parts = new List<string>();
		parts.Add(string.Format(CultureInfo.InvariantCulture, "[screen] t={0:F1} {1}", Time.time, GameManager.Instance.currentGameState));
		UIManager ui = UIManager.instance;
		MonoBehaviour[] panels = { ui.mainUI, ui.ingameUI, ui.pauseUI, ui.resultUI, ui.tipUI, ui.popupUI, ui.quitPopupUI };
		foreach (MonoBehaviour panel in panels)
		{
			if (panel.gameObject.activeInHierarchy)
				parts.Add(panel.gameObject.name + ": " + string.Join(", ", Labels(panel.transform)));
		}
		List<string> units = new List<string>();
		if (ObjectPools.Instance.activeObjects.ContainsKey(ObjectType.Unit))
		{
			foreach (List<TObject> list in ObjectPools.Instance.activeObjects[ObjectType.Unit].Values)
			{
				foreach (TObject unit in list)
				{
					Vector3 pixel = camera.WorldToScreenPoint(unit.transform.position);
					units.Add(string.Format("{0} {1},{2} {3}", unit.modelSkeleton.skeleton.Skin, Mathf.RoundToInt(pixel.x), Mathf.RoundToInt(pixel.y),
						unit.currentState.ToString().Replace("FSM_STATE_ID_", "")));
				}
			}
		}
		parts.Add("units: " + string.Join("; ", units));
		return string.Join(" | ", parts);
	}

	static List<string> Labels(Transform parent)
	{
		List<string> texts = new List<string>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			UILabel label = child.GetComponent<UILabel>();
			if (label != null)
				texts.Add(label.text);
			texts.AddRange(Labels(child));
		}
		return texts;
	}
}
