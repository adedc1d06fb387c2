/*
 * Runs one screen of a stage as a set of frame-counted sequences: digging holes, a rabbit being
 * pulled out, talking, eating straw and fading away, rabbits dropped into holes, a chest rising
 * out of a hole and a box opening. Update walks an if/else chain and advances the first sequence
 * whose counter field is nonzero; only when every counter is zero does it read mouse input and
 * pass it to LeftClick, LeftDrag and LeftUp. Those handlers start sequences by setting a counter
 * to 1, and each sequence sets its counter back to 0 when it ends, often setting a DataManager
 * progress flag through Stage03. Opening the box puzzle freezes Update until closePazzle is
 * called, which then makes Update swallow input up to the next button release.
 */
using UnityEngine;

public class P03_04 : MonoBehaviour {
	//********************追加******************************
	private Vector3 firstTapPoint;
	/// <summary>
	/// Assigned from outside and used only to turn the mouse position into a world point at depth
	/// 10.
	/// </summary>
	public Camera camera;
	/// <summary>
	/// Holds HoleRabbit only while it is being dragged before PutOutRabbit is set. It is cleared on
	/// button release, on an over-fast pull, and when the pull passes the top.
	/// </summary>
	private GameObject dragObj;
	/// <summary>
	/// Nonzero while HoleRabbit slides after a full pull. It runs from 1 past 20, moving the rabbit
	/// one step per frame.
	/// </summary>
	private int putOutRabbitFrame=0;  //ｳｻｷﾞ ﾋｷﾀﾞｼｱﾆﾒ ｶｳﾝﾄ
	private int rabbitFrame = 0;  //ｳｻｷﾞ ﾋｷｺﾐｱﾆﾒ ｶｳﾝﾄ
	private int boxFrame = 0;     //ｳｲﾄﾞﾎﾞｯｸｽ ｳｲﾄﾞｱﾆﾒ ｶｳﾝﾄ
	/// <summary>
	/// True while SlantKeyPanel is open; Update returns at once until closePazzle clears it.
	/// </summary>
	private bool dispPazzle = false;
	/// <summary>
	/// Frames since the current speech balloon opened or last advanced; 0 means no conversation is
	/// running.
	/// </summary>
	private int rabbitTalkFrame = 0;  //ｳｻｷﾞ ｶｲﾜｱﾆﾒ
	/// <summary>
	/// Toggles 0/1 every 4 frames to alternate the speaker's two mouth sprites.
	/// </summary>
	private int rabbitTalkAnim = 0;   //ｳｻｷﾞ ｶｲﾜｱﾆﾒ
	/// <summary>
	/// Conversation step code. The start value picks the script: 0 is a single line, 10 the first
	/// talk, 20 the straw scene, and 50/30/40/60 the rabbits dropped into holes 1 to 4. Each
	/// release adds 1, and particular values show the next line or end the talk.
	/// </summary>
	private int rabbitTalk;  //ｳｻｷﾞ ｶｲﾜ
	//ｳｻｷﾞが追加したとき
	private int rabbit1Frame = 0;
	private int rabbit2Frame = 0;
	private int rabbit3Frame = 0;
	private int rabbit4Frame = 0;
	/// <summary>
	/// Frames since eating began; the sprite steps come from its remainders mod 3 and mod 9.
	/// </summary>
	private int eatFrame = 0;  //ｽﾄﾛｰをたべるｱﾆﾒｶｳﾝﾄ
	private int rabbitEatAnim = 0;
	/// <summary>
	/// Rows are indexed by DataManager.Language (0 Japanese, 1 English) and columns by line number.
	/// The bracketed word:reading pairs in the Japanese row are handed as-is to RubyText.setText.
	/// </summary>
	private string[,] RabbitTalk = new string[,]
	{
		//日本語
		{
			"[痛:いた]ッ！",                  	//0
			"コラ！ナニすんねん！",          	//1
			"[脱出:だっしゅつ]？あほくさ･･･\n[勝手:かって]にせぇ！",	//2
			"おっ！\n[目:め]の[前:まえ]にウマそうな\nブタまんがおる！",//3
			"いやいや\n[突:つ]っ[込:こ]まんかい！\nおもんな･･･",   //4
			"めっちゃ\n[干草:ほしくさ][食:た]べたいわ〜。\n[食:た]べたいわ〜・・[干草:ほしくさ]",//5
			"そうそうコレコレ！\nって、なんでやねん！",         //6
			"うわ、ホンマに\n[持:も]ってきよった！\nおおきに！",       //7
			"ええヤツやな！\nちょうど[今:いま]ヒマやから\n[付:つ]いてくわ。",    //8
			"かまへんやろ？",         //9
		},
		//英語
		{
			"Goddamn!",               		//0
			"What is considered?",                 //1
			"Escape? Are you stupid? Suit yourself!",                    //2
			"There is a pig which seems good in immediateness.",                     //3
			"It's a joke!",//4
			"I'd like to eat hay very much!!",//5
			"This is different.",//6
			"You brought me! Thank you!",//7
			"You're a good guy. Because it's leisure, I follow you.",//8
			"Would you like?",//9
		},
	};
	//何もないときのウサギコメント
	private string[] RabbitTalkNothing = new string[]
	{
		//日本語
		"なんもないで！",
		//英語
		"There is nothing.",
	};
	
