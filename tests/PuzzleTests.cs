/*
 * Drives each lock panel of the game through simulated pointer, tilt and step input, and checks
 * the progress flag it sets, whether its panel stays shown, and some piece positions and angles.
 * Each test first calls Stage with a stage, a place and the flags taken as already seen. It then
 * opens the panel by tapping its trigger and feeds the moves. The helpers in this class turn one
 * game move into a sequence of Host pointer or acceleration changes, each followed by Host.Step.
 * Tests that expect a solve finish through TapClear, and the others through the panel's Close
 * button.
 */
using UnityEngine;
using Xunit;
using Flag = DataManager.ProgressFlag;

/// <summary>Each lock opened from its place, solved by the right moves and not by a wrong one.</summary>
public class PuzzleTests : StageTest
{
	static bool Shown(string path) { return Find(path) != null; }

	/// <summary>Taps the clear pop-up, which hands the clear on to the place.</summary>
	static void TapClear()
	{
		// A solved panel must be showing the clear pop-up before the tap. The tap goes through the
		// main camera at (0, -1), and two steps follow before the caller checks that the panel has
		// gone.
		Assert.True(Shown("UI/Clear"));
		Levels.Tap(MainCamera, 0f, -1f);
		Host.Step(2);
	}

	[Fact]
	public void TheSliderSolvedOpensTheDoor()
	{
		// GoatGet is set here. The next test makes the same three drags without it and gets no
		// clear, so this flag gates the solve.
		Stage(1, 1, Seen(Flag.GoatGet));
		Tap("Scenes/01_01/House/DoorTouch");
		Assert.True(Shown("Scenes/01_01/Panel"));
		Drag(1.15f, 0.5f, 1.15f, 1.1f);
		Drag(1.3f, -0.45f, 1.65f, -0.45f);
		Drag(0.2f, -1f, -0.3f, -1f);
		TapClear();
		Assert.True(IsSet(Flag.OpenDialLock));
		Assert.False(Shown("Scenes/01_01/Panel"));
	}

	[Fact]
	public void TheSliderDoesNotSolveBeforeFlag4AndCloseLeaves()
	{
		Stage(1, 1, Seen());
		Tap("Scenes/01_01/House/DoorTouch");
		Drag(1.15f, 0.5f, 1.15f, 1.1f);
		Drag(1.3f, -0.45f, 1.65f, -0.45f);
		Drag(0.2f, -1f, -0.3f, -1f);
		Assert.False(Shown("UI/Clear"));
		Tap("Scenes/01_01/Panel/Close");
		Assert.False(Shown("Scenes/01_01/Panel"));
		Assert.False(IsSet(Flag.OpenDialLock));
	}

	[Fact]
	public void ASliderPieceStopsAtTheNearestPieceInItsWay()
	{
		Stage(1, 1, Seen());
		Tap("Scenes/01_01/House/DoorTouch");
		// Piece0 and Piece1 are placed in Piece2's column, Piece1 being the lower one. A drag from
		// y -1 up to 1.1 should stop Piece2 at -0.4, under Piece1, instead of letting it reach
		// either piece's place.
		Find("Scenes/01_01/Panel/Piece0").transform.localPosition = new Vector3(0.25f, 0.9f, 0f);
		Find("Scenes/01_01/Panel/Piece1").transform.localPosition = new Vector3(0.25f, 0.1f, 0f);
		Drag(0.2f, -1f, 0.2f, 1.1f, 1);
		Assert.Equal(-0.4f, Find("Scenes/01_01/Panel/Piece2").transform.localPosition.y, 3);
	}

	void OpenShedPanel(string tap, string panel)
	{
		Stage(2, 1, Seen());
		Tap("Scenes/02_01/" + tap);
		Assert.True(Shown("Scenes/02_01/" + panel));
	}

