// What the game's scene and prefabs would hold, built in code: the prefabs and blank placeholders
// registered under the paths the scripts load, then the scene's objects with their fields set.
using System;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Registers the assets and builds the scene; returns the camera that shows the play area.
	/// </summary>
	public static Camera Build()
	{
		// The assets are registered under their paths before any scene object is created, so every
		// path can already be loaded when the scene's components come into being.
		BuildAssets();

		GameObject cameraObject = new GameObject("Main Camera");
		// At z = -10 the camera sits in front of the play area at z = 0, where the guide points
		// are placed.
		cameraObject.transform.position = new Vector3(0f, 0f, -10f);
		Camera camera = cameraObject.AddComponent<Camera>();
		// 1136 pixels tall at 100 pixels a unit.
		camera.orthographicSize = 5.68f;
		// UICamera goes on the camera's own object; Program's click command goes through
		// UICamera.Click.
		cameraObject.AddComponent<UICamera>();

		BuildUI();

		new GameObject("GameManager").AddComponent<GameManager>();
		new GameObject("ObjectPools").AddComponent<ObjectPools>();
		new GameObject("EffectObjectPool").AddComponent<EffectObjectPool>();
		// The guide lines become children of the RespawnManager's object and fill its pattern
		// lists.
		BuildGuideLines(new GameObject("RespawnManager").AddComponent<RespawnManager>());

		AnimController animController = new GameObject("AnimController").AddComponent<AnimController>();
		GameObject cameraman = Child(animController.gameObject, "Cameraman");
		cameraman.AddComponent<SkeletonAnimation>();
		// AnimController reaches the cameraman's skeleton only through this SpineAnimationManager
		// on the child.
		animController.cameraman = cameraman.AddComponent<SpineAnimationManager>();
		return camera;
	}

	static void BuildAssets()
	{
		// The music clip is 60 s long; each effect clip is registered as "effect/" plus its enum
		// name, 0.6 s long for walk and 0.3 s for any other name.
		Resources.Register("bgm/bgm", new AudioClip("bgm/bgm", 60f));
		foreach (SoundManager.effectSoundName sound in Enum.GetValues(typeof(SoundManager.effectSoundName)))
		{
			// The none and outofindex values get no clip.
			if (sound != SoundManager.effectSoundName.none && sound != SoundManager.effectSoundName.outofindex)
				Resources.Register("effect/" + sound, new AudioClip("effect/" + sound, sound == SoundManager.effectSoundName.walk ? 0.6f : 0.3f));
		}

		GameObject unitPrefab = Prefab("Unit/Unit");
		SkeletonAnimation skeleton = unitPrefab.AddComponent<SkeletonAnimation>();
		// These lengths set how long one pass of run and of hit lasts on the unit's skeleton.
		skeleton.SetLength("run", 0.8f);
		skeleton.SetLength("hit", 0.5f);
		unitPrefab.AddComponent<SpineAnimationManager>();
		Unit unit = unitPrefab.AddComponent<Unit>();
		GameObject trigger = Child(unitPrefab, "Trigger");
		CircleCollider2D collider = trigger.AddComponent<CircleCollider2D>();
		// A radius of 0.5 units is 50 screen pixels at this camera's 100 pixels a unit.
		collider.radius = 0.5f;
		UnitTrigger unitTrigger = trigger.AddComponent<UnitTrigger>();
		unitTrigger.unit = unit;
		// Clicking the trigger calls UnitTrigger.Shoot, which knows its unit through the field set
		// just above.
		Button(trigger, unitTrigger, "Shoot");
		// The unit's colliders array holds just this one trigger collider.
		unit.colliders = new Collider2D[] { collider };

		GameObject soundManagerPrefab = Prefab("Sound/SoundManager");
		SoundManager soundManager = soundManagerPrefab.AddComponent<SoundManager>();
		// bgmSource is the prefab's own AudioSource, and soundSourcePool is an empty child.
		soundManager.bgmSource = soundManagerPrefab.AddComponent<AudioSource>();
		soundManager.soundSourcePool = Child(soundManagerPrefab, "SoundSourcePool");

		GameObject soundObjectPrefab = Prefab("Sound/SoundObject");
		// Each SoundObject finds this AudioSource on first use instead of adding one of its own.
		soundObjectPrefab.AddComponent<AudioSource>();
		soundObjectPrefab.AddComponent<SoundObject>();

		GameObject footPrefab = Prefab("Effect/Foot");
		ParticleSystem particle = footPrefab.AddComponent<ParticleSystem>();
		// One non-looping burst: the system emits for 0.5 s and each particle lives 1 s.
		particle.loop = false;
		particle.duration = 0.5f;
		particle.startLifetime = 1f;
		// ParticleEffect is the EffectObject that EffectObjectPool takes from each copy with
		// GetComponent<EffectObject>.
		footPrefab.AddComponent<ParticleEffect>();
	}

	static void BuildUI()
	{
		// Each panel is a child of UI Root whose component is stored in a UIManager field; its
		// buttons call UIManager methods, or the panel's own HideUI, by name.
		GameObject root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();
		UIManager ui = root.AddComponent<UIManager>();

		GameObject main = Child(root, "Main");
		ui.mainUI = main.AddComponent<MainUI>();
		Button(Child(main, "Start"), ui, "OnClickGameStart");
		Button(Child(main, "Ranking"), ui, "OnClickRankingBtn");
		GameObject sound = Child(main, "Sound");
		Button(sound, ui, "OnClickSoundBtn");
		// MainUI.Refresh shows one of these two labels after the music setting.
		ui.mainUI.soundOn = Label(sound, "SoundOn", "sound on");
		ui.mainUI.soundOff = Label(sound, "SoundOff", "sound off");
		Button(Child(main, "Facebook"), ui, "OnClickFaceBookBtn");
		Button(Child(main, "MoreGames"), ui, "OnClickMoreGame");
		Button(Child(main, "Info"), ui, "OnClickInfoBtn");

		GameObject ingame = Child(root, "Ingame");
		ui.ingameUI = ingame.AddComponent<IngameUI>();
		ui.ingameUI.scoreLabel = Label(ingame, "Score", "0").GetComponent<UILabel>();
		Button(Child(ingame, "Pause"), ui, "OnClickPauseBtn");

		GameObject pause = Child(root, "Paused");
		ui.pauseUI = pause.AddComponent<PauseUI>();
		// Resume calls the same handler as the main screen's Start.
		Button(Child(pause, "Resume"), ui, "OnClickGameStart");
		Button(Child(pause, "Retry"), ui, "OnClickRetryBtn");
		Button(Child(pause, "Home"), ui, "OnClickHomeBtn");

		GameObject result = Child(root, "Result");
		ui.resultUI = result.AddComponent<ResultUI>();
		ui.resultUI.scoreLabel = Label(result, "ResultScore", "0").GetComponent<UILabel>();
		ui.resultUI.bestLabel = Label(result, "Best", "0").GetComponent<UILabel>();
		ui.resultUI.missObject = Label(result, "Miss", "miss");
		ui.resultUI.runAwayObject = Label(result, "RunAway", "a thief got away");
		Button(Child(result, "Retry"), ui, "OnClickRetryBtn");
		Button(Child(result, "Home"), ui, "OnClickHomeBtn");
		Button(Child(result, "Ranking"), ui, "OnClickRankingBtn");

		GameObject tip = Child(root, "Tip");
		ui.tipUI = tip.AddComponent<TipUI>();
		Label(tip, "TipText", "tap the thieves, spare the carpenters");
		Button(Child(tip, "TipClose"), ui.tipUI, "HideUI");

		GameObject popup = Child(root, "Popup");
		ui.popupUI = popup.AddComponent<PopupUI>();
		Label(popup, "PopupText", "more games");
		Button(Child(popup, "PopupClose"), ui.popupUI, "HideUI");

		GameObject quit = Child(root, "Quit");
		// The quit prompt reuses PopupUI, so showing it also sets PopupUI.isOpened.
		ui.quitPopupUI = quit.AddComponent<PopupUI>();
		Label(quit, "QuitText", "quit?");
		Button(Child(quit, "QuitClose"), ui.quitPopupUI, "HideUI");

		// All seven panels start hidden, and ScreenLine lists a panel only while it is active.
		foreach (GameObject panel in new GameObject[] { main, ingame, pause, result, tip, popup, quit })
			panel.SetActive(false);
	}

	/// <summary>
	/// Guide lines of each grade, each entering from outside the screen (x beyond ±3.2 or y beyond
	/// ±5.68) and leaving it.
	/// </summary>
	static void BuildGuideLines(RespawnManager respawnManager)
	{
		// After the speed come x, y pairs: this line runs (-4, 2) to (0, 2.5) to (4, 2), from
		// beyond the left edge at -3.2 to beyond the right edge at 3.2.
		respawnManager.easyPatterns.Add(Line(respawnManager, 1f, -4f, 2f, 0f, 2.5f, 4f, 2f));
		respawnManager.easyPatterns.Add(Line(respawnManager, 1f, 4f, -1f, 0f, -1.5f, -4f, -1f));
		respawnManager.easyPatterns.Add(Line(respawnManager, 1f, -4f, -3f, 0f, 0f, 4f, 3f));
		// Speed rises with the grade: 1 for easy, 1.2 for nomal, 1.4 for hard, 1.6 for hell; y =
		// 6.5 lies beyond the top edge at 5.68.
		respawnManager.nomalPatterns.Add(Line(respawnManager, 1.2f, 0f, 6.5f, 1f, 0f, 0f, -6.5f));
		respawnManager.nomalPatterns.Add(Line(respawnManager, 1.2f, 4f, 3f, -1f, 1f, -4f, -2f));
		respawnManager.nomalPatterns.Add(Line(respawnManager, 1.2f, -4f, 0f, 2f, -2f, -2f, -4f, 4f, -4.5f));
		respawnManager.hardPatterns.Add(Line(respawnManager, 1.4f, 4f, 4f, -2f, 2f, 2f, -1f, -4f, -3f));
		respawnManager.hardPatterns.Add(Line(respawnManager, 1.4f, -1f, -6.5f, -2f, 2f, 2f, 2f, 1f, -6.5f));
		respawnManager.hardPatterns.Add(Line(respawnManager, 1.4f, -4f, 1f, 2f, 3f, -2f, -3f, 4f, -1f));
		respawnManager.hellPatterns.Add(Line(respawnManager, 1.6f, 4f, -4f, -2f, -2f, 2f, 0f, -2f, 2f, 4f, 4f));
		respawnManager.hellPatterns.Add(Line(respawnManager, 1.6f, 0f, 6.5f, -2.5f, 2f, 2.5f, 0f, -2.5f, -2f, 0f, -6.5f));
		respawnManager.hellPatterns.Add(Line(respawnManager, 1.6f, -4f, 3f, 2.5f, 3f, -2.5f, -3f, 4f, -3f));
	}

	/// <summary>
	/// Two numbers make one point, so (-4, 2, 0, 2.5, 4, 2) gives three points; each gets the
	/// line's speed and is added in the order given.
	/// </summary>
	static GuideLine Line(RespawnManager respawnManager, float moveSpeed, params float[] points)
	{
		// Every line is a child named GuideLine under the RespawnManager's object.
		GameObject lineObject = Child(respawnManager.gameObject, "GuideLine");
		GuideLine line = lineObject.AddComponent<GuideLine>();
		for (int i = 0; i < points.Length; i += 2)
		{
			GameObject pointObject = Child(lineObject, "GuidePoint");
			// Set as a world position, so the parent's place does not shift the point.
			pointObject.transform.position = new Vector3(points[i], points[i + 1], 0f);
			GuidePoint point = pointObject.AddComponent<GuidePoint>();
			point.moveSpeed = moveSpeed;
			line.guidePoints.Add(point);
		}
		return line;
	}

	static GameObject Prefab(string path)
	{
		// The object is named after the last path part: Sound/SoundObject gives SoundObject.
		GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Resources.Register(path, prefab);
		return prefab;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static GameObject Label(GameObject parent, string name, string text)
	{
		GameObject labelObject = Child(parent, name);
		// Returns the GameObject; callers that need the label itself take it with
		// GetComponent<UILabel>.
		labelObject.AddComponent<UILabel>().text = text;
		return labelObject;
	}

	static void Button(GameObject buttonObject, MonoBehaviour target, string methodName)
	{
		// The handler is named by a string, so renaming a method such as OnClickGameStart breaks
		// its button without any compile error.
		buttonObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, methodName));
	}
}
