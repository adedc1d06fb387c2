/*
 * Runs this scene's puzzles: feeding the cow, milking it, forking straw, digging the hole and
 * sending the rabbit for a carrot. Each sequence is driven by its own counter field, where a value
 * above zero means it is running. Update advances at most one of these per frame and then returns,
 * so taps reach LeftClick, LeftDrag and LeftUp only when no sequence is active. LeftClick finds
 * the collider under the tap and, from the selected item and the DataManager progress flags,
 * starts a sequence by setting its counter. Sequences end by zeroing the counter, setting progress
 * flags through Stage01 and using or granting items through the item UI.
 */
using UnityEngine;

public class P01_04 : MonoBehaviour
{

	//タップ記録用変数
	private Vector3 firstTapPoint;

	//スクリーン→ワールド座標変換用のカメラ　インスペクタで登録
	public new Camera camera; 

	//rabbit変数
	private int rabbitFrame = 0;

	//fork変数
	private int forkFrame = 0;
	/// <summary>
	/// Counts frames inside the current wheelBarrowAnim phase. It is reset to 1 when phase 1 ends
	/// and when phase 4 ends, so the later thresholds (&gt;5, %5) count from those points.
	/// </summary>
	private int wheelBarrowFrame = 0;

	//cowTalk関連
	private int cowTalkFrame = 0;
	/// <summary>
	/// Dialogue step. A normal line starts at 0, so the first tap makes it 1 and closes the
	/// balloon. Milking uses 100, and the line after milking uses 10, so its closing tap makes it
	/// 11 and hands over the milk.
	/// </summary>
	private int cowTalk = 0;
	/// <summary>
	/// Cycles 0..3 and is shown as cow_0, cow_1, cow_2, cow_1, because 3 maps to sprite 1. The
	/// eating sequence and the talk sequence share it.
	/// </summary>
	private int cowTalkAnim = 0;
	/// <summary>
	/// Indexed as [DataManager.Language, line], with one row per language. The column is chosen by
	/// game state: 0 is the default, 1 is for straw without the wheelbarrow, 2 is after eating
	/// without a bottle, 3 is after milking, 5 is once milk was taken, and 6 is right after eating.
	/// </summary>
	private string[,] CowTalk = new string[,]{
		{
			"なまらお[腹:なか][空:す]いたわ･･･\n[何:なに]か[食:た]べるもの\nないっしょか？",
			"これじゃあ[足:た]りないわ",
			"[容器:ようき]があれば\n[牛乳:ぎゅうにゅう]あげれるべさ",
			"ほれ[持:も]って[行:い]き",
			"[私:わたし]はここが[好:す]きなの\nだから[残:のこ]るわ",
			"けっぱれよ！",
			"お[腹一杯:なかいっぱい]だわ〜。\nこれでいい[乳:ちち]が\n[出:で]そうだべさ。"
		},
		{
			"I'm hungry. Doesn't anything to eat last?",
			"This isn't enough.",
			"When there is a container, I give you milk.",
			"Take it!",
			"I like here. So I left.",
			"Good luck!",
			"I'm full! Good milk will take it out."
		}
	};

	//rabbitTalk関連
	private int rabbitTalkFrame = 0;
	private int rabbitTalk = 0;
	private int rabbitTalkAnim = 0;
	/// <summary>
	/// Column 0 is spoken when the rabbit comes up with the carrot. Column 1 is spoken on later
	/// hole taps after the carrot was picked up.
	/// </summary>
	private string[,] RabbitTalk = new string[,]{
		{
			"[見:み]っけた！",
			"もうしんどいわっ！\nほな、さいなら。"
		},
		{
			"I found it!",
			"I'm tired! Good bye!"
		}
	};

	//Dig関連
	private int digAnim = 1;
	/// <summary>
	/// Counts up from 1 while digging. Every third frame it advances digAnim and the dig sprite.
	/// </summary>
	private int digFrame = 0;

	//baloon変数
	private int baloonFrame = ItemBehaviour.kSleepBaloonFrames;