	/// <summary>Drags colour piece i to a slot: across above the others, then down; the piece moves 1.5 times the pointer.</summary>
	static void PlugIn(int piece, int slot)
	{
		// World positions of the piece and of the target slot. The pointer path below is worked
		// out from these two.
		Vector3 start = Find("Scenes/02_01/ColorKeyPanel/color" + piece).transform.position;
		Vector3 to = Find("Scenes/02_01/ColorKeyPanel/Decision" + slot).transform.position;
		Camera camera = MainCamera;
		Host.MousePosition = Levels.ScreenPoint(camera, start.x, start.y);
		Host.MousePressed = true;
		Host.Step();
		for (int i = 1; i <= 40; i++)
		{
			// Steps 1 to 10 move only across, at the start height, and reach to.x at i = 10. Steps
			// 11 to 40 keep x at to.x and lower y, reaching to.y at i = 40. This keeps the piece
			// above the other slots on its way.
			float x = i <= 10 ? start.x + (to.x - start.x) * i / 10f : to.x;
			float y = i <= 10 ? start.y : start.y + (to.y - start.y) * (i - 10) / 30f;
			// The offset is divided by 1.5 because the piece moves 1.5 times the pointer. For
			// example, to move the piece 3 units right, the pointer moves 2.
			Host.MousePosition = Levels.ScreenPoint(camera, start.x + (x - start.x) / 1.5f, start.y + (y - start.y) / 1.5f);
			Host.Step();
		}
		Host.MousePressed = false;
		Host.Step();
	}

	[Fact]
	public void TheColourLockOpensWithPieces241()
	{
		OpenShedPanel("Colorkey", "ColorKeyPanel");
		PlugIn(2, 1);
		PlugIn(4, 2);
		PlugIn(1, 3);
		Assert.True(IsSet(Flag.OpenColorLock));
		TapClear();
		Assert.False(Shown("Scenes/02_01/ColorKeyPanel"));
	}

	[Fact]
	public void TheColourLockStaysShutInAnotherOrderAndAPieceOffTheSlotsGoesBack()
	{
		OpenShedPanel("Colorkey", "ColorKeyPanel");
		PlugIn(1, 1);
		PlugIn(4, 2);
		PlugIn(2, 3);
		Assert.False(IsSet(Flag.OpenColorLock));
		// Piece 3 was never plugged in. It is dragged from its resting place and dropped off the
		// slots, and it must return to exactly its starting local position.
		Drag(1.88f, 5.56f, 2.6f, 3.5f);
		Assert.Equal(new Vector3(1.88f, 5.56f, 0f), Find("Scenes/02_01/ColorKeyPanel/color3").transform.localPosition);
		Tap("Scenes/02_01/ColorKeyPanel/Close");
		Assert.False(Shown("Scenes/02_01/ColorKeyPanel"));
	}

	[Fact]
	public void APieceDraggedOffItsSlotLeavesTheSlotEmpty()
	{
		OpenShedPanel("Colorkey", "ColorKeyPanel");
		PlugIn(1, 3);
		// Piece 1 is first plugged into slot 3 and then dragged up away from it. Slot 3 is then
		// empty, so filling slots 1 and 2 with pieces 2 and 4 must not open the lock.
		Drag(1.59f, 1.6f, 1.59f, 4f);
		PlugIn(2, 1);
		PlugIn(4, 2);
		Assert.False(IsSet(Flag.OpenColorLock));
	}

	/// <summary>Rubs the eraser row by row over the part of the board between the heights.</summary>
	static void Rub(float bottom, float top)
	{
		Camera camera = MainCamera;
		Host.MousePosition = Levels.ScreenPoint(camera, -1.8f, bottom);
		Host.MousePressed = true;
		Host.Step();
		// Rows rise by 0.6 from bottom. Across each row, x takes -1.8, -1.2, …, 1.8, and 2.4 would
		// pass the limit of 2. Rub(-1.2, 1.3) covers rows -1.2 to 1.2, while Rub(-1.2, 0) stops
		// near 0 and leaves the upper half unrubbed.
		for (float y = bottom; y <= top; y += 0.6f)
			for (float x = -1.8f; x <= 2f; x += 0.6f)
			{
				Host.MousePosition = Levels.ScreenPoint(camera, x, y);
				Host.Step();
			}
		Host.MousePressed = false;
		Host.Step();
	}

	[Fact]
	public void RubbingTheBlackboardCleanSolvesItOnRelease()
	{
		OpenShedPanel("Shed/Blackboard", "BlackBoardPanel");
		Texture2D cover = Find("Scenes/02_01/BlackBoardPanel/Base/Blackboard/Moji").GetComponent<SpriteRenderer>().sprite.texture;
		Rub(-1.2f, 1.3f);
		// Reads one pixel of the cover texture after the rub. Alpha 0 means the rub erased that
		// spot.
		Assert.Equal(0f, cover.GetPixel(225, 167).a);
		Assert.True(IsSet(Flag.ClearBlackBoard));
		Assert.False(Shown("Scenes/02_01/BlackBoardPanel"));
	}

