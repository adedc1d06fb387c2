/*
 * Runs the start of the game level by level: the splash, then the title with its buttons, save
 * dialog, language choice, ads and push listeners, then the opening. Each test starts with an
 * empty PlayerPrefs, so a save exists only if the test writes one. Levels that the game loads by
 * itself are checked with RunUntil, and with the Loaded list when a level must load only once.
 */
using System.Linq;
using System.Reflection;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>From the splash through the title to the opening, as the example host starts the game.</summary>
public class FlowTests : GameTest
{
	void TitleLevel()
	{
		Level("Title", () => { Levels.GameMain(); Levels.Title(); });
	}

	[Fact]
	public void SplashRegistersTheAdsAndLoadsTheTitleAfter180Frames()
	{
		// The ad count is set before the splash so that the splash's reset to zero can be seen.
		PlayerPrefs.SetInt(DataManager.kPref_Ad, 5);
		Level("Splash", Levels.Splash);
		Assert.Contains(Log, l => l.StartsWith("IMobile registerFullScreen"));
		Assert.Equal(0, PlayerPrefs.GetInt(DataManager.kPref_Ad));
		// With the two frames Level runs, the splash is still shown 172 frames in, and it must
		// give way to the title within the next 30.
		Host.Step(170);
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.True(RunUntil("Title", 30));
	}

	[Fact]
	public void ATapSkipsTheSplashWait()
	{
		Level("Splash", Levels.Splash);
		Levels.Tap(MainCamera, 0f, 0f);
		Assert.True(RunUntil("Title", 15));
	}

	[Fact]
	public void TheBarDropsAndNewGameMovesToTheMiddleWithoutASave()
	{
		TitleLevel();
		Host.Step(60);
		// After 60 frames the bar has come down to y 3; with no saved place Continue is absent and
		// NewGame sits at x 0.
		Assert.Equal(3f, Find("Title/Top/Bar").transform.localPosition.y);
		Assert.NotNull(Find("Title/Top/Logo"));
		Assert.NotNull(Find("Title/Top/Credits"));
		Assert.Null(Find("Title/Top/Continue"));
		Assert.Equal(0f, Find("Title/Top/NewGame").transform.localPosition.x);
	}

	[Fact]
	public void ContinueAppearsOnlyWithASave()
	{
		PlayerPrefs.SetInt(DataManager.kPref_Place, 2);
		TitleLevel();
		Host.Step(60);
		Assert.NotNull(Find("Title/Top/Continue"));
		// A saved place moves NewGame to x -1.5 next to Continue.
		Assert.Equal(-1.5f, Find("Title/Top/NewGame").transform.localPosition.x);
	}

	[Fact]
	public void NewGameWithoutASaveStartsAfreshAndLoadsTheOpening()
	{
		TitleLevel();
		Host.Step(60);
		Tap("Title/Top/NewGame");
		Assert.False(IsSet(DataManager.ProgressFlag.Awake));
		Assert.Empty(Data.HavingItemList);
		Assert.True(RunUntil("Opening", 100));
	}

	[Fact]
	public void NewGameOverASaveAsksFirstAndNoKeepsTheSave()
	{
		TitleLevel();
		DataManager.saveData(2, 1);
		Host.Step(60);
		Tap("Title/Top/NewGame");
		// The dialog is seen only through the log line, with its yes and no buttons.
		Assert.Contains(Log, l => l.StartsWith("Dialog: ") && l.Contains("[はい] [いいえ]"));
		// Pressing no keeps both the title and the saved place; pressing yes on the second try
		// drops the place at once, before the opening loads.
		DialogManager.Instance.Press(false);
		Host.Step(80);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.True(PlayerPrefs.HasKey(DataManager.kPref_Place));

		Tap("Title/Top/NewGame");
		DialogManager.Instance.Press(true);
		Assert.False(PlayerPrefs.HasKey(DataManager.kPref_Place));
		Assert.True(RunUntil("Opening", 100));
	}

