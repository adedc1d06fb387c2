using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, no save and the scripts' static state as a fresh start
/// of the game has it, and sees the log.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> Log = new List<string>();

	protected GameTest()
	{
		Host.Reset();
		Levels.Made.Clear();
		Host.Language = SystemLanguage.Japanese;
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "farm-escape-tests", "PlayerPrefs.txt");
		PlayerPrefs.DeleteAll();
		DataManager.Language = 0;
		DataManager.AllTouchEnable = true;
		DataManager.isDispHint = false;
		DataManager.isDispImobile = false;
		ItemBehaviour.TouchEnable = true;
		ItemBehaviour.ChangingScene = false;
		ItemBehaviour.ItemGet = false;
		ItemBehaviour.DelayTap = false;
		ItemBehaviour.EnableHint = true;
		ItemBehaviour.dispClear = false;
		ItemBehaviour.pigCommentFrame = 0;
		ItemBehaviour.lastPigCommentID = PigComment.CommentID.None;
		Interstitial.OnChange = null;
		Application.logMessageReceived += Record;
	}

	void Record(string message, string stackTrace, LogType type) { Log.Add(message); }

	public void Dispose() { Application.logMessageReceived -= Record; }

	protected static DataManager Data { get { return SingletonMonoBehaviour<DataManager>.Instance; } }

	protected static bool IsSet(DataManager.ProgressFlag flag) { return Data.progressFlags[(int)flag]; }

	/// <summary>The levels loaded since the test began, in order.</summary>
	protected readonly List<string> Loaded = new List<string>();
	readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

	/// <summary>Says how a level's objects are made when it loads.</summary>
	protected void Builds(string name, Action create) { builders[name] = create; }

	/// <summary>Creates a level as its load does, then runs its first frame.</summary>
	protected void Level(string name, Action create)
	{
		Builds(name, create);
		Host.LevelLoader = level =>
		{
			Loaded.Add(level);
			Levels.Made.Clear();
			Action build;
			if (builders.TryGetValue(level, out build)) build();
		};
		Application.LoadLevel(name);
		Host.Step();
		Host.Step();
	}

	protected static Camera MainCamera { get { return (Find("Main Camera") ?? Find("UI/Camera")).GetComponent<Camera>(); } }

	/// <summary>Taps the middle of an object through the main camera.</summary>
	protected static void Tap(string path)
	{
		Vector3 at = Find(path).transform.position;
		Levels.Tap(MainCamera, at.x, at.y);
	}

	/// <summary>Steps until the level has loaded; false if it does not within the frames.</summary>
	protected static bool RunUntil(string level, int frames)
	{
		for (int i = 0; i < frames && Application.loadedLevelName != level; i++) Host.Step();
		return Application.loadedLevelName == level;
	}

	protected static GameObject Find(string path) { return GameObject.Find(path); }
}
