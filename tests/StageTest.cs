using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A stage level loaded over the kept managers, with the flags, items and place a player has then.</summary>
public abstract class StageTest : GameTest
{
	protected void Stage(int stage, int place, DataManager.ProgressFlag[] flags, params DataManager.Item[] items)
	{
		Level("Splash", Levels.GameMain);
		DataManager.InitData();
		foreach (DataManager.ProgressFlag flag in flags) Data.progressFlags[(int)flag] = true;
		Data.HavingItemList.AddRange(items);
		Data.movePlace = place;
		Level("Stage0" + stage, () => Stages.Stage(stage));
		// The ads' first loads answer.
		Host.Step();
	}

	/// <summary>The flags set when the tutorial pages have all been seen.</summary>
	protected static DataManager.ProgressFlag[] Seen(params DataManager.ProgressFlag[] flags)
	{
		return flags.Concat(new[] { DataManager.ProgressFlag.DispHowTo1, DataManager.ProgressFlag.DispHowTo2,
			DataManager.ProgressFlag.DispHowTo3, DataManager.ProgressFlag.DispHowTo4 }).ToArray();
	}

	protected static string TextOf(string path) { return Find(path).GetComponent<Text>().text; }

	protected static Camera UICamera { get { return Find("UI/Camera").GetComponent<Camera>(); } }

	/// <summary>
	/// Steps until the condition holds, tapping an empty spot now and then as a player does to
	/// go on through talks; fails if it does not hold within the frames.
	/// </summary>
	protected static void Until(Func<bool> done, int frames = 800)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			if (i % 18 == 17) Levels.Tap(UICamera, -1.5f, 0f);
			else Host.Step();
		}
		Assert.True(done());
	}

	protected static ItemUI Items { get { return Find("UI/Item").GetComponent<ItemUI>(); } }

	/// <summary>Where the items bar's frame of that index sits before the bar is scrolled.</summary>
	protected static Vector3 Frame(int index) { return new Vector3(-2.56f + 1.26f * index, -3.65f, 0f); }

	/// <summary>Taps the item's frame in the bar, which selects it.</summary>
	protected static void Select(DataManager.Item item)
	{
		Vector3 frame = Frame(Data.HavingItemList.IndexOf(item));
		Levels.Tap(UICamera, frame.x, frame.y);
		Host.Step();
	}

	/// <summary>Presses at a world point, moves the pointer there in steps, and releases.</summary>
	protected static void Drag(float fromX, float fromY, float toX, float toY, int steps = 5)
	{
		Camera camera = UICamera;
		Host.MousePosition = Levels.ScreenPoint(camera, fromX, fromY);
		Host.MousePressed = true;
		Host.Step();
		for (int i = 1; i <= steps; i++)
		{
			Host.MousePosition = Levels.ScreenPoint(camera, fromX + (toX - fromX) * i / steps, fromY + (toY - fromY) * i / steps);
			Host.Step();
		}
		Host.MousePressed = false;
		Host.Step();
	}
}
