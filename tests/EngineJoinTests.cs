/*
 * Checks the managers that outlive a level load, and the reading text on a Text object, each in a
 * level built just for the check. The fade, the sound, the second DataManager and the component
 * search run against the main objects or a small tree. They assert on static flags, on objects
 * found by path, or on the components that remain.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The managers kept across levels and the reading text, as the levels join them.</summary>
public class EngineJoinTests : GameTest
{
	[Fact]
	public void FadeManagerTurnsTouchOffUntilTheFadeInEnds()
	{
		// Only Splash has a builder, so the Audios found after Title loads must have been kept
		// from Splash.
		Level("Splash", Levels.GameMain);
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Title", 0.3f);
		// Touch goes off as soon as the fade starts, stays off on the frame Title loads, and is
		// back on 20 frames later.
		Assert.False(DataManager.AllTouchEnable);
		Assert.True(RunUntil("Title", 30));
		Assert.False(DataManager.AllTouchEnable);
		Host.Step(20);
		Assert.True(DataManager.AllTouchEnable);
		Assert.NotNull(Find("GameMain/Audios"));
	}

	[Fact]
	public void CallSoundPlaysThatSoundsSource()
	{
		Level("Splash", Levels.GameMain);
		SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Bee);
		AudioSource[] sources = Find("GameMain/Audios").GetComponents<AudioSource>();
		Assert.True(sources[(int)SoundManager.Sound.Bee].isPlaying);
		// Exactly one source may play, so the call starts no sound other than Bee.
		Assert.Equal(1, sources.Count(s => s.isPlaying));
	}

	[Fact]
	public void RubyTextShowsTheBaseAndOneReadingForEachMark()
	{
		Level("Stage", () => Levels.Text("Canvas/Text"));
		RubyText ruby = Find("Canvas/Text").GetComponent<RubyText>();
		// The bracket pairs a base with its reading; the base goes into the Text and each reading
		// into a child of Ruby.
		ruby.setText("[寝:ね]てる");
		Host.Step();
		Assert.Equal("寝てる", ruby.GetComponent<Text>().text);
		Transform readings = ruby.transform.FindChild("Ruby");
		Assert.Equal(new[] { "ね" }, readings.Cast<Transform>().Select(t => t.GetComponent<Text>().text));

		ruby.setText("ふつう");
		Host.Step();
		Assert.Equal("ふつう", ruby.GetComponent<Text>().text);
		Assert.Equal(0, ruby.transform.FindChild("Ruby").childCount);
	}

	[Fact]
	public void ASecondDataManagerRemovesItselfAndTheFirstKeepsItsFlags()
	{
		Level("Splash", Levels.GameMain);
		DataManager first = Data;
		InitAndSet(DataManager.ProgressFlag.GetRope);
		Level("Title", Levels.GameMain);
		Assert.Same(first, Data);
		Assert.True(IsSet(DataManager.ProgressFlag.GetRope));
		// Levels.Made holds the GameMain that was just built for Title, which is the second copy.
		GameObject second = Levels.Made["GameMain"];
		Assert.NotSame(first.gameObject, second);
		Assert.Null(second.GetComponent<DataManager>());
	}

	[Fact]
	public void GetComponentsInParentAndChildrenListsEachComponentOnce()
	{
		Level("Stage", () => { Levels.Make("A/B/C"); });
		foreach (GameObject go in new[] { Find("A"), Find("A/B"), Find("A/B/C") }) go.AddComponent<AudioSource>();
		// From B, its parent A, itself and its child C hold one source each, so a count of three
		// means no component was counted twice.
		Assert.Equal(3, Find("A/B").GetComponentsInParentAndChildren<AudioSource>().Count);
	}

	static void InitAndSet(DataManager.ProgressFlag flag)
	{
		// InitData runs first, so it cannot wipe the flag set next.
		DataManager.InitData();
		Data.progressFlags[(int)flag] = true;
	}
}
