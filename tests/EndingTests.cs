/*
 * Builds the smallest levels that the endings, the game over and the credits need, then drives
 * them by frames and taps until they lead back to the title. A level a test starts itself goes
 * through Level, which loads it and runs two frames. A level the game loads on its own is
 * registered beforehand with Builds, so the loader can create its objects when the switch comes.
 * Each test ends by counting the logged banner removals.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The endings, the game over and the credits run their frames and lead back to the title.</summary>
public class EndingTests : GameTest
{
	/// <summary>
	/// Indexes the AudioSource components on GameMain/Audios by the sound's enum value, so it
	/// relies on those sources being added in the enum's order.
	/// </summary>
	static bool Played(SoundManager.Sound sound)
	{
		return Find("GameMain/Audios").GetComponents<AudioSource>()[(int)sound].isPlaying;
	}

	/// <summary>
	/// Wires the Ending component to its five objects, and adds a camera, an AudioSource on the
	/// Ending object and a Carrot under Run.
	/// </summary>
	static void Ending1()
	{
		Levels.GameMain();
		Levels.Camera("Main Camera");
		Levels.Make("Ending").AddComponent<AudioSource>();
		Levels.Make("Ending/Run/Carrot");
		Ending ending = Levels.Make("Ending").AddComponent<Ending>();
		ending.skyObject = Levels.Make("Ending/Sky");
		ending.earthObject = Levels.Make("Ending/Earth");
		ending.horseObject = Levels.Make("Ending/Horse");
		ending.runObject = Levels.Make("Ending/Run");
		ending.sheepObject = Levels.Make("Ending/Sheep");
	}

	/// <summary>
	/// Ending2 needs only a camera and its own component.
	/// </summary>
	static void Ending2()
	{
		Levels.Camera("Main Camera");
		Levels.Make("Ending2").AddComponent<Ending2>();
	}

	[Fact]
	public void TheEndingRunsItsEventsThenEnding2ReturnsToTheTitleOnATap()
	{
		// Registered before Ending1 starts, because Ending1 loads Ending2 by itself within the 400
		// frames.
		Builds("Ending2", Ending2);
		Level("Ending1", Ending1);
		Assert.True(RunUntil("Ending2", 400));
		Assert.True(Played(SoundManager.Sound.Jump));
		Assert.True(Played(SoundManager.Sound.Sheep));
		Assert.True(Played(SoundManager.Sound.Horse));
		// The tap after 400 frames must leave Ending2 in place; only the tap 100 frames later
		// leads back to the title.
		Host.Step(400);
		Levels.Tap(MainCamera, 0f, 0f);
		Assert.Equal("Ending2", Application.loadedLevelName);
		Host.Step(100);
		Levels.Tap(MainCamera, 0f, 0f);
		Assert.True(RunUntil("Title", 100));
		Assert.Equal(2, Log.Count(l => l == "Banner destroyed"));
	}

	/// <summary>
	/// Builds the parts that all three game-over levels share: a bar at height 4, the pig's eye,
	/// and its tear with a SpriteRenderer. The add callback then puts the level's own component on
	/// the object named after the level.
	/// </summary>
	static void GameOver(string level, System.Action<GameObject> add)
	{
		Levels.Camera("Main Camera");
		Levels.Make("GameOver/Bar").transform.localPosition = new Vector3(0f, 4f, 0f);
		Levels.Make("GameOver/pig_gameover/pig_eye", false);
		Levels.Make("GameOver/pig_gameover/tear", false).AddComponent<SpriteRenderer>();
		add(Levels.Make(level));
	}

	[Fact]
	public void GameOverRunsThroughItsThreeLevelsAndATapAfterTheTearReturnsToTheTitle()
	{
		// GameOver2 and GameOver3 are loaded by the level before them, so only their builders are
		// registered; GameOver2, like GameOver1, is given a Truck as moveObject.
		Builds("GameOver2", () => GameOver("GameOver2", go => go.AddComponent<GameOver2>().moveObject = Levels.Make("Truck")));
		Builds("GameOver3", () => GameOver("GameOver3", go => go.AddComponent<GameOver3>()));
		Level("GameOver1", () => { Levels.GameMain(); GameOver("GameOver1", go => go.AddComponent<GameOver1>().moveObject = Levels.Make("Truck")); });
		Assert.True(RunUntil("GameOver2", 250));
		Assert.True(RunUntil("GameOver3", 250));
		// The first tap, 20 frames into GameOver3, must not leave it, and the tear must still be
		// there; only the tap 50 frames later returns to the title.
		Host.Step(20);
		Levels.Tap(MainCamera, 0f, 0f);
		Host.Step(100);
		Assert.Equal("GameOver3", Application.loadedLevelName);
		Assert.NotNull(Find("GameOver/pig_gameover/tear"));
		Host.Step(50);
		Levels.Tap(MainCamera, 0f, 0f);
		Assert.True(RunUntil("Title", 100));
		Assert.Equal(3, Log.Count(l => l == "Banner destroyed"));
	}

	[Fact]
	public void TheCreditPigPausesWhenTappedAndATapElsewhereReturnsToTheTitle()
	{
		Level("Credit", () =>
		{
			Levels.GameMain();
			Camera camera = Levels.Camera("Main Camera");
			Levels.Make("MainView/Top/Credit").AddComponent<SpriteRenderer>();
			// The pig starts at x 4.5, so being left of 4 after ten frames shows it is moving.
			GameObject pig = Levels.Button("MainView/Animal", 4.5f, -1f, 1f, 1f);
			Credit credit = Levels.Make("Credit").AddComponent<Credit>();
			credit.camera = camera;
			credit.animal = pig;
		});
		GameObject animal = Find("MainView/Animal");
		Host.Step(10);
		Assert.True(animal.transform.localPosition.x < 4f);
		Tap("MainView/Animal");
		float stopped = animal.transform.localPosition.x;
		// After the tap its x must hold for 100 frames and then drop again within 60 more, so the
		// pause ends by itself.
		Host.Step(100);
		Assert.Equal(stopped, animal.transform.localPosition.x);
		Host.Step(60);
		Assert.True(animal.transform.localPosition.x < stopped);
		// A tap at (0, 4) misses the pig and must still lead to the title.
		Levels.Tap(MainCamera, 0f, 4f);
		Assert.True(RunUntil("Title", 40));
		Assert.Single(Log, l => l == "Banner destroyed");
	}
}