	/// <summary>
	/// Straw stage, advanced every 9 eating frames; values 2 to 12 pick eat_N sprites and 13 ends
	/// eating. Nothing in this code sets it back to 1.
	/// </summary>
	private int eatAnim = 1;
	/// <summary>
	/// digFrame counts frames of the dig animation, digAnim picks the dig sprite, and holeNo (2 to
	/// 4) names the hole being dug.
	/// </summary>
	private int digFrame = 0;
	private int digAnim = 1;
	private int holeNo;
	/// <summary>
	/// Public counter for the chest rising out of Hole4; 1 to 24 fades and lifts it, 25 swaps
	/// sprites, and later frames drop the second chest.
	/// </summary>
	public int chestFrame = 0;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Global and item-layer touch gates; while either is off, no sequence advances either.
		if(DataManager.AllTouchEnable == false)
		{
			return;
		}
		if(ItemBehaviour.TouchEnable == false)
		{
			return;
		}
		// Set by closePazzle. Everything waits for the release of the press that closed the panel,
		// so that press does not also reach scene objects.
		if(ItemBehaviour.DelayTap == true)
		{
			if(Input.GetMouseButtonUp(0))
			{
				ItemBehaviour.DelayTap = false;
			}
			return;
		}
		if(dispPazzle == true)
		{
			return;
		}
		// Dig animation: the sprite advances every 3 frames. For example, digFrame 3 gives digAnim
		// 2 and dig2, and digFrame 12 gives digAnim 5, which opens the hole's flag mid-animation.
		if(digFrame > 0)
		{
			digFrame++;
			if(digFrame%3 == 0)
			{
				digAnim++;
				if(digAnim < 8)
				{
					GameObject.Find("Scenes").transform.FindChild("03_04/Hole"+holeNo+"/Dig").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("Common/DigAnim","dig"+digAnim);
					if(digAnim == 5)
					{
						if(holeNo == 2)
						{
							Stage03.changeProgressFlag(DataManager.ProgressFlag.OpenHole03_04_02,true);
						}
						else if(holeNo == 3)
						{
							Stage03.changeProgressFlag(DataManager.ProgressFlag.OpenHole03_04_03,true);
						}
						else if(holeNo == 4)
						{
							Stage03.changeProgressFlag(DataManager.ProgressFlag.OpenHole03_04_04,true);
						}
					}
				}
				else
				{
					digFrame = 0;
					digAnim = 0;
					GameObject.Find("Scenes/03_04/Hole"+holeNo).transform.FindChild("Dig").gameObject.SetActive(false);
					// Only when all five hole flags (two from other screens) are set is the shovel
					// marked disposed and consumed, so the last hole dug anywhere triggers it.
					if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_02])
					{
						if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_04_02])
						{
							if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_04_03])
							{
								if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_04_04])
								{
									if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole01_04])
									{
										SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DisposalSchop] = true;
										ItemBehaviour.itemUI.useItem(DataManager.Item.Schop);
									}
								}
							}
						}
					}
				}
			}
		}
		else if(eatFrame > 0)
		{
			eatFrame++;
			if(eatFrame%3 == 0)
			{
				if(eatAnim < 10)
				{
					rabbitEatAnim++;
					if(rabbitEatAnim > 3)
					{
						rabbitEatAnim = 1;
					}
					GameObject.Find("Scenes").transform.FindChild("03_04/HoleRabbit").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/04/RabbitAnim","rabbitEat_"+rabbitEatAnim);
					if(rabbitEatAnim == 3)
					{
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.RabbitEat);
					}
				}
				else if(eatAnim == 10)
				{
					GameObject.Find("Scenes").transform.FindChild("03_04/HoleRabbit").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/04/RabbitAnim","rabbitEat_0");
				}
				else if(eatAnim == 11)
				{
					GameObject.Find("Scenes").transform.FindChild("03_04/HoleRabbit").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/04/RabbitAnim","rabit_0");
				}
			}
			if(eatFrame%9 == 0)
			{
				eatAnim++;
				if(eatAnim < 13)
				{
					GameObject.Find("Scenes").transform.FindChild("03_04/Straw").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/04/RabbitAnim","eat_"+eatAnim);
				}
				else
				{
					eatFrame = 0;
					GameObject.Find("Scenes").transform.FindChild("03_04/Straw").gameObject.SetActive(false);
					GameObject.Find("Scenes").transform.FindChild("03_04/HoleRabbit").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/04/RabbitAnim","rabit_0");
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Rabbit);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(RabbitTalk[DataManager.Language,8]);
					GameObject.Find("Scenes/03_04").transform.FindChild("RabbitBalloon").gameObject.SetActive(true);
				}
			}
		}
		else
		{
			// Until the rabbit is pulled out, a released HoleRabbit sinks 0.3 per frame and clamps
			// at 0. A release at y 1.0 goes 0.7, 0.4, 0.1, then 0.
			if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.PutOutRabbit] == false)
			{
				if(dragObj == null)
				{
					if(GameObject.Find("03_04/HoleRabbit").transform.localPosition.y > 0 && putOutRabbitFrame == 0)
					{
						GameObject obj = GameObject.Find("03_04/HoleRabbit");
						float posy = obj.transform.localPosition.y - 0.3f;
						if(posy < 0)
						{
							posy = 0;
						}
						obj.transform.localPosition = new Vector3(obj.transform.localPosition.x,posy,obj.transform.localPosition.z);
					}
				}
			}
			// The talk branch wins over the remaining sequences and over input, so a click only
			// advances dialogue while a balloon is open.
			if(rabbitTalkFrame > 0)
			{
				rabbitTalkFrame++;
				// Steps below 30 belong to HoleRabbit; higher ones animate one of Rabbit1 to
				// Rabbit4 with front-facing sprites.
				if(rabbitTalk < 30)
				{
					if(rabbitTalkFrame%4 == 0)
					{
						rabbitTalkAnim++;
						if(rabbitTalkAnim > 1)
						{
							rabbitTalkAnim = 0;
						}
						GameObject.Find("Scenes").transform.FindChild("03_04/HoleRabbit").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/04/RabbitAnim","rabit_"+rabbitTalkAnim);
					}
				}
				else
				{
					if(rabbitTalkFrame%4 == 0)
					{
						rabbitTalkAnim++;
						if(rabbitTalkAnim > 1)
						{
							rabbitTalkAnim = 0;
						}
						// Only the exact start codes 30, 40 and 60 map to Rabbit2 to Rabbit4; 50
						// falls through to Rabbit1.
						int rabbitID = 1;
						if(rabbitTalk == 30)
						{
							rabbitID = 2;
						}
						else if(rabbitTalk == 40)
						{
							rabbitID = 3;
						}
						else if(rabbitTalk == 60)
						{
							rabbitID = 4;
						}
						GameObject.Find("Scenes").transform.FindChild("03_04/Rabbit"+rabbitID).gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("Common/RabbitAnim","rabbitFront_"+rabbitTalkAnim);
					}
				}
				// A release counts only after 15 frames, so the release of the tap that opened the
				// balloon cannot advance it. Resetting to 1 makes each later line wait 15 frames
				// as well.
				if(rabbitTalkFrame > 15)
				{
					if(Input.GetMouseButtonUp(0))
					{
						rabbitTalkFrame = 1;
						rabbitTalk++;
						// Single-line talks start at 0, so their first release gives 1 and closes
						// the balloon.
						if(rabbitTalk == 1)
						{
							rabbitTalkFrame = 0;
							GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText("");
							GameObject.Find("Scenes/03_04/RabbitBalloon").gameObject.SetActive(false);
						}
						else if(rabbitTalk == 11)
						{
							GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(RabbitTalk[DataManager.Language,3]);
						}
						else if(rabbitTalk == 12)
						{
							GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(RabbitTalk[DataManager.Language,4]);
						}
						else if(rabbitTalk == 13)
						{
							rabbitTalkFrame = 0;
							GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText("");
							GameObject.Find("Scenes/03_04/RabbitBalloon").gameObject.SetActive(false);
							Stage03.changeProgressFlag(DataManager.ProgressFlag.RabbitTalk,true);
						}
						else if(rabbitTalk == 21)
						{
							GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText("");
							GameObject.Find("Scenes/03_04/RabbitBalloon").gameObject.SetActive(false);
							eatFrame = 1;
							GameObject.Find("Scenes/03_04").transform.FindChild("Straw").gameObject.SetActive(true);
							GameObject.Find("Scenes").transform.FindChild("03_04/HoleRabbit").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/04/RabbitAnim","rabbitEat_0");
						}
						else if(rabbitTalk == 22)
						{
							GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(RabbitTalk[DataManager.Language,9]);
						}
						else if(rabbitTalk == 23)
						{
							rabbitTalkFrame = 0;
							GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText("");
							GameObject.Find("Scenes/03_04/RabbitBalloon").gameObject.SetActive(false);
							// Step 23 starts the fade-out that turns HoleRabbit into the Rabbit
							// item.
							rabbitFrame = 1;
						}
						else if(rabbitTalk == 51)
						{
							rabbitTalkFrame = 0;
							GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText("");
							GameObject.Find("Scenes/03_04/Rabbit1/Balloon").gameObject.SetActive(false);
							GameObject.Find("Scenes/03_04/Rabbit1").gameObject.SetActive(false);
						}
						else if(rabbitTalk == 31)
						{
							rabbitTalkFrame = 0;
							GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText("");
							GameObject.Find("Scenes/03_04/Rabbit2/Balloon").gameObject.SetActive(false);
							GameObject.Find("Scenes/03_04/Rabbit2").gameObject.SetActive(false);
						}
						else if(rabbitTalk == 41)
						{
							rabbitTalkFrame = 0;
							GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText("");
							GameObject.Find("Scenes/03_04/Rabbit3/Balloon").gameObject.SetActive(false);
							GameObject.Find("Scenes/03_04/Rabbit3").gameObject.SetActive(false);
						}
						else if(rabbitTalk == 61)
						{
							rabbitTalkFrame = 0;
							GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText("");
							GameObject.Find("Scenes/03_04/Rabbit4/Balloon").gameObject.SetActive(false);
							GameObject.Find("Scenes/03_04/Rabbit4").gameObject.SetActive(false);
						}
						// Any step that ended the conversation also resets HoleRabbit to its
						// resting sprite.
						if(rabbitTalkFrame == 0)
						{
							rabbitTalkAnim = 0;
							GameObject.Find("Scenes").transform.FindChild("03_04/HoleRabbit").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/04/RabbitAnim","rabit_0");
						}
					}
				}
			}
			else if(putOutRabbitFrame > 0)
			{
				GameObject obj = GameObject.Find("03_04/HoleRabbit");
				obj.transform.localPosition = new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y-0.11749999f,obj.transform.localPosition.z);
				GameObject obj1 = GameObject.Find("03_04/ShadowRabbit");
				obj1.transform.localPosition = new Vector3(obj1.transform.localPosition.x,obj1.transform.localPosition.y-0.05f,obj1.transform.localPosition.z);
				putOutRabbitFrame++;
				if(putOutRabbitFrame > 20)
				{
					Stage03.changeProgressFlag(DataManager.ProgressFlag.PutOutRabbit,true);
					putOutRabbitFrame = 0;
					rabbitTalkFrame = 1;
					rabbitTalk = 0;
					//コメント位置調整
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3 (29f,143f,0);
					GameObject.Find("Scenes/03_04").transform.FindChild("RabbitBalloon").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Rabbit);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(RabbitTalk[DataManager.Language,1]);
				}
			}
			else if(rabbitFrame > 0)
			{
				GameObject rabbit = GameObject.Find("Scenes/03_04/HoleRabbit");
				GameObject rabbit1 = GameObject.Find("Scenes/03_04/ShadowRabbit");
				// Post-increment: the first pass uses rabbitFrame 2, giving alpha 0.94, and the
				// last uses 20, giving 0.4. The pass that finds 20 swaps Straw for the Rabbit item
				// and sets GetRabbit.
				if(rabbitFrame++ < 20)
				{
					rabbit.transform.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1- rabbitFrame*0.03f);
					rabbit1.transform.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1- rabbitFrame*0.03f);
				}
				else
				{
					rabbitFrame = 0;
					ItemBehaviour.itemUI.useItem(DataManager.Item.Straw);
					ItemBehaviour.itemUI.getItem(DataManager.Item.Rabbit);
					Stage03.changeProgressFlag(DataManager.ProgressFlag.GetRabbit,true);
				}
		}
			else if(chestFrame > 0)
			{
				chestFrame++;
				// Frames 2 to 24 lift HoleChest 0.05 each while its alpha falls from 0.96 to 0.52.
				if(25 > chestFrame)
				{
					GameObject obj = GameObject.Find("Scenes/03_04/Hole4/HoleChest");
					obj.transform.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1- chestFrame*0.02f);
					obj.transform.localPosition = new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y+0.05f,obj.transform.localPosition.z);
				}
				else if(chestFrame == 25)
				{
					GameObject.Find("Scenes/03_04/Hole4").transform.FindChild("HoleChest").gameObject.SetActive(false);
					GameObject.Find("Scenes/03_04").transform.FindChild("ChestAnim2").gameObject.SetActive(true);
					GameObject.Find("Scenes/03_04").transform.FindChild("ChestShadow").gameObject.SetActive(true);
				}
				else
				{
					GameObject obj = GameObject.Find("Scenes/03_04/ChestAnim2");
					// ChestAnim2 gains 0.06 alpha and sinks 0.03 per frame. The shadow alpha is
					// taken from the chest's new alpha plus 0.03.
					obj.transform.GetComponent<SpriteRenderer>().color = new Color(1,1,1,obj.transform.GetComponent<SpriteRenderer>().color.a+0.06f);
					obj.transform.localPosition = new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y-0.03f,obj.transform.localPosition.z);
					GameObject obj1 = GameObject.Find("Scenes/03_04/ChestShadow");
					obj1.transform.GetComponent<SpriteRenderer>().color = new Color(1,1,1,obj.transform.GetComponent<SpriteRenderer>().color.a+0.03f);
					// The drop ends once ChestAnim2 is below local y 1.5. Both objects are hidden
					// and PutOutBOX lets Hole4 accept a rabbit.
					if(obj.transform.localPosition.y < 1.5f)
					{
						GameObject.Find("Scenes/03_04").transform.FindChild("ChestAnim2").gameObject.SetActive(false);
						GameObject.Find("Scenes/03_04").transform.FindChild("ChestShadow").gameObject.SetActive(false);
						Stage03.changeProgressFlag(DataManager.ProgressFlag.PutOutBOX,true);
						chestFrame = 0;
					}
				}
			}
			else if(boxFrame > 0)
			{
				GameObject box = GameObject.Find("Scenes/03_04/Chest");
				boxFrame++;
				if(boxFrame == 10)
				{
					box.transform.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/04","chest_2");
				}
				else if(boxFrame >= 20)
				{
					boxFrame = 0;
					Stage03.changeProgressFlag(DataManager.ProgressFlag.OpenBox,true);
				}
			}
			else if(rabbit1Frame > 0)
			{
				GameObject rabbit = GameObject.Find("Scenes/03_04/Rabbit1");
				if(rabbit1Frame == 1)
				{
					//落下
					rabbit.transform.localPosition = new Vector3(rabbit.transform.localPosition.x,rabbit.transform.localPosition.y-0.2f,rabbit.transform.localPosition.z);
					if(rabbit.transform.localPosition.y < -1.65f)
					{
						rabbit1Frame = 2;
					}
				}
				else if(rabbit1Frame == 2)
				{
					//上へ
					rabbit.transform.localPosition = new Vector3(rabbit.transform.localPosition.x,rabbit.transform.localPosition.y+0.1f,rabbit.transform.localPosition.z);
					if(rabbit.transform.localPosition.y > 0.55f)
					{
						rabbit1Frame = 0;
						rabbitTalkFrame = 1;
						rabbitTalk = 50;
						// Each hole has its own balloon position, so the shared AnimalTalk text is
						// moved before it is filled.
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3 (15f,129f,0);
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Rabbit);
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<UnityEngine.UI.Text>().text = RabbitTalkNothing[DataManager.Language];
						GameObject.Find("Scenes/03_04/Rabbit1").transform.FindChild("Balloon").gameObject.SetActive(true);
					}
				}
			}
			else if(rabbit2Frame > 0)
			{
				GameObject rabbit = GameObject.Find("Scenes/03_04/Rabbit2");
				if(rabbit2Frame == 1)
				{
					//落下
					rabbit.transform.localPosition = new Vector3(rabbit.transform.localPosition.x,rabbit.transform.localPosition.y-0.2f,rabbit.transform.localPosition.z);
					if(rabbit.transform.localPosition.y < -2.4f)
					{
						rabbit2Frame = 2;
					}
				}
				else if(rabbit2Frame == 2)
				{
					//上へ
					rabbit.transform.localPosition = new Vector3(rabbit.transform.localPosition.x,rabbit.transform.localPosition.y+0.1f,rabbit.transform.localPosition.z);
					if(rabbit.transform.localPosition.y > 0.17f)
					{
						rabbit2Frame = 0;
						rabbitTalkFrame = 1;
						rabbitTalk = 30;
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3 (-57.7f,145.4f,0);
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Rabbit);
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<UnityEngine.UI.Text>().text = RabbitTalkNothing[DataManager.Language];
						GameObject.Find("Scenes/03_04/Rabbit2").transform.FindChild("Balloon").gameObject.SetActive(true);
					}
				}
			}
			else if(rabbit3Frame > 0)
			{
				GameObject rabbit = GameObject.Find("Scenes/03_04/Rabbit3");
				if(rabbit3Frame == 1)
				{
					//落下
					rabbit.transform.localPosition = new Vector3(rabbit.transform.localPosition.x,rabbit.transform.localPosition.y-0.2f,rabbit.transform.localPosition.z);
					if(rabbit.transform.localPosition.y < 0.0f)
					{
						rabbit3Frame = 2;
					}
				}
				else if(rabbit3Frame == 2)
				{
					//上へ
					rabbit.transform.localPosition = new Vector3(rabbit.transform.localPosition.x,rabbit.transform.localPosition.y+0.1f,rabbit.transform.localPosition.z);
					if(rabbit.transform.localPosition.y > 2.65f)
					{
						rabbit3Frame = 0;
						rabbitTalkFrame = 1;
						rabbitTalk = 40;
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3 (59.2f,228.8f,0);
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Rabbit);
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<UnityEngine.UI.Text>().text = RabbitTalkNothing[DataManager.Language];
						GameObject.Find("Scenes/03_04/Rabbit3").transform.FindChild("Balloon").gameObject.SetActive(true);
					}
				}
			}
			else if(rabbit4Frame > 0)
			{
				GameObject rabbit = GameObject.Find("Scenes/03_04/Rabbit4");
				if(rabbit4Frame == 1)
				{
					//落下
					rabbit.transform.localPosition = new Vector3(rabbit.transform.localPosition.x,rabbit.transform.localPosition.y-0.2f,rabbit.transform.localPosition.z);
					if(rabbit.transform.localPosition.y < 0.5f)
					{
						rabbit4Frame = 2;
					}
				}
				else if(rabbit4Frame == 2)
				{
					//上へ
					rabbit.transform.localPosition = new Vector3(rabbit.transform.localPosition.x,rabbit.transform.localPosition.y+0.1f,rabbit.transform.localPosition.z);
					if(rabbit.transform.localPosition.y > 2.95f)
					{
						rabbit4Frame = 0;
						rabbitTalkFrame = 1;
						rabbitTalk = 60;
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3 (-57.5f,244f,0);
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Rabbit);
						GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<UnityEngine.UI.Text>().text = RabbitTalkNothing[DataManager.Language];
						GameObject.Find("Scenes/03_04/Rabbit4").transform.FindChild("Balloon").gameObject.SetActive(true);
					}
				}
			}
			else
			{
				//クリック
				if(Input.GetMouseButtonDown(0))
				{
					LeftClick();
				}
				//ドラッグ
				if(Input.GetMouseButton(0))
				{
					LeftDrag();
				}
				if(Input.GetMouseButtonUp(0))
				{
					LeftUp();
				}
			}
		}
	}
	/// <summary>
	/// Hit-tests every 2D collider under the pointer at depth 10 and acts on each one in array
	/// order, so overlapping targets can all react to one tap. The screen position is also stored
	/// to start swipe detection in LeftDrag.
	/// </summary>
	private void LeftClick()
	{
		Vector3 screenPoint = Input.mousePosition;
		Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 10)); 
		firstTapPoint = screenPoint;
		Collider2D[] collision = Physics2D.OverlapPointAll(worldPoint); //タップしたところのオブジェクトを取得
		for(int i=0;i<collision.Length;i++)
		{
			// Hole1 needs no digging; it only reacts when the Rabbit item is selected.
			if(collision[i].name=="TouchHole1")
			{
				//ウサギを描ける
				if(ItemBehaviour.itemUI.selectItem == DataManager.Item.Rabbit)
				{
					GameObject rabbit = GameObject.Find("Scenes/03_04").transform.FindChild("Rabbit1").gameObject;
					rabbit.SetActive(true);
					//位置調整(ここから)
					GameObject.Find("Scenes/03_04/Rabbit1").transform.localPosition = new Vector3(1.08f,2.15f,10);
					rabbit1Frame = 1;
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Hole);
				}
			}
			else if(collision[i].name=="TouchHole2")
			{
				// Holes 2 to 4 follow one pattern: unopened, the shovel starts digging and any
				// other choice gives a pig comment; opened, the Rabbit item is dropped in.
				if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_04_02]==false)
				{
					if(ItemBehaviour.itemUI.selectItem == DataManager.Item.Schop)
					{
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Schop);
						digFrame = 1;
						holeNo = 2;
						GameObject.Find("Scenes/03_04/Hole2").transform.FindChild("Dig").gameObject.SetActive(true);
					}
					else
					{
						ItemBehaviour.dispPigComment(PigComment.CommentID.RabbitDepression);
					}
				}
				else
				{
					if(ItemBehaviour.itemUI.selectItem == DataManager.Item.Rabbit)
					{
						GameObject rabbit = GameObject.Find("Scenes/03_04").transform.FindChild("Rabbit2").gameObject;
						rabbit.SetActive(true);
						//位置調整(ここから)
						GameObject.Find("Scenes/03_04/Rabbit2").transform.localPosition = new Vector3(-1.78f,1.9f,10);
						rabbit2Frame = 1;
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Hole);
					}
					else
					{
						ItemBehaviour.dispPigComment(PigComment.CommentID.RabbitHole2);
					}
				}
			}
			else if(collision[i].name=="TouchHole3")
			{
				if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_04_03]==false)
				{
					if(ItemBehaviour.itemUI.selectItem == DataManager.Item.Schop)
					{
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Schop);
						digFrame = 1;
						holeNo = 3;
						GameObject.Find("Scenes/03_04/Hole3").transform.FindChild("Dig").gameObject.SetActive(true);
					}
					else
					{
						ItemBehaviour.dispPigComment(PigComment.CommentID.RabbitDepression);
					}
				}
				else
				{
					if(ItemBehaviour.itemUI.selectItem == DataManager.Item.Rabbit)
					{
						GameObject rabbit = GameObject.Find("Scenes/03_04").transform.FindChild("Rabbit3").gameObject;
						rabbit.SetActive(true);
						//位置調整(ここから)
						GameObject.Find("Scenes/03_04/Rabbit3").transform.localPosition = new Vector3(2.02f,4.05f,10);
						rabbit3Frame = 1;
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Hole);
					}
					else
					{
						 ItemBehaviour.dispPigComment(PigComment.CommentID.RabbitHole3);
					}
				}
			}
			else if(collision[i].name == "TouchHole4")
			{
				if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenHole03_04_04]==false)
				{
					if(ItemBehaviour.itemUI.selectItem == DataManager.Item.Schop)
					{
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Schop);
						digFrame = 1;
						holeNo = 4;
						GameObject.Find("Scenes/03_04/Hole4").transform.FindChild("Dig").gameObject.SetActive(true);
					}
					else
					{
						 ItemBehaviour.dispPigComment(PigComment.CommentID.RabbitDepression);
					}
				}
				else
				{
					// Once Hole4 is dug, the first tap with any item starts the chest rise.
					// Rabbits can be dropped in only after PutOutBOX.
					if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.PutOutBOX]==false)
					{
						ItemBehaviour.dispPigComment(PigComment.CommentID.Chest);
						chestFrame = 1;
					}
					else
					{
						if(ItemBehaviour.itemUI.selectItem == DataManager.Item.Rabbit)
						{
							GameObject rabbit = GameObject.Find("Scenes/03_04").transform.FindChild("Rabbit4").gameObject;
							rabbit.SetActive(true);
							//位置調整(ここから)
							GameObject.Find("Scenes/03_04/Rabbit4").transform.localPosition = new Vector3(-1f,4.5f,10);
							rabbit4Frame = 1;
							SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Hole);
						}
					}
				}
			}
			else if(collision[i].name == "HoleRabbit")
			{
				// Before the pull-out, tapping HoleRabbit only arms the drag; LeftDrag does the
				// rest.
				if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.PutOutRabbit]==false)
				{
					dragObj = collision[i].gameObject;
					ItemBehaviour.dispPigComment(PigComment.CommentID.Rabbit);
				}
				else
				{
					//コメント位置調整
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3 (29f,143f,0);
				if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.RabbitTalk]==false)
				{
					rabbitTalkFrame = 1;
					rabbitTalk = 10;
					GameObject.Find("Scenes/03_04").transform.FindChild("RabbitBalloon").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Rabbit);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(RabbitTalk[DataManager.Language,2]);
				}
				else if(ItemBehaviour.itemUI.selectItem == DataManager.Item.Straw)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Set);
					rabbitTalkFrame = 1;
					rabbitTalk = 20;
					GameObject.Find("Scenes/03_04").transform.FindChild("RabbitBalloon").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Rabbit);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(RabbitTalk[DataManager.Language,7]);
				}
				else if(ItemBehaviour.itemUI.selectItem != DataManager.Item.None)
				{
					rabbitTalkFrame = 1;
					rabbitTalk = 0;
					GameObject.Find("Scenes/03_04").transform.FindChild("RabbitBalloon").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Rabbit);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(RabbitTalk[DataManager.Language,6]);
				}
				else
				{
					rabbitTalkFrame = 1;
					rabbitTalk = 0;
					GameObject.Find("Scenes/03_04").transform.FindChild("RabbitBalloon").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Rabbit);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(RabbitTalk[DataManager.Language,5]);
				}
				}
			}
			else if(collision[i].name=="Chest")
			{
				//箱
				if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenBoxLock]==false)
				{
					GameObject.Find("Scenes/03_04").transform.FindChild("SlantKeyPanel").gameObject.SetActive(true);
					dispPazzle = true;
					ItemBehaviour.displaySubWindow(true);
				}
				else
				{
					if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenBox]==false)
					{
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.OpenWidebox);
						boxFrame = 1;
						GameObject box = collision[i].GetComponent<SpriteRenderer>().transform.gameObject;
						 box.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/04","chest_1");
					}
					else if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetWhip]==false)
					{
						//ウイッポ取得
						ItemBehaviour.itemUI.getItem(DataManager.Item.Whip1);
						Stage03.changeProgressFlag(DataManager.ProgressFlag.GetWhip,true);
					}
				}
			}
		}
	}
	/// <summary>
	/// Runs every frame the button is held while idle. It either drags HoleRabbit or checks for a
	/// horizontal swipe.
	/// </summary>
	private void LeftDrag()
	{
		Vector3 screenPoint = Input.mousePosition;
		Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 10)); //Z=10は適当

		if(dragObj!= null)
		{
			// The rabbit is moved in world space but tested in local space, so local y is read
			// before and after the move.
			Vector3 lastpos = dragObj.transform.localPosition;
			dragObj.transform.position = worldPoint;
			Vector3 newpos = dragObj.transform.localPosition;
			if(dragObj.name == "HoleRabbit")
			{
				if(newpos.y-lastpos.y-0.5f > 0.4f)
				{
					dragObj.transform.localPosition = lastpos;
					dragObj = null;
					rabbitTalkFrame = 1;
					rabbitTalk = 0;
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RectTransform>().localPosition = new Vector3 (29f,143f,0);//コメント位置調整
					GameObject.Find("Scenes/03_04").transform.FindChild("RabbitBalloon").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Rabbit);
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText(RabbitTalk[DataManager.Language,0]);
					return;
				}
				// A 0.5 grip offset is taken off the pointer height, x is pinned to 1, and y is
				// clamped at 0. Past 2.5 the rabbit locks at (1, 2.5, 10), is drawn above others,
				// and the slide starts.
				float posY = dragObj.transform.localPosition.y - 0.5f;
				if(posY > 2.5f)
				{
					putOutRabbitFrame = 1;
					dragObj.GetComponent<SpriteRenderer>().sortingOrder = 50;
					GameObject.Find("03_04").transform.FindChild("ShadowRabbit").gameObject.SetActive(true);
					dragObj.transform.localPosition = new Vector3(1,2.5f,10);
					dragObj = null;
					
				}
				else
				{
					if(posY < 0)
					{
						posY = 0;
					}
					dragObj.transform.localPosition = new Vector3(1,posY,10);
				}
			}
		}
		else
		{
			// A zero firstTapPoint means no swipe is armed. A drag of more than 50 pixels leftward
			// goes to scene 1, and more than 50 rightward goes to scene 3. Zeroing afterwards
			// makes one swipe change scene only once.
			if(firstTapPoint != Vector3.zero)
			{
				if((firstTapPoint.x - screenPoint.x) > 50)
				{
					Stage03.ChangeScene(1,(int)ItemBehaviour.direction.left);
					firstTapPoint = Vector3.zero;
				}
				else if((firstTapPoint.x - screenPoint.x) < -50)
				{
					Stage03.ChangeScene(3,(int)ItemBehaviour.direction.right);
					firstTapPoint = Vector3.zero;
				}
			}
		}
	}
	/// <summary>
	/// Ends both the swipe and any rabbit drag; an unpulled rabbit then sinks back in Update.
	/// </summary>
	private void LeftUp()
	{
		Vector3 screenPoint = Input.mousePosition;
		Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 10)); //Z=10は適当
		firstTapPoint = Vector3.zero;
		dragObj = null;
	}
	/// <summary>
	/// Public hook that closes the box puzzle. DelayTap makes Update ignore input until the current
	/// press is released.
	/// </summary>
	public void closePazzle()
	{
		dispPazzle = false;
		GameObject.Find("Scenes/03_04").transform.FindChild("SlantKeyPanel").gameObject.SetActive(false);
		ItemBehaviour.DelayTap = true;
		ItemBehaviour.displaySubWindow(false);
	}
}
