// Stand-in for the Android native plug-in's Google Play games services (sign-in and leaderboards): one local player, scores kept in memory.
using System;
using System.Collections.Generic;
using UnionAssets.FLE;

public enum GPConnectionState
{
	STATE_UNCONFIGURED,
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}

public enum GPConnectionResultCode
{
	SUCCESS,
	SIGN_IN_FAILED
}

public enum GPBoardTimeSpan
{
	ALL_TIME,
	WEEK,
	TODAY
}

public enum GPCollectionType
{
	GLOBAL,
	FRIENDS
}

public class GooglePlayConnectionResult
{
	public readonly GPConnectionResultCode code;

	public GooglePlayConnectionResult(GPConnectionResultCode code)
	{
		this.code = code;
	}

	public bool IsSuccess
	{
		get { return code == GPConnectionResultCode.SUCCESS; }
	}
}

public class GooglePlayResult
{
	public readonly bool isSuccess;

	public GooglePlayResult(bool isSuccess)
	{
		this.isSuccess = isSuccess;
	}
}

public class GooglePlayConnection : EventDispatcherBase
{
	public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	// The signed-in account; null while signed out.
	internal static string s_account = null;

	// Signs in with the device's first account.
	public void connect()
	{
		connect(SA_Singleton<GooglePlayManager>.instance.deviceGoogleAccountList[0]);
	}

	public void connect(string account)
	{
		state = GPConnectionState.STATE_CONNECTED;
		s_account = account;
		Console.WriteLine("[play] signed in as " + account);
		dispatch("player_connected");
		if (ActionConnectionResultReceived != null)
		{
			ActionConnectionResultReceived(new GooglePlayConnectionResult(GPConnectionResultCode.SUCCESS));
		}
	}
}

public class GPScore
{
	public readonly long score;
	public readonly int rank;
	public readonly string leaderboardId;
	public readonly string playerId;

	public GPScore(long score, int rank, string leaderboardId, string playerId)
	{
		this.score = score;
		this.rank = rank;
		this.leaderboardId = leaderboardId;
		this.playerId = playerId;
	}
}

public class GPLeaderBoard
{
	public readonly string id;
	// The local player is the only entry, so every time span and collection holds the same best.
	internal long best = 0;
	internal bool hasScore = false;

	internal GPLeaderBoard(string id)
	{
		this.id = id;
	}

	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection)
	{
		string player = GooglePlayConnection.s_account == null ? string.Empty : GooglePlayConnection.s_account;
		return new GPScore(best, hasScore ? 1 : -1, id, player);
	}
}

public class GooglePlayManager : EventDispatcherBase
{
	public List<string> deviceGoogleAccountList = new List<string>() { "player@localhost" };

	// Raised by nothing here; declared for the callers' listeners.
#pragma warning disable 0067
	public static event Action<string> ActionOAuthTokenLoaded;
	public static event Action<List<string>> ActionAvailableDeviceAccountsLoaded;
#pragma warning restore 0067

	private Dictionary<string, GPLeaderBoard> m_boards = new Dictionary<string, GPLeaderBoard>();

	// Any id names a board; one not seen before starts empty.
	public GPLeaderBoard GetLeaderBoard(string id)
	{
		GPLeaderBoard board;
		if (!m_boards.TryGetValue(id, out board))
		{
			board = new GPLeaderBoard(id);
			m_boards.Add(id, board);
		}
		return board;
	}

	// The board keeps the player's best: a lower score leaves it as it is.
	public void SubmitScoreById(string id, long score)
	{
		GPLeaderBoard board = GetLeaderBoard(id);
		if (!board.hasScore || score > board.best)
		{
			board.best = score;
			board.hasScore = true;
		}
		dispatch("score_submited", new GooglePlayResult(true));
	}

	public void LoadLeaderBoards()
	{
		dispatch("leaderboards_loaded", new GooglePlayResult(true));
	}

	public void ShowLeaderBoardsUI()
	{
		if (m_boards.Count == 0)
		{
			Console.WriteLine("[play] leaderboards: none");
		}
		foreach (GPLeaderBoard board in m_boards.Values)
		{
			PrintBoard(board);
		}
	}

	public void ShowLeaderBoardById(string id)
	{
		PrintBoard(GetLeaderBoard(id));
	}

	private void PrintBoard(GPLeaderBoard board)
	{
		Console.WriteLine("[play] leaderboard " + board.id + ": best " + board.best);
	}
}