	[Fact]
	public void RubbingHalfTheBlackboardDoesNotSolveIt()
	{
		OpenShedPanel("Shed/Blackboard", "BlackBoardPanel");
		Rub(-1.2f, 0f);
		Assert.False(IsSet(Flag.ClearBlackBoard));
		Assert.True(Shown("Scenes/02_01/BlackBoardPanel"));
	}

	static void Press(params int[] switches)
	{
		foreach (int number in switches) Tap("Scenes/02_01/ButtonKeyPanel/push_" + number);
	}

	[Fact]
	public void TheSafeOpensWithSwitches1357And1112()
	{
		OpenShedPanel("Shed/Safe", "ButtonKeyPanel");
		Press(1, 3, 5, 7, 11, 12);
		Assert.True(IsSet(Flag.OpenSafeLock));
	}

	[Fact]
	public void OneSwitchMoreKeepsTheSafeShutAndCloseLeaves()
	{
		OpenShedPanel("Shed/Safe", "ButtonKeyPanel");
		// The correct six switches, plus switch 2 pressed first, must leave the lock shut. A
		// superset of the code does not count.
		Press(2, 1, 3, 5, 7, 11, 12);
		Assert.False(IsSet(Flag.OpenSafeLock));
		Tap("Scenes/02_01/ButtonKeyPanel/Close");
		Assert.False(Shown("Scenes/02_01/ButtonKeyPanel"));
	}

	/// <summary>
	/// The dial position this test believes is current. It starts at 0 because xUnit builds a new
	/// test-class instance for each test. Only Enter updates it.
	/// </summary>
	int dial;

	/// <summary>Turns the dial to a position by swipes over its top, one step a swipe, then presses it.</summary>
	void Enter(int position)
	{
		while (dial != position)
		{
			// Takes the shorter way round the eight positions, and a tie of 4 goes up. For
			// example, moving from 6 to 3 gives (3 - 6 + 8) % 8 = 5 > 4, so the dial steps down 6
			// → 5 → 4 → 3.
			bool up = (position - dial + 8) % 8 <= 4;
			Drag(up ? -1f : 1f, 3.2f, 0f, 3.2f, 1);
			Host.Step(12);
			// Adding 7 mod 8 steps down one without going negative, for example 0 → 7.
			dial = (dial + (up ? 1 : 7)) % 8;
		}
		Tap("Scenes/02_01/DialPanel/DialBase/Dial/DialPressed");
	}

	[Fact]
	public void TheWideBoxOpensWithTheEightPositionsInOrder()
	{
		OpenShedPanel("Shed/Widebox", "DialPanel");
		foreach (int position in new[] { 0, 6, 3, 1, 2, 4, 7, 5 }) Enter(position);
		Assert.True(IsSet(Flag.OpenWideBoxLock));
	}

	[Fact]
	public void AWrongDialEntryResetsIt()
	{
		OpenShedPanel("Shed/Widebox", "DialPanel");
		Enter(0);
		// Dial1's sprite is on after one correct entry and off after a wrong one, which shows that
		// the entries were reset.
		Assert.True(Find("Scenes/02_01/DialPanel/DialBase/Dial1").GetComponent<SpriteRenderer>().enabled);
		Enter(1);
		Assert.False(Find("Scenes/02_01/DialPanel/DialBase/Dial1").GetComponent<SpriteRenderer>().enabled);
		Assert.False(IsSet(Flag.OpenWideBoxLock));
	}

	void TurnArrows(params Flag[] flags)
	{
		Stage(3, 3, Seen(flags));
		Tap("Scenes/03_03/TouchStable");
		Assert.True(Shown("Scenes/03_03/ArrowKeyPanel"));
		Tap("Scenes/03_03/ArrowKeyPanel/Arrow1");
		Tap("Scenes/03_03/ArrowKeyPanel/Arrow1");
		Tap("Scenes/03_03/ArrowKeyPanel/Arrow2");
	}