	/// <summary>
	/// Step counters for the fork poses and the falling straw. They start at 1 so the first
	/// increment selects pose 2.
	/// </summary>
	private int forkAnim = 1;
	private int strawAnim = 1;
	/// <summary>
	/// Phase of the feeding animation: 1 the wheelbarrow rolls in, 2 a short pause, 3 the straw
	/// lifts and fades, 4 the straw drops in front of the cow, 5 and above the cow eats until the
	/// end at 25.
	/// </summary>
	private int wheelBarrowAnim = 1;

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Hides the sleeping-cow balloon directly, independently of the baloonFrame countdown.
	/// </summary>
	public void Load()
	{
		GameObject.Find("Scenes").transform.FindChild("01_04/Cow/Sleeping").gameObject.SetActive(false);
	}

	// Update 毎フレームごとに実行して欲しい処理
	void Update ()
	{
		//指定のデータが記録されていたら入力を受け付けない
		if (!DataManager.AllTouchEnable) {
			return;
		}
		
		if (!ItemBehaviour.TouchEnable) {
			return;
		}

		// DelayTap swallows every frame until the left button is released. It then clears itself,
		// and that release frame is consumed too, so the releasing tap never reaches LeftUp.
		if (ItemBehaviour.DelayTap) {
			if (Input.GetMouseButtonUp (0)) {
				ItemBehaviour.DelayTap = false;
			}
			return;
		}

		//--------------------------------------------------
		//**********イベント系だけこっち！**********
		//--------------------------------------------------

		//穴掘り
		if (digFrame > 0)
		{
			// Example: digFrame 3 shows dig2, 6 shows dig3, and so on up to 18, which shows dig7.
			// At 21 digAnim reaches 8 and the dig ends. OpenHole01_04 is set when dig5 appears at
			// frame 12, before the animation finishes.
			digFrame++;
			if (digFrame % 3 == 0)
			{
				digAnim++;
				if (digAnim < 8)
				{
					GameObject.Find("Scenes").transform.FindChild("01_04/Hole/Dig").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("Common/DigAnim","dig"+digAnim);
					if (digAnim == 5) {
						Stage01.changeProgressFlag(DataManager.ProgressFlag.OpenHole01_04,true);	
					}
				}
				else
				{
					digFrame = 0;
					// digAnim is reset to 0, not 1, so a second dig would show dig1 as its first
					// frame; this path only runs while OpenHole01_04 is false.
					digAnim = 0;
					GameObject.Find("Scenes/01_04/Hole").transform.FindChild("Dig").gameObject.SetActive(false);

					// All five OpenHole flags must be set before DisposalSchop is raised and the
					// Schop is taken from the inventory; the dig here is one of those steps, so the
					// last hole dug consumes the tool.
					if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_02] 
					    && SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_04_02]
					    && SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_04_03]
					    && SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_04_04]
					    && SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole01_04]){
						SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DisposalSchop] = true;
						ItemBehaviour.itemUI.useItem(DataManager.Item.Schop);
					}
				}
			}
			// Returning here blocks all taps while digging and also pauses the sleeping-balloon
			// countdown below.
			return;
		}

		//寝てる牛の吹き出し
		if (baloonFrame < ItemBehaviour.kSleepBaloonFrames) {
			baloonFrame++;
			if (baloonFrame == ItemBehaviour.kSleepBaloonFrames) {
				GameObject.Find("Scenes/01_04/Cow/Sleeping").gameObject.SetActive(false);
			}
		}

		//一輪車エサ
		if (wheelBarrowFrame > 0)
		{
			// Phase 1 moves the wheelbarrow 0.15 to the right each frame. Once x passes 0.54 it is
			// clamped to exactly 0.54 and phase 2 begins with the frame counter at 1.
			wheelBarrowFrame++;
			if (wheelBarrowAnim == 1)
			{
				GameObject wheelBarrow = GameObject.Find("Scenes/01_04").transform.FindChild("CowEatAnim/Wheelbarrow").gameObject;
				wheelBarrow.transform.localPosition = new Vector3(wheelBarrow.transform.localPosition.x+0.15f,
				                                                      wheelBarrow.transform.localPosition.y,
				                                                      wheelBarrow.transform.localPosition.z);
				if (wheelBarrow.transform.localPosition.x > 0.54f)
				{
					wheelBarrowAnim = 2;
					wheelBarrow.transform.localPosition = new Vector3(0.54f,
					                                                  wheelBarrow.transform.localPosition.y,
					                                                  wheelBarrow.transform.localPosition.z);
					wheelBarrowFrame = 1;
				}
			}
			else if (wheelBarrowAnim == 2)
			{
				// wheelBarrowFrame was reset to 1, so this waits about five frames. It then swaps
				// to the empty wheelbarrow sprite and reveals the straw roll.
				if (wheelBarrowFrame > 5)
				{
					GameObject.Find("Scenes/01_04").transform.FindChild("CowEatAnim/Wheelbarrow").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("Common/Item","item_wheelbarrow_0");
					GameObject.Find("Scenes/01_04").transform.FindChild("CowEatAnim/Strawroll").gameObject.SetActive(true);
					wheelBarrowAnim = 3;
				}
			}
			else if (wheelBarrowAnim == 3)
			{
				// Phase 3 keeps the wheelbarrow moving. Each frame the straw rises 0.05 and loses
				// 0.06 alpha. Starting from alpha 1.0 that is 16 frames (1.0 - 16*0.06 = 0.04,
				// which is below 0.06).
				GameObject wheelBarrow = GameObject.Find("Scenes/01_04").transform.FindChild("CowEatAnim/Wheelbarrow").gameObject;
				wheelBarrow.transform.localPosition = new Vector3(wheelBarrow.transform.localPosition.x+0.15f,
				                                                      wheelBarrow.transform.localPosition.y,
				                                                      wheelBarrow.transform.localPosition.z);

				GameObject straw = GameObject.Find("Scenes/01_04").transform.FindChild("CowEatAnim/Strawroll").gameObject;
				straw.transform.localPosition = new Vector3(straw.transform.localPosition.x,
				                                                      straw.transform.localPosition.y+0.05f,
				                                                      straw.transform.localPosition.z);
				straw.transform.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,straw.transform.GetComponent<SpriteRenderer>().color.a-0.06f);
				
				if (straw.transform.GetComponent<SpriteRenderer>().color.a < 0.06f)
				{
					// Sets up the drop: the straw is tilted 40 degrees, placed at y 0.54 and made
					// half transparent.
					wheelBarrowAnim = 4;
					straw.transform.Rotate(new Vector3(0,0,40f));
					straw.transform.localPosition = new Vector3(0.197f,
					                                                      0.54f,
					                                                      10.0f);
					straw.transform.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,0.5f);
				}
			}
			else if (wheelBarrowAnim == 4)
			{
				// The straw falls 0.06 per frame from 0.54. Its shadow appears after 11 frames,
				// once y is below -0.1. Alpha climbs 0.05 per frame back toward 1 over about 10
				// frames. After 18 frames y is -0.54, which is below -0.48, so it is clamped and
				// eating starts.
				GameObject wheelBarrow = GameObject.Find("Scenes/01_04").transform.FindChild("CowEatAnim/Wheelbarrow").gameObject;
				wheelBarrow.transform.localPosition = new Vector3(wheelBarrow.transform.localPosition.x+0.15f,
				                                                      wheelBarrow.transform.localPosition.y,
				                                                      wheelBarrow.transform.localPosition.z);
				
				GameObject straw = GameObject.Find("Scenes/01_04").transform.FindChild("CowEatAnim/Strawroll").gameObject;
				straw.transform.localPosition = new Vector3(straw.transform.localPosition.x,
				                                                      straw.transform.localPosition.y-0.06f,
				                                                      straw.transform.localPosition.z);
				if (straw.transform.localPosition.y < -0.1f) {
					GameObject.Find("Scenes/01_04").transform.FindChild("CowEatAnim/Shadow").gameObject.SetActive(true);
				}
				if (straw.transform.GetComponent<SpriteRenderer>().color.a < 1.0f) {
					straw.transform.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,straw.transform.GetComponent<SpriteRenderer>().color.a+0.05f);
				}
				if (straw.transform.localPosition.y < -0.48f)
				{
					wheelBarrowAnim = 5;
					straw.transform.localPosition = new Vector3(0.197f,
					                                                      -0.48f,
					                                                      10.0f);
					wheelBarrowFrame = 1;
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.CowEat);
				}
			}
			else if (wheelBarrowAnim >= 5)
			{
				// wheelBarrowAnim rises by one every 5 frames. While it is below 13, the cow's
				// mouth cycles and a chewing sound plays on frames divisible by 10 or 15 (10, 15,
				// 20, 30...). Anim 6..17 show StrawRoll1..12. Anim 25 arrives at frame 100,
				// because 20 steps times 5 frames is 100.
				if (wheelBarrowAnim < 13) {
					if (wheelBarrowFrame % 3 == 0)
					{
						cowTalkAnim++;
						if (cowTalkAnim > 3)
						{
							cowTalkAnim = 0;
						}
						GameObject.Find("Scenes").transform.FindChild("01_04/Cow/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/04/CowAnim","cow_" + (cowTalkAnim == 3 ? 1 : cowTalkAnim));
					}
					if (wheelBarrowFrame % 10 == 0 || wheelBarrowFrame % 15 == 0)
					{
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.CowEat);
					}
				}
				if (wheelBarrowFrame % 5 == 0)
				{
					wheelBarrowAnim++;
					if (wheelBarrowAnim < 18)
					{
						GameObject.Find("Scenes/01_04").transform.FindChild("CowEatAnim/Strawroll").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/04/StrawAnim","StrawRoll" + (wheelBarrowAnim-5));
					}
					else if ( wheelBarrowAnim == 25 )
					{
						wheelBarrowFrame = 0;
						GameObject.Find("Scenes/01_04").transform.FindChild("CowEatAnim").gameObject.SetActive(false);

						ItemBehaviour.itemUI.useItem(DataManager.Item.WheelbarrowWithStraw);
						Stage01.changeProgressFlag(DataManager.ProgressFlag.PresentStraw,true);

						cowTalkFrame = 1;
						cowTalk = 0;
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cow);
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(CowTalk[DataManager.Language,6]);
						GameObject.Find("Scenes/01_04/Cow").transform.FindChild("Balloon").gameObject.SetActive(true);
					}
				}
			}
			return;
		}

		//フォークでえさ
		if (forkFrame > 0)
		{
			// Fixed schedule. The sound plays at frame 12. On every 4th frame below 36 (4..32)
			// forkAnim steps 2..9. From frame 28 the straw steps through strawAnim 2..6 at frames
			// 28..44. Frame 56 is tested before the %4 branch and ends the sequence.
			forkFrame++;
			if (forkFrame == 12) {
				SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Fork);
			}
			if (forkFrame == 56)
			{
				forkFrame = 0;
				GameObject.Find("Scenes/01_04").transform.FindChild("Fork2").gameObject.SetActive(false);
				GameObject.Find("Scenes/01_04").transform.FindChild("StrawAnim2").gameObject.SetActive(false);
				GameObject.Find("Scenes/01_04").transform.FindChild("StrawShadow").gameObject.SetActive(false);
				Stage01.changeProgressFlag(DataManager.ProgressFlag.GetStraw,true);
				ItemBehaviour.itemUI.useItem(DataManager.Item.Fork);
				// Finishing the fork swaps the Fork item for Straw and sets GetStraw.
				ItemBehaviour.itemUI.getItem(DataManager.Item.Straw);
			}
			else if (forkFrame % 4 == 0)
			{
				if (forkFrame < 36)
				{
					forkAnim++;
					GameObject Fork2 = GameObject.Find("Scenes/01_04").transform.FindChild("Fork2").gameObject;
					if (forkAnim == 2)
					{
						Fork2.transform.localPosition = new Vector3(2.76f,2.83f,10f);
					}
					else if (forkAnim == 3)
					{
						Fork2.transform.localPosition = new Vector3(2.68f,2.73f,10f);
					}
					else if (forkAnim == 4)
					{
						Fork2.transform.localPosition = new Vector3(2.6f,2.63f,10f);
					}
					else if (forkAnim == 5)
					{
						Fork2.transform.localPosition = new Vector3(2.6999998f,2.6000001f,10f);
					}
					else if (forkAnim == 6)
					{
						Fork2.transform.localPosition = new Vector3(2.6f,2.63f,10f);
					}
					else if (forkAnim == 7)
					{
						Fork2.transform.Rotate(new Vector3(0,0,-10));
					}
					else if (forkAnim == 8)
					{
						Fork2.transform.Rotate(new Vector3(0,0,-20));
					}
					else if (forkAnim == 9)
					{
						Fork2.transform.Rotate(new Vector3(0,0,-15));
					}

					if (forkFrame == 32)
					{
						// The straw becomes visible at frame 32. Its first position, strawAnim 2,
						// was already set at frame 28 while it was still hidden.
						GameObject.Find("Scenes/01_04").transform.FindChild("StrawAnim2").gameObject.SetActive(true);
					}
				}
				// Once strawAnim passes 6, later increments match no branch, so the straw stays at
				// its last position until frame 56.
				if (forkFrame > 24)
				{
					strawAnim++;
					GameObject strawAnim2 = GameObject.Find("Scenes/01_04").transform.FindChild("StrawAnim2").gameObject;
					if (strawAnim == 2)
					{
						strawAnim2.transform.localPosition = new Vector3(2.1899998f,2.05f,10f);
					}
					else if (strawAnim == 3)
					{
						strawAnim2.transform.localPosition = new Vector3(2.1f,1.75f,10f);
					}
					else if (strawAnim == 4)
					{
						strawAnim2.transform.localPosition = new Vector3(1.9999999f,1.45f,10f);
					}
					else if (strawAnim == 5)
					{
						strawAnim2.transform.localPosition = new Vector3(1.9399999f,1.15f,10f);
						GameObject.Find("Scenes/01_04").transform.FindChild("StrawShadow").gameObject.SetActive(true);
					}
					else if (strawAnim == 6)
					{
						strawAnim2.transform.localPosition = new Vector3(1.8799999f,0.85f,10f);
					}
				}
			}
			return;
		}

		//牛会話
		if (cowTalkFrame > 0)
		{
			// The mouth frame advances every 3 frames.
			cowTalkFrame++;
			if (cowTalkFrame % 3 == 0)
			{
				cowTalkAnim++;
				if (cowTalkAnim > 3)
				{
					cowTalkAnim = 0;
				}
				GameObject.Find("Scenes").transform.FindChild("01_04/Cow/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/04/CowAnim","cow_" + (cowTalkAnim == 3 ? 1 : cowTalkAnim));
			}
			// Taps count only after 15 frames and below 1000. The milking countdown starts at
			// 1000, so it cannot be tapped away.
			if (cowTalkFrame > 15 && cowTalkFrame < 1000 && Input.GetMouseButtonUp(0))
			{
				cowTalkFrame = 1;
				cowTalk++;
				// cowTalk 1 closes an ordinary line. cowTalk 11 closes the post-milking line and
				// swaps Bottle for MilkBottle.
				if (cowTalk == 1)
				{
					cowTalkFrame = 0;
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(string.Empty);
					GameObject.Find("Scenes/01_04/Cow/Balloon").gameObject.SetActive(false);
				}
				else if (cowTalk == 11)
				{
					cowTalkFrame = 0;
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(string.Empty);
					GameObject.Find("Scenes/01_04/Cow/Balloon").gameObject.SetActive(false);
					GameObject.Find("Scenes/01_04/Bottle").gameObject.SetActive(false);
					Stage01.changeProgressFlag(DataManager.ProgressFlag.GetMilk,true);
					ItemBehaviour.itemUI.useItem(DataManager.Item.Bottle);
					ItemBehaviour.itemUI.getItem(DataManager.Item.MilkBottle);

				}
				// Any close leaves the cow on the resting cow_1 sprite.
				if (cowTalkFrame == 0)
				{
					cowTalkAnim = 0;
					GameObject.Find("Scenes").transform.FindChild("01_04/Cow/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/04/CowAnim","cow_1");
				}
			}
			
			else if (cowTalk == 100)
			{
				if (cowTalkFrame == 1030)
				{
					GameObject.Find("Scenes/01_04/Bottle").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/04","b_1");
				}
				else if (cowTalkFrame == 1060)
				{
					GameObject.Find("Scenes/01_04/Bottle").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/04","b_2");
				}
				else if (cowTalkFrame == 1090)
				{
					GameObject.Find("Scenes/01_04/Bottle").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/04","b_3");
					GameObject.Find("Scenes/01_04/Cow").transform.FindChild("Balloon").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cow);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(CowTalk[DataManager.Language,3]);
					cowTalk = 10;
					cowTalkFrame = 1;
				}
			}
			return;
		}

		//ウサギ会話
		if (rabbitTalkFrame > 0)
		{
			// The rabbit's mouth alternates rabbitFront_0 and rabbitFront_1 every 4 frames. The
			// first accepted tap after 15 frames makes rabbitTalk 1 and closes the balloon.
			rabbitTalkFrame++;
			if (rabbitTalkFrame % 4 == 0)
			{
				rabbitTalkAnim++;
				if (rabbitTalkAnim > 1)
				{
					rabbitTalkAnim = 0;
				}
				GameObject.Find("Scenes").transform.FindChild("01_04/Hole/Rabbit").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("Common/RabbitAnim","rabbitFront_" + rabbitTalkAnim);
			}
			if (rabbitTalkFrame > 15 && Input.GetMouseButtonUp(0))
			{
				rabbitTalkFrame = 1;
				rabbitTalk++;
				if (rabbitTalk == 1)
				{
					rabbitTalkFrame = 0;
					// Both the plain UI Text and the RubyText are cleared on close.
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(string.Empty);
					GameObject.Find("Scenes/01_04/Hole/Rabbit/Balloon").gameObject.SetActive(false);
				}
				if (rabbitTalkFrame == 0)
				{
					rabbitTalkAnim = 0;
					GameObject.Find("Scenes").transform.FindChild("01_04/Hole/Rabbit").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("Common/RabbitAnim","rabbitFront_0");
				}
			}
			return;
		}

		//ニンジン見つける
		if (rabbitFrame > 0) {
			// Phase 1 sinks the rabbit 0.2 per frame until y is below -1.5, then shows the carrot.
			// Phase 2 raises it 0.1 per frame until y is above 1.35.
			GameObject rabbit = GameObject.Find("Scenes/01_04/Hole/Rabbit");
			if (rabbitFrame == 1)
			{
				rabbit.transform.localPosition = new Vector3(rabbit.transform.localPosition.x,
				                                             rabbit.transform.localPosition.y - 0.2f,
				                                             rabbit.transform.localPosition.z);
				//穴の中にウサギが隠れたらニンジンを注入
				if (rabbit.transform.localPosition.y < -1.5f)
				{
					rabbitFrame = 2;
					rabbit.transform.FindChild("Carrot").gameObject.SetActive(true);
				}
			}
			else if (rabbitFrame == 2)
			{
				rabbit.transform.localPosition = new Vector3(rabbit.transform.localPosition.x,
				                                             rabbit.transform.localPosition.y + 0.1f,
				                                             rabbit.transform.localPosition.z);
				//上がってきたら会話の開始 
				if (rabbit.transform.localPosition.y > 1.35f)
				{
					rabbitFrame = 0;
					Stage01.changeProgressFlag(DataManager.ProgressFlag.FindCarrot,true);
					ItemBehaviour.itemUI.useItem(DataManager.Item.Rabbit);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3(69,123,0);
					rabbitTalkFrame = 1;
					rabbitTalk = 0;
					GameObject.Find("Scenes/01_04/Hole/Rabbit").transform.FindChild("Balloon").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Rabbit);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(RabbitTalk[DataManager.Language,0]);
				}
			}
			return;
		}

		//左クリック
		if (Input.GetMouseButtonDown(0)) {
			LeftClick ();
		}
		
		//左クリック中
		if (Input.GetMouseButton(0)) {
			LeftDrag ();
		}
		
		//左クリックアップ
		if (Input.GetMouseButtonUp (0)) {
			LeftUp();
		}
	}

	/// <summary>
	/// 左クリック開始時の処理　（押下した瞬間 Input.GetMouseButtonDown(0)）
	/// </summary>
	void LeftClick(){
		//--------------------------------------------------
		//左クリック開始時処理
		//--------------------------------------------------

		Vector3 screenPos = Input.mousePosition;
		// The z of 10 is the distance from the camera for the conversion. Only x and y matter to
		// OverlapPoint.
		Vector3 worldPos = camera.ScreenToWorldPoint (new Vector3 (screenPos.x, screenPos.y, 10f));
		
		//左ドラッグで使用するためにタップ開始位置を記録
		firstTapPoint = screenPos;
		
		//タップした位置に何かオブジェクトがあるかチェック
		Collider2D hitObj = Physics2D.OverlapPoint (worldPos);
		//タップした位置に何かオブジェクトがあったら
		if (hitObj != null) {
			// Branches on the name of the collider that was hit. The talk box is positioned for
			// the cow before any line is set.
			if(hitObj.gameObject.name == "Cow"){
				GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3(17.6f,142.3f,0);
				// Awake gates whether the cow is awake; before it, a tap shows the sleeping
				// bubble and a comment instead.
				if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.Awake]){
					if (!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.PresentStraw])
					{
						if (ItemBehaviour.itemUI.selectItem == DataManager.Item.WheelbarrowWithStraw){
							SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Wheelbarrow);
							wheelBarrowFrame = 1;
							GameObject.Find("Scenes/01_04").transform.FindChild("CowEatAnim").gameObject.SetActive(true);
						}
						else if (ItemBehaviour.itemUI.selectItem == DataManager.Item.Straw){
							cowTalkFrame = 1;
							cowTalk = 0;
							hitObj.transform.FindChild("Balloon").gameObject.SetActive(true);
							SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cow);
							GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(CowTalk[DataManager.Language,1]);
						}
						else{
							cowTalkFrame = 1;
							cowTalk = 0;
							hitObj.transform.FindChild("Balloon").gameObject.SetActive(true);
							SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cow);
							GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(CowTalk[DataManager.Language,0]);
						}
					}
					else if (ItemBehaviour.itemUI.selectItem == DataManager.Item.Bottle){
						// Starting at 1000 keeps the tap check in Update disabled and lets the
						// cowTalk 100 branch time the bottle filling.
						cowTalkFrame = 1000;
						cowTalk = 100;
						GameObject.Find("Scenes/01_04").transform.FindChild("Bottle").gameObject.SetActive(true);
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Milk);
					}
					else if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetMilk]){
						cowTalkFrame = 1;
						cowTalk = 0;
						hitObj.transform.FindChild("Balloon").gameObject.SetActive(true);
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cow);
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(CowTalk[DataManager.Language,5]);
					}
					else{
						cowTalkFrame = 1;
						cowTalk = 0;
						hitObj.transform.FindChild("Balloon").gameObject.SetActive(true);
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Cow);
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(CowTalk[DataManager.Language,2]);
					}
				}
				else{
					// Restarts the countdown in Update that hides the Sleeping balloon again.
					baloonFrame = 0;
					hitObj.gameObject.transform.FindChild("Sleeping").gameObject.SetActive(true);
					ItemBehaviour.dispPigComment(PigComment.CommentID.SleepingCow);
				}
			}
			else if (hitObj.gameObject.name == "StrawTouch")
			{
				// The wheelbarrow loads the straw instantly, with no animation. The fork starts
				// the fork sequence and shows Fork2 first.
				if (ItemBehaviour.itemUI.selectItem == DataManager.Item.Wheelbarrow){
					Stage01.changeProgressFlag(DataManager.ProgressFlag.GetStrawRoll,true);
					ItemBehaviour.itemUI.useItem(DataManager.Item.Wheelbarrow);
					ItemBehaviour.itemUI.getItem(DataManager.Item.WheelbarrowWithStraw);
				}
				else if (ItemBehaviour.itemUI.selectItem == DataManager.Item.Fork){
					GameObject.Find("Scenes/01_04").transform.FindChild("Fork2").gameObject.SetActive(true);
					forkFrame = 1;
				}
				else{
					ItemBehaviour.dispPigComment(PigComment.CommentID.Strawroll);
				}
			}
			else if (hitObj.gameObject.name == "TouchHole")
			{
				// OpenHole01_04 splits the hole: before it the Schop digs, after it the Rabbit can
				// be sent in.
				if (!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole01_04] && ItemBehaviour.itemUI.selectItem == DataManager.Item.Schop)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Schop);
					digFrame = 1;
					GameObject.Find("Scenes/01_04/Hole").transform.FindChild("Dig").gameObject.SetActive(true);
				}
				else if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole01_04] && ItemBehaviour.itemUI.selectItem == DataManager.Item.Rabbit)
				{
					rabbitFrame = 1;
					GameObject.Find("Scenes/01_04/Hole").transform.FindChild("Rabbit").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Hole);
				}
				else if (!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetCarrot] && SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.FindCarrot])
				{
					//ニンジンを取りに行っていない状態
				}
				//ウサギに話す
				else if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetCarrot])
				{
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3(69,123,0);
					rabbitTalkFrame = 1;
					rabbitTalk = 0;
					GameObject.Find("Scenes/01_04/Hole/Rabbit").transform.FindChild("Balloon").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Rabbit);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(RabbitTalk[DataManager.Language,1]);
				}
				//何この穴
				else if (!SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole01_04])
				{
					ItemBehaviour.dispPigComment(PigComment.CommentID.CowDepression);
				}
				//穴あるー
				else
				{
					ItemBehaviour.dispPigComment(PigComment.CommentID.CowHole);
				}
			}
			//ニンジンを拾う
			else if (hitObj.gameObject.name == "Carrot" && SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.FindCarrot] && !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetCarrot])
			{
				Stage01.changeProgressFlag(DataManager.ProgressFlag.GetCarrot,true);
				ItemBehaviour.itemUI.getItem(DataManager.Item.Carrot);
			}
		}
	}

	//ステージ移動フリック処理
	void LeftDrag()
	{
		// Compares the current x with the pressed x in pixels. Example: pressing at x 400 and
		// dragging to 340 gives 60, which is over 50, so the game goes to scene 1. Dragging to 460
		// gives -60, so it goes to scene 3.
		Vector3 screenPos = Input.mousePosition;
		Vector3 worldPos = camera.ScreenToWorldPoint (new Vector3 (screenPos.x, screenPos.y, 10f) );
		
		if (firstTapPoint == new Vector3 (0, 0, 0))
		{
			return;
		}
		if(firstTapPoint.x - screenPos.x > 50f)
		{
			Stage01.ChangeScene(1, (int)ItemBehaviour.direction.left);
			// Zeroing the tap point makes one drag change the scene at most once.
			firstTapPoint = new Vector3(0,0,0);
		}
		else if(firstTapPoint.x - screenPos.x < -50f)
		{
			Stage01.ChangeScene(3, (int)ItemBehaviour.direction.right);
		
			firstTapPoint = new Vector3(0,0,0);
		}
	}

	/// <summary>
	/// 左クリック解除時処理 (Input.GetMouseButtonUp(0))
	/// </summary>
	void LeftUp(){
		// Zeroing the tap point on release makes LeftDrag ignore movement until the next press
		// records a new start.
		Vector3 screenPos = Input.mousePosition;
		Vector3 worldPos = camera.ScreenToWorldPoint (new Vector3 (screenPos.x, screenPos.y, 10f));
		
		//ドラッグの記録をリセット
		firstTapPoint = new Vector3 (0, 0, 0);

	}
}
