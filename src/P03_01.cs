/*
 * Drives the sheep-pen room. Until DriveSheep is set, six sheep drift back toward their base x
 * each frame. Once the dog item has been placed (SetDog), taps on side zones make the dog bark and
 * push one sheep outward, and a sheep past x 5 either way is hidden. When all six are hidden,
 * DriveSheep is set and the dog speaks; after that the wool can be taken, the dog tapped, and
 * horizontal swipes change scene. The bark and talk animations are frame counters advanced in
 * Update, and an open speech balloon blocks all other input until it is dismissed.
 */
using UnityEngine;

public class P03_01 : MonoBehaviour
{
	// タッチした座標(開始座標)
	private Vector3 firstTapPoint = new Vector3();
	// マウスドラッグで移動するカメラ
	public Camera camera;

	// 流れっていく羊のX移動量
	private const float kSheepMovePerFrame = 0.06f;
	/// <summary>
	/// Outward push, in local x units, that one tap on a sheep zone gives the matching sheep.
	/// </summary>
	private const float kSheepMoveTouchValue = 1f;

	// 犬のせりふの吹き出しタイミング制御用
	private int dogTalkFrame;
	// 犬が今どんないつれっくをはないているか
	private int dogTalk;
	// 犬の向き
	private int dogDirection;
	// 犬の会話中のアニメ
	private int dogTalkAnim;
	// 犬の吠えるアニメのフレーム数
	private int dogBarkFrame;

	// 羊の基本位置
	private float[] kSheepBasePositionX = new float[] { -1.66f, -1.56f, -1.64f, 1.77f, 1.72f, 1.87f};

	// Dogのびょう訳
	string[,] DogTalk = new [,] {
		{"ちきしょうめ！\nあっち[行:い]け！", "これだけやりゃあ\n[十分:じゅうぶん]だろ？", "あとは[頑張:がんば]りな！\nあばよ！"},
		{"Goddamn! Go there!!", "Will this be enough?", "Good luck! Good Bye!"}
	};

	private void Start()
	{
	}