	[Fact]
	public void TheStableLockOpensAt021OnceTheChickIsBorn()
	{
		TurnArrows(Flag.BirthChick);
		Assert.True(IsSet(Flag.OpenStableLock));
		Assert.Equal(270f, Find("Scenes/03_03/ArrowKeyPanel/Arrow1").transform.localEulerAngles.z);
		TapClear();
		Assert.False(Shown("Scenes/03_03/ArrowKeyPanel"));
	}

	[Fact]
	public void TheStableLockStaysShutBeforeTheChickIsBorn()
	{
		TurnArrows();
		Assert.False(IsSet(Flag.OpenStableLock));
		Tap("Scenes/03_03/ArrowKeyPanel/Close");
		Assert.False(Shown("Scenes/03_03/ArrowKeyPanel"));
	}

	void OpenChest()
	{
		Stage(3, 4, Seen(Flag.PutOutBOX));
		Tap("Scenes/03_04/Chest");
		Assert.True(Shown("Scenes/03_04/SlantKeyPanel"));
	}

	[Fact]
	public void TiltingTheThreeDialsInLineOpensTheChest()
	{
		OpenChest();
		// A tilt straight along -y and -z, held for two steps. This lines up the three dials.
		Host.Acceleration = new Vector3(0f, -1f / 3f, -1f);
		Host.Step(2);
		Assert.True(IsSet(Flag.OpenBoxLock));
		Host.Acceleration = Vector3.zero;
		TapClear();
		Assert.False(Shown("Scenes/03_04/SlantKeyPanel"));
	}

	[Fact]
	public void DialsAcrossTheWrapDoNotCountAsInLine()
	{
		OpenChest();
		Host.Acceleration = new Vector3(-0.35f, -0.6444f, 0.6556f);
		Host.Step(2);
		// The X dial sits at 357°, just under 0. That is next to 0 across the wrap, but it must
		// not count as in line with the others.
		Assert.Equal(357f, Find("Scenes/03_04/SlantKeyPanel/X").transform.localEulerAngles.z, 1);
		Assert.False(IsSet(Flag.OpenBoxLock));
		Host.Acceleration = Vector3.zero;
		Tap("Scenes/03_04/SlantKeyPanel/Close");
		Assert.False(Shown("Scenes/03_04/SlantKeyPanel"));
	}

	[Fact]
	public void TiltingTheBallIntoTheGoalOpensTheMaze()
	{
		Stage(4, 1, Seen());
		Tap("Scenes/04_01/Stage/Maze");
		Assert.True(Shown("Scenes/04_01/MazePanel"));
		// Tilts fully along +x for 25 steps and then levels off. The ball must have reached the
		// goal by then and been hidden.
		Host.Acceleration = new Vector3(1f, 0f, 0f);
		Host.Step(25);
		Host.Acceleration = Vector3.zero;
		Assert.True(IsSet(Flag.OpenMazeLock));
		Assert.False(Shown("Scenes/04_01/MazePanel/Ball"));
		TapClear();
		Assert.False(Shown("Scenes/04_01/MazePanel"));
	}

	void Swipe(int lane, bool up)
	{
		// Lanes 0, 1 and 2 sit at x = -1.2, 0 and 1.2. An up swipe drags from y 0.5 to 1.5, and a
		// down swipe to -0.5. The 22 steps that follow let the lane settle.
		float x = -1.2f + 1.2f * lane;
		Drag(x, 0.5f, x, up ? 1.5f : -0.5f, 2);
		Host.Step(22);
	}

	[Fact]
	public void TheToolboxOpensWithTheLanesAt102()
	{
		Stage(4, 1, Seen());
		Tap("Scenes/04_01/Stage/Toolbox");
		Assert.True(Shown("Canvas/RoulettePanel"));
		Host.Step();
		Swipe(1, true);
		Swipe(2, false);
		Assert.True(IsSet(Flag.OpenRouletteLock));
		TapClear();
		Assert.False(Shown("Scenes/04_01/RoulettePanel"));
	}

	[Fact]
	public void OtherLaneValuesKeepTheToolboxShut()
	{
		Stage(4, 1, Seen());
		Tap("Scenes/04_01/Stage/Toolbox");
		Host.Step();
		Swipe(1, true);
		Swipe(2, true);
		Assert.False(IsSet(Flag.OpenRouletteLock));
		Tap("Scenes/04_01/RoulettePanel/Close");
		Assert.False(Shown("Canvas/RoulettePanel"));
	}
}
