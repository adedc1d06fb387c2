/*
 * Exercises each place of the four stages through taps, drags and items used on objects. Each test
 * starts with Stage, given the stage, the place, the progress flags passed to Seen and the items
 * held. It then checks the flags set, the held items in the order they were got, and the objects
 * found by path. Waits for UI/GetFrame to disappear let one get finish before the next tap. The
 * failing cases check that nothing is given and that any held item stays.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Flag = DataManager.ProgressFlag;
using Item = DataManager.Item;

/// <summary>The taps of every place, from the flags and items a player has at that point.</summary>
public class PlaceTests : StageTest
{
	/// <summary>Selects an item, then taps the object with it.</summary>
	static void Use(Item item, string path)
	{
		// Selecting first is what makes the following tap use the item; every item case below
		// relies on this order.
		Select(item);
		Tap(path);
	}

	[Fact]
	public void TheCatTalksAndJoins()
	{
		// With Awake set, the cat answers the tap and ends up as the only held item.
		Stage(1, 1, Seen(Flag.Awake));
		Tap("Scenes/01_01/Cat");
		Assert.Equal("もう！\n朝からなによ！", TextOf("Canvas/Text/AnimalTalk"));
		Until(() => IsSet(Flag.CatGet));
		Assert.Equal(new[] { Item.Cat }, Data.HavingItemList);
	}

	[Fact]
	public void TheSleepingCatOnlyGetsAComment()
	{
		// Without Awake, the cat shows its Sleeping child and a pig comment, and 60 frames later
		// it still has not joined.
		Stage(1, 1, Seen());
		Tap("Scenes/01_01/Cat");
		Assert.NotNull(Find("Scenes/01_01/Cat/Sleeping"));
		Assert.Equal("寝てる･･･", TextOf("Canvas/Text/PigComment"));
		Host.Step(60);
		Assert.False(IsSet(Flag.CatGet));
	}

	[Fact]
	public void TheOpenDoorLeadsToTheShed()
	{
		// OpenDialLock alone makes the door present; tapping it loads Stage02 with movePlace 1 and
		// removes the banner.
		Stage(1, 1, Seen(Flag.OpenDialLock));
		Assert.NotNull(Find("Scenes/01_01/House/DoorTouch/Door"));
		Tap("Scenes/01_01/House/DoorTouch");
		Assert.True(RunUntil("Stage02", 60));
		Assert.Equal(1, Data.movePlace);
		Assert.Contains("Banner destroyed", Log);
	}

	[Fact]
	public void TheHenhouseGivesTheChickenTheCheeseAndTheEgg()
	{
		Stage(1, 2, Seen());
		Assert.Null(Find("Scenes/01_02/Egg"));
		Vector3 big = Find("Scenes/01_02/BigBasket").transform.position;
		// Dragging the big basket up to (1.48, 5.4) uncovers the chicken, whose get also sets
		// Awake and brings the egg.
		Drag(big.x, big.y, 1.48f, 5.4f);
		Tap("Scenes/01_02/Chicken");
		Until(() => IsSet(Flag.ChickenGet));
		Assert.True(IsSet(Flag.Awake));
		Assert.Null(Find("Scenes/01_02/BigBasket"));
		Assert.NotNull(Find("Scenes/01_02/Egg"));
		Until(() => Find("UI/GetFrame") == null);
		Vector3 small = Find("Scenes/01_02/SmallBasket").transform.position;
		// The small basket is dragged to (-1.12, 4.9) to reach the cheese.
		Drag(small.x, small.y, -1.12f, 4.9f);
		Tap("Scenes/01_02/Cheese");
		Until(() => Find("UI/GetFrame") == null);
		Tap("Scenes/01_02/Egg");
		Assert.Null(Find("Scenes/01_02/Egg"));
		// The held order follows the order the items were got.
		Assert.Equal(new[] { Item.Chicken, Item.Cheese, Item.Egg }, Data.HavingItemList);
		Assert.True(IsSet(Flag.CheeseGet) && IsSet(Flag.EggGet));
	}

	[Fact]
	public void TheChickenStaysHiddenUntilTheBasketIsRaised()
	{
		Stage(1, 2, Seen());
		// With the basket still down, tapping the chicken sets nothing and shows no balloon.
		Tap("Scenes/01_02/Chicken");
		Host.Step(60);
		Assert.False(IsSet(Flag.Awake));
		Assert.Null(Find("Scenes/01_02/Chicken/Balloon"));
	}

	[Fact]
	public void MilkInTheBowlWinsTheDog()
	{
		Stage(1, 2, Seen(), Item.MilkBottle);
		Use(Item.MilkBottle, "Scenes/01_02/Bowl");
		Until(() => IsSet(Flag.GetDog));
		Assert.True(IsSet(Flag.PresentMilk));
		// The dog replaces the milk bottle, so the bottle is used up.
		Assert.Equal(new[] { Item.Dog }, Data.HavingItemList);
	}

	[Fact]
	public void TheBowlWithoutMilkDoesNothing()
	{
		Stage(1, 2, Seen(), Item.Cheese);
		// Cheese on the bowl puts no milk there and sets no flag.
		Use(Item.Cheese, "Scenes/01_02/Bowl");
		Host.Step(60);
		Assert.Null(Find("Scenes/01_02/Milk"));
		Assert.False(IsSet(Flag.PresentMilk));
	}

	[Fact]
	public void WoolEggAndChickenInTheNestHatchAChick()
	{
		// The nest takes wool, then the egg, then the chicken, using up each one; a plain tap
		// afterwards hatches the chick.
		Stage(1, 2, Seen(), Item.Wool, Item.Egg, Item.Chicken);
		Use(Item.Wool, "Scenes/01_02/TouchBirth");
		Assert.True(IsSet(Flag.PutWool));
		Use(Item.Egg, "Scenes/01_02/TouchBirth");
		Assert.True(IsSet(Flag.PutEgg));
		Use(Item.Chicken, "Scenes/01_02/TouchBirth");
		Assert.True(IsSet(Flag.PutChicken));
		Assert.Empty(Data.HavingItemList);
		Tap("Scenes/01_02/TouchBirth");
		Until(() => IsSet(Flag.BirthChick));
	}

	[Fact]
	public void TheNestTakesTheEggOnlyAfterTheWool()
	{
		Stage(1, 2, Seen(), Item.Egg);
		// Offered before the wool, the egg is refused and stays held.
		Use(Item.Egg, "Scenes/01_02/TouchBirth");
		Assert.False(IsSet(Flag.PutEgg));
		Assert.Equal(new[] { Item.Egg }, Data.HavingItemList);
	}

	[Fact]
	public void TheGoatHearsThePigOutAndJoins()
	{
		Stage(1, 3, Seen(Flag.Awake));
		Tap("Scenes/01_03/Goat");
		// The goat's tap brings up a choice under Canvas/Text/Select; two taps on Bottom answer
		// it.
		Until(() => Find("Canvas/Text/Select") != null);
		Tap("Scenes/01_03/Bottom");
		Tap("Scenes/01_03/Bottom");
		Until(() => IsSet(Flag.GoatGet));
		Assert.Equal(new[] { Item.Goat }, Data.HavingItemList);
	}

	[Fact]
	public void TheGateOpensThenLeadsToStage03()
	{
		// The gate needs both GoatGet and GetBottle; the first tap opens it, and the second loads
		// Stage03 with movePlace 1.
		Stage(1, 3, Seen(Flag.GoatGet, Flag.GetBottle));
		Tap("Scenes/01_03/GateTouch");
		Until(() => IsSet(Flag.OpenGate));
		Tap("Scenes/01_03/GateTouch");
		Assert.True(RunUntil("Stage03", 60));
		Assert.Equal(1, Data.movePlace);
	}

	[Fact]
	public void TheGateAndTheHintBoardWaitForTheGoat()
	{
		// With only the bottle, neither the gate nor the hint board reacts, while the wood still
		// gives its comment.
		Stage(1, 3, Seen(Flag.GetBottle));
		Tap("Scenes/01_03/GateTouch");
		Tap("Scenes/01_03/Hint");
		Host.Step(40);
		Assert.False(IsSet(Flag.OpenGate));
		Assert.Null(Find("Scenes/01_03/HintDetail"));
		Tap("Scenes/01_03/WoodTouch");
		Assert.Equal("丸太が置いてある", TextOf("Canvas/Text/PigComment"));
	}

	[Fact]
	public void TheHintBoardOpensAndClosesOnceTheGoatHasJoined()
	{
		Stage(1, 3, Seen(Flag.GoatGet));
		Tap("Scenes/01_03/Hint");
		Assert.NotNull(Find("Scenes/01_03/HintDetail"));
		Tap("Scenes/01_03/HintDetail/HintClose");
		Assert.Null(Find("Scenes/01_03/HintDetail"));
	}

	[Fact]
	public void TheHayGoesToTheCowAndTheForkGetsHayAndTheBottleMilk()
	{
		Stage(1, 4, Seen(Flag.Awake), Item.Wheelbarrow, Item.Fork, Item.Bottle);
		// The wheelbarrow becomes WheelbarrowWithStraw, which is what goes to the cow next.
		Use(Item.Wheelbarrow, "Scenes/01_04/StrawTouch");
		Assert.True(IsSet(Flag.GetStrawRoll));
		Until(() => Find("UI/GetFrame") == null);
		Use(Item.WheelbarrowWithStraw, "Scenes/01_04/Cow");
		Until(() => IsSet(Flag.PresentStraw));
		Until(() => Find("Scenes/01_04/Cow/Balloon") == null);
		Use(Item.Fork, "Scenes/01_04/StrawTouch");
		Until(() => IsSet(Flag.GetStraw));
		Until(() => Find("UI/GetFrame") == null);
		Use(Item.Bottle, "Scenes/01_04/Cow");
		Until(() => IsSet(Flag.GetMilk));
		// The wheelbarrow, fork and bottle are all gone, leaving only what they became.
		Assert.Equal(new[] { Item.Straw, Item.MilkBottle }, Data.HavingItemList);
	}

	[Fact]
	public void TheShovelDigsTheHoleTheRabbitFindsTheCarrot()
	{
		Stage(1, 4, Seen(), Item.Schop, Item.Rabbit);
		Use(Item.Schop, "Scenes/01_04/TouchHole");
		Until(() => IsSet(Flag.OpenHole01_04));
		// Twenty frames after digging, the hole can take the rabbit.
		Host.Step(20);
		Use(Item.Rabbit, "Scenes/01_04/TouchHole");
		Until(() => IsSet(Flag.FindCarrot));
		Until(() => Find("Scenes/01_04/Hole/Rabbit/Balloon") == null);
		Tap("Scenes/01_04/Hole/Rabbit/Carrot");
		Assert.True(IsSet(Flag.GetCarrot));
		// Only the carrot's presence is checked, not the full held list.
		Assert.Contains(Item.Carrot, Data.HavingItemList);
	}

	[Fact]
	public void TheSleepingCowAndTheBareHoleOnlyGetComments()
	{
		Stage(1, 4, Seen(), Item.Rabbit);
		// Without a dug hole the rabbit finds nothing; without Awake the cow sleeps, and the
		// rabbit stays held.
		Use(Item.Rabbit, "Scenes/01_04/TouchHole");
		Host.Step(40);
		Assert.False(IsSet(Flag.FindCarrot));
		Tap("Scenes/01_04/Cow");
		Assert.NotNull(Find("Scenes/01_04/Cow/Sleeping"));
		Assert.Equal(new[] { Item.Rabbit }, Data.HavingItemList);
	}

	[Fact]
	public void TheGoatAndCatFetchTheBottle()
	{
		Stage(2, 1, Seen(), Item.CatAndGoat);
		// The combined CatAndGoat fetches the bottle, is used up, and leaves the goat's shadow.
		Use(Item.CatAndGoat, "Scenes/02_01/Shed/Bottle");
		Until(() => IsSet(Flag.GetBottle));
		Assert.Equal(new[] { Item.Bottle }, Data.HavingItemList);
		Assert.NotNull(Find("Scenes/02_01/GortShadow"));
	}

	[Fact]
	public void TheSolvedLockersGiveTheirItemsOnce()
	{
		Stage(2, 1, Seen(Flag.OpenColorLock, Flag.OpenSafeLock, Flag.OpenWideBoxLock));
		// Each solved box takes a tap to open, 45 frames, then a tap to give its item; Locker,
		// Safe and Widebox give Schop, Fork and Wheelbarrow in that order.
		foreach (string box in new[] { "Locker", "Safe", "Widebox" })
		{
			Tap("Scenes/02_01/Shed/" + box);
			Host.Step(45);
			Tap("Scenes/02_01/Shed/" + box);
			Until(() => Find("UI/GetFrame") == null);
		}
		Assert.True(IsSet(Flag.GetSchop) && IsSet(Flag.GetFork) && IsSet(Flag.GetWheelBarrow));
		Assert.Equal(new[] { Item.Schop, Item.Fork, Item.Wheelbarrow }, Data.HavingItemList);
	}

	[Fact]
	public void TheLockedLockerAndTheBottleOutOfReachGiveNothing()
	{
		// Without its lock flag the locker stays shut, and the cheese cannot reach the bottle.
		Stage(2, 1, Seen(), Item.Cheese);
		Tap("Scenes/02_01/Shed/Locker");
		Host.Step(40);
		Use(Item.Cheese, "Scenes/02_01/Shed/Bottle");
		Host.Step(40);
		Assert.False(IsSet(Flag.GetSchop) || IsSet(Flag.GetBottle));
		Assert.Equal(new[] { Item.Cheese }, Data.HavingItemList);
	}

	[Fact]
	public void ASwipeDownLeavesTheShedForStage01()
	{
		Stage(2, 1, Seen());
		// A drag from y 2 down to y 0 leaves the shed and sets movePlace 1.
		Drag(0f, 2f, 0f, 0f, 3);
		Assert.True(RunUntil("Stage01", 60));
		Assert.Equal(1, Data.movePlace);
	}

	[Fact]
	public void TheDogDrivesTheSheepAndLeavesTheWool()
	{
		Stage(3, 1, Seen(), Item.Dog);
		// Using the dog on one sheep touch sets SetDog; five taps on each of the six touches then
		// drive the sheep.
		Use(Item.Dog, "Scenes/03_01/SheepTouch_L");
		Assert.True(IsSet(Flag.SetDog));
		Until(() => Find("Scenes/03_01/Dog/Balloon") == null);
		foreach (string touch in new[] { "LT", "L", "LB", "RT", "R", "RB" })
			for (int i = 0; i < 5; i++) Tap("Scenes/03_01/SheepTouch_" + touch);
		Until(() => IsSet(Flag.DriveSheep));
		Until(() => Find("Scenes/03_01/Dog/Balloon") == null);
		Tap("Scenes/03_01/Wool");
		Assert.True(IsSet(Flag.GetWool));
		Assert.Equal(new[] { Item.Wool }, Data.HavingItemList);
	}

	[Fact]
	public void WithoutTheDogTheSheepDoNotMove()
	{
		Stage(3, 1, Seen());
		Tap("Scenes/03_01/SheepTouch_L");
		// Without the dog, sheep_1 stays at x -1.56, compared to two decimals.
		Assert.Equal(-1.56f, Find("Scenes/03_01/Sheep/sheep_1").transform.localPosition.x, 2);
		Assert.False(IsSet(Flag.SetDog));
	}

	[Fact]
	public void TheGateLeadsBackToStage01()
	{
		Stage(3, 1, Seen());
		// Leaving through this gate sets movePlace 3 in Stage01.
		Tap("Scenes/03_01/GateTouch");
		Assert.True(RunUntil("Stage01", 60));
		Assert.Equal(3, Data.movePlace);
	}

	[Fact]
	public void TheShovelDigsByTheTruckAndFiveHitsEndTheGame()
	{
		Stage(3, 2, Seen(), Item.Schop);
		// The dug hole lets the truck be hit; five hits 30 frames apart end in GameOver1 with
		// scene 3 saved.
		Use(Item.Schop, "Scenes/03_02/HoleTouch");
		Until(() => IsSet(Flag.OpenHole03_02));
		for (int hit = 0; hit < 5; hit++)
		{
			Host.Step(30);
			Tap("Scenes/03_02/Truck");
		}
		Assert.True(RunUntil("GameOver1", 200));
		Assert.Equal(3, PlayerPrefs.GetInt(DataManager.kPref_Scene));
	}

	[Fact]
	public void TheTruckWithoutTheShovelOnlyGetsAComment()
	{
		Stage(3, 2, Seen());
		// Without the dug hole even six taps leave the level and the truck unchanged.
		for (int hit = 0; hit < 6; hit++) Tap("Scenes/03_02/Truck");
		Host.Step(60);
		Assert.Equal("Stage03", Application.loadedLevelName);
		Assert.Null(Find("Scenes/03_02/Hit2"));
	}

	[Fact]
	public void TheOpenStableLeadsToStage04()
	{
		Stage(3, 3, Seen(Flag.OpenStableLock));
		// OpenStableLock lets the first tap open the stable and the second load Stage04.
		Tap("Scenes/03_03/TouchStable");
		Until(() => IsSet(Flag.OpenStable));
		Tap("Scenes/03_03/TouchStable");
		Assert.True(RunUntil("Stage04", 60));
	}

	[Fact]
	public void TheDressedHorseRidesToTheEnding()
	{
		// Goggles and helmet are already on; hood, reins and saddle complete the horse, and the
		// whip then rides to Ending1.
		Stage(3, 3, Seen(Flag.EquipGoggles, Flag.EquipHelmet), Item.Hood, Item.Reins, Item.Saddle, Item.Whip4);
		Use(Item.Hood, "Scenes/03_03/Horse");
		Use(Item.Reins, "Scenes/03_03/Horse");
		Use(Item.Saddle, "Scenes/03_03/Horse");
		Assert.True(IsSet(Flag.EquipHood) && IsSet(Flag.EquipReins) && IsSet(Flag.EquipSaddle));
		Assert.NotNull(Find("Scenes/03_03/Horse/Saddle"));
		Until(() => Find("Scenes/03_03/Horse/Balloon") == null);
		Use(Item.Whip4, "Scenes/03_03/Horse");
		Assert.True(RunUntil("Ending1", 300));
	}

	[Fact]
	public void TheUndressedHorseOnlyTalks()
	{
		Stage(3, 3, Seen(Flag.EquipGoggles, Flag.EquipHelmet), Item.Whip4);
		// The whip on the undressed horse only makes it talk, and 150 frames later the level has
		// not changed.
		Use(Item.Whip4, "Scenes/03_03/Horse");
		Assert.Equal("うおっ！\nニンジン食べたい！", TextOf("Canvas/Text/AnimalTalk"));
		Host.Step(150);
		Assert.Equal("Stage03", Application.loadedLevelName);
	}

	[Fact]
	public void TheRabbitIsPulledOutOfItsHoleAndJoins()
	{
		Stage(3, 4, Seen(), Item.Straw);
		Vector3 rabbit = Find("Scenes/03_04/HoleRabbit").transform.position;
		// Dragging the rabbit four units up over ten steps pulls it out; it must be talked to
		// before the straw wins it.
		Drag(rabbit.x, rabbit.y, rabbit.x, rabbit.y + 4f, 10);
		Until(() => IsSet(Flag.PutOutRabbit));
		Until(() => Find("Scenes/03_04/RabbitBalloon") == null);
		Tap("Scenes/03_04/HoleRabbit");
		Until(() => IsSet(Flag.RabbitTalk));
		Use(Item.Straw, "Scenes/03_04/HoleRabbit");
		Until(() => IsSet(Flag.GetRabbit));
		Assert.Equal(new[] { Item.Rabbit }, Data.HavingItemList);
	}

	[Fact]
	public void TheRabbitAnswersWhatIsHeldAndNothingHeldApart()
	{
		Stage(3, 4, Seen(Flag.PutOutRabbit, Flag.RabbitTalk), Item.Cheese);
		Tap("Scenes/03_04/HoleRabbit");
		string nothing = TextOf("Canvas/Text/AnimalTalk");
		Until(() => Find("Scenes/03_04/RabbitBalloon") == null);
		Use(Item.Cheese, "Scenes/03_04/HoleRabbit");
		// The rabbit's reply to an empty tap must differ from its reply to held cheese, and the
		// cheese does not win it.
		Assert.NotEqual(nothing, TextOf("Canvas/Text/AnimalTalk"));
		Assert.False(IsSet(Flag.GetRabbit));
	}

	[Fact]
	public void TheShovelOpensTheHolesAndTheLastRaisesTheChest()
	{
		Stage(3, 4, Seen(), Item.Schop);
		foreach (int hole in new[] { 2, 3, 4 })
		{
			Use(Item.Schop, "Scenes/03_04/TouchHole" + hole);
			// The flag array is indexed by hole minus 2, so hole 3 reads index 1,
			// OpenHole03_04_03.
			Until(() => IsSet(new[] { Flag.OpenHole03_04_02, Flag.OpenHole03_04_03, Flag.OpenHole03_04_04 }[hole - 2]));
			Host.Step(20);
		}
		// Tapping the last opened hole again raises the chest.
		Tap("Scenes/03_04/TouchHole4");
		Until(() => IsSet(Flag.PutOutBOX));
		Assert.NotNull(Find("Scenes/03_04/Chest"));
	}

	[Fact]
	public void TheLastOfTheFiveHolesUsesTheShovelUp()
	{
		// The other four of the five holes are already open, so digging hole 3 sets DisposalSchop
		// and empties the held list.
		Stage(3, 4, Seen(Flag.OpenHole03_02, Flag.OpenHole01_04, Flag.OpenHole03_04_02, Flag.OpenHole03_04_04), Item.Schop);
		Use(Item.Schop, "Scenes/03_04/TouchHole3");
		Until(() => IsSet(Flag.DisposalSchop));
		Assert.Empty(Data.HavingItemList);
	}

	[Fact]
	public void TheOpenChestGivesTheWhip()
	{
		Stage(3, 4, Seen(Flag.PutOutBOX, Flag.OpenBoxLock));
		// The first tap opens the solved chest; the second gives the item held as Whip1.
		Tap("Scenes/03_04/Chest");
		Until(() => IsSet(Flag.OpenBox));
		Tap("Scenes/03_04/Chest");
		Assert.True(IsSet(Flag.GetWhip));
		Assert.Equal(new[] { Item.Whip1 }, Data.HavingItemList);
	}

	[Fact]
	public void TheStorehouseGivesRopeGogglesAndTheHelmetFromTheBucket()
	{
		Stage(4, 1, Seen());
		Tap("Scenes/04_01/Stage/Rope");
		Until(() => Find("UI/GetFrame") == null);
		Tap("Scenes/04_01/Stage/Goggles");
		Until(() => Find("UI/GetFrame") == null);
		// The helmet cannot be got until a tap on the bucket lowers it.
		Tap("Scenes/04_01/Stage/Bucket/Helmet");
		Assert.False(IsSet(Flag.GetHelmet));
		Tap("Scenes/04_01/Stage/Bucket");
		Until(() => IsSet(Flag.DownBucket));
		Tap("Scenes/04_01/Stage/Bucket/Helmet");
		Assert.Equal(new[] { Item.Rope, Item.Goggles, Item.Helmet }, Data.HavingItemList);
	}

	[Fact]
	public void TheSolvedBoxesOpenAndGiveTheReinsByRopeAndTheSaddle()
	{
		Stage(4, 1, Seen(Flag.OpenMazeLock, Flag.OpenRouletteLock), Item.Rope);
		Tap("Scenes/04_01/Stage/Maze");
		Until(() => IsSet(Flag.OpenMaze));
		// The rope stays held after getting the reins, and the maze panel is gone by the end.
		Use(Item.Rope, "Scenes/04_01/Stage/Maze");
		Until(() => IsSet(Flag.GetReins));
		Until(() => Find("UI/GetFrame") == null);
		Tap("Scenes/04_01/Stage/Toolbox");
		Until(() => IsSet(Flag.OpenRoulette));
		Tap("Scenes/04_01/Stage/Toolbox");
		Assert.True(IsSet(Flag.GetSaddle));
		Assert.Equal(new[] { Item.Rope, Item.Reins, Item.Saddle }, Data.HavingItemList);
		Assert.Null(Find("Scenes/04_01/MazePanel"));
	}

	[Fact]
	public void ASwipeDownLeavesTheStorehouseForStage03()
	{
		Stage(4, 1, Seen());
		// The same downward drag leaves the storehouse and sets movePlace 3.
		Drag(0f, 2f, 0f, 0f, 3);
		Assert.True(RunUntil("Stage03", 60));
		Assert.Equal(3, Data.movePlace);
	}

	[Fact]
	public void ThreeKnocksBringTheMouseTheCheeseBuysTheHood()
	{
		Stage(4, 2, Seen(), Item.Cheese);
		// Three knocks bring the mouse, cheese buys the hood, and the cheese is used up.
		for (int knock = 0; knock < 3; knock++) Tap("Scenes/04_02/Stage/Touch");
		Until(() => IsSet(Flag.AppearanceMouse));
		Until(() => Find("Scenes/04_02/Stage/Balloon") == null);
		Use(Item.Cheese, "Scenes/04_02/Stage/Touch");
		Until(() => IsSet(Flag.PresentCheese));
		Until(() => Find("Scenes/04_02/Stage/Balloon") == null);
		Tap("Scenes/04_02/Stage/Hood");
		Assert.True(IsSet(Flag.GetHood));
		Assert.Equal(new[] { Item.Hood }, Data.HavingItemList);
	}

	[Fact]
	public void TwoKnocksBringNoMouse()
	{
		Stage(4, 2, Seen());
		// Two knocks bring no mouse, even after 60 frames.
		for (int knock = 0; knock < 2; knock++) Tap("Scenes/04_02/Stage/Touch");
		Host.Step(60);
		Assert.False(IsSet(Flag.AppearanceMouse));
	}
}
