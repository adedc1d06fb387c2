/*
 * Runs one farm screen of a stage, frame by frame. Update first checks the global touch gates and
 * a one-time how-to panel. It then runs at most one timed sequence per frame (chicken or dog
 * dialogue, fade-outs, milk pouring, hatching, the hen's walk). Only when every counter is idle
 * does it pass mouse input to LeftClick, LeftDrag and LeftUp. Sequences hand off by setting each
 * other's counters, so one tap can start a chain: thanksFrame, then birthFrame, then chicken talk,
 * then thanksFrame again. Progress is read from DataManager flags and written through
 * Stage01.changeProgressFlag.
 */
using UnityEngine;

public class P01_02 : MonoBehaviour {
	/// <summary>
	/// Screen position of the current press, set in LeftClick and cleared to the zero vector on
	/// release or after a swipe. LeftDrag treats the zero vector as no press, so a press recorded
	/// exactly at the screen origin never swipes.
	/// </summary>
	private Vector3 firstTapPoint;
	/// <summary>
	/// Used by all three input handlers to turn screen positions into world points 10 units in
	/// front of the camera.
	/// </summary>
	public Camera camera;
	/// <summary>
	/// Basket picked up in LeftClick. While it is non-null, LeftDrag moves it instead of checking
	/// for swipes, and Update skips the leak drop for the small basket.
	/// </summary>
	private GameObject dragObj;
	/// <summary>
	/// Set when the first chicken talk ends; the following Update frames fade the chicken out and
	/// then grant it as an item.
	/// </summary>
	private bool chickenTouch;
	private int chickenFrame;
	private bool dogTouch;
	private int dogFrame;
	/// <summary>
	/// Dog mouth frame: it cycles 0 to 3 while talking (3 reuses sprite 1) and toggles between 1
	/// and 2 while drinking.
	/// </summary>
	private int dogAnim;
	/// <summary>
	/// Hen walk timer. Frames 1 to 40 move the hen and end by starting the hatch. After the
	/// post-hatch talk it re-enters at 40 and runs to 170, hopping her past the footprints and
	/// ending in the farewell talk.
	/// </summary>
	private int thanksFrame;
	/// <summary>
	/// Hatch timer, started at 1 when thanksFrame reaches 40; at 80 it opens the post-hatch chicken
	/// talk.
	/// </summary>
	private int birthFrame;
	/// <summary>
	/// Milk pour timer, started at 1 by tapping the bowl with the milk bottle selected; it runs to
	/// 40.
	/// </summary>
	private int milkFrame;
	/// <summary>
	/// Frames since the current chicken line appeared; 0 means no chicken dialogue is open. Taps
	/// are ignored until it passes 15.
	/// </summary>
	private int chickenTalkFrame;
	/// <summary>
	/// Chicken dialogue step, and each accepted tap adds one. 0 to 4 is the first talk, 10 to 13
	/// follows the hatch, 20 to 22 follows the hen's walk, and 21 to 22 replays the last line.
	/// Steps below 10 animate the first chicken; steps from 10 animate the one under Birth.
	/// </summary>
	private int chickenTalk;
	private int chickenTalkAnim;
	private int dogTalkFrame;
	/// <summary>
	/// Dog dialogue step. 0 to 1 is the short reply once the first talk is done, 10 to 12 is the
	/// first talk, and 20 to 22 is the talk after the milk. From step 20 the mouth animation gives
	/// way to the drinking animation.
	/// </summary>
	private int dogTalk;
	/// <summary>
	/// True while the third how-to panel is shown; Update then waits for one press to close it and
	/// ignores everything else.
	/// </summary>
	private bool howTo;
	/// <summary>
	/// Starts at the limit so the sleeping-balloon timer is idle. Tapping the sleeping dog sets it
	/// to 0, and Update hides the balloon once it counts back up to the limit.
	/// </summary>
	private int baloonFrame = ItemBehaviour.kSleepBaloonFrames;