	[Fact]
	public void ContinueRestoresTheSaveAndLoadsItsStageAtItsPlace()
	{
		TitleLevel();
		DataManager.InitData();
		Data.progressFlags[(int)DataManager.ProgressFlag.GetRope] = true;
		Data.HavingItemList.AddRange(new[] { DataManager.Item.Rope, DataManager.Item.Carrot });
		// saveData(3, 2) is later restored as Stage03 with movePlace 2.
		DataManager.saveData(3, 2);
		Data.progressFlags[(int)DataManager.ProgressFlag.GetRope] = false;
		Data.HavingItemList.Clear();
		// The flag and items in memory are cleared and PlayerPrefs is reloaded, so whatever
		// Continue restores can only come from the saved file.
		PlayerPrefs.Reload();
		Host.Step(60);
		Tap("Title/Top/Continue");
		Assert.True(RunUntil("Stage03", 100));
		Assert.Equal(2, Data.movePlace);
		Assert.True(IsSet(DataManager.ProgressFlag.GetRope));
		Assert.Equal(new[] { DataManager.Item.Rope, DataManager.Item.Carrot }, Data.HavingItemList);
	}

	[Fact]
	public void CreditsLoadsTheCredits()
	{
		TitleLevel();
		Host.Step(60);
		Tap("Title/Top/Credits");
		Assert.True(RunUntil("Credit", 40));
	}

	[Fact]
	public void TheTitleFollowsTheSystemLanguage()
	{
		// The constructor sets Japanese and Language 0, so choosing English must switch Language
		// to 1 when the title starts.
		Host.Language = SystemLanguage.English;
		TitleLevel();
		Assert.Equal(1, DataManager.Language);
	}

	[Fact]
	public void TheTitleShowsTheBannerAndTheFullScreenAdOncePerRunAndListensForPush()
	{
		TitleLevel();
		// A second title in the same run, built without GameMain; the checks below count the ads,
		// the banner removals and the push handlers across both titles.
		Level("Title", () => Levels.Title());
		Assert.Contains("Banner created: YOUR_AD_UNIT_ID 320x50 Bottom", Log);
		Assert.Contains("Banner load requested", Log);
		Assert.Single(Log, l => l.StartsWith("IMobile show"));
		Assert.Single(Log, l => l == "Banner destroyed");
		foreach (string name in new[] { "TokenReceived", "MessageReceived" })
		{
			// Reads the private static fields behind FirebaseMessaging's two events; a single
			// Title target in each means only one title's handler is left.
			System.Delegate handlers = (System.Delegate)typeof(FirebaseMessaging).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			Assert.Single(handlers.GetInvocationList(), d => d.Target is Title);
		}
	}

	void OpeningLevel()
	{
		Level("Opening", () => { Levels.GameMain(); Levels.Opening(); });
		// Twenty frames let the first line appear before anything is checked.
		Host.Step(20);
	}

	static string Shown { get { return Find("Canvas/Text").GetComponent<Text>().text; } }
	static string[] Readings
	{
		get { return Find("Canvas/Text/Ruby").transform.Cast<Transform>().Select(t => t.GetComponent<Text>().text).ToArray(); }
	}

	[Fact]
	public void TheOpeningShowsEachLineWithItsReadingsThenLoadsStage01Once()
	{
		OpeningLevel();
		Assert.Equal("ぼくは、家畜として生まれ\n家畜として育ち\n毎日のんきに暮らしていた。", Shown);
		// There is one reading per mark, in the order the marks appear in the line.
		Assert.Equal(new[] { "かちく", "う", "かちく", "そだ", "まいにち", "く" }, Readings);
		Levels.Tap(MainCamera, 0f, 0f);
		Host.Step(35);
		Assert.Equal("ところが、ある日", Shown);
		Assert.Equal(new[] { "ひ" }, Readings);
		Assert.True(RunUntil("Stage01", 2000));
		Assert.Single(Log, l => l == "Banner destroyed");
		// The 100 frames after Stage01 loads check that it is not loaded a second time.
		Host.Step(100);
		Assert.Single(Loaded, "Stage01");
	}

	[Fact]
	public void InEnglishTheOpeningLinesArePlain()
	{
		// Set before the level loads, so the opening picks its English lines.
		DataManager.Language = 1;
		OpeningLevel();
		Assert.Equal("I was born as cattle, grew up as cattle and lived easily every day.", Shown);
		Assert.Empty(Readings);
	}
}
