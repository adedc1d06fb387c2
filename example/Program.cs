using System;
using UnityEngine;

/// <summary>
/// The start: plays Unity's player for the game. It opens level Splash, creates each level's
/// objects as it loads, steps frames at the game's rate and sets their input: it waits out the
/// splash, taps New Game on the title and runs until the opening has loaded.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		// The game's first language is Japanese, with readings over the text; "en" plays it in English.
		Host.Language = args.Length > 0 && args[0] == "en" ? SystemLanguage.English : SystemLanguage.Japanese;
		Host.LevelLoader = level =>
		{
			Console.WriteLine("== level " + level);
			Levels.Load(level);
		};
		Application.LoadLevel("Splash");
		Host.Step();

		RunUntil("Title", 400);
		// The title bar drops to its place, then New Game is tapped.
		Host.Step(60);
		Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();
		Vector3 newGame = GameObject.Find("Title/Top/NewGame").transform.position;
		Levels.Tap(camera, newGame.x, newGame.y);
		if (PlayerPrefs.HasKey(DataManager.kPref_Place))
		{
			// A save exists: the dialog asks first, and the player answers yes.
			DialogManager.Instance.Press(true);
		}
		RunUntil("Opening", 400);
		Host.Step(30);
		Console.WriteLine("Opening has loaded after " + Host.FrameCount + " frames.");
		return 0;
	}

	static void RunUntil(string level, int frames)
	{
		for (int i = 0; i < frames && Application.loadedLevelName != level; i++) Host.Step();
		if (Application.loadedLevelName != level) throw new InvalidOperationException(level + " did not load");
	}
}
