/*
 * Switches between the main, result, pause and in-game screens, handles the button callbacks and
 * scales the UI root for the device's aspect ratio. Each Show method shows one screen and hides
 * the others, and most buttons play the same click sound before acting. Game flow goes through
 * GameManager, and high scores go through PlayerPrefsManager and NativeGameCenterManager.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {

	public MainUI mainUI;
	public ResultUI resultUI;
	public PauseUI pauseUI;
	public IngameUI ingameUI;
	public PopupUI popupUI;
	public TipUI tipUI;
	public PopupUI quitPopupUI;

	/// <summary>
	/// Reference resolution (640x1136) that the aspect-ratio scaling in Awake compares the screen
	/// against.
	/// </summary>
	public float ManualWidth = 640f;
	public float ManualHeight = 1136f;
	
	private static UIManager s_instance = null;
	public static UIManager instance {
		get {
			return s_instance;
		}
	}

	/// <summary>
	/// Sets the singleton and stretches the UIRoot's manual size along whichever axis the screen is
	/// longer than the reference ratio.
	/// </summary>
	void Awake() {
		s_instance = this;
		
        float x = 0f; 
        float y = 0f; 
        float w = 1f; 
        float h = 1f;
		
		UIRoot root = GetComponent<UIRoot>(); 

        // Narrower screens set manualHeight, which works out to max(ManualHeight, ManualWidth *
        // Screen.height / Screen.width); e.g. 750x1334 gives 640 * 1334 / 750 = 1138.35, floored
        // to 1138.
        if (((float)Screen.width / Screen.height) < (ManualWidth / ManualHeight)) {
			h = Mathf.RoundToInt((Screen.width * (ManualHeight / ManualWidth)) / Screen.height * 1000f) / 1000f;
			y = (1f - h) / 2;
			root.manualHeight = Mathf.FloorToInt(Mathf.Max(ManualHeight, (ManualHeight * (ManualWidth / (Screen.width * (ManualHeight / Screen.height)))))); 
		} else {
			// Wider screens set manualWidth to max(ManualWidth, ManualHeight * Screen.width /
			// Screen.height); e.g. 1536x2048 gives 1136 * 0.75 = 852.
			w = Mathf.RoundToInt((Screen.height * (ManualWidth / ManualHeight)) / Screen.width * 1000f) / 1000f;
			x = (1f - w) / 2;
			root.manualWidth = Mathf.FloorToInt(Mathf.Max(ManualWidth, (ManualWidth * (ManualHeight / (Screen.height * (ManualWidth / Screen.width)))))); 
		}

	}
	/// <summary>
	/// The in-game score is shown only by ShowIngameUI; every other screen hides it.
	/// </summary>
	public void ShowMainUI() {
		mainUI.ShowUI();
		resultUI.HideUI();
		pauseUI.HideUI();
		quitPopupUI.Hide();

		ingameUI.HideScore();
		popupUI.Hide();
		tipUI.Hide();
	}
	public void ShowResultUI(bool miss) {
		resultUI.ShowUI(miss);
		pauseUI.HideUI();
		mainUI.HideUI();
		quitPopupUI.Hide();
		popupUI.Hide();
		ingameUI.HideScore();
		tipUI.Hide();
	}
	public void ShowPauseUI() {
		resultUI.HideUI();
		pauseUI.ShowUI();
		mainUI.HideUI();
		quitPopupUI.Hide();
		ingameUI.HideScore();
		popupUI.Hide();
		tipUI.Hide();
	}
	public void ShowIngameUI() {
		resultUI.HideUI();
		pauseUI.HideUI();
		mainUI.HideUI();
		quitPopupUI.Hide();
		popupUI.Hide();
		ingameUI.ShowScore();
		tipUI.Hide();
	}
	/// <summary>
	/// When not connected, the leaderboard opens only after a successful connect and score fetch; a
	/// failed connect shows nothing.
	/// </summary>
	public void OnClickRankingBtn() {
		SoundManager.instance.PlayUISound( SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString() );
		if (!NativeGameCenterManager.instance.isConnected) {
			NativeGameCenterManager.instance.Connect((result)=>{
				if (result) {
					NativeGameCenterManager.instance.GetScore(delegate(GameScore gameScore) {
                        // Brings the two scores into line: a lower server score gets the local
                        // best submitted, and a higher one overwrites the local best.
                        if (gameScore.score != PlayerPrefsManager.GetHighScore())
                        {
                            if (gameScore.score < PlayerPrefsManager.GetHighScore())
                                NativeGameCenterManager.instance.SubmitScore(PlayerPrefsManager.GetHighScore());
                            else
                                PlayerPrefsManager.SetHighScore(gameScore.score);
                        }
						NativeGameCenterManager.instance.ShowLeaderBoard ();
					});	
				}
			});
		
		} else {
			NativeGameCenterManager.instance.ShowLeaderBoard ();
		}
	}
	/// <summary>
	/// The click plays before sound is switched off and after it is switched back on, so it plays
	/// only while the setting is on.
	/// </summary>
	public void OnClickSoundBtn() {
		if ( PlayerPrefsManager.IsOnMusic() ) {
			SoundManager.instance.PlayUISound( SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString() );
			
			PlayerPrefsManager.SetMusicOn( false );
			
			SoundManager.instance.ChangeVolum();
		} else {
			PlayerPrefsManager.SetMusicOn( true );
			
			SoundManager.instance.ChangeVolum();
			
			SoundManager.instance.PlayUISound( SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString() );
		}
		
		// UI 갱신
		mainUI.Refresh();
	}
	public void OnClickFaceBookBtn() {
		SoundManager.instance.PlayUISound( SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString() );
		Application.OpenURL("https://m.facebook.com/lornerengames");
	}
	public void OnClickMoreGame() {
		SoundManager.instance.PlayUISound( SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString() );
		popupUI.ShowUI();
	}
	public void OnClickGameStart() {
		SoundManager.instance.PlayUISound( SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString() );
		GameManager.Instance.GameStart();
	}

	public void OnClickPauseBtn() {
		SoundManager.instance.PlayUISound( SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString() );
		GameManager.Instance.Pause();
	}
	public void OnClickRetryBtn() {
		SoundManager.instance.PlayUISound( SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString() );
		// Reset runs before GameStart, so the new run starts from a cleared state.
		GameManager.Instance.Reset();
		GameManager.Instance.GameStart();
	}
	public void OnClickHomeBtn() {
		SoundManager.instance.PlayUISound( SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString() );
		GameManager.Instance.GameEnd();
	}
	public void OnClickInfoBtn() {
		SoundManager.instance.PlayUISound( SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString() );
		tipUI.ShowUI(false);
	}
	/// <summary>
	/// Closes the first open layer in the order tip, popup, quit popup; with none open it opens the
	/// quit popup, so a second press closes it again.
	/// </summary>
	public void OnClickBackButton() {
		SoundManager.instance.PlayUISound( SoundManager.SoundType.effect, SoundManager.effectSoundName.main_btn.ToString() );
		if (tipUI.gameObject.activeSelf)
			tipUI.HideUI();
		else if (popupUI.gameObject.activeSelf)
			popupUI.HideUI();
		else if (quitPopupUI.gameObject.activeSelf)
			quitPopupUI.HideUI();
		else
			quitPopupUI.ShowUI();

	}
}