	/// <summary>
	/// Lines indexed [DataManager.Language, line]. Row 0 carries bracketed [text:reading] pairs for
	/// RubyText; row 1 is plain text. Lines are used out of order: 0, 1, 2 and 8 in the first talk,
	/// 3, 4 and 5 after the hatch, 6 and 9 after the walk, and 7 on later nest taps.
	/// </summary>
	private string[,] ChickenTalk = new string[,] {
		{
			"ん？おみゃーさん\n[脱出:だっしゅつ]するんかい。", 
			"ほんなら、できれば\nわっちも[連:つ]れて[行:い]って\nもらえないやろか？", 
			"[実:じつ]はタマゴを\n[隠:かく]してたんだ", 
			"うわ！[生:う]まれた！\nこの[牧場:ぼくじょう]に[来:き]て\nはじめてやわ！", 
			"わっちは、この[子:こ]の\nそばにおりたいから\nここに[残:のこ]るわ。",
			"おみゃーさんに\nええ[事教:ことおし]えたる。\nちょっと[待:ま]っときゃ！",
			"これはな･･･あれ？\n[何:なん]やったっけ･･･",
			"[気:き]ぃ[付:つ]けやーよ。\nほんならね。",
			"こいつも[一緒:いっしょ]に\n[持:も]って[行:い]ってくれ",
			"[忘:わす]れたわ！\nでもきっと\n[役:やく]にたつでよ。"
		},
		{
			"Do you escape?",
			"If possible, would you be able to make me, too?",
			"Well, egg was hidden.",
			"Wow!! Egg was hatched!!  Egg came to this pasture, and for the first time, was hatched.",
			"I have a pain near this child. It's left here.",
			"I tell you good information. Please wait a moment!",
			"It was forgot what this was!",
			"Please be careful. Good-bye!",
			"Please also take egg together.",
			"It's useful for something surely."
		}
	};