	private void Update()
	{
		if (DataManager.AllTouchEnable == false)
		{
			return;
		}
		if (ItemBehaviour.TouchEnable == false)
		{
			return;
		}
		// While DelayTap is set, the frame does nothing but wait for a release, which clears the
		// flag; the click logic only runs on later frames.
		if (ItemBehaviour.DelayTap == true)
		{
			if (Input.GetMouseButtonUp(0))
			{
				ItemBehaviour.DelayTap = false;
			}
			return;
		}

		// 犬が吠えるアニメ
		if(	dogBarkFrame > 0)
		{
			++dogBarkFrame;
			if (dogBarkFrame == 12)
			{
				dogBarkFrame = 0;
				GameObject.Find("Scenes/03_01/Dog").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/01/dogAnim", "dog_" + dogDirection + "_0");
			}
			else if (dogBarkFrame % 3 == 0)
			{
				GameObject.Find("Scenes/03_01/Dog").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/01/dogAnim", "dog_" + dogDirection + "_" + (dogBarkFrame / 3));
				}
		}

		// 犬の会話
		if(dogTalkFrame > 0)
		{
			++dogTalkFrame;

			// Every third frame the talking sprite cycles through _0.._3, looping while the
			// balloon is open.
			if (dogTalkFrame % 3 == 0)
			{
				++dogTalkAnim;
				if (dogTalkAnim > 3)
				{
					dogTalkAnim = 0;
				}
				GameObject.Find("Scenes/03_01/Dog").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/01/dogAnim", "dog_" + dogDirection + "_" + dogTalkAnim);
			}

			// A release is only accepted after 15 frames of talk. Since every talk starts with
			// dogTalk at 0, the first accepted release always makes it 1 and closes the balloon,
			// the text and the animation, so each talk shows one line.
			if (dogTalkFrame > 15 && Input.GetMouseButtonUp(0))
			{
				dogTalkFrame = 1;
				dogTalk++;

				if(dogTalk == 1)
				{
					dogTalkFrame = 0;
					GameObject.Find("Canvas/Text/DogTalk").GetComponent<RubyText>().setText(string.Empty);
					GameObject.Find("Scenes/03_01/Dog/Balloon").gameObject.SetActive(false);
				}
				if (dogTalkFrame == 0)
				{
					GameObject.Find("Scenes/03_01/Dog").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/01/dogAnim", "dog_" + dogDirection + "_0");
				}
			}
			// Returning here blocks sheep movement and all clicks while the balloon is open.
			return;
		}

		// 羊を移動させる
		if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DriveSheep] == false)
		{
			// Set true when any active sheep is found, so it stays false only once all six are
			// hidden.
			bool isNoSheep = false;
			for (int i = 0; i < 6; i++)
			{
				GameObject obj = GameObject.Find("Scenes/03_01/Sheep").transform.FindChild("sheep_" + i).gameObject;
				if (obj.activeSelf == true)
				{
					// sheep_0..2 leave to the left and drift right back to base; sheep_3..5 mirror
					// this. From base -1.66, sheep_0 needs four taps (-1.66 - 4 = -5.66) landing
					// before the 0.06 per frame drift undoes them.
					if (i < 3)
					{
						if (obj.transform.localPosition.x < -5)
						{
							obj.SetActive(false);
							SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Sheep);
							continue;
						}
						else
						{
							obj.transform.localPosition = new Vector3(obj.transform.localPosition.x + kSheepMovePerFrame, obj.transform.localPosition.y, obj.transform.localPosition.z);
							if (obj.transform.localPosition.x > kSheepBasePositionX[i])
							{
								obj.transform.localPosition = new Vector3(kSheepBasePositionX[i], obj.transform.localPosition.y, obj.transform.localPosition.z);
							}
						}
					}
					else
					{
						if (obj.transform.localPosition.x > 5)
						{
							obj.SetActive(false);
							SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Sheep);
							continue;
						}
						else
						{
							obj.transform.localPosition = new Vector3(obj.transform.localPosition.x - kSheepMovePerFrame, obj.transform.localPosition.y, obj.transform.localPosition.z);
							if (obj.transform.localPosition.x < kSheepBasePositionX[i])
							{
								obj.transform.localPosition = new Vector3(kSheepBasePositionX[i], obj.transform.localPosition.y, obj.transform.localPosition.z);
							}
						}
					}
					isNoSheep = true;
				}
			}

			if (isNoSheep == false)
			{
				Stage03.changeProgressFlag(DataManager.ProgressFlag.DriveSheep, true);

				ItemBehaviour.dispPigComment(PigComment.CommentID.None);

				dogTalkFrame = 1;
				dogTalk = 0;
				GameObject.Find("Scenes/03_01/Dog").transform.FindChild("Balloon").gameObject.SetActive(true);
				GameObject.Find("Canvas/Text/DogTalk").GetComponent<RubyText>().setText(DogTalk[DataManager.Language, 1]);
				return;
			}
		}

		if (Input.GetMouseButtonDown(0)) LeftClick();
		if (Input.GetMouseButton(0)) LeftDrag();
		if (Input.GetMouseButtonUp(0)) LeftUp();
	}

	// 左クリックした時の処理
	private void LeftClick()
	{
		// マウスのポジションを座標に変換
		Vector3 mousePosition = Input.mousePosition;

		// マウス位置座標をスクリーン座標⇒ワールド座標に変換する
		Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 10f));

		// タッチした座標(開始座標)を保存しておく
		firstTapPoint = mousePosition;

		// クリックした位置からRayを作成
		Collider2D[] hits = Physics2D.OverlapPointAll(worldPoint);

		foreach (var hit in hits)
		{
			// The gate leaves for Stage01 at once, with movePlace 3 and a one-second fade; touch
			// is disabled and the remaining hits are not processed.
			if (hit.gameObject.name == "GateTouch")
			{
				SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Move);
				SingletonMonoBehaviour<DataManager>.Instance.movePlace = 3;
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Stage01", 1.0f);
				ItemBehaviour.TouchEnable = false;
				return;
			}

			if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DriveSheep] == true)
			{
				if (hit.name == "Wool")
				{
					Stage03.changeProgressFlag(DataManager.ProgressFlag.GetWool, true);
					ItemBehaviour.itemUI.getItem(DataManager.Item.Wool);
				}
				else if (hit.name == "Dog")
				{
					dogTalkFrame = 1;
					dogTalk = 0;
					GameObject.Find("Scenes/03_01/Dog").transform.FindChild("Balloon").gameObject.SetActive(true);
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Dog);
					GameObject.Find("Canvas/Text/DogTalk").GetComponent<RubyText>().setText(DogTalk[DataManager.Language, 2]);
				}
			}
			else
			{
				if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.SetDog] == true)
				{
					// After the dog is placed, any zone whose name contains SheepTouch makes it
					// bark. _L names face the dog as direction 1 and _R as 2, and a name with
					// neither keeps the last direction.
					if (hit.name.Contains("SheepTouch"))
					{
						SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Dog);
						GameObject obj = GameObject.Find("Scenes/03_01/Dog");
						ItemBehaviour.dispPigComment(PigComment.CommentID.Fight);
						if (hit.name.Contains("_L"))
						{
							dogDirection = 1;
						}
						else if (hit.name.Contains("_R"))
						{
							dogDirection = 2;
						}
						dogBarkFrame = 1;
						// Shows the first bark pose from the 03/01 sprites; Update then swaps in
						// the 03/01/dogAnim frames.
						obj.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("03/01", "dog_" + dogDirection + "_0");
						// Zones LT, L, LB, RT, R and RB map in that order to sheep_0..5. Left
						// zones push x down and right zones push it up, and hidden sheep are left
						// alone.
						if (hit.name == "SheepTouch_LT")
						{
							GameObject sheep = GameObject.Find("Scenes/03_01/Sheep").transform.FindChild("sheep_0").gameObject;
							if (sheep.activeSelf)
							{
								sheep.transform.localPosition = new Vector3(sheep.transform.localPosition.x - kSheepMoveTouchValue, sheep.transform.localPosition.y, sheep.transform.localPosition.z);
							}
						}
						if (hit.name == "SheepTouch_L")
						{
							GameObject sheep = GameObject.Find("Scenes/03_01/Sheep").transform.FindChild("sheep_1").gameObject;
							if (sheep.activeSelf)
							{
								sheep.transform.localPosition = new Vector3(sheep.transform.localPosition.x - kSheepMoveTouchValue, sheep.transform.localPosition.y, sheep.transform.localPosition.z);
							}
						}
						if (hit.name == "SheepTouch_LB")
						{
							GameObject sheep = GameObject.Find("Scenes/03_01/Sheep").transform.FindChild("sheep_2").gameObject;
							if (sheep.activeSelf)
							{
								sheep.transform.localPosition = new Vector3(sheep.transform.localPosition.x - kSheepMoveTouchValue, sheep.transform.localPosition.y, sheep.transform.localPosition.z);
							}
						}
						if (hit.name == "SheepTouch_RT")
						{
							GameObject sheep = GameObject.Find("Scenes/03_01/Sheep").transform.FindChild("sheep_3").gameObject;
							if (sheep.activeSelf)
							{
								sheep.transform.localPosition = new Vector3(sheep.transform.localPosition.x + kSheepMoveTouchValue, sheep.transform.localPosition.y, sheep.transform.localPosition.z);
							}
						}
						if (hit.name == "SheepTouch_R")
						{
							GameObject sheep = GameObject.Find("Scenes/03_01/Sheep").transform.FindChild("sheep_4").gameObject;
							if (sheep.activeSelf)
							{
								sheep.transform.localPosition = new Vector3(sheep.transform.localPosition.x + kSheepMoveTouchValue, sheep.transform.localPosition.y, sheep.transform.localPosition.z);
							}
						}
						if (hit.name == "SheepTouch_RB")
						{
							GameObject sheep = GameObject.Find("Scenes/03_01/Sheep").transform.FindChild("sheep_5").gameObject;
							if (sheep.activeSelf)
							{
								sheep.transform.localPosition = new Vector3(sheep.transform.localPosition.x + kSheepMoveTouchValue, sheep.transform.localPosition.y, sheep.transform.localPosition.z);
							}
						}
					}
				}
				else if (ItemBehaviour.itemUI.selectItem == DataManager.Item.Dog)
				{
					Stage03.changeProgressFlag(DataManager.ProgressFlag.SetDog, true);
					ItemBehaviour.itemUI.useItem(DataManager.Item.Dog);

					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Dog);

					dogTalkFrame = 1;
					dogTalk = 0;
					GameObject.Find("Scenes/03_01/Dog").transform.FindChild("Balloon").gameObject.SetActive(true);
					GameObject.Find("Canvas/Text/DogTalk").GetComponent<RubyText>().setText(DogTalk[DataManager.Language, 0]);
				}
				else
				{
					ItemBehaviour.dispPigComment(PigComment.CommentID.CanNotMove);
				}
			}
		}

		return;
	}

	// 左クリックをドラッグしている時の処理
	private void LeftDrag()
	{
		// マウスのポジションを座標に変換
		Vector3 mousePosition = Input.mousePosition;

		// マウス位置座標をスクリーン座標⇒ワールド座標に変換する
		Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 10f));
		
		// Swipes only change scene once the sheep are driven out.
		if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DriveSheep] == true)
		{
			// A zero firstTapPoint means no press is pending; it is cleared after a scene change,
			// so one press makes at most one change.
			if (firstTapPoint == new Vector3())
			{
				return;
			}

			// 少し大きく横スワイプした時
			if (firstTapPoint.x - mousePosition.x > 50)
			{
				Stage03.ChangeScene(2, (int)ItemBehaviour.direction.left);
				firstTapPoint = new Vector3();
			}
			else if (firstTapPoint.x - mousePosition.x < -50)
			{
				Stage03.ChangeScene(4, (int)ItemBehaviour.direction.right);
				firstTapPoint = new Vector3();
			}
		}
	}

	// 左クリックから手を離した時の処理 
	private void LeftUp()
	{
		// マウスのポジションを座標に変換
		Vector3 mousePosition = Input.mousePosition;

		// マウス位置座標をスクリーン座標⇒ワールド座標に変換する
		Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 10f));

		// Clears the pending press, so a new swipe needs a new press.
		firstTapPoint = new Vector3();
	}
}
