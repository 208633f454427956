// Stand-in for the Android native plug-in's two-button dialog: prints the dialog; nothing here answers it.
using System;

public enum AndroidDialogResult
{
	YES,
	NO,
	CLOSED
}

public class AndroidDialog
{
#pragma warning disable 0067
	public event Action<AndroidDialogResult> OnComplete;
#pragma warning restore 0067

	private AndroidDialog()
	{
	}

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		// One printed line: the message's line breaks become spaces.
		string text = message.TrimEnd('\n').Replace("\n", " ");
		Console.WriteLine("[dialog] " + title + ": " + text + " [" + yes + "/" + no + "]");
		return new AndroidDialog();
	}
}
