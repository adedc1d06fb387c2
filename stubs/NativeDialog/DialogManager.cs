// Stand-in for the native dialog plug-in (not its code): a dialog is logged with its labels and
// its callback kept until Press stands for the player's answer.
using System;
using UnityEngine;

public class DialogManager
{
	public static readonly DialogManager Instance = new DialogManager();
	string yes = "YES", no = "NO", close = "Close";
	Action<bool> pending;

	public void SetLabel(string decide, string cancel, string close)
	{
		yes = decide;
		no = cancel;
		this.close = close;
	}

	public void ShowSelectDialog(string message, Action<bool> callback)
	{
		Debug.Log("Dialog: " + message + " [" + yes + "] [" + no + "]");
		pending = callback;
	}

	public void ShowSubmitDialog(string message, Action<bool> callback)
	{
		Debug.Log("Dialog: " + message + " [" + close + "]");
		pending = callback;
	}

	/// <summary>The player presses a button: true for yes or close, false for no.</summary>
	public void Press(bool result)
	{
		Action<bool> callback = pending;
		pending = null;
		if (callback != null) callback(result);
	}
}
