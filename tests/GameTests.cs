/*
 * Drives the game as a separate process through GameProcess, one process per test (two in turn
 * where a value must survive a restart), each with a prefs file of the test's own. Each step sends
 * a text command (wait, click, tap or key) and reads the printed lines up to the screen line,
 * which names the state, the open panels and the units with their pixels. StartRun and WaitForEnd
 * wrap the commands most runs share: three seconds of start-up then Start, and polling until the
 * run's End screen.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

/// <summary>
/// The game's screens and runs, each through the host example as a player drives it.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Send stops reading at the screen line, so the last line is always that screen line.
	/// </summary>
	static string Last(List<string> lines)
	{
		return lines[lines.Count - 1];
	}

	/// <summary>
	/// Three seconds of waiting let start-up finish, showing the banner, music and popup, before
	/// Start is clicked; the process is returned mid-run.
	/// </summary>
	static GameProcess StartRun(string prefsFile)
	{
		GameProcess game = new GameProcess(prefsFile);
		game.Send("wait 3");
		game.Send("click Start");
		return game;
	}

	/// <summary>
	/// Polls at most 60 half-second waits, 30 seconds of game time in all, for the end state; the
	/// spaces around End keep it from matching inside other text.
	/// </summary>
	static string WaitForEnd(GameProcess game)
	{
		for (int i = 0; i < 60; i++)
		{
			string screen = game.Screen("wait 0.5");
			if (screen.Contains(" End | "))
				return screen;
		}
		throw new Xunit.Sdk.XunitException("the run did not end");
	}

	[Fact]
	public void StartUpShowsTheMainScreenBannerMusicSignInAndThePromoOnce()
	{
		using (GameProcess game = new GameProcess(GameProcess.NewPrefsFile()))
		{
			List<string> lines = game.Send("wait 3");
			Assert.Contains("[ads] banner shown (LowerCenter, SMART_BANNER)", lines);
			Assert.Contains("[play] signed in as player@localhost", lines);
			Assert.Contains("[sound] play bgm/bgm (loop)", lines);
			// The whole line is compared, so the popup must be open after start-up and nothing
			// else may differ.
			Assert.Equal("[screen] t=3.0 Ready | Main: sound on | Popup: more games | units: ", Last(lines));

			game.Send("click PopupClose");
			game.Send("click Start");
			game.Send("click Pause");
			// After closing the popup and going into a run and back, the main screen has no popup,
			// so the promo shows only once per process.
			Assert.Contains("Ready | Main: sound on | units: ", game.Screen("click Home"));
		}
	}

	[Fact]
	public void ARunShowsTheScoreAndTipAndSendsThievesWalking()
	{
		using (GameProcess game = StartRun(GameProcess.NewPrefsFile()))
		{
			List<string> lines = game.Send("wait 2");
			Assert.Contains("[sound] play effect/walk (loop)", lines);
			// Coordinates may be negative because a thief can still be off the screen's edge.
			Assert.Matches(@"Play \| Ingame: 0 \| Tip: [a-z ,]+ \| units: thief -?\d+,-?\d+ MOVE", Last(lines));
		}
	}

	[Fact]
	public void TheTipShowsOnTheFirstThreeRunsOnly()
	{
		// A count of 2 means two runs already showed the tip: this third run shows it, the next
		// Start in the same process does not.
		using (GameProcess game = StartRun(GameProcess.NewPrefsFile("IsOpenedTip=2\n")))
		{
			Assert.Contains("| Tip: ", game.Screen("wait 0.1"));
			game.Send("click Pause");
			game.Send("click Home");
			Assert.DoesNotContain("| Tip: ", game.Screen("click Start"));
		}
	}

	[Fact]
	public void ShootingAThiefScoresAndSendsItBackToThePool()
	{
		using (GameProcess game = StartRun(GameProcess.NewPrefsFile()))
		{
			List<string> lines = game.TapFirst("thief");
			Assert.Contains("[sound] play effect/thief_die", lines);
			Assert.Contains("Ingame: 1 |", Last(lines));
			// The shot thief stays in HIT for at least 0.1 s and is gone by 0.7 s, when it has
			// returned to the pool.
			Assert.NotNull(GameProcess.Find(game.Screen("wait 0.1"), "thief", "HIT"));
			Assert.Null(GameProcess.Find(game.Screen("wait 0.6"), "thief", "HIT"));
		}
	}

	[Fact]
	public void AnEscapedThiefEndsTheRunAndTheBestIsKeptAcrossRestarts()
	{
		// Both processes share this file, so the best written in the first run is read by the
		// second.
		string prefs = GameProcess.NewPrefsFile();
		using (GameProcess game = StartRun(prefs))
		{
			game.TapFirst("thief");
			// The result reads score, best, reason: one thief shot gives 1 and 1; the second run
			// shoots none, giving 0 but keeping best 1.
			Assert.Contains("| Result: 1, 1, a thief got away |", WaitForEnd(game));
		}
		using (GameProcess game = StartRun(prefs))
		{
			Assert.Contains("| Result: 0, 1, a thief got away |", WaitForEnd(game));
		}
	}

	[Fact]
	public void ShootingACarpenterEndsTheRunWithAMiss()
	{
		using (GameProcess game = StartRun(GameProcess.NewPrefsFile()))
		{
			// Up to 2000 steps of 0.1 s; thieves are shot as soon as they are 20 px inside so none
			// escapes and ends the run before a carpenter is 40 px inside.
			for (int i = 0; i < 2000; i++)
			{
				string screen = game.Screen("wait 0.1");
				int[] carpenter = GameProcess.Find(screen, "carpenter");
				if (GameProcess.OnScreen(carpenter, 40))
				{
					game.Send("tap " + carpenter[0] + " " + carpenter[1]);
					// The backreference requires best to equal score, which holds because the
					// prefs file starts empty.
					Assert.Matches(@" End \| Result: (\d+), \1, miss \|", game.Screen("wait 0.1"));
					return;
				}
				int[] thief = GameProcess.Find(screen, "thief");
				if (GameProcess.OnScreen(thief, 20))
					game.Send("tap " + thief[0] + " " + thief[1]);
				Assert.DoesNotContain(" End | ", screen);
			}
			throw new Xunit.Sdk.XunitException("no carpenter came");
		}
	}

	[Fact]
	public void PauseFreezesTheRunAndResumeRetryAndHomeLeaveIt()
	{
		using (GameProcess game = StartRun(GameProcess.NewPrefsFile()))
		{
			game.Send("wait 2");
			string paused = game.Screen("click Pause");
			Assert.Contains(" Pause | Paused: ", paused);
			// Every field of the line, its time stamp included, must stay the same across a second
			// of waiting while paused.
			Assert.Equal(paused, game.Screen("wait 1"));
			Assert.Contains(" Play | Ingame: ", game.Screen("click Resume"));

			game.Send("click Pause");
			// Retry starts a new run at score 0, with the tip shown because this process has run
			// fewer than three times.
			Assert.Contains(" Play | Ingame: 0 | Tip: tap the thieves, spare the carpenters | units: ", game.Screen("click Retry"));
			game.Send("click Pause");
			Assert.Contains(" Ready | Main: sound on | units: ", game.Screen("click Home"));
		}
	}

	[Fact]
	public void SoundOffStopsMusicAndEffectsAndIsKeptAcrossRestarts()
	{
		string prefs = GameProcess.NewPrefsFile();
		using (GameProcess game = new GameProcess(prefs))
		{
			game.Send("wait 3");
			List<string> lines = game.Send("click Sound");
			// Turning sound off plays the button effect before stopping the music.
			Assert.Equal(new string[] { "[sound] play effect/main_btn", "[sound] stop bgm/bgm" }, lines.GetRange(0, 2));
			Assert.Contains("Main: sound off", Last(lines));
			// With sound off a click prints only the screen line, no effect.
			Assert.Single(game.Send("click Info"));
		}
		using (GameProcess game = new GameProcess(prefs))
		{
			List<string> lines = game.Send("wait 3");
			Assert.DoesNotContain("[sound] play bgm/bgm (loop)", lines);
			Assert.Contains("Main: sound off", Last(lines));
			lines = game.Send("click Sound");
			// Turning sound back on starts the music before the button effect, the reverse order
			// of turning it off.
			Assert.Equal(new string[] { "[sound] play bgm/bgm", "[sound] play effect/main_btn" }, lines.GetRange(0, 2));
			Assert.Contains("Main: sound on", Last(lines));
		}
	}

	[Fact]
	public void RankingSyncsTheLocalBestAndShowsTheBoard()
	{
		// The seeded best of 7 is what Ranking reports to the board.
		using (GameProcess game = new GameProcess(GameProcess.NewPrefsFile("HighScore=7\n")))
		{
			Assert.Contains("[play] signed in as player@localhost", game.Send("wait 3"));
			Assert.Contains("[play] leaderboard YOUR_LEADERBOARD_ID: best 7", game.Send("click Ranking"));
		}
	}

	[Fact]
	public void BackKeyClosesTipPopupAndQuitPromptInTurnElseOpensTheQuitPrompt()
	{
		using (GameProcess game = new GameProcess(GameProcess.NewPrefsFile()))
		{
			Assert.Contains("| Popup: more games |", game.Screen("wait 3"));
			string closed = game.Screen("key escape");
			Assert.DoesNotContain("Popup", closed);
			// With nothing open, escape opens the quit prompt; a third press closes it.
			Assert.Contains("| Quit: quit? |", game.Screen("key escape"));
			Assert.DoesNotContain("Quit", game.Screen("key escape"));

			Assert.Contains("| Tip: ", game.Screen("click Info"));
			Assert.Contains("| Popup: more games |", game.Screen("click MoreGames"));
			string tipClosed = game.Screen("key escape");
			Assert.DoesNotContain("Tip", tipClosed);
			// With the tip opened over the popup, escape closes the tip first and leaves the
			// popup.
			Assert.Contains("| Popup: more games |", tipClosed);
			Assert.DoesNotContain("Popup", game.Screen("click PopupClose"));
			Assert.Contains("[url] https://m.facebook.com/lornerengames", game.Send("click Facebook"));
		}
	}
}
