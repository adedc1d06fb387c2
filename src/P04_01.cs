/*
 * Handles taps and downward swipes in one room scene and plays short frame-counted animations that
 * set stage progress flags and grant items. Each Update first passes the shared touch gates. Then,
 * while a puzzle panel is open or any animation counter is non-zero, it runs only that step and
 * returns, so input is read only when everything is idle. LeftClick starts animations by setting a
 * counter to 1, opens puzzle panels or grants items directly. closePazzle hides a panel again and
 * arms DelayTap.
 */
using UnityEngine;

public class P04_01 : MonoBehaviour
{
	private Vector3         	firstTapPoint;			//タップ時の座標
	public Camera	        	camera;


	/// <summary>
	/// True while the maze or toolbox puzzle panel is open; Update ignores all input until
	/// closePazzle clears it.
	/// </summary>
	private bool dispPazzle = false;//パズルを表示中
	private int bucketFrame = 0;//足要演出
	private int mazeFrame = 0;//迷路演出
	private int ropeFrame = 0;//紐演出
	private int rouletteFrame = 0;//ルーレット演出
	private int baloonFrame = ItemBehaviour.kSleepBaloonFrames;//要請人演出

	// Use this for initialization
	private void Start () {
		
	}
	// Update is called once per frame
	private void Update () 
	{
		if (DataManager.AllTouchEnable == false) 
		{
			return;
		}
		if (ItemBehaviour.TouchEnable == false) 
		{
			return;
		}
		// closePazzle sets DelayTap, so all input is swallowed until the next button release,
		// which clears the flag; that release is ignored too.
		if (ItemBehaviour.DelayTap == true) 
		{
			if(Input.GetMouseButtonUp(0) == true)
			{
				ItemBehaviour.DelayTap = false;
			}
			return;
		}

		if (dispPazzle == true) 
		{
			return;
		}
		// The bucket turns 5 degrees per frame, so from 0 it reaches 90 after 18 frames; the angle
		// is then clamped to exactly 90 before the helmet phase.
		if (bucketFrame > 0) 
		{
			if(bucketFrame == 1)
			{
				GameObject go = GameObject.Find("Scenes/04_01/Stage/Bucket").gameObject;
				go.transform.Rotate(new Vector3(0,0,5));
				if(go.transform.localEulerAngles.z >= 90)
				{
					go.transform.localEulerAngles = new Vector3(0,0,90);
					bucketFrame = 2;
				}
			}
			else if(bucketFrame == 2)
			{
				// The helmet rises 0.05 per frame; from a local y of 0 it would take 20 frames to
				// reach 1, after which DownBucket is set and the animation ends.
				GameObject go = GameObject.Find("Scenes/04_01/Stage/Bucket/Helmet").gameObject;
				go.transform.localPosition = new Vector3(go.transform.localPosition.x,go.transform.localPosition.y + 0.05f,go.transform.localPosition.z);
				if(go.transform.localPosition.y >= 1)
				{
					Stage04.changeProgressFlag(DataManager.ProgressFlag.DownBucket,true);
					bucketFrame = 0;
				}
			}
			return;
		}

		// LeftClick sets maze_1 and mazeFrame 1; the increment runs before the checks, so maze_2
		// appears on the 9th update and OpenMaze is set on the 19th.
		if (mazeFrame > 0) 
		{
			mazeFrame++;
			if(mazeFrame == 10)
			{
				GameObject.Find("Scenes/04_01/Stage/Maze").GetComponent<SpriteRenderer>().sprite =
					ItemBehaviour.GetSprite("04/01/maze","maze_2");
			}
			else if(mazeFrame == 20)
			{
				Stage04.changeProgressFlag(DataManager.ProgressFlag.OpenMaze,true);
				mazeFrame = 0;
			}
			return;
		}

		// ropeFrame 3 gives num 2, ropeFrame 21 gives num 8 and ropeFrame 45 gives num 16, which
		// ends it. rope_2 to rope_7 play forward, then 15 - num plays them back from rope_7 down
		// to rope_0 for num 8 to 15, while the reins move along fixed local positions.
		if (ropeFrame > 0) 
		{
			GameObject go = GameObject.Find("Scenes/04_01/Stage/RopeAnimation").gameObject;
			ropeFrame++;
			if(ropeFrame%3 == 0)
			{
				int num = ropeFrame/3 + 1;
				if(num < 16)
				{
					if(num < 8)
					{
						go.GetComponent<SpriteRenderer>().sprite =
						ItemBehaviour.GetSprite("04/01/rope","rope_" + num);
					}
					else
					{
						go.GetComponent<SpriteRenderer>().sprite =
						ItemBehaviour.GetSprite("04/01/rope","rope_" + (15 - num));
					}
					if(num == 8)
					{
						GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Maze").gameObject.GetComponent<SpriteRenderer>().sprite =
							ItemBehaviour.GetSprite("04/01/maze","maze_4");
						GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Reins").gameObject.SetActive(true);
					}
					if(num == 9)
					{
						GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Reins").transform.localPosition = new Vector3(-1.27f,2.85f,0);
					}
					else if(num == 10)
					{
						GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Reins").transform.localPosition = new Vector3(-0.87f,2.85f,0);
					}
					else if(num == 11)
					{
						GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Reins").transform.localPosition = new Vector3(-0.47f,2.85f,0);
					}
					else if(num == 12)
					{
						GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Reins").transform.localPosition = new Vector3(0.21f,2.41f,0);
					}
					else if(num == 13)
					{
						GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Reins").transform.localPosition = new Vector3(0.95f,1.95f,0);
					}
					else if(num == 14)
					{
						GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Reins").transform.localPosition = new Vector3(1.29f,1.18f,0);
					}
					else if(num == 15)
					{
						GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Reins").transform.localPosition = new Vector3(1.60f,0.1f,0);
					}
				}
				else
				{
					// Once num passes 15, both animated objects are hidden, GetReins is set and
					// the reins are added as an item.
					go.SetActive(false);
					GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Reins").gameObject.SetActive(false);

					Stage04.changeProgressFlag(DataManager.ProgressFlag.GetReins,true);
					ItemBehaviour.itemUI.getItem(DataManager.Item.Reins);
					ropeFrame = 0;
				}
			}
			return;
		}

		// The toolbox follows the maze pattern: toolbox_1 on the tap, toolbox_2 on the 9th update,
		// toolbox_3 on the 19th and OpenRoulette on the 29th.
		if (rouletteFrame > 0) 
		{
			rouletteFrame++;
			if(rouletteFrame == 10)
			{
				GameObject.Find("Scenes/04_01/Stage/Toolbox").GetComponent<SpriteRenderer>().sprite =
					ItemBehaviour.GetSprite("04/01/toolbox","toolbox_2");
			}
			else if(rouletteFrame == 20)
			{
				GameObject.Find("Scenes/04_01/Stage/Toolbox").GetComponent<SpriteRenderer>().sprite =
						ItemBehaviour.GetSprite("04/01/toolbox","toolbox_3");
			}
			else if(rouletteFrame == 30)
			{
				Stage04.changeProgressFlag(DataManager.ProgressFlag.OpenRoulette,true);
				rouletteFrame = 0;
			}
			return;
		}

		if(Input.GetMouseButtonDown( 0 ) == true)
		{
			LeftClick();
		}
		
		if(Input.GetMouseButton( 0 ) == true)
		{
			LeftDrag();
		}
		
		if(Input.GetMouseButtonUp( 0 ) == true)
		{
			LeftUp();
		}
	}
	
	
	private void LeftClick()
	{
		Vector3 inputPoint = Input.mousePosition;	//直接タップした座標を取得
		Vector3 tapPoint   = camera.ScreenToWorldPoint(new Vector3(inputPoint.x, inputPoint.y, 10f)); //変換して取得
		
		firstTapPoint = inputPoint;					//スワイプの位置補正の為タップ座標を記録
		
		// Every collider under the point is handled, not only the topmost, so overlapping targets
		// can all react to one tap.
		Collider2D[] tapObj = Physics2D.OverlapPointAll(tapPoint);
		foreach(Collider2D item in tapObj)
		{
			if(item.name == "Rope")
			{
				Stage04.changeProgressFlag(DataManager.ProgressFlag.GetRope,true);
				ItemBehaviour.itemUI.getItem(DataManager.Item.Rope);

			}
			else if(item.name == "Goggles")
			{
				Stage04.changeProgressFlag(DataManager.ProgressFlag.GetGoggles,true);
				ItemBehaviour.itemUI.getItem(DataManager.Item.Goggles);
			}
			else if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DownBucket] == false && item.name == "Bucket")
			{
				// The bucket can be tipped only while DownBucket is unset, and the Helmet branch
				// needs it set, so the helmet is reachable only after the animation finishes.
				SoundManager.Instance.callSound(SoundManager.Sound.Attack);
				bucketFrame = 1;
			}
			else if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DownBucket] == true && item.name == "Helmet")
			{
				Stage04.changeProgressFlag(DataManager.ProgressFlag.GetHelmet,true);
				ItemBehaviour.itemUI.getItem(DataManager.Item.Helmet);
			}
			else if(item.name == "Maze")
			{
				// While the lock is unsolved, a tap opens the puzzle. Once it is solved, the first
				// tap plays the opening animation, and after that the selected Rope starts the
				// reins animation. Any other tap before GetReins shows a comment.
				if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenMazeLock] == false)
				{
					dispPazzle = true;
					GameObject.Find("Scenes/04_01").transform.FindChild("MazePanel").gameObject.SetActive(true);
					firstTapPoint = new Vector3(0,0,0);
					ItemBehaviour.displaySubWindow(true);
				}
				else
				{
					if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenMaze] == false)
					{
						SoundManager.Instance.callSound(SoundManager.Sound.OpenMazeBox);
						mazeFrame = 1;
						GameObject.Find("Scenes/04_01/Stage/Maze").GetComponent<SpriteRenderer>().sprite =
							ItemBehaviour.GetSprite("04/01/maze","maze_1");
					}
					else if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetReins] == false
					        && ItemBehaviour.itemUI.selectItem == DataManager.Item.Rope)
					{
						GameObject.Find("Scenes/04_01/Stage").transform.FindChild("RopeAnimation").gameObject.SetActive(true);
						ropeFrame = 1;
						ItemBehaviour.dispPigComment(PigComment.CommentID.UseRope);
						SoundManager.Instance.callSound(SoundManager.Sound.Rope);
					}
					else if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetReins] == false)
					{
						ItemBehaviour.dispPigComment(PigComment.CommentID.NotReach2);
					}
				}

			}
			else if(item.name == "Toolbox")
			{
				// Same order as the maze: the puzzle while locked, the opening animation once,
				// then one tap grants the saddle; later taps do nothing.
				if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenRouletteLock] == false)
				{
					dispPazzle = true;
					GameObject.Find("Scenes/04_01").transform.FindChild("RoulettePanel").gameObject.SetActive(true);
					GameObject.Find("Canvas").transform.FindChild("RoulettePanel").gameObject.SetActive(true);
					firstTapPoint = new Vector3(0,0,0);
					ItemBehaviour.displaySubWindow(true);
				}
				else
				{
					if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenRoulette] == false)
					{
						SoundManager.Instance.callSound(SoundManager.Sound.OpenSafe);
						rouletteFrame = 1;
						GameObject.Find("Scenes/04_01/Stage/Toolbox").GetComponent<SpriteRenderer>().sprite =
							ItemBehaviour.GetSprite("04/01/toolbox","toolbox_1");
					}
					else if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetSaddle] == false)
					{
						Stage04.changeProgressFlag(DataManager.ProgressFlag.GetSaddle,true);
						ItemBehaviour.itemUI.getItem(DataManager.Item.Saddle);
					}
				}
			}
			else if(item.name == "Hole")
			{
				Stage04.ChangeScene(2,100);
			}
			else if(item.name == "TouchShelf")
			{
				ItemBehaviour.dispPigComment(PigComment.CommentID.Nothing);
			}
		}
	}
	
	//スワイプ判定
	private void LeftDrag()
	{
		Vector3 inputPoint = Input.mousePosition;		//移動先座標を取得
		Vector3 dragPoint  = camera.ScreenToWorldPoint(new Vector3(inputPoint.x, inputPoint.y, 10f)); //変換

		// A swipe counts when the press began above 200 pixels and the pointer is now more than
		// 100 pixels lower, for example from y 300 to y 190. Touch is disabled before loading, so
		// no further input runs during the fade.
		if(firstTapPoint.y > 200 && inputPoint.y - firstTapPoint.y < -100)
		{
			SoundManager.Instance.callSound(SoundManager.Sound.Move);
			ItemBehaviour.TouchEnable = false;
			SingletonMonoBehaviour<DataManager>.Instance.movePlace = 3;
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Stage03",1.0f);
		}
	}
	
	
	private void LeftUp()
	{
		Vector3 inputPoint = Input.mousePosition;
		Vector3 tapPoint   = camera.ScreenToWorldPoint(new Vector3(inputPoint.x, inputPoint.y, 10f));
		
		firstTapPoint = new Vector3(0,0,0);
	}

	public void closePazzle(int pazzleID)
	{
		dispPazzle = false;
		ItemBehaviour.DelayTap = true;
		if(pazzleID == 0)
		{
			GameObject.Find("Scenes/04_01").transform.FindChild("MazePanel").gameObject.SetActive(false);
		}
		else if(pazzleID == 1)
		{
			GameObject.Find("Scenes/04_01").transform.FindChild("RoulettePanel").gameObject.SetActive(false);
			GameObject.Find("Canvas").transform.FindChild("RoulettePanel").gameObject.SetActive(false);
		}

		ItemBehaviour.displaySubWindow(false);
	}
	
}