	private string[,] DogTalk = new string[,] {
		{
			"てやんでいっ！\nオイラに[用:よう]かい？", 
			"[脱出:だっしゅつ]だぁ？\nおめえさん、[無理:むり]な[事:こと]\n[考:かんが]えねぇ[方:ほう]がいいぞ。", 
			"オイラはノドが\n[渇:かわ]いてんだ！\n[後:あと]にしてくれっ！", 
			"ぷはぁ！うめぇ！\nおめえさん、なかなか\nいいやつじゃねえか。",
			"しょうがねぇ。\nちょっくら[協力:きょうりょく]\nしてやらぁ！"
		},
		{
			 "What? Is it for anything?",
			 "Escape? It's better not to consider a difficult thing.",
			 "I'm thirsty! Please make business later!",
			 "Wow!! Delicious! You're a good fellow.", 
			 "I help a little!"
		}
	};

	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// Hides the sleeping balloon. The search starts from the active Scenes object and walks down
	/// by path, so it reaches the balloon even when that child is inactive.
	/// </summary>
	public void Load () {
		GameObject.Find("Scenes").transform.FindChild("01_02/Dog/Sleeping").gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Each gate here returns before any sequence or input runs, so while one is closed every
		// counter freezes.
		if (!DataManager.AllTouchEnable) return;
		if (!ItemBehaviour.TouchEnable) return;
		// DelayTap swallows the rest of a press: Update does nothing until the button is released,
		// then clears the flag. This keeps the tap that closed a panel from also hitting the
		// scene.
		if (ItemBehaviour.DelayTap) {
			if (Input.GetMouseButtonUp(0)) {
				ItemBehaviour.DelayTap = false;
			}
			return;
		}
		if (howTo) {
			// Any press closes the panel and stores DispHowTo3, so the check below never reopens
			// it; DelayTap keeps this press from reaching LeftClick.
			if (Input.GetMouseButtonDown(0)) {
				Stage01.changeProgressFlag(DataManager.ProgressFlag.DispHowTo3, true);
				GameObject.Find("UI/HowTo").transform.FindChild("3").gameObject.SetActive(false);
				GameObject.Find("Canvas/HowTo").transform.FindChild(DataManager.Language == 0 ? "3" : "3e").gameObject.SetActive(false);
				GameObject.Find("UI/HowTo").transform.FindChild("Mask").gameObject.SetActive(false);
				howTo = false;
				ItemBehaviour.DelayTap = true;
				ItemBehaviour.EnableHint = true;
			}
			return;
		}
		// Shows the third how-to panel when the player holds at least one item, the item-get frame
		// is closed and the panel has not been seen. Language 0 selects the canvas child "3"; any
		// other language selects "3e".
		if (SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Count > 0 && !GameObject.Find("UI").transform.FindChild("GetFrame").gameObject.activeSelf && !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.DispHowTo3)]) {
			GameObject.Find("UI/HowTo").transform.FindChild("Mask").gameObject.SetActive(true);
			GameObject.Find("UI/HowTo").transform.FindChild("3").gameObject.SetActive(true);
			GameObject.Find("Canvas/HowTo").transform.FindChild(DataManager.Language == 0 ? "3" : "3e").gameObject.SetActive(true);
			howTo = true;
			ItemBehaviour.EnableHint = false;
			return;
		}
		// Sleeping-balloon timer; it only runs after a tap on the sleeping dog has set it below
		// the limit.
		if (baloonFrame < ItemBehaviour.kSleepBaloonFrames) {
			baloonFrame++;
			if (baloonFrame == ItemBehaviour.kSleepBaloonFrames) {
				GameObject.Find("Scenes/01_02/Dog/Sleeping").gameObject.SetActive(false);
			}
		}

		// Once Leak is set, the small basket sinks 0.3 per frame to its floor of 2.77 unless it is
		// held. From y 4.0 it goes 3.7, 3.4, 3.1, 2.8, then 2.5 is clamped to 2.77. That leaves it
		// below the 4.1 a Cheese tap requires.
		GameObject smallbasket = GameObject.Find("Scenes/01_02/SmallBasket").gameObject;
		if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.Leak)] && dragObj != smallbasket) {
			if (smallbasket.transform.localPosition.y > 2.77f) {
				smallbasket.transform.localPosition = new Vector3(smallbasket.transform.localPosition.x, smallbasket.transform.localPosition.y - 0.3f, smallbasket.transform.localPosition.z);
				if (smallbasket.transform.localPosition.y <= 2.77f) smallbasket.transform.localPosition = new Vector3(smallbasket.transform.localPosition.x, 2.77f, smallbasket.transform.localPosition.z);
			}
		}
		// Every third frame the mouth steps through sprites 0, 1, 2, 1, one cycle per 12 frames.
		// Below step 10 this animates the first chicken; from 10 it animates the Birth chicken.
		if (chickenTalkFrame > 0) {
			chickenTalkFrame++;
			if (chickenTalk < 10) {
				if (chickenTalkFrame % 3 == 0) {
					chickenTalkAnim++;
					if (chickenTalkAnim > 3) chickenTalkAnim = 0;
					GameObject.Find("Scenes").transform.FindChild("01_02/Chicken/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/ChickenAnim", "chicken_" + ((chickenTalkAnim == 3) ? 1 : chickenTalkAnim));
				}
			} else {
				if (chickenTalkFrame % 3 == 0) {
					chickenTalkAnim++;
					if (chickenTalkAnim > 3) chickenTalkAnim = 0;
					GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Chicken/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/ChickenAnim", "chicken_" + ((chickenTalkAnim == 3) ? 1 : chickenTalkAnim));
				}
			}
			// A release after more than 15 frames advances one step. The frame count restarts at
			// 1, so the next line also waits 15 frames.
			if (chickenTalkFrame > 15 && Input.GetMouseButtonUp(0)) {
				chickenTalkFrame = 1;
				chickenTalk++;
				if (chickenTalk == 1) {
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(ChickenTalk[DataManager.Language,1]);
				} else if (chickenTalk == 2) {
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(ChickenTalk[DataManager.Language,2]);
				} else if (chickenTalk == 3) {
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(ChickenTalk[DataManager.Language,8]);
				} else if (chickenTalk == 4) {
					// Last step of the first talk. Clearing chickenTalkFrame ends this branch, and
					// chickenTouch makes the next frames run the fade-out and the item grant.
					chickenTalkFrame = 0;
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(string.Empty);
					Stage01.changeProgressFlag(DataManager.ProgressFlag.Awake, true);
					GameObject.Find("Scenes/01_02/Chicken/Balloon").gameObject.SetActive(false);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Hen);
					chickenTouch = true;
					GameObject.Find("Scenes").transform.FindChild("01_02/Chicken/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/ChickenAnim", "chicken_0");
				} 

				else if (chickenTalk == 11) {
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(ChickenTalk[DataManager.Language,4]);
				} else if (chickenTalk == 12) {
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(ChickenTalk[DataManager.Language,5]);
				} else if (chickenTalk == 13) {
					// End of the post-hatch talk. Setting thanksFrame to 40 resumes the walk timer
					// past its first leg: next frame it reads 41, and nothing moves until the hop
					// section after 50.
					chickenTalkFrame = 0;
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(string.Empty);
					GameObject.Find("Scenes/01_02/Birth/Chicken/Balloon").gameObject.SetActive(false);
					
					thanksFrame = 40;
					GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Chicken/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/ChickenAnim", "chicken_0");
				} else if (chickenTalk == 21) {
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(ChickenTalk[DataManager.Language,9]);
				} else if (chickenTalk == 22) {
					chickenTalkFrame = 0;
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(string.Empty);
					GameObject.Find("Scenes/01_02/Birth/Chicken/Balloon").gameObject.SetActive(false);
					GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Chicken/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/ChickenAnim", "chicken_0");
				}
			}
			return;
		} else if (dogTalkFrame > 0) {
			dogTalkFrame++;
			if (dogTalk < 20) {
				if (dogTalkFrame % 3 == 0) {
					dogAnim++;
					if (dogAnim > 3) dogAnim = 0;
					GameObject.Find("Scenes").transform.FindChild("01_02/Dog/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/DogAnim", "dog_talk_" + ((dogAnim == 3) ? 1 : dogAnim));
				}
			} else if (dogTalkFrame % 10 == 0) {
				dogAnim++;
				if (dogAnim > 2) dogAnim = 1;
				GameObject.Find("Scenes").transform.FindChild("01_02/Dog").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/DogAnim", "dog_" + dogAnim);
				if (dogAnim == 2) SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Drinking);
			}
			if (dogTalkFrame > 15 && Input.GetMouseButtonUp(0)) {
				dogTalkFrame = 1;
				dogTalk++;
				// Step 1 ends the short reply that starts at step 0.
				if (dogTalk == 1) {
					dogTalkFrame = 0;
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(string.Empty);
					GameObject.Find("Scenes/01_02/Dog/Balloon").gameObject.SetActive(false);
				} else if (dogTalk == 11) {
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(DogTalk[DataManager.Language,1]);
				} else if (dogTalk == 12) {
					// Ends the first talk and records DogTalk1, so later taps on the dog get the
					// reply at step 0.
					dogTalkFrame = 0;
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(string.Empty);
					GameObject.Find("Scenes/01_02/Dog/Balloon").gameObject.SetActive(false);
					Stage01.changeProgressFlag(DataManager.ProgressFlag.DogTalk1, true);
				} else if (dogTalk == 21) {
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(DogTalk[DataManager.Language,4]);
				} else if (dogTalk == 22) {
					// Ends the drinking talk. dogTouch starts the fade, and the dog's Animator is
					// disabled before it.
					dogTalkFrame = 0;
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(string.Empty);
					GameObject.Find("Scenes/01_02/Dog/Balloon").gameObject.SetActive(false);
					dogTouch = true;
					GameObject.Find("Scenes/01_02/Dog").gameObject.GetComponent<Animator>().enabled = false;
				} 
				// Whenever a step has just closed the dialogue, the talking mouth goes back to its
				// closed sprite.
				if (dogTalkFrame == 0) {
					GameObject.Find("Scenes").transform.FindChild("01_02/Dog/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/DogAnim", "dog_talk_0");
				}
			}
			return;
		}
		// chickenFrame is tested before it increments, so 20 frames run with alpha 1 - n*0.03 for
		// n = 1 to 20. That ends at 0.4, with the chicken rising 0.1 per frame (2.0 in all), and
		// the 21st frame grants the item. The dog below fades the same way without moving.
		if (chickenTouch) {
			GameObject chickenObj = GameObject.Find("Scenes/01_02/Chicken");
			GameObject shadowObj = GameObject.Find("Scenes/01_02/ChickenShadow");
			if (chickenFrame++ < 20) {
				chickenObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x, chickenObj.transform.localPosition.y + 0.1f, chickenObj.transform.localPosition.z);
				chickenObj.transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f - chickenFrame * 0.03f);
				shadowObj.transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f - chickenFrame * 0.03f);
			} else {
				chickenTouch = false;
				ItemBehaviour.itemUI.getItem(DataManager.Item.Chicken);
				Stage01.changeProgressFlag(DataManager.ProgressFlag.ChickenGet, true);
			}
			return;
		} else if (dogTouch) {
			GameObject dogObj = GameObject.Find("Scenes/01_02/Dog");
			GameObject shadowObj = GameObject.Find("Scenes/01_02/Dog/ShadowDog");
			if (dogFrame++ < 20) {
				dogObj.transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f - dogFrame * 0.03f);
				shadowObj.transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f - dogFrame * 0.03f);
			} else {
				// Trades the milk bottle for the dog and records both PresentMilk and GetDog.
				dogTouch = false;
				Stage01.changeProgressFlag(DataManager.ProgressFlag.PresentMilk, true);
				ItemBehaviour.itemUI.useItem(DataManager.Item.MilkBottle);
				ItemBehaviour.itemUI.getItem(DataManager.Item.Dog);
				Stage01.changeProgressFlag(DataManager.ProgressFlag.GetDog, true);
			}
			return;
		} else if (milkFrame > 0) {
			milkFrame++;
			if (milkFrame < 40) {
				if (milkFrame % 5 == 0) {
					GameObject.Find("Scenes").transform.FindChild("01_02/Milk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/bowlAnim", "milk" + ((milkFrame / 5) + 1));
					if (milkFrame > 15) GameObject.Find("Scenes").transform.FindChild("01_02/Bowl").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/bowlAnim", "bowl_" + (milkFrame - 15) / 5);
				}
				if (milkFrame == 15) {
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.PourMilk);
				}
			} else if (milkFrame == 40) {
				milkFrame = 0;
				GameObject.Find("Scenes/01_02").transform.FindChild("Milk").gameObject.SetActive(false);
				dogTalkFrame = 1;
				dogTalk = 20;
				GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3(((DataManager.Language == 0) ? 9.6f : 0.0f), 130.5f, 0);
				GameObject.Find("Scenes/01_02/Dog").transform.FindChild("Balloon").gameObject.SetActive(true);
				GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(DogTalk[DataManager.Language,3]);
				dogAnim = 1;
				GameObject.Find("Scenes").transform.FindChild("01_02/Dog").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/DogAnim", "dog_" + dogAnim);
				GameObject.Find("Scenes").transform.FindChild("01_02/Dog/Talk").gameObject.SetActive(false);
			}
			return;
		} else if (birthFrame > 0) {
			birthFrame++;
			if (birthFrame < 25) {
				if (birthFrame % 5 == 0) {
					GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Wool").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/birthChick", "birthChick" + (birthFrame / 5));
				}
			} else if (birthFrame == 40) {
				SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Chick);
				GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Wool").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/birthChick", "birthChick5");
			} else if (birthFrame == 80) {
				birthFrame = 0;
				chickenTalkFrame = 1;
				chickenTalk = 10;
				GameObject.Find("Scenes/01_02/Birth/Chicken").transform.FindChild("Balloon").gameObject.SetActive(true);
				GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(ChickenTalk[DataManager.Language,3]);
				GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3(83, 151, 0);
				chickenTalkAnim = 0;
				GameObject.Find("Scenes").transform.FindChild("01_02/Chicken/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/ChickenAnim", "chicken_0");
			} else if (birthFrame > 40) {
				if (birthFrame % 5 == 0) {
					GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Wool").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/birthChick", "birthChick" + (birthFrame - 15) / 5);
				}
			}
			return;
		} else if (thanksFrame > 0) {
			thanksFrame++;
			GameObject chickenObj = GameObject.Find("Scenes/01_02/Birth/Chicken");
			GameObject shadowObj = GameObject.Find("Scenes/01_02/Birth/ChickenShadow");
			if (thanksFrame < 16) {
				chickenObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x - 0.06f,
				                                                 chickenObj.transform.localPosition.y - 0.38f / 15.0f, chickenObj.transform.localPosition.z);
			} else if (thanksFrame < 31) {
				chickenObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x - 0.43f / 15.0f,
				                                            chickenObj.transform.localPosition.y - 0.82f / 15.0f, chickenObj.transform.localPosition.z);
			} else if (thanksFrame == 40) {
				chickenObj.transform.Rotate(new Vector3(0, 180, 0));
				// Clearing thanksFrame here skips the shadow and hop blocks below for this frame
				// and hands control to birthFrame.
				thanksFrame = 0;
				birthFrame = 1;
				SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Birth);
			}
			// During the first leg only, the shadow follows her x and sinks 0.5/15 per frame.
			if (0 < thanksFrame && thanksFrame < 31) {
				shadowObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x, shadowObj.transform.localPosition.y - 0.5f / 15.0f, shadowObj.transform.localPosition.z);
			}

			// Three hops, each 9 frames up and 10 down at 0.81/15 per frame, then a snap to a
			// fixed point that lights the next footprint. The snap absorbs the one-frame
			// imbalance, so y returns to 1.46. For example, the first hop adds 19 × 0.052 ≈ 0.99
			// to x before snapping to 1.04.
			if (thanksFrame > 50) {
				if (thanksFrame < 60) {
					chickenObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x + 0.052f,
					                                                 chickenObj.transform.localPosition.y + 0.810f / 15.0f, chickenObj.transform.localPosition.z);
				} else if (thanksFrame < 70) {
					chickenObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x + 0.052f,
					                                                 chickenObj.transform.localPosition.y - 0.81f / 15.0f, chickenObj.transform.localPosition.z);
				} else if (thanksFrame == 70) {
					chickenObj.transform.localPosition = new Vector3(1.040f, 1.460f, chickenObj.transform.localPosition.z);
					GameObject.Find("Scenes/01_02/Birth/Foot").transform.FindChild("foot1").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Foot);
				} else if (thanksFrame < 80) {
					chickenObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x + 0.0365f,
					                                                 chickenObj.transform.localPosition.y + 0.810f / 15.0f, chickenObj.transform.localPosition.z);
				} else if (thanksFrame < 90) {
					chickenObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x + 0.0365f,
					                                                 chickenObj.transform.localPosition.y - 0.81f / 15.0f, chickenObj.transform.localPosition.z);
				} else if (thanksFrame == 90) {
					chickenObj.transform.localPosition = new Vector3(1.770f, 1.460f, chickenObj.transform.localPosition.z);
					GameObject.Find("Scenes/01_02/Birth/Foot").transform.FindChild("foot2").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Foot);
				} else if (thanksFrame < 100) {
					chickenObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x + 0.0305f,
					                                                 chickenObj.transform.localPosition.y + 0.810f / 15.0f, chickenObj.transform.localPosition.z);
				} else if (thanksFrame < 110) {
					chickenObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x + 0.0305f,
					                                                 chickenObj.transform.localPosition.y - 0.81f / 15.0f, chickenObj.transform.localPosition.z);
				} else if (thanksFrame == 110) {
					chickenObj.transform.localPosition = new Vector3(2.38f, 1.460f, chickenObj.transform.localPosition.z);
					GameObject.Find("Scenes/01_02/Birth/Foot").transform.FindChild("foot3").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Foot);
				} else if (thanksFrame < 120) {
					chickenObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x + 0.100f,
					                                                 chickenObj.transform.localPosition.y + 0.810f / 15.0f, chickenObj.transform.localPosition.z);
				} else if (thanksFrame < 130) {
					chickenObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x + 0.100f,
					                                                 chickenObj.transform.localPosition.y - 0.81f / 15.0f, chickenObj.transform.localPosition.z);
				} else if (thanksFrame == 130) {
					chickenObj.transform.Rotate(new Vector3(0, 180, 0));
					chickenObj.transform.localPosition = new Vector3(4.300f, 2.600f, chickenObj.transform.localPosition.z);
					shadowObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x, 1.250f, shadowObj.transform.localPosition.z);
				}
				// Throughout the hop section, including the placement at 130, the shadow keeps the
				// hen's x.
				shadowObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x, shadowObj.transform.localPosition.y, shadowObj.transform.localPosition.z);
			}
			// Frames 151 to 169 slide her left 0.065 per frame, 19 × 0.065 ≈ 1.24 in all, ending
			// near x 3.06.
			if (150 < thanksFrame && thanksFrame < 170) {
				chickenObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x - 0.065f,
				                                                 chickenObj.transform.localPosition.y, chickenObj.transform.localPosition.z);
				shadowObj.transform.localPosition = new Vector3(chickenObj.transform.localPosition.x, shadowObj.transform.localPosition.y, shadowObj.transform.localPosition.z);
			}
			if (thanksFrame == 170) {
				Stage01.changeProgressFlag(DataManager.ProgressFlag.BirthChick, true);
				thanksFrame = 0;
				chickenTalkFrame = 1;
				chickenTalk = 20;
				chickenObj.transform.FindChild("Balloon").gameObject.SetActive(true);
				GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(ChickenTalk[DataManager.Language,6]);
				GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3(90, 197, 0);
				chickenTalkAnim = 0;
				GameObject.Find("Scenes").transform.FindChild("01_02/Chicken/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/ChickenAnim", "chicken_0");
			}
			return;
		}
		// Reached only when no sequence is running; press, hold and release are handled in that
		// order within one frame.
		if (Input.GetMouseButtonDown(0)) {
			LeftClick();
		}
		if (Input.GetMouseButton(0)) {
			LeftDrag();
		}
		if (Input.GetMouseButtonUp(0)) {
			LeftUp();
		}
	}
	/// <summary>
	/// Tests every collider under the tap. A draggable basket starts a drag and stops the loop.
	/// Otherwise each object hit may act, so overlapping targets can all respond to one tap.
	/// </summary>
	void LeftClick() {
		Vector3 tapPoint = Input.mousePosition;
		Vector3 worldCursor = camera.ScreenToWorldPoint(new Vector3(tapPoint.x, tapPoint.y, 10.0f));
		firstTapPoint = tapPoint;
		var results = Physics2D.OverlapPointAll(worldCursor);
		foreach (var c in results) {
			if (c.gameObject.name == "SmallBasket") {
				SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Basket);
				ItemBehaviour.dispPigComment(PigComment.CommentID.Basket);
				dragObj = c.gameObject;
				break;
			} else  if (!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.Awake)] && c.gameObject.name == "BigBasket") {
				SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Basket);
				ItemBehaviour.dispPigComment(PigComment.CommentID.Basket);
				dragObj = c.gameObject;
				break;
			}
			// The cheese can be taken only while the small basket is raised to at least 4.1; its
			// drag limit is 4.7.
			if (c.gameObject.name == "Cheese") {
				GameObject basket = GameObject.Find("Scenes/01_02/SmallBasket").gameObject;
				if (basket.transform.localPosition.y >= 4.1f) {
					Stage01.changeProgressFlag(DataManager.ProgressFlag.CheeseGet, true);
					ItemBehaviour.itemUI.getItem(DataManager.Item.Cheese);
				}
			} else if (c.gameObject.name == "Egg") {
				Stage01.changeProgressFlag(DataManager.ProgressFlag.EggGet, true);
				ItemBehaviour.itemUI.getItem(DataManager.Item.Egg);
			} else if (c.gameObject.name == "Chicken") {
				GameObject basket = GameObject.Find("Scenes/01_02/BigBasket").gameObject;
				if (basket.transform.localPosition.y >= 4.4f) {
					chickenTalkFrame = 1;
					chickenTalk = 0;
					c.transform.FindChild("Balloon").gameObject.SetActive(true);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(ChickenTalk[DataManager.Language,0]);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3(56, 219, 0);
					chickenTalkAnim = 0;
					GameObject.Find("Scenes").transform.FindChild("01_02/Chicken/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/ChickenAnim", "chicken_0");
				}
			} else if (c.gameObject.name == "Dog") {
				// Before Awake the dog is asleep and only shows the sleeping balloon.
				// After it: nothing once DogTalk2 is set, the first talk (step 10) until DogTalk1
				// is set, and the "thirsty" reply (step 0) after that.
				if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.Awake)]) {
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3(((DataManager.Language == 0) ? 9.6f : 0.0f), 130.5f, 0);
					if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.DogTalk2)]) {
					} else if (!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.DogTalk1)]) {
						dogTalkFrame = 1;
						dogTalk = 10;
						c.transform.FindChild("Balloon").gameObject.SetActive(true);
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Dog);
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(DogTalk[DataManager.Language,0]);
						dogAnim = 0;
					} else {
						dogTalkFrame = 1;
						dogTalk = 0;
						c.transform.FindChild("Balloon").gameObject.SetActive(true);
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Dog);
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(DogTalk[DataManager.Language,2]);
						dogAnim = 0;
					}
				} else {
					// Restarts the sleeping-balloon timer, which Update counts back up to its
					// limit.
					baloonFrame = 0;
					c.gameObject.transform.FindChild("Sleeping").gameObject.SetActive(true);
					ItemBehaviour.dispPigComment(PigComment.CommentID.SleepingDog);
				}
			} else if (c.gameObject.name == "Bowl") {
				if (ItemBehaviour.itemUI.selectItem == DataManager.Item.MilkBottle) {
					milkFrame = 1;
					GameObject.Find("Scenes/01_02").transform.FindChild("Milk").gameObject.SetActive(true);
				}
			}
			// Nest taps follow the stages in order: wool, then egg, then chicken, each needing
			// that item selected. Without the wool placed, the pig comment appears once the
			// henhouse is cleaned. After the chicken is placed a tap starts the hen walk, and
			// after BirthChick it replays her parting line.
			if (c.gameObject.name == "TouchBirth") {
				if (!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.PutWool)] && ItemBehaviour.itemUI.selectItem == DataManager.Item.Wool) {
					Stage01.changeProgressFlag(DataManager.ProgressFlag.PutWool, true);
					ItemBehaviour.itemUI.useItem(DataManager.Item.Wool);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Set);
				} else if (!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.PutWool)] && SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.CleaningHenhouse)]) {
					ItemBehaviour.dispPigComment(PigComment.CommentID.Nest);
				} else if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.PutWool)] && !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.PutEgg)] && ItemBehaviour.itemUI.selectItem == DataManager.Item.Egg) {
					Stage01.changeProgressFlag(DataManager.ProgressFlag.PutEgg, true);
					ItemBehaviour.itemUI.useItem(DataManager.Item.Egg);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Set);
				} else if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.PutEgg)] && !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.PutChicken)] && ItemBehaviour.itemUI.selectItem == DataManager.Item.Chicken) {
					Stage01.changeProgressFlag(DataManager.ProgressFlag.PutChicken, true);
					ItemBehaviour.itemUI.useItem(DataManager.Item.Chicken);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Set);
				} else if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.PutChicken)] && !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.BirthChick)]) {
					// Starts the hen walk with all three footprints hidden; they light one by one
					// at frames 70, 90 and 110.
					thanksFrame = 1;
					GameObject.Find("Scenes/01_02/Birth").transform.FindChild("Foot").gameObject.SetActive(true);
					GameObject.Find("Scenes/01_02/Birth/Foot/foot1").gameObject.SetActive(false);
					GameObject.Find("Scenes/01_02/Birth/Foot/foot2").gameObject.SetActive(false);
					GameObject.Find("Scenes/01_02/Birth/Foot/foot3").gameObject.SetActive(false);
				} else if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[((int)DataManager.ProgressFlag.BirthChick)]) {
					chickenTalkFrame = 1;
					chickenTalk = 21;
					GameObject.Find("Scenes/01_02/Birth/Chicken").transform.FindChild("Balloon").gameObject.SetActive(true);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(ChickenTalk[DataManager.Language,7]);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3(90, 197, 0);
					chickenTalkAnim = 0;
					GameObject.Find("Scenes").transform.FindChild("01_02/Chicken/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/02/ChickenAnim", "chicken_0");
				}
			}
		}
	}
	/// <summary>
	/// A held basket follows the cursor but is pinned to its own x and to z = 10, with y clamped:
	/// 2.77 to 4.7 for the small basket, 2.97 to 5.2 for the big one. A drag to y 5.0 leaves the
	/// small basket at 4.7.
	/// </summary>
	void LeftDrag() {
		Vector3 tapPoint = Input.mousePosition;
		Vector3 worldCursor = camera.ScreenToWorldPoint(new Vector3(tapPoint.x, tapPoint.y, 10.0f));
		if (dragObj != null) {
			dragObj.transform.position = worldCursor;

			if (dragObj.name == "SmallBasket") {
				float y = dragObj.transform.localPosition.y;
				if (y < 2.77f) y = 2.77f;
				else if (4.7f < y) y = 4.7f;
				dragObj.transform.localPosition = new Vector3(-1.12f, y, 10);
			} else if (dragObj.name == "BigBasket") {
				float y = dragObj.transform.localPosition.y;
				if (y < 2.97f) y = 2.97f;
				else if (5.2f < y) y = 5.2f;
				dragObj.transform.localPosition = new Vector3(1.48f, y, 10);
			}
		} else if (firstTapPoint != default(Vector3)){
			if (firstTapPoint.x - tapPoint.x > 50.0f) {
				Stage01.ChangeScene(3, (int)ItemBehaviour.direction.left);
				firstTapPoint = new Vector3();
			} else if (firstTapPoint.x - tapPoint.x < -50.0f) {
				Stage01.ChangeScene(1, (int)ItemBehaviour.direction.right);
				firstTapPoint = new Vector3();
			}
		}
	}
	/// <summary>
	/// Ends any drag and clears the swipe origin, so the next press starts fresh.
	/// </summary>
	void LeftUp() {
		Vector3 tapPoint = Input.mousePosition;
		Vector3 worldCursor = camera.ScreenToWorldPoint(new Vector3(tapPoint.x, tapPoint.y, 10.0f));
		dragObj = null;
		firstTapPoint = new Vector3();
	}
}
