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

	protected static bool Flag(DataManager.ProgressFlag flag) { return Data.progressFlags[(int)flag]; }

	/// <summary>Creates a level as its load does, then runs its first frame.</summary>
	protected static void Level(string name, Action create)
	{
		Host.LevelLoader = level =>
		{
			Levels.Made.Clear();
			if (level == name) create();
		};
		Application.LoadLevel(name);
		Host.Step();
		Host.Step();
	}

	/// <summary>Steps until the level has loaded; false if it does not within the frames.</summary>
	protected static bool RunUntil(string level, int frames)
	{
		for (int i = 0; i < frames && Application.loadedLevelName != level; i++) Host.Step();
		return Application.loadedLevelName == level;
	}

	protected static GameObject Find(string path) { return GameObject.Find(path); }
}
