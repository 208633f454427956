/*
 * Runs the game's own classes inside the test process against the engine, resetting it before and
 * after each test so no scene or object carries over. Time moves on only through Program.Wait or
 * single Engine.Frame calls of Program.FrameTime, and touches are set just before the frame that
 * reads them. Some tests build the whole scene and play through it; others add only the objects a
 * rule needs and start them with one frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Ads calls, touch axes, secure values, UI fitting and the rules the runs rest on, each on the
/// game's own classes in this process, one after another on a fresh engine.
/// </summary>
public class ScriptTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for every test, so this reset runs before each one and Dispose
	/// after it.
	/// </summary>
	public ScriptTests()
	{
		Engine.Reset();
	}

	public void Dispose()
	{
		Engine.Reset();
	}

	/// <summary>
	/// One touch of finger 0 is set, then one frame runs so the components read it during that
	/// frame.
	/// </summary>
	static void TouchFrame(TouchPhase phase, float x, float y)
	{
		Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(x, y), phase = phase });
		Engine.Frame(Program.FrameTime);
	}

	[Fact]
	public void AnIdleUnitWaitsItsTimeThenWalksOn()
	{
		Scene.Build();
		Program.Wait(3f);
		UICamera.Click("PopupClose");
		UICamera.Click("Start");
		Program.Wait(2f);
		// The first unit of the first list of active units, walking after two seconds of the run.
		TObject unit = ObjectPools.Instance.activeObjects[ObjectType.Unit][0][0];
		Assert.Equal(FSM_STATE.FSM_STATE_ID_MOVE, unit.currentState);

		// Idle for 0.5 s: still idle 0.3 s later, walking again by 0.7 s.
		CFSM.SendFSMMessage(unit, FSM_INPUT.FSM_INPUT_ID_IDLE, 0.5f);
		Program.Wait(0.3f);
		Assert.Equal(FSM_STATE.FSM_STATE_ID_IDLE, unit.currentState);
		Program.Wait(0.4f);
		Assert.Equal(FSM_STATE.FSM_STATE_ID_MOVE, unit.currentState);
	}

	[Fact]
	public void StoppingAClipAfterAnEarlierVoiceEndedStopsTheLatestVoice()
	{
		Scene.Build();
		Program.Wait(0.1f);
		string name = SoundManager.effectSoundName.main_btn.ToString();
		SoundObject first = SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, name);
		Program.Wait(0.1f);
		SoundObject second = SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, name);
		// The first voice started 0.35 s ago, the second 0.25 s ago, so the asserts need the
		// effect to last more than 0.25 s and at most 0.35 s.
		Program.Wait(0.25f);
		Assert.False(first.GetComponent<AudioSource>().isPlaying);
		Assert.True(second.GetComponent<AudioSource>().isPlaying);

		// Stopping by clip name must reach the voice still playing, not the one that ended.
		SoundManager.instance.StopSound(SoundManager.SoundType.effect, name);
		Assert.False(second.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void NamedBannersShowAndHideByNameAndAllAtOnceAndTheInterstitialOpens()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// The console is captured to collect the ads lines and restored in finally even if a call
		// throws.
		Console.SetOut(output);
		try
		{
			NativeADManager ads = NativeADManager.instance;
			ads.Init();
			ads.CreateAdBanner(TextAnchor.UpperCenter, "top");
			ads.CreateAdBanner(10, 20, "side");
			ads.HideBanner("top");
			// Hiding an unknown name prints nothing, as the expected list shows.
			ads.HideBanner("none");
			ads.ShowBanner("top");
			// Without a name, hide and show act on every banner in the order they were created.
			ads.HideBanner();
			ads.ShowBanner();
			ads.ShowtInterstitialAd();
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal(new string[] {
			"[ads] banner shown (UpperCenter, SMART_BANNER)", "[ads] banner shown (10, 20, BANNER)",
			"[ads] banner hidden (UpperCenter, SMART_BANNER)", "[ads] banner shown (UpperCenter, SMART_BANNER)",
			"[ads] banner hidden (UpperCenter, SMART_BANNER)", "[ads] banner hidden (10, 20, BANNER)",
			"[ads] banner shown (UpperCenter, SMART_BANNER)", "[ads] banner shown (10, 20, BANNER)",
			"[ads] interstitial shown" }, Array.FindAll(output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries),
			// The start-up's own bottom banner, left in the ads manager by an earlier scene in this process.
			line => !line.Contains("LowerCenter")));
	}

	[Fact]
	public void ADragGivesAxesAndOnlyAShortFastDragGivesASwipe()
	{
		GameObject go = new GameObject("Axis");
		AxisControllerBase axis = go.AddComponent<AxisControllerBase>();
		axis.TouchCamera = go.AddComponent<Camera>();
		List<Vector2> moves = new List<Vector2>();
		List<Vector2> swipes = new List<Vector2>();
		axis.OnAxisMove += move => moves.Add(move);
		axis.OnSwipe += dir => swipes.Add(dir);

		// A 60 px upward drag in screen y gives AxisY -1, and Ended gives the swipe (0, 1) and
		// zeroes the axis.
		TouchFrame(TouchPhase.Began, 100f, 500f);
		TouchFrame(TouchPhase.Moved, 100f, 560f);
		Assert.Equal(0f, axis.AxisX);
		Assert.Equal(-1f, axis.AxisY);
		Assert.Equal(new Vector2(0f, -1f), moves[moves.Count - 1]);
		TouchFrame(TouchPhase.Ended, 100f, 560f);
		Assert.Equal(new List<Vector2> { new Vector2(0f, 1f) }, swipes);
		Assert.Equal(0f, axis.AxisY);

		// This drag covers 100 px over twelve frames and must add no swipe.
		TouchFrame(TouchPhase.Began, 300f, 500f);
		for (int i = 0; i < 10; i++)
			TouchFrame(TouchPhase.Moved, 300f - 10f * i, 500f);
		TouchFrame(TouchPhase.Ended, 200f, 500f);
		Assert.Single(swipes);
	}

	[Fact]
	public void ASecureVarGivesBackWhatWasSet()
	{
		Assert.True(RoundTrip(true));
		Assert.Equal((short)-1234, RoundTrip((short)-1234));
		Assert.Equal(-123456789, RoundTrip(-123456789));
		Assert.Equal(long.MaxValue - 5, RoundTrip(long.MaxValue - 5));
		Assert.Equal(3.25f, RoundTrip(3.25f));
		Assert.Equal(-1e300, RoundTrip(-1e300));
	}

	/// <summary>
	/// Thirty Set(Get()) cycles check that the value survives being stored again and again, not
	/// just once.
	/// </summary>
	static T RoundTrip<T>(T value) where T : IConvertible
	{
		CytaVan.CSecureVar<T> secure = new CytaVan.CSecureVar<T>(value);
		for (int i = 0; i < 30; i++)
			secure.Set(secure.Get());
		return secure.Get();
	}

	[Theory]
	[InlineData(720, 1280, 640, 1137)]
	[InlineData(768, 1024, 852, 1136)]
	public void TheUIRootGrowsAlongTheScreensExtraAxis(int width, int height, int manualWidth, int manualHeight)
	{
		// 720x1280 keeps width 640 and grows height to 640*1280/720, about 1137.8, which must give
		// 1137; 768x1024 keeps 1136 and gives 1136*768/1024 = 852.
		Screen.SetResolution(width, height, true);
		GameObject go = new GameObject("UI Root");
		UIRoot root = go.AddComponent<UIRoot>();
		go.AddComponent<UIManager>();
		// One frame lets UIManager start and fit the root.
		Engine.Frame(Program.FrameTime);
		Assert.Equal(manualWidth, root.manualWidth);
		Assert.Equal(manualHeight, root.manualHeight);
	}

	[Fact]
	public void GradesAdvanceEveryTenPatternsAndTheFirstGradeSendsOnlyThieves()
	{
		new GameObject("ObjectPools").AddComponent<ObjectPools>();
		RespawnManager respawn = new GameObject("RespawnManager").AddComponent<RespawnManager>();
		GuideLine easy = new GameObject("easy").AddComponent<GuideLine>();
		GuideLine nomal = new GameObject("nomal").AddComponent<GuideLine>();
		GuideLine hard = new GameObject("hard").AddComponent<GuideLine>();
		GuideLine hell = new GameObject("hell").AddComponent<GuideLine>();
		respawn.easyPatterns.Add(easy);
		respawn.nomalPatterns.Add(nomal);
		respawn.hardPatterns.Add(hard);
		respawn.hellPatterns.Add(hell);
		// One frame starts the pools and the manager before Init, with a single pattern in each
		// grade list.
		Engine.Frame(Program.FrameTime);
		respawn.Init();

		GuideLine[] expected = { easy, nomal, hard, hell, hell };
		for (int i = 0; i < 50; i++)
		{
			if (i < 10)
				Assert.True(respawn.IsEnemy());
			// Every call counts one pattern: calls 0-9 give easy, 10-19 nomal, 20-29 hard, 30-49
			// hell, and the first ten only ever send thieves.
			Assert.Same(expected[i / 10], respawn.GetCurrentGuideLine());
		}
		Assert.Equal(RespawnManager.DifficultGrade.Grade_4, respawn.difficultGrade);
		GuideLine mixed = respawn.GetCurrentGuideLine();
		// The 51st call reaches grade 5, whose pool mixes the hard and hell lists.
		Assert.Equal(RespawnManager.DifficultGrade.Grade_5, respawn.difficultGrade);
		Assert.True(mixed == hard || mixed == hell);
		Assert.Equal(2, respawn.currentPatterns.Count);
	}

	[Fact]
	public void LoadingPoolsTwentyFourHiddenUnits()
	{
		GameObject prefab = new GameObject("Unit");
		// Registered before its components are added, so the prefab itself never runs them; only
		// its clones do.
		Resources.Register("Unit/Unit", prefab);
		prefab.AddComponent<SkeletonAnimation>();
		prefab.AddComponent<SpineAnimationManager>();
		prefab.AddComponent<Unit>();
		ObjectPools pools = new GameObject("ObjectPools").AddComponent<ObjectPools>();
		Engine.Frame(Program.FrameTime);
		pools.StartCoroutine(pools.Init());

		List<TObject> units = pools.objectPools[ObjectType.Unit][0];
		// Checked with no frame after Init starts: the first unit list holds 24 clones, all hidden
		// and inactive.
		Assert.Equal(24, units.Count);
		Assert.All(units, unit => Assert.Equal(FSM_STATE.FSM_STATE_ID_HIDE, unit.currentState));
		Assert.All(units, unit => Assert.False(unit.isActive));
	}
}
