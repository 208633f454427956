// Compile-only stand-ins for the iOS native plug-in's Game Center types: the Android build never calls them.
using System;
using UnionAssets.FLE;

public class GameCenterManager
{
	private static EventDispatcherBase s_dispatcher = new EventDispatcherBase();

	public static EventDispatcherBase dispatcher
	{
		get { return s_dispatcher; }
	}

#pragma warning disable 0067
	public static event Action<ISN_Result> OnScoreSubmited;
#pragma warning restore 0067
}

public class GCScore
{
}

public class ISN_Result
{
	public readonly bool IsSucceeded;

	public ISN_Result(bool isSucceeded)
	{
		IsSucceeded = isSucceeded;
	}
}

public class ISN_PlayerScoreLoadedResult : ISN_Result
{
	public readonly GCScore loadedScore;

	public ISN_PlayerScoreLoadedResult(bool isSucceeded, GCScore loadedScore) : base(isSucceeded)
	{
		this.loadedScore = loadedScore;
	}
}
