/*
 * Wraps Google Play leaderboard access behind a singleton created on first use, and returns
 * results through callbacks. Init registers the plugin event handlers once; Connect calls it,
 * stores one connection callback, and either connects or reports success at once. GetScore loads
 * the leaderboards and passes the current player's all-time global score to its callback as a
 * GameScore, or a zero score with rank -1 when loading fails. SubmitScore and ShowLeaderBoard pick
 * a leaderboard ID by index and return without acting for an index past the end of the list.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Read-only leaderboard entry whose fields are set only in the constructor.
/// </summary>
public class GameScore {
	private int _rank;
	private long _score;
	private string _playerId;
	private string _leaderboardId;

	public GameScore(long vScore, int vRank, string lid, string pid){
		_score = vScore;
		_rank = vRank;
		_playerId = pid;
		_leaderboardId = lid;
	}

	public int rank{
		get { return _rank; }
	}

	public long score {
		get { return _score; }
	}

	public string playerId {
		get { return _playerId; }
	}

	public string leaderboardId {
		get { return _leaderboardId; }
	}

}

public class NativeGameCenterManager
{
	/// <summary>
	/// Created on first access to instance and never cleared.
	/// </summary>
	private static NativeGameCenterManager s_instance = null;
	public static NativeGameCenterManager instance{
		get {
			if( s_instance == null ){
				s_instance = new NativeGameCenterManager();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The index argument of the leaderboard methods selects an entry from this array.
	/// </summary>
	private string[]	LEADERBOARD_IDS 			= new string[]  { "YOUR_LEADERBOARD_ID" };

	/// <summary>
	/// Keeps Init from registering the handlers more than once for this instance.
	/// </summary>
	private bool	m_inited		= false;
	/// <summary>
	/// Only the most recent Connect callback is kept, and every later connection result is sent to
	/// it, not just the first.
	/// </summary>
	private System.Action<bool> connectedListener;

	// 초기화
	public void Init()
	{
		if( !m_inited ){
			//Connect Events
			SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_connected",			OnPlayerConnected);
			SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_disconnected",		OnPlayerDisconnected);
			GooglePlayConnection.ActionConnectionResultReceived 										+=	ActionConnectionResultReceived;
			
			
			//Manager Events
			SA_Singleton<GooglePlayManager>.instance.addEventListener("score_submited",					OnScoreSubmited);
			SA_Singleton<GooglePlayManager>.instance.addEventListener("score_request_received",			OnScoreUpdated);
			GooglePlayManager.ActionOAuthTokenLoaded 									+= ActionOAuthTokenLoaded;
			GooglePlayManager.ActionAvailableDeviceAccountsLoaded 						+= ActionAvailableDeviceAccountsLoaded;
			
			m_inited = true;
		}
	}

	public bool isConnected {
		get {
			if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
				return false;
			return true;
		}
	}

	public void Connect( System.Action<bool> callback )
	{
		Init();
		connectedListener = callback;
		// When already connected, the callback gets true at once without a new connection attempt.
		if (GooglePlayConnection.state!=GPConnectionState.STATE_CONNECTED) {
			SA_Singleton<GooglePlayConnection>.instance.connect();
		} else if (connectedListener != null) {
			connectedListener(true);
		}
	}

	public void ShowLeaderBoards()
	{
		SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardsUI();
	}

	public void ShowLeaderBoard( int index = 0 )
	{
		// An index equal to or past the length returns without doing anything.
		if( LEADERBOARD_IDS.Length <= index ){
			return;
		}

		SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardById(LEADERBOARD_IDS[index]);
	}

	public void SubmitScore( long hiScore, int index = 0 )
	{
		if( LEADERBOARD_IDS.Length <= index ){
			return;
		}

		SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(LEADERBOARD_IDS[index], hiScore);
	}

	public void GetScore( System.Action<GameScore> CallBack, int index = 0 )
	{
		// Each call has its own handler, so one still waiting for its load is not replaced.
		UnionAssets.FLE.DataEventHandlerFunction OnLeaderBoardsLoaded = null;
		OnLeaderBoardsLoaded = delegate(UnionAssets.FLE.CEvent e) {
			// The handler removes itself first, so it answers exactly one leaderboards_loaded
			// event.
			SA_Singleton<GooglePlayManager>.instance.removeEventListener("leaderboards_loaded", OnLeaderBoardsLoaded);
			
			GooglePlayResult result = e.data as GooglePlayResult;
			// The callback gets real data only when the load succeeded and the board exists;
			// otherwise it gets a score of 0 and rank -1.
			if(result.isSuccess && SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_IDS[index]) != null)
			{
				// Only the signed-in player's all-time global score is read.
				GPScore score = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_IDS[index]).GetCurrentPlayerScore
					(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);

				// The constructor takes the score, then the rank, then the leaderboard ID, then
				// the player ID.
				GameScore pScore = new GameScore(score.score, score.rank, score.leaderboardId, score.playerId);
                CallBack(pScore);
            }
            else
            {
                GameScore pScore = new GameScore(0, -1, string.Empty, string.Empty);
                CallBack(pScore);
			}
		};
		SA_Singleton<GooglePlayManager>.instance.addEventListener("leaderboards_loaded", OnLeaderBoardsLoaded);
		SA_Singleton<GooglePlayManager>.instance.LoadLeaderBoards();
	}

	// 리더보드 점수 가져오기 완료
	private void OnLeaderBoarScoreLoaded(UnionAssets.FLE.CEvent e) {
		GameCenterManager.dispatcher.removeEventListener("game_center_leader_board_score_loaded", OnLeaderBoarScoreLoaded);
		
		ISN_PlayerScoreLoadedResult result = e.data as ISN_PlayerScoreLoadedResult;
		if(result.IsSucceeded) {
			GCScore score = result.loadedScore;
		}
	}
	
	// 점수 가져오기 완료 이벤트 핸들러
	private void OnPlayerScoreLoaded(ISN_PlayerScoreLoadedResult result) {
		if(result.IsSucceeded) {
			GCScore score = result.loadedScore;
		}
	}
	
	// 리더보드 점수 제출 완료
	private void OnScoreSubmited(ISN_Result result) {
		// The handler unsubscribes itself, so it reports one submission only.
		GameCenterManager.OnScoreSubmited -= OnScoreSubmited;
		
		if(result.IsSucceeded) {
			Debug.Log("Score Submited");
		} else {
			Debug.Log("Score Submit Failed");
		}
	}
	
	
	private void OnScoreUpdated() {
	}

	// 점수 전송 완료
	private void OnScoreSubmited(UnionAssets.FLE.CEvent e) {
		GooglePlayResult result = e.data as GooglePlayResult;
	}
	
	
	
	private void OnAuthFinished(ISN_Result res) {
		// Passes the auth result to the stored connection callback, if there is one.
		if (connectedListener!=null) {
			connectedListener(res.IsSucceeded);
		}
	}
	
	// 플레이어와 게임이 연결이 끊어지면 처리될 이벤트 핸들러
	private void OnPlayerDisconnected() {
	}
	
	// 연결된 플레이어의 정보 처리
	private void OnPlayerConnected() {
	}
	
	
	/// <summary>
	/// Every connection result goes to the stored callback before it is logged.
	/// </summary>
	private void ActionConnectionResultReceived (GooglePlayConnectionResult result) {
		if (connectedListener!=null) {
			connectedListener(result.IsSuccess);
		}
		
		if (result.IsSuccess) {
			Debug.Log ("Connected!");
		} else {
			Debug.Log("Cnnection failed with code: " + result.code.ToString());
		}
	}
	
	private void ActionOAuthTokenLoaded (string token) {
	}
	
	//--------------------------------------
	//  Acoounts Listening
	//--------------------------------------
	
	private void ActionAvailableDeviceAccountsLoaded (List<string> accounts) {
		// The message lists the manager's deviceGoogleAccountList, not the accounts argument.
		string message = "Device contains following google accounts:\n";
		foreach (string acc in SA_Singleton<GooglePlayManager>.instance.deviceGoogleAccountList) {
			message += acc +"\n";
		}
		
		AndroidDialog dialog = AndroidDialog.Create("Accounts Loaded", message, "Sign With Fitst one", "Do Nothing");
		dialog.OnComplete += SighDialogComplete;
	}
	
	private void SighDialogComplete (AndroidDialogResult res) {
		switch(res) {
		case AndroidDialogResult.YES:
			// YES connects with the first account in the list; NO does nothing.
			SA_Singleton<GooglePlayConnection>.instance.connect(SA_Singleton<GooglePlayManager>.instance.deviceGoogleAccountList[0]);
			break;
		case AndroidDialogResult.NO:
			break;
		}
	}
}
