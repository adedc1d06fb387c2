/*
 * Checks stage play outside the locks. This covers which place a loaded stage shows, and how saved
 * flags are replayed on every place. It also covers sliding and zooming between places, the item
 * bar (got-item window, select, long-press detail, combining, scrolling) and the pig. The rest is
 * the hint bee with its reward ad, pause saving and resume interstitials, the how-to and tutorial
 * pages, and the pig's timed comment line. Each test builds a stage through StageTest.Stage with
 * flags and items, then drives input through Host and Levels. It asserts on shown objects,
 * Levels.Made, DataManager data, PlayerPrefs and Log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Flag = DataManager.ProgressFlag;
using Item = DataManager.Item;

/// <summary>The stage controllers, the items bar, the hint bee, saving and resuming, the how-to pages and the pig.</summary>
public class StagePlayTests : StageTest
{
	[Fact]
	public void AStageShowsOnlyTheSavedPlaceAndReplaysTheSavedFlags()
	{
		Stage(1, 3, Seen(Flag.Awake));
		Assert.NotNull(Find("Scenes/01_03"));
		Assert.Null(Find("Scenes/01_01"));
		Assert.Null(Find("Scenes/01_02"));
		Assert.Null(Find("Scenes/01_04"));
		// Levels.Made reaches objects of places that Find does not show. This lets flags replayed
		// on place 01_02 and 01_01 be checked while only 01_03 is shown.
		Assert.True(Levels.Made["Scenes/01_02/Egg"].activeSelf);
		Assert.False(Levels.Made["Scenes/01_02/BigBasket"].activeSelf);
		Assert.False(Levels.Made["Scenes/01_01/Cat/Sleep"].activeSelf);
	}

	/// <summary>
	/// Every flag from 0 up to Flag.Count - 1, the state of a fully played save.
	/// </summary>
	static Flag[] All { get { return Enumerable.Range(0, (int)Flag.Count).Select(i => (Flag)i).ToArray(); } }

	[Fact]
	public void EveryStageReplaysAFullSave()
	{
		Stage(2, 1, All);
		Assert.False(Levels.Made["Scenes/02_01/Shed/Blackboard/Text"].activeSelf);
		Assert.True(Levels.Made["Scenes/02_01/GortShadow"].activeSelf);
		Stage(3, 1, All);
		Assert.False(Levels.Made["Scenes/03_01/Wool"].activeSelf);
		Assert.False(Levels.Made["Scenes/03_01/Sheep/sheep_0"].activeSelf);
		Assert.True(Levels.Made["Scenes/03_03/Horse/Saddle"].activeSelf);
		Stage(4, 2, All);
		Assert.False(Levels.Made["Scenes/04_01/Stage/Rope"].activeSelf);
		Assert.False(Levels.Made["Scenes/04_02/Stage/Hood"].activeSelf);
		Assert.Equal(90f, Levels.Made["Scenes/04_01/Stage/Bucket"].transform.localEulerAngles.z);
	}

	[Fact]
	public void ASwipeSlidesToTheNextPlaceAndGivesTouchBack()
	{
		Stage(1, 1, Seen());
		Drag(1f, -1f, -0.5f, -1f, 2);
		// Touch is disabled while the slide runs and must be back on once the next place is shown
		// after 40 steps.
		Assert.False(ItemBehaviour.TouchEnable);
		Host.Step(40);
		Assert.Equal(2, ItemBehaviour.CurrentSceneNo);
		Assert.NotNull(Find("Scenes/01_02"));
		Assert.Null(Find("Scenes/01_01"));
		Assert.True(ItemBehaviour.TouchEnable);
		// After the slide, the new place's camera must fill the whole viewport.
		Assert.Equal(new Rect(0f, 0f, 1f, 1f), Find("Scenes/01_02/Camera").GetComponent<Camera>().rect);

		Drag(-0.5f, -1f, 1f, -1f, 2);
		Host.Step(40);
		Assert.Equal(1, ItemBehaviour.CurrentSceneNo);
		Assert.NotNull(Find("Scenes/01_01"));
	}

	[Fact]
	public void Stage04ZoomsIntoTheMouseHoleAndGoesBackToTheFront()
	{
		Stage(4, 1, Seen());
		Tap("Scenes/04_01/Stage/Hole");
		Host.Step(20);
		Assert.Equal(2, ItemBehaviour.CurrentSceneNo);
		Assert.Null(Find("Scenes/04_01"));
		Assert.True(ItemBehaviour.TouchEnable);
		// A downward drag from y 3 to 1 leaves the zoomed place and returns to place 1. Place 2
		// must not be shown afterwards.
		Drag(0f, 3f, 0f, 1f, 2);
		Host.Step(15);
		Assert.Equal(1, ItemBehaviour.CurrentSceneNo);
		Assert.NotNull(Find("Scenes/04_01"));
		Assert.Null(Find("Scenes/04_02"));
	}

	[Fact]
	public void TheStagePlaysAndStopsItsMusic()
	{
		Stage(3, 1, Seen());
		AudioSource music = Find("Stage03").GetComponent<AudioSource>();
		Find("Stage03").GetComponent<Stage03>().operateBGM(true);
		Assert.True(music.isPlaying);
		Find("Stage03").GetComponent<Stage03>().operateBGM(false);
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void AGotItemShowsItsWindowAndTheTapThatClosesItDoesNotReachThePlace()
	{
		Stage(1, 1, Seen(), Item.Cheese);
		Items.getItem(Item.Egg);
		Assert.NotNull(Find("UI/GetFrame"));
		Assert.Equal("たまごを手に入れた！", TextOf("Canvas/Text/GetItemText"));
		// The got item is added after the items already held, so the order is kept.
		Assert.Equal(new[] { Item.Cheese, Item.Egg }, Data.HavingItemList);
		Tap("Scenes/01_01/Cat");
		Host.Step(2);
		Assert.Null(Find("UI/GetFrame"));
		// The tap that closes the window must not act on the cat. The window and its text are
		// cleared after two steps.
		Assert.False(Levels.Made["Scenes/01_01/Cat/Sleeping"].activeSelf);
		Assert.Equal(string.Empty, TextOf("Canvas/Text/GetItemText"));
	}

	[Fact]
	public void ATapOnAFrameSelectsItsItemAndOnAnEmptyFrameClearsIt()
	{
		Stage(1, 1, Seen(), Item.Cheese, Item.Egg);
		Select(Item.Egg);
		Assert.Equal(Item.Egg, Items.selectItem);
		// Frame 4 lies past the two held items, so it is empty, and tapping it resets the
		// selection to None.
		Levels.Tap(UICamera, Frame(4).x, Frame(4).y);
		Assert.Equal(Item.None, Items.selectItem);
	}

	/// <summary>Presses a frame for longer than a long press, moves to the detail and releases there.</summary>
	static void LongPress(int frame, bool releaseOnDetail)
	{
		Host.MousePosition = Levels.ScreenPoint(UICamera, Frame(frame).x, Frame(frame).y);
		Host.MousePressed = true;
		// The frame is held pressed for 23 steps. The pointer moves to the detail at (0, 1) only
		// when releaseOnDetail is set, and is released a step later.
		Host.Step(23);
		if (releaseOnDetail) Host.MousePosition = Levels.ScreenPoint(UICamera, 0f, 1f);
		Host.Step();
		Host.MousePressed = false;
		Host.Step(2);
	}

	[Fact]
	public void ALongPressShowsTheItemsNameAndCommentUntilClosed()
	{
		Stage(1, 1, Seen(), Item.Cheese);
		LongPress(0, false);
		Assert.NotNull(Find("UI/DetailFrame"));
		Assert.Equal("チーズ", TextOf("Canvas/DetailItem/ItemName"));
		Assert.Equal("誰かの大好物", TextOf("Canvas/DetailItem/ItemComment"));
		Assert.False(ItemBehaviour.TouchEnable);
		Tap("UI/DetailFrame/DetailClose");
		Assert.Null(Find("UI/DetailFrame"));
		Assert.True(ItemBehaviour.TouchEnable);
	}

	Item[] Combined(Item selected, Item detailed, params Flag[] flags)
	{
		Stage(1, 1, Seen(flags), selected, detailed);
		// The detailed item sits in frame 1. The other item is selected first, unless both are the
		// same, and the long press on frame 1 is released on the detail, which is what combines
		// them.
		if (selected != detailed) Select(selected);
		LongPress(1, true);
		return Data.HavingItemList.ToArray();
	}

	[Fact]
	public void ReleasingASelectedItemOnTheDetailCombinesThem()
	{
		Assert.Equal(new[] { Item.CatAndGoat }, Combined(Item.Cat, Item.Goat));
		Assert.NotNull(Find("UI/GetFrame"));
		// Rope with Whip2 combines only when GetReins is set. Without it, the next test shows both
		// items kept unchanged.
		Assert.Equal(new[] { Item.Whip3 }, Combined(Item.Rope, Item.Whip2, Flag.GetReins));
		Assert.Equal(new[] { Item.Whip4 }, Combined(Item.Carrot, Item.Whip3));
	}

	[Fact]
	public void TheWhipsTipComesOffAloneButTakesTheRopeOnlyOnceTheReinsAreGot()
	{
		// With Cheese selected, releasing on Whip1 still turns it into Whip2 and keeps the cheese.
		Assert.Equal(new[] { Item.Cheese, Item.Whip2 }, Combined(Item.Cheese, Item.Whip1));
		Assert.Equal(new[] { Item.Rope, Item.Whip2 }, Combined(Item.Rope, Item.Whip2));
	}

	[Fact]
	public void AHorizontalDragScrollsTheBarWithinItsBounds()
	{
		Stage(1, 1, Seen(), Item.Cheese);
		Drag(Frame(0).x, Frame(0).y, Frame(0).x - 3f, Frame(0).y);
		Assert.Equal(-3f, Find("UI/Item").transform.localPosition.x, 3);
		Drag(Frame(0).x, Frame(0).y, Frame(0).x - 6f, Frame(0).y);
		// The bar is clamped at its left end. A further drag of 6 stops at -1.26 × 5 + 0.08 =
		// -6.22 instead of reaching -9, and dragging 9 back right stops at 0.
		Assert.Equal(-1.26f * 5 + 0.08f, Find("UI/Item").transform.localPosition.x, 3);
		Drag(Frame(0).x, Frame(0).y, Frame(0).x + 9f, Frame(0).y);
		Assert.Equal(0f, Find("UI/Item").transform.localPosition.x);
	}

	[Fact]
	public void TheHelmetAndGogglesGoOnThePig()
	{
		Stage(4, 1, Seen(), Item.Helmet, Item.Goggles);
		Select(Item.Helmet);
		Tap("UI/Pig/pig");
		Assert.True(Data.progressFlags[65]);
		Assert.NotNull(Find("UI/Pig/pig/helmet"));
		Assert.Equal("いい感じ！", TextOf("Canvas/Text/PigComment"));
		Select(Item.Goggles);
		Tap("UI/Pig/pig");
		Assert.True(Data.progressFlags[64]);
		Assert.NotNull(Find("UI/Pig/pig/goggles"));
		// Both pig items are used up, leaving nothing held.
		Assert.Empty(Data.HavingItemList);
	}

	[Fact]
	public void APigTapSavesTheStageAndPlace()
	{
		Stage(3, 2, Seen(Flag.GetRope), Item.Rope);
		Tap("UI/Pig/pig");
		Assert.Equal(3, PlayerPrefs.GetInt(DataManager.kPref_Scene));
		Assert.Equal(2, PlayerPrefs.GetInt(DataManager.kPref_Place));
		// The held items are saved under kPref_HavingItems plus their index, starting from 0.
		Assert.Equal((int)Item.Rope, PlayerPrefs.GetInt(DataManager.kPref_HavingItems + 0));
	}

	[Fact]
	public void TheBeeBringsTheHintAfterAnAdAndTheAnswerAfterAnother()
	{
		Stage(1, 1, Seen());
		Tap("UI/Hint/Beehive");
		Assert.Contains("AdstirVideoReward.Show 3", Log);
		Host.Step(60);
		Assert.Equal("大きな声が\n目覚めの合図", TextOf("Canvas/Hint/HintText"));
		Host.Step(25);
		Tap("UI/Hint/AnswerButton");
		Assert.Equal("カゴに隠れている\nニワトリと話そう", TextOf("Canvas/Hint/HintText"));
		// While the answer is shown, touch stays off. It comes back only after the tap at (-2,
		// -2.5) and 60 steps, when the bee has gone.
		Assert.False(ItemBehaviour.TouchEnable);
		Levels.Tap(UICamera, -2f, -2.5f);
		Host.Step(60);
		Assert.Null(Find("UI/Hint/bee"));
		Assert.True(ItemBehaviour.TouchEnable);
	}

	[Fact]
	public void WithNoAdLoadedTheBeehiveAsksForOneAndShowsTheRetryDialog()
	{
		Stage(1, 1, Seen());
		// Reports a failed ad load for id 3. The beehive then shows the retry dialog and does not
		// show the ad, and it asks for a new load after logging "not loaded".
		AdstirVideoReward.OnFailToLoad(3);
		Tap("UI/Hint/Beehive");
		Assert.Contains("Adstir not loaded.", Log);
		Assert.Contains(Log, l => l.StartsWith("Dialog: 広告の取得に失敗しました。"));
		Assert.Contains("Adstir Loaded.", Log.SkipWhile(l => l != "Adstir not loaded."));
		Assert.DoesNotContain("AdstirVideoReward.Show 3", Log);
	}

	[Fact]
	public void TheHintFollowsStoryOrder()
	{
		Level("Splash", Levels.GameMain);
		DataManager.InitData();
		// GetHint returns the text with ruby markup in brackets. Setting CatGet alone leaves the
		// hint unchanged, and setting Awake moves it to the next one.
		Assert.Equal("[大:おお]きな[声:こえ]が\n[目覚:めざ]めの[合図:あいず]", DataManager.GetHint(false));
		Data.progressFlags[(int)Flag.CatGet] = true;
		Assert.Equal("[大:おお]きな[声:こえ]が\n[目覚:めざ]めの[合図:あいず]", DataManager.GetHint(false));
		Data.progressFlags[(int)Flag.Awake] = true;
		Assert.Equal("[一人:ひとり]より[二人:ふたり]", DataManager.GetHint(false));
		for (int i = 0; i < Data.progressFlags.Length; i++) Data.progressFlags[i] = true;
		DataManager.Language = 1;
		// With every flag set and Language 1, the hint comes back in English.
		Assert.Equal("Carrot is hung on a tip of nose of a lazy.", DataManager.GetHint(false));
	}

	[Fact]
	public void PausingInAStageSavesItAllAndLoadingBringsItBack()
	{
		Flag[] flags = Seen(Flag.GetRope, Flag.SetDog);
		// Holds two Wool entries so that the save must keep duplicates and order.
		Item[] items = { Item.Wool, Item.Rope, Item.Wool, Item.Egg, Item.Fork, Item.Schop, Item.Hood, Item.Reins, Item.Saddle, Item.Goggles, Item.Helmet };
		Stage(3, 2, flags, items);
		Host.Pause(true);
		Assert.Equal(3, PlayerPrefs.GetInt(DataManager.kPref_Scene));
		Assert.Equal(2, PlayerPrefs.GetInt(DataManager.kPref_Place));
		// The live data is wiped before reloading, so what comes back can only be what the pause
		// saved.
		Data.HavingItemList.Clear();
		Data.progressFlags = new bool[(int)Flag.Count];
		PlayerPrefs.Reload();
		DataManager.loadData();
		Assert.Equal(items, Data.HavingItemList);
		Assert.Equal(flags.Select(f => (int)f).OrderBy(i => i), Enumerable.Range(0, Data.progressFlags.Length).Where(i => Data.progressFlags[i]));
	}

	[Fact]
	public void PausingOutsideAStageSavesNothing()
	{
		Level("Title", () => { Levels.GameMain(); Levels.Title(); });
		Host.Pause(true);
		// Outside a stage, a pause writes no scene key.
		Assert.False(PlayerPrefs.HasKey(DataManager.kPref_Scene));
	}

	[Fact]
	public void ResumingShowsTheInterstitialWithTheMusicStoppedUntilItClosesOrIsCancelled()
	{
		Stage(3, 1, Seen());
		AudioSource music = Find("Stage03").GetComponent<AudioSource>();
		List<string> seen = new List<string>();
		// Records each interstitial open/close along with whether the music was playing at that
		// moment.
		Interstitial.OnChange += open => seen.Add(open + " " + music.isPlaying);
		Host.Pause(false);
		Assert.Contains("AdstirInterstitial.Show 4", Log);
		// The first step closes the ad and the music restarts. A second resume cancelled through
		// OnCancel(4) must give the same stopped-then-playing pair.
		Assert.Equal(new[] { "True False" }, seen);
		Host.Step();
		Assert.Equal(new[] { "True False", "False True" }, seen);
		Host.Step();
		Host.Pause(false);
		AdstirInterstitial.OnCancel(4);
		Assert.Equal(new[] { "True False", "False True", "True False", "False True" }, seen);
	}

	[Fact]
	public void ResumingRightAfterAHintAdShowsNoInterstitial()
	{
		Stage(3, 1, Seen());
		DataManager.isDispHint = true;
		Host.Pause(false);
		Assert.DoesNotContain("AdstirInterstitial.Show 4", Log);
		// The interstitial is skipped, and the hint-ad marker is cleared so that the next resume
		// shows it again.
		Assert.False(DataManager.isDispHint);
	}

	[Fact]
	public void TheTutorialPagesShowOneAtATimeAndAPressClosesEach()
	{
		// Only pages 3 and 4 are marked seen, so the tutorial starts at page 1. The hint stays
		// disabled until page 2 is closed.
		Stage(1, 1, new[] { Flag.DispHowTo3, Flag.DispHowTo4 });
		Assert.NotNull(Find("UI/HowTo/1"));
		Assert.NotNull(Find("Canvas/HowTo/1"));
		Assert.False(ItemBehaviour.EnableHint);
		Levels.Tap(UICamera, 0f, 0f);
		Host.Step(2);
		Assert.True(IsSet(Flag.DispHowTo1));
		Assert.Null(Find("UI/HowTo/1"));
		Assert.NotNull(Find("UI/HowTo/2"));
		Levels.Tap(UICamera, 0f, 0f);
		Host.Step(2);
		Assert.True(IsSet(Flag.DispHowTo2));
		Assert.Null(Find("UI/HowTo/2"));
		Assert.True(ItemBehaviour.EnableHint);
	}

	static float Scroll { get { return Find("Scenes/01_01/HowTo/Scroll").transform.localPosition.x; } }

	[Fact]
	public void TheHowToPagesSwipeToTheirStopsAndClose()
	{
		Stage(1, 1, Seen());
		Tap("Scenes/01_01/Signboard");
		Assert.NotNull(Find("Canvas/Signboard/Japanese"));
		Assert.Null(Find("Canvas/Signboard/English"));
		Drag(1f, 0f, -1f, 0f);
		Host.Step(10);
		// Pages stop at multiples of 5.65. A fast drag left moves one page, and a drag right moves
		// one back. The slow drag at y 0.5 still lands on the next stop, -11.3.
		Assert.Equal(-5.65f, Scroll);
		Drag(1f, 0f, -1f, 0f);
		Host.Step(10);
		Assert.Equal(-11.3f, Scroll);
		Drag(-1f, 0f, 1f, 0f);
		Host.Step(10);
		Assert.Equal(-5.65f, Scroll);
		Drag(1f, 0.5f, -1f, 0.5f, 20);
		Host.Step(10);
		Assert.Equal(-11.3f, Scroll);
		Tap("Scenes/01_01/HowTo/HowToClose");
		Assert.Null(Find("Scenes/01_01/HowTo"));
		Assert.Null(Find("Canvas/Signboard"));
	}

	[Fact]
	public void ThePigsLineShowsFor90FramesOnlyWhileThePigIsShown()
	{
		Stage(1, 1, Seen());
		ItemBehaviour.dispPigComment(PigComment.CommentID.SleepingCat);
		Host.Step();
		Assert.Equal("寝てる･･･", TextOf("Canvas/Text/PigComment"));
		// The line is cleared once 90 steps have passed after it was shown.
		Host.Step(90);
		Assert.Equal(string.Empty, TextOf("Canvas/Text/PigComment"));
		DataManager.Language = 1;
		ItemBehaviour.displaySubWindow(true);
		ItemBehaviour.dispPigComment(PigComment.CommentID.House);
		// While the sub window is shown, a requested line is not displayed, and it is still empty
		// after the window closes.
		ItemBehaviour.displaySubWindow(false);
		Assert.Equal(string.Empty, TextOf("Canvas/Text/PigComment"));
		ItemBehaviour.dispPigComment(PigComment.CommentID.House);
		// Language 1 picks row 1 of CommentString for the same comment id.
		Assert.Equal(PigComment.CommentString[1, (int)PigComment.CommentID.House], TextOf("Canvas/Text/PigComment"));
	}
}
