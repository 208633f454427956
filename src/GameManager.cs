/*
 * Runs the game's top-level flow as a scene singleton. After a startup coroutine it moves between
 * Loading, Ready, Play, Pause and End through ChangeStageState, which starts the SetStageState
 * coroutine. While a change is under way, the changeStageState flag drops further requests and the
 * process property turns off UI camera input. Each frame, Update moves Loading straight on to
 * Ready, drives respawning during Play and polls the Escape key. CheckGameOver turns unit results
 * into points or into the End state.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour 
{
	public enum GameState {
		None = 0,
		Loading,
		Ready,
		Play,
		Pause,
		End
	};

	public GameState currentGameState;
	/// <summary>
	/// Set this only through process, so the UI cameras stay in step with it.
	/// </summary>
	private bool m_process = false;
	/// <summary>
	/// True while SetStageState runs. Requests made meanwhile are dropped, not queued.
	/// </summary>
	private bool changeStageState = false;
	/// <summary>
	/// Passed to the result UI, so it must be set before End is requested.
	/// </summary>
	private bool miss = false;

	/// <summary>
	/// Every read and write of score goes through this wrapper's Get and Set.
	/// </summary>
	private CytaVan.CSecureVar<long> se_score = new CytaVan.CSecureVar<long>();

	private static GameManager s_instance;
	public static GameManager Instance {
		get { return s_instance; }
	}
	
	public long score {
		get { return se_score.Get(); }
		private set { se_score.Set(value); }
	}

	public bool process {
		get {
			return m_process;
		}
		set {
			// Mouse input is turned off in both cases. Keyboard, controller and touch are on only
			// while no process is running.
			foreach (UICamera cam in UICamera.list)
			{
				if (cam != null)
				{
					cam.useKeyboard = !value;
					cam.useMouse = false;
					cam.useController = !value;
					cam.useTouch = !value;
				}
			}
			m_process = value;
		}
	}

	void Awake() {
		// The most recent instance to wake becomes the singleton, and OnDestroy clears it.
		s_instance = this;		
	}

	private void Start()
	{
		StartCoroutine(_init());
	}
	
	private void OnDestroy() {
		s_instance = null;
	}

	/// <summary>
	/// Startup sequence. It locks input, starts ads, waits a second, and starts the leaderboard
	/// connection without waiting for it. It then shows the main UI, loads saved prefs and music,
	/// waits another second and requests Loading. Input stays locked until that state change
	/// finishes.
	/// </summary>
	private IEnumerator _init()
	{
		process = true;
		
		// ADMOB 초기화
		NativeADManager.instance.Init();
		
		// banner 광고 출력
		NativeADManager.instance.CreateAdBanner( TextAnchor.LowerCenter, "default");
		
		yield return new WaitForSeconds(1f);

		// 리더보드 연결
		NativeGameCenterManager.instance.Connect( delegate(bool result) {
			if (result)
			{
				// 클라우드의 게임 스코아 가져오기 
				NativeGameCenterManager.instance.GetScore( delegate(GameScore gameScore) {
					// The higher of the cloud and local best scores wins. Cloud 120 and local 150
					// submits 150; cloud 200 and local 150 stores 200 locally.
					if (gameScore.score != PlayerPrefsManager.GetHighScore())
					{
						if (gameScore.score < PlayerPrefsManager.GetHighScore())
						{
							NativeGameCenterManager.instance.SubmitScore(PlayerPrefsManager.GetHighScore(), 0);
						}
						else
						{
							PlayerPrefsManager.SetHighScore(gameScore.score);
						}
					}
				}, 0);
			}
		});

		UIManager.instance.ShowMainUI();

		PlayerPrefsManager.GetPlayerPrefsData();
		SoundManager.instance.PlayBgm(SoundManager.SoundType.bgm,  SoundManager.bgmSoundName.bgm.ToString());

		yield return new WaitForSeconds(1f);

		ChangeStageState(GameState.Loading);
	}
	
	/// <summary>
	/// The call is ignored when the target is already current or another change is running.
	/// delayTime is the number of seconds SetStageState waits before applying the change.
	/// </summary>
	public void ChangeStageState( GameState nextState, float delayTime = 0) {
		if (currentGameState != nextState)
		{
			if (!changeStageState)
			{   //change next stage
				process = true;
				StartCoroutine(SetStageState(nextState, delayTime));
			}
		}
	}

	/// <summary>
	/// An enemy that died adds one point. An enemy that is still alive ends the game with miss
	/// false. A non-enemy that died ends it with miss true. A living non-enemy changes nothing.
	/// </summary>
	public void CheckGameOver(Unit unit) {

		if (unit.isEnemy == true)
		{
			if (unit.isDie == true)
			{
				++score;
				UIManager.instance.ingameUI.SetScore(score);
			}
			else
			{
				miss = false;
				ChangeStageState(GameState.End);
			}
		}
		else
		{
			if (unit.isDie == true)
			{
				miss = true;
				ChangeStageState(GameState.End);
			}
		}
	}

	public void GameStart() {
		ChangeStageState(GameState.Play);
	}

	public void GameEnd() {
		ChangeStageState(GameState.Ready);
	}

	public void GameOver() {
		miss = true;
		ChangeStageState(GameState.End);
	}

	public void Pause() {
		ChangeStageState(GameState.Pause);
	}

	/// <summary>
	/// Clears pools, respawning, camera animation and in-game UI, then zeroes the score; the Ready
	/// transition calls it.
	/// </summary>
	public void Reset() {
		ObjectPools.Instance.ResetObjectManager();
		RespawnManager.instance.Init();
		AnimController.Instance.init();
		UIManager.instance.ingameUI.Init();

		score = 0;
		miss = false;
	}

	//현재 State의 종료함수 호출후 새로운 State로 변경하여 새로운 State의 Init함수 대기
	public IEnumerator SetStageState(GameState nextState, float delayTime){
        // The flag is set before the delay, so requests that arrive during it are dropped.
        changeStageState = true;

        yield return new WaitForSeconds(delayTime);
		
		// Checked again because the state may have changed during the delay.
		if (currentGameState != nextState)
		{
			// Leaving Pause restores normal time before the next state is set up.
			if (currentGameState == GameState.Pause)
			{
				Time.timeScale = 1;
			}
			// State 초기화
			switch(nextState) {
				case GameState.Loading:
					
					// Both pools are filled, and each is waited on, before respawning is set up.
					yield return StartCoroutine(ObjectPools.Instance.Init());
					// 각종 Object Pool 준비
					yield return StartCoroutine(EffectObjectPool.Instance.Init());
					// Object Pool 실행
					RespawnManager.instance.Init();
		            AnimController.Instance.init();
		            SoundManager.instance.PlayBgm(SoundManager.SoundType.bgm,  SoundManager.bgmSoundName.bgm.ToString());
					break;
				case GameState.Pause:
					UIManager.instance.ShowPauseUI();

					// A time scale of 0 stops Time.deltaTime-based work, such as the unit state
					// timers.
					Time.timeScale = 0;
					AnimController.Instance.EndCameraman();
					break;
				case GameState.Play:
					
					UIManager.instance.ShowIngameUI();
					// The tip stays visible until IsOpenedTip reports more than two openings.
					if (PlayerPrefsManager.IsOpenedTip() == true)
						UIManager.instance.tipUI.HideUI();
					else
						UIManager.instance.tipUI.ShowUI(true);
						
		            AnimController.Instance.StartCameraman();
					break;
				case GameState.Ready:
					UIManager.instance.ShowMainUI();
					// The popup is hidden if it is already open and shown otherwise.
					if (PopupUI.isOpened == true)
						UIManager.instance.popupUI.HideUI();
					else
						UIManager.instance.popupUI.ShowUI();
					
					Reset();
					AnimController.Instance.EndCameraman();
					break;
				case GameState.End:
					UIManager.instance.ShowResultUI(miss);
					AnimController.Instance.EndCameraman();
					break;
			}
			
			// currentGameState is assigned only after setup, so Update does not run the new
			// state's per-frame work while the setup coroutines are still running.
			currentGameState = nextState;
		}

        // Both locks are released even when no change was made because nextState was already
        // current.
        process = false;
        changeStageState = false;
	}
	
	private void Update() {
		// stage state의 execute 함수 호출
		switch(currentGameState) {
			case GameState.Loading:
				// Image Loading 등 // 잠시 Ready 처리
				ChangeStageState(GameState.Ready);
				break;
			case GameState.Play:
				// 지속적으로 NPC를 Call
				RespawnManager.instance.UpdateRespawnManager();

				_CheckBackButton();
				break;
			default:
				_CheckBackButton();
				break;
		}
	}
	
	private void _CheckBackButton()
	{
		// On Android the back key arrives as Escape.
		if(Input.GetKeyDown(KeyCode.Escape)) 
			UIManager.instance.OnClickBackButton();
	}
}
