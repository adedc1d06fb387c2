/*
 * Builds a stage level in code the way loading its scene would. Stage makes the prefab holder, the
 * stage controller with its audio and script, the items bar and the shared UI and canvas objects,
 * then one scene object per place with its script and camera, then the place objects from that
 * stage's entry table, and last the puzzle panels. Objects are made with Levels.Make and looked up
 * again by path in Levels.Made, so the panels have to come after the places whose scripts and
 * cameras they fetch. The cells map holds the grid state shared by every Place call of one build.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stage levels as their scenes hold them: the stage controller, the places under Scenes with
/// their cameras, the tappable objects of each place, the puzzle panels, the items bar, the hint
/// bee and the texts. A path that ends in * can be tapped; one that begins with - starts hidden.
/// </summary>
public static class Stages
{
	/// <summary>
	/// Each entry starts with the place name, such as 01_02, which Place reads back as the grid
	/// key. Within a place, the nth tappable entry gets grid cell n: in 01_01, Cat* gets cell 0 and
	/// DoorTouch* gets cell 1.
	/// </summary>
	static readonly string[] Stage1 =
	{
		"01_01/Cat*", "01_01/Cat/Sleep", "-01_01/Cat/Sleeping", "-01_01/Cat/Balloon", "-01_01/Cat/Talk", "01_01/Cat/CatShadow",
		"01_01/House/Container", "01_01/House/DoorTouch*", "-01_01/House/DoorTouch/Door", "01_01/HouseTouch*", "01_01/TankTouch*",
		"01_01/Signboard*", "-01_01/HowTo", "01_01/HowTo/HowToClose*", "01_01/HowTo/Scroll", "-01_01/Panel", "01_01/Panel/Close*",
		"01_02/SmallBasket*", "01_02/BigBasket*", "01_02/BigBasketShadow", "01_02/Cheese*", "-01_02/Egg*", "01_02/Chicken*",
		"-01_02/Chicken/Balloon", "01_02/Chicken/Talk", "01_02/ChickenShadow", "01_02/Dog*", "01_02/Dog/Sleep", "-01_02/Dog/Sleeping",
		"-01_02/Dog/Balloon", "01_02/Dog/Talk", "01_02/Dog/ShadowDog", "01_02/Bowl*", "-01_02/Milk", "01_02/TouchBirth*",
		"-01_02/Birth/Wool", "-01_02/Birth/Shadow", "01_02/Birth/Mark", "-01_02/Birth/Chicken", "-01_02/Birth/Chicken/Balloon",
		"01_02/Birth/Chicken/Talk", "-01_02/Birth/ChickenShadow", "-01_02/Birth/Foot", "01_02/Birth/Foot/foot1",
		"01_02/Birth/Foot/foot2", "01_02/Birth/Foot/foot3",
		"01_03/Goat*", "-01_03/Goat/Sleeping", "-01_03/Goat/Balloon", "01_03/Goat/Talk", "01_03/Goat/GoatShadow", "01_03/Gate",
		"01_03/GateTouch*", "01_03/WoodTouch*", "01_03/Hint*", "-01_03/HintDetail", "01_03/HintDetail/HintClose*",
		"01_03/SheepBack", "01_03/SheepFront", "01_03/Top*", "01_03/Bottom*",
		"01_04/Cow*", "01_04/Cow/Sleep", "-01_04/Cow/Sleeping", "-01_04/Cow/Balloon", "01_04/Cow/Talk", "01_04/Straw",
		"01_04/StrawTouch*", "01_04/StrawRoll", "01_04/StrawShadow", "-01_04/StrawAnim2", "-01_04/Fork2", "-01_04/Bottle",
		"-01_04/CowEatAnim", "01_04/CowEatAnim/Shadow", "01_04/CowEatAnim/Strawroll", "01_04/CowEatAnim/Wheelbarrow",
		"01_04/Hole/Hole", "-01_04/Hole/Dig", "-01_04/Hole/Rabbit", "-01_04/Hole/Rabbit/Balloon", "-01_04/Hole/Rabbit/Carrot*",
		"01_04/TouchHole*",
	};

	static readonly string[] Stage2 =
	{
		"02_01/Shed/Blackboard*", "02_01/Shed/Blackboard/Text", "02_01/Shed/Bottle*", "02_01/Shed/Widebox*", "02_01/Shed/Locker*",
		"02_01/Shed/Safe*", "02_01/Colorkey*", "02_01/Paint*", "02_01/Formula*", "-02_01/GortShadow", "-02_01/GortShadow/Balloon",
		"02_01/GortShadow/Goat*", "02_01/GortShadow/Goat/Talk", "-02_01/CatAndGoatAnimation", "02_01/CatAndGoatAnimation/Gort",
		"02_01/CatAndGoatAnimation/Gort/Cat",
	};

	static readonly string[] Stage3 =
	{
		"-03_01/Dog*", "-03_01/Dog/Balloon", "03_01/Wool*", "03_01/GateTouch*", "03_01/SheepTouch_LT*", "03_01/SheepTouch_L*",
		"03_01/SheepTouch_LB*", "03_01/SheepTouch_RT*", "03_01/SheepTouch_R*", "03_01/SheepTouch_RB*",
		"03_01/Sheep/sheep_0", "03_01/Sheep/sheep_1", "03_01/Sheep/sheep_2", "03_01/Sheep/sheep_3", "03_01/Sheep/sheep_4", "03_01/Sheep/sheep_5",
		"03_02/HoleTouch*", "03_02/Hole/HoleBase", "-03_02/Hole/Dig", "03_02/Truck*", "-03_02/Hit2", "-03_02/Star", "-03_02/Oldman",
		"-03_02/Rabbit", "-03_02/Rabbit/Balloon",
		"03_03/TouchStable*", "03_03/Stable*", "03_03/Shutter", "03_03/Horse*", "-03_03/Horse/Balloon", "03_03/Horse/Talk",
		"-03_03/Horse/Hood", "-03_03/Horse/Reins", "-03_03/Horse/Saddle", "-03_03/Horse/Rod", "-03_03/RideAnim",
		"03_03/RideAnim/PigShadow", "03_03/RideAnim/RidingPig", "03_03/RideAnim/RidingPig/RidingHelmet",
		"03_04/TouchHole1*", "03_04/TouchHole2*", "03_04/TouchHole3*", "03_04/TouchHole4*", "03_04/Hole2/Hole", "-03_04/Hole2/Dig",
		"03_04/Hole3/Hole", "-03_04/Hole3/Dig", "03_04/Hole4/Hole", "-03_04/Hole4/Dig", "03_04/Hole4/HoleChest", "03_04/Hole",
		"03_04/HoleRabbit*", "-03_04/ShadowRabbit", "-03_04/RabbitBalloon", "-03_04/Straw", "-03_04/Chest*", "-03_04/ChestShadow",
		"-03_04/ChestAnim2", "-03_04/Rabbit1", "-03_04/Rabbit1/Balloon", "-03_04/Rabbit2", "-03_04/Rabbit2/Balloon",
		"-03_04/Rabbit3", "-03_04/Rabbit3/Balloon", "-03_04/Rabbit4", "-03_04/Rabbit4/Balloon",
	};

	static readonly string[] Stage4 =
	{
		"04_01/Stage/Rope*", "04_01/Stage/Goggles*", "04_01/Stage/Bucket*", "04_01/Stage/Bucket/Helmet*", "04_01/Stage/Maze*",
		"04_01/Stage/Toolbox*", "-04_01/Stage/Reins", "-04_01/Stage/RopeAnimation", "04_01/Stage/Hole*", "04_01/Stage/TouchShelf*",
		"04_02/Stage/Touch*", "04_02/Stage/Mouse*", "04_02/Stage/Mouse/Talk", "-04_02/Stage/Balloon", "-04_02/Stage/Cheese",
		"-04_02/Stage/Eat", "04_02/Stage/Hood*",
	};

	/// <summary>
	/// Place name to the count of tappable objects already given a grid spot there.
	/// </summary>
	static readonly Dictionary<string, int> cells = new Dictionary<string, int>();

	/// <summary>Builds level Stage0N (1 to 4), as a load of it does; the managers come kept from an earlier level.</summary>
	public static void Stage(int stage)
	{
		// Clearing lets a second build of a level start every grid from cell 0 again.
		cells.Clear();
		// The prefab holder is made with false, as the hidden objects in Common are, so the item
		// frame and roulette prefab under it stay out of the live scene.
		Levels.Make("Prefabs", false);
		Type[] places = PlaceTypes(stage);
		string level = "Stage0" + stage;
		// The controller bears the level's name, and its script is the type of that same name in
		// the Game assembly, e.g. Stage03 for stage 3.
		GameObject controller = Levels.Make(level);
		AudioSource bgm = controller.AddComponent<AudioSource>();
		// The interstitial plays through the controller's own audio source.
		controller.AddComponent<Interstitial>().audio = bgm;
		// The controller's and the items bar's Updates run before the places', so the release of a tap
		// that closes a window or selects an item is not taken again by a place.
		ItemBehaviour script = (ItemBehaviour)controller.AddComponent(Type.GetType(level + ", Game"));
		ItemUI items = Levels.Make("UI/Item").AddComponent<ItemUI>();
		items.ItemFrameBase = ItemFrame();
		// The stage script is handed to the bar as its delegate.
		items.itemDelegate = script;
		Common();
		for (int i = 0; i < places.Length; i++)
		{
			// For stage 3 and i = 0 this gives "Scenes/03_01"; D2 pads both numbers to two digits.
			string scene = string.Format("Scenes/{0:D2}_{1:D2}", stage, i + 1);
			Camera camera = Levels.Camera(scene + "/Camera");
			MonoBehaviour place = (MonoBehaviour)Levels.Make(scene).AddComponent(places[i]);
			// Every place type needs a public field named camera, or GetField returns null and the
			// SetValue call fails.
			places[i].GetField("camera").SetValue(place, camera);
		}
		// Stage must be 1 to 4 here, since it indexes a four-entry array.
		foreach (string entry in new[] { Stage1, Stage2, Stage3, Stage4 }[stage - 1]) Place(entry);
		if (stage == 1)
		{
			// Only the 01_02 dog gets an Animator among the place objects.
			Levels.Made["Scenes/01_02/Dog"].AddComponent<Animator>();
			// The small basket stands on its floor, below the 4.1 that the cheese needs, clear of the rest.
			Levels.Made["Scenes/01_02/SmallBasket"].transform.position = new Vector3(1.2f, 2.77f, 0f);
		}
		// Panels run last because they fetch place scripts and cameras made above.
		Panels(stage);
	}

	/// <summary>
	/// One script type per place, in place order, so index i belongs to scene i + 1. Stage 4 and
	/// any other value take the default.
	/// </summary>
	static Type[] PlaceTypes(int stage)
	{
		switch (stage)
		{
			case 1: return new[] { typeof(P01_01), typeof(P01_02), typeof(P01_03), typeof(P01_04) };
			case 2: return new[] { typeof(P02_01) };
			case 3: return new[] { typeof(P03_01), typeof(P03_02), typeof(P03_03), typeof(P03_04) };
			default: return new[] { typeof(P04_01), typeof(P04_02) };
		}
	}

	/// <summary>One object of a place; a tappable one gets a free spot of its place's grid.</summary>
	static GameObject Place(string entry)
	{
		bool hidden = entry.StartsWith("-");
		bool tappable = entry.EndsWith("*");
		// Trim strips the marks from both ends, so "-01_04/Hole/Rabbit/Carrot*" becomes
		// "Scenes/01_04/Hole/Rabbit/Carrot", hidden and tappable.
		string path = "Scenes/" + entry.Trim('-', '*');
		GameObject go = Levels.Make(path);
		// A renderer is added only when the object has none yet.
		if (!go.GetComponent<SpriteRenderer>()) go.AddComponent<SpriteRenderer>();
		if (tappable)
		{
			// Skipping the seven characters of "Scenes/" leaves the five-character place name,
			// such as "01_02".
			string scene = path.Substring(7, 5);
			int cell;
			// TryGetValue leaves cell at 0 for a place seen for the first time.
			cells.TryGetValue(scene, out cell);
			cells[scene] = cell + 1;
			// The shed's objects sit low, clear of the colour pieces' way to their slots.
			float top = scene == "02_01" ? -0.6f : 4.2f;
			// Five columns 1.2 apart from x -2.4 to 2.4, with rows going down 1.2 from the top.
			// Cell 7 is column 2, row 1, so it sits at (0, 3.0), or at (0, -1.8) in the shed.
			go.transform.position = new Vector3(-2.4f + 1.2f * (cell % 5), top - 1.2f * (cell / 5), 0f);
			// Only tappable entries get a collider.
			go.AddComponent<BoxCollider2D>();
		}
		// Hiding comes after placing, so a hidden tappable still uses up its cell and keeps its
		// spot for when it is shown.
		if (hidden) go.SetActive(false);
		return go;
	}

	/// <summary>
	/// The button is made at the origin and then moved to the world point. One size serves as both
	/// width and height.
	/// </summary>
	static GameObject Tappable(string path, float x, float y, float size = 1f, bool active = true)
	{
		GameObject go = Levels.Button(path, 0f, 0f, size, size, active);
		go.transform.position = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>The items bar, the pig, the hint bee, the windows and the canvas texts of every stage.</summary>
	static void Common()
	{
		Levels.Camera("UI/Camera");
		// The pig's helmet and goggles start hidden.
		Tappable("UI/Pig/pig", 2.6f, -2.7f, 0.6f);
		Levels.Make("UI/Pig/pig/helmet", false);
		Levels.Make("UI/Pig/pig/goggles", false);
		Tappable("UI/Hint/Beehive", 2.6f, 5.3f, 0.8f);
		GameObject bee = Levels.Make("UI/Hint/bee", false);
		bee.AddComponent<SpriteRenderer>();
		// The bee sits just below the beehive and is shrunk to a tenth of its size.
		bee.transform.localPosition = new Vector3(2.59f, 4.32f, 0f);
		bee.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
		// The hint board, its answer word, the answer button and the mask all start hidden; only
		// the hint word under the board is made active.
		Levels.Button("UI/Hint/Borad", 0f, 1f, 3f, 2f, false);
		Levels.Make("UI/Hint/Borad/HintWord");
		Levels.Make("UI/Hint/Borad/AnswerWord", false);
		Levels.Button("UI/Hint/AnswerButton", 0f, -1.5f, 2f, 0.8f, false);
		Levels.Make("UI/Hint/Mask", false);
		// The item get window and the detail window start hidden, while their children are made
		// active under them.
		Levels.Make("UI/GetFrame", false).AddComponent<SpriteRenderer>();
		Levels.Make("UI/GetFrame/ItemDetail").AddComponent<SpriteRenderer>();
		Levels.Make("UI/DetailFrame", false).AddComponent<SpriteRenderer>();
		Levels.Button("UI/DetailFrame/ItemDetail", 0f, 1f, 2f, 2f);
		Levels.Button("UI/DetailFrame/DetailClose", 2f, 3f, 0.8f, 0.8f);
		// The tutorial pages and masks start hidden, while the UI/HowTo parent itself is made
		// active.
		foreach (string hidden in new[] { "UI/Mask", "UI/Clear", "UI/LoadingMask", "UI/HowTo/Mask", "UI/HowTo/1", "UI/HowTo/2", "UI/HowTo/3", "UI/HowTo/4" })
			Levels.Make(hidden, false);
		Levels.Make("UI/HowTo");

		// Each of these gets a Text component through Levels.Text, for tests to read.
		foreach (string text in new[] { "Canvas/Hint/HintText", "Canvas/DetailItem/ItemName", "Canvas/DetailItem/ItemComment", "Canvas/Text/AnimalTalk",
			"Canvas/Text/PigComment", "Canvas/Text/GetItemText", "Canvas/Text/GoatTalk", "Canvas/Text/DogTalk", "Canvas/Text/AnimalTalk/MouseTalk" })
			Levels.Text(text);
		// The language children under the hint button and the signboard are made after their
		// parents, and those parents start hidden.
		foreach (string hidden in new[] { "Canvas/Hint/Button", "Canvas/Text/Question", "Canvas/Text/QuestionE", "Canvas/Text/Select", "Canvas/Signboard",
			"Canvas/HowTo/1", "Canvas/HowTo/1e", "Canvas/HowTo/2", "Canvas/HowTo/2e", "Canvas/HowTo/3", "Canvas/HowTo/3e", "Canvas/HowTo/4", "Canvas/HowTo/4e" })
			Levels.Make(hidden, false);
		Levels.Make("Canvas/Hint/Button/English");
		Levels.Make("Canvas/Hint/Button/Japanese");
		Levels.Make("Canvas/Signboard/English");
		Levels.Make("Canvas/Signboard/Japanese");
		Levels.Make("Canvas/HowTo");
	}

	/// <summary>The items bar's frame, kept out of the scene as a prefab is.</summary>
	static GameObject ItemFrame()
	{
		// The frame is made under the hidden Prefabs holder and handed to the bar as
		// ItemFrameBase, with one renderer child for the item picture.
		GameObject item = Levels.Button("Prefabs/ItemFrame", 0f, 0f, 1.2f, 1.2f);
		Levels.Make("Prefabs/ItemFrame/Item").AddComponent<SpriteRenderer>();
		return item;
	}

	/// <summary>
	/// The panel starts hidden with its script added. The camera comes from the first 12 characters
	/// of the path, so "Scenes/03_04/SlantKeyPanel" takes "Scenes/03_04/Camera". Set then fills the
	/// inspector fields, and T needs a public field named camera.
	/// </summary>
	static T Panel<T>(string path, Action<T> set) where T : MonoBehaviour
	{
		GameObject panel = Levels.Make(path, false);
		T script = panel.AddComponent<T>();
		typeof(T).GetField("camera").SetValue(script, Levels.Made[path.Substring(0, 12) + "/Camera"].GetComponent<Camera>());
		set(script);
		return script;
	}

	/// <summary>The puzzle panels with the children their scripts look up and the inspector fields set.</summary>
	static void Panels(int stage)
	{
		if (stage == 1)
		{
			Panel<P01_05>("Scenes/01_01/Panel", p =>
			{
				// Three small slider pieces, each given its own spot on the panel.
				p.sliderObj = new[] { Tappable("Scenes/01_01/Panel/Piece0", 1.15f, 0.5f, 0.45f), Tappable("Scenes/01_01/Panel/Piece1", 1.3f, -0.45f, 0.45f),
					Tappable("Scenes/01_01/Panel/Piece2", 0.2f, -1f, 0.45f) };
			});
			// The how-to panel needs no fields beyond its camera.
			Panel<HowTo>("Scenes/01_01/HowTo", p => { });
		}
		else if (stage == 2)
		{
			// All four shed panels share this one place script.
			P02_01 shed = Levels.Made["Scenes/02_01"].GetComponent<P02_01>();
			Panel<ColorPazzle>("Scenes/02_01/ColorKeyPanel", p =>
			{
				p.p02 = shed;
				for (int i = 0; i < 5; i++)
				{
					// All five colour pieces start at one point, (0, 5.6), above their slots.
					p.colors[i] = Tappable("Scenes/02_01/ColorKeyPanel/color" + i, 0f, 5.6f, 0.8f);
					p.colors[i].AddComponent<ColorObject>();
				}
				// The three slots sit at x -1.67, -0.11 and 1.59, at y 1.6.
				for (int i = 1; i <= 3; i++) Tappable("Scenes/02_01/ColorKeyPanel/Decision" + i, new[] { -1.67f, -0.11f, 1.59f }[i - 1], 1.6f, 0.8f);
				Tappable("Scenes/02_01/ColorKeyPanel/Close", 0f, -2.3f, 0.8f);
			});
			Panel<BlackBoard>("Scenes/02_01/BlackBoardPanel", p =>
			{
				p.p02 = shed;
				p.gameObject.AddComponent<AudioSource>();
				GameObject board = Levels.Button("Scenes/02_01/BlackBoardPanel/Base/Blackboard", 0f, 0f, 4.5f, 3.3f);
				// The writing sprite is cut from a blank 450 by 334 texture, pivoted at its
				// centre.
				Levels.Make("Scenes/02_01/BlackBoardPanel/Base/Blackboard/Moji").AddComponent<SpriteRenderer>().sprite =
					Sprite.Create(new Texture2D(450, 334), new Rect(0f, 0f, 450f, 334f), new Vector2(0.5f, 0.5f));
				p.eraserObj = Levels.Make("Scenes/02_01/BlackBoardPanel/Base/Blackboard/Eraser");
				Tappable("Scenes/02_01/BlackBoardPanel/Close", 0f, -2.3f, 0.6f);
			});
			Panel<ButtonKey>("Scenes/02_01/ButtonKeyPanel", p =>
			{
				p.p02 = shed;
				for (int i = 0; i < 12; i++)
				{
					// Twelve buttons in four columns: i = 5 gives push_6 at (-0.6, 0.8). The
					// lights are named from 1 to 12 but stored at index i.
					Tappable("Scenes/02_01/ButtonKeyPanel/push_" + (i + 1), -1.8f + 1.2f * (i % 4), 2f - 1.2f * (i / 4), 1f);
					p.button[i] = Levels.Make("Scenes/02_01/ButtonKeyPanel/light_" + (i + 1));
					p.button[i].AddComponent<SpriteRenderer>();
				}
				Tappable("Scenes/02_01/ButtonKeyPanel/Close", 0f, -2.3f, 0.6f);
			});
			Panel<DialKey>("Scenes/02_01/DialPanel", p =>
			{
				p.p02 = shed;
				p.dialBase = Levels.Button("Scenes/02_01/DialPanel/DialBase", 0f, 2f, 4f, 4f);
				Levels.Make("Scenes/02_01/DialPanel/DialBase/Dial");
				Levels.Button("Scenes/02_01/DialPanel/DialBase/Dial/DialPressed", 0f, 0f, 0.6f, 0.6f);
				// Dial1 to Dial8 each get a renderer.
				for (int i = 1; i <= 8; i++) Levels.Make("Scenes/02_01/DialPanel/DialBase/Dial" + i).AddComponent<SpriteRenderer>();
				Tappable("Scenes/02_01/DialPanel/Close", 0f, -2.3f, 0.6f);
			});
		}
		else if (stage == 3)
		{
			// The arrow key panel belongs to the stable, while the slant key panel reports to the
			// 03_04 place.
			P03_03 stable = Levels.Made["Scenes/03_03"].GetComponent<P03_03>();
			Panel<ArrowKey>("Scenes/03_03/ArrowKeyPanel", p =>
			{
				p.p03 = stable;
				// Three arrows in a row at x -1.2, 0 and 1.2.
				for (int i = 0; i < 3; i++) p.arrows[i] = Tappable("Scenes/03_03/ArrowKeyPanel/Arrow" + i, -1.2f + 1.2f * i, 0f, 1f);
				Tappable("Scenes/03_03/ArrowKeyPanel/Close", 0f, -2.3f, 0.6f);
			});
			Panel<SlantKey>("Scenes/03_04/SlantKeyPanel", p =>
			{
				p.p03 = Levels.Made["Scenes/03_04"].GetComponent<P03_04>();
				p.gameObject.AddComponent<AudioSource>();
				p.xObj = Levels.Make("Scenes/03_04/SlantKeyPanel/X");
				p.yObj = Levels.Make("Scenes/03_04/SlantKeyPanel/Y");
				p.zObj = Levels.Make("Scenes/03_04/SlantKeyPanel/Z");
				Tappable("Scenes/03_04/SlantKeyPanel/Close", 0f, -2.3f, 0.6f);
			});
		}
		else
		{
			P04_01 room = Levels.Made["Scenes/04_01"].GetComponent<P04_01>();
			Panel<MazeKey>("Scenes/04_01/MazePanel", p =>
			{
				p.p04 = room;
				p.ballObj = Levels.Button("Scenes/04_01/MazePanel/Ball", 0f, 0f, 0.3f, 0.3f);
				// The ball gets a 2D body and a Ball script that points back to this panel.
				p.ballObj.AddComponent<Rigidbody2D>();
				p.ballObj.AddComponent<Ball>().parent = p;
				Tappable("Scenes/04_01/MazePanel/Goal", 1.6f, 1.21f, 0.4f);
				Tappable("Scenes/04_01/MazePanel/Close", 0f, -2.3f, 0.6f);
			});
			Panel<RouletteKey>("Scenes/04_01/RoulettePanel", p =>
			{
				p.p04 = room;
				// The roulette cell prefab is made under the Prefabs holder, with a RectTransform
				// and an Image.
				GameObject panelPrefab = Levels.Make("Prefabs/RoulettePanel");
				panelPrefab.AddComponent<RectTransform>();
				panelPrefab.AddComponent<Image>();
				p.panelPrefab = panelPrefab;
				p.sprites = new Sprite[3];
				for (int i = 0; i < 3; i++)
				{
					// Each lane gets a one-pixel sprite, a tappable lane, and canvas contents
					// named from Roulette1 to Roulette3.
					p.sprites[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
					Tappable("Scenes/04_01/RoulettePanel/lane" + i, -1.2f + 1.2f * i, 0.5f, 1f);
					Levels.Make("Canvas/RoulettePanel/Roulette" + (i + 1) + "/Contents");
				}
				// The canvas roulette panel is hidden only after its contents are made.
				Levels.Made["Canvas/RoulettePanel"].SetActive(false);
				Tappable("Scenes/04_01/RoulettePanel/Close", 0f, -2.3f, 0.6f);
			});
		}
	}
}
