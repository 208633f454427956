using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// The host example run as its own process, as a player starts it, with its player prefs in a
/// file of the test's own. Each command returns the lines printed for it, the screen line last.
/// </summary>
public sealed class GameProcess : IDisposable
{
	readonly Process m_process;

	public GameProcess(string prefsFile)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"));
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.Environment["PLAYERPREFS_FILE"] = prefsFile;
		m_process = Process.Start(info);
	}

	public static string NewPrefsFile(string contents = "")
	{
		string path = Path.GetTempFileName();
		File.WriteAllText(path, contents);
		return path;
	}

	public List<string> Send(string command)
	{
		m_process.StandardInput.WriteLine(command);
		List<string> lines = new List<string>();
		string line;
		do
		{
			line = m_process.StandardOutput.ReadLine();
			if (line == null)
				throw new InvalidOperationException("the game stopped: " + string.Join("\n", lines));
			lines.Add(line);
		} while (!line.StartsWith("[screen]"));
		return lines;
	}

	public string Screen(string command)
	{
		List<string> lines = Send(command);
		return lines[lines.Count - 1];
	}

	/// <summary>
	/// The pixel of the first unit of that kind in the given state on a screen line, or null.
	/// </summary>
	public static int[] Find(string screen, string kind, string state = "MOVE")
	{
		Match match = Regex.Match(screen, kind + @" (-?\d+),(-?\d+) " + state);
		return match.Success ? new int[] { int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value) } : null;
	}

	/// <summary>
	/// A found pixel at least margin pixels inside the 640x1136 screen.
	/// </summary>
	public static bool OnScreen(int[] pixel, int margin)
	{
		return pixel != null && pixel[0] > margin && pixel[0] < 640 - margin && pixel[1] > margin && pixel[1] < 1136 - margin;
	}

	/// <summary>
	/// Waits in short steps until a unit of that kind walks inside the screen, and taps it.
	/// </summary>
	public List<string> TapFirst(string kind)
	{
		for (int i = 0; i < 100; i++)
		{
			int[] pixel = Find(Screen("wait 0.2"), kind);
			if (OnScreen(pixel, 40))
				return Send("tap " + pixel[0] + " " + pixel[1]);
		}
		throw new InvalidOperationException("no " + kind + " came on screen");
	}

	public void Dispose()
	{
		m_process.StandardInput.Close();
		m_process.WaitForExit();
		m_process.Dispose();
	}
}
