/*
 * Runs a small scene with a mouse: repeated knocks bring it out, cheese makes it eat and hand over
 * the hood, and a downward swipe leaves. Update passes the shared touch gates, then runs at most
 * one of the eating, dialogue, entry or cheese steps per frame and returns, reading taps only when
 * all of them are idle. The counters chain: the cheese hop opens dialogue stage 10, which leads to
 * eating, then to the stage 11 dialogue, then to the hood dropping. mouseTalk holds the dialogue
 * stage and goes up by one on each accepted release.
 */
using UnityEngine;

public class P04_02 : MonoBehaviour
{
	private Vector3         	firstTapPoint;			//タップ時の座標
	public Camera	        	camera;

	/// <summary>
	/// Counts taps on the wall before the mouse appears; it is reset on each OnEnable, so the three
	/// knocks must fall within one activation.
	/// </summary>
	private int knockCount = 0;


	private int mouseFrame = 0;//ネズミ演出
	private int cheeseFrame = 0;//チーズ演出
	private bool dispPazzle = false;//パズルを表示中

	private int mouseTalkFrame = 0;//ネズミ会話演出
	private int mouseTalk = 0;//ネズミ会話内容
	private int mouseTalkAnim = 0;//ネズミ会話演出カウント

	/// <summary>
	/// One row per language, picked by DataManager.Language; the columns are the lines shown at
	/// each dialogue stage.
	/// </summary>
	private string[,] MouseTalk = new string[,]{
		{"なんじゃろか？", "ひもじいわ･･･\n[何:なに]かしらおくれーや", "こりゃたまげた！\nおっけぇチーズ！","ぶちうれしいわ！","お[礼:れい]に、コレ。\nもろうてくれ！","ほいじゃあのう"},
		{"What is it?", "I'm hungry. Can I have some food?","I was surprised! Big cheese!!","I'm very happy.","This is given to fee!","Good Bye!"},
	};

	private int eatFrame = 0;//食べてる演出
	private int eatAnim = 1;//食べる演出

	// Use this for initialization
	private void Start () {
		
	}

	public void OnEnable()
	{
		knockCount = 0;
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
		if (ItemBehaviour.DelayTap == true) 
		{
			if(Input.GetMouseButtonUp(0) == true)
			{
				ItemBehaviour.DelayTap = false;
			}
			return;
		}


		if(eatFrame > 0)
		{
			eatFrame++;
			// One step every five frames: eat_2 to eat_13 are shown, the eating sound plays on the
			// six even indexes, and index 14 is reached after about 65 frames.
			if(eatFrame%5 == 0)
			{
				eatAnim++;
				if(eatAnim < 14)
				{
					GameObject.Find("Scenes").transform.FindChild("04_02/Stage/Eat").gameObject.GetComponent<SpriteRenderer>().sprite =
						ItemBehaviour.GetSprite("04/02/MouseAnim","eat_" + eatAnim);
					if(eatAnim%2 == 0)
					{
						SoundManager.Instance.callSound(SoundManager.Sound.RatEat);
					}
				}
				else
				{
					eatFrame = 0;
					mouseTalkFrame = 1;
					// Stage 11 is set so the next accepted release makes it 12 and shows column 4.
					mouseTalk = 11;
					GameObject.Find("Scenes/04_02/Stage").transform.FindChild("Balloon").gameObject.SetActive(true);
					SoundManager.Instance.callSound(SoundManager.Sound.Rat);
					GameObject.Find("Canvas/Text/AnimalTalk/MouseTalk").GetComponent<RubyText>().setText(MouseTalk[DataManager.Language,3]);
					GameObject.Find("Scenes").transform.FindChild("04_02/Stage/Mouse").gameObject.SetActive(true);
					GameObject.Find("Scenes").transform.FindChild("04_02/Stage/Eat").gameObject.SetActive(false);
				}
			}
			return;
		}

		if (mouseTalkFrame > 0) 
		{
			mouseTalkFrame++;
			// The mouth changes every three frames: mouseTalkAnim runs 1, 2, 3, 0, and 3 is drawn
			// as mouse_1, so the sprites go mouse_1, mouse_2, mouse_1, mouse_0.
			if(mouseTalkFrame%3 == 0)
			{
				mouseTalkAnim++;
				if(mouseTalkAnim > 3)
				{
					mouseTalkAnim = 0;
				}
				GameObject.Find("Scenes").transform.FindChild("04_02/Stage/Mouse/Talk").gameObject.GetComponent<SpriteRenderer>().sprite =
						ItemBehaviour.GetSprite("04/02/MouseAnim","mouse_" + (mouseTalkAnim==3?1:mouseTalkAnim));
			}
			// A release counts only once mouseTalkFrame passes 15, so releases in the first frames
			// after a line opens are ignored. Each accepted release restarts the counter and
			// advances mouseTalk.
			if(mouseTalkFrame > 15 && Input.GetMouseButtonUp(0) == true)
			{
				mouseTalkFrame = 1;
				mouseTalk++;
				// Stage 0 becomes 1 and closes the line; 10 becomes 11 and starts eating; 11
				// becomes 12 and shows the next line; 12 becomes 13 and starts the hood drop
				// through cheeseFrame 3.
				if(mouseTalk == 1)
				{
					mouseTalkFrame = 0;
					GameObject.Find("Scenes/04_02/Stage/Balloon").gameObject.SetActive(false);
					GameObject.Find("Canvas/Text/AnimalTalk/MouseTalk").GetComponent<RubyText>().setText(string.Empty);
				}
				else if(mouseTalk == 11)
				{
					mouseTalkFrame = 0;
					GameObject.Find("Scenes/04_02/Stage/Balloon").gameObject.SetActive(false);
					GameObject.Find("Canvas/Text/AnimalTalk/MouseTalk").GetComponent<RubyText>().setText(string.Empty);

					eatFrame = 1;

					GameObject.Find("Scenes").transform.FindChild("04_02/Stage/Mouse").gameObject.SetActive(false);
					GameObject.Find("Scenes").transform.FindChild("04_02/Stage/Cheese").gameObject.SetActive(false);
					GameObject.Find("Scenes").transform.FindChild("04_02/Stage/Eat").gameObject.SetActive(true);
				}
				else if(mouseTalk == 12)
				{
					GameObject.Find("Canvas/Text/AnimalTalk/MouseTalk").GetComponent<RubyText>().setText(MouseTalk[DataManager.Language,4]);
				}
				else if(mouseTalk == 13)
				{

					mouseTalkFrame = 0;
					GameObject.Find("Scenes/04_02/Stage/Balloon").gameObject.SetActive(false);
					GameObject.Find("Canvas/Text/AnimalTalk/MouseTalk").GetComponent<RubyText>().setText(string.Empty);
					cheeseFrame = 3;
				}
				if(mouseTalkFrame == 0)
				{
					mouseTalkAnim = 0;
					GameObject.Find("Scenes").transform.FindChild("04_02/Stage/Mouse/Talk").gameObject.GetComponent<SpriteRenderer>().sprite =
						ItemBehaviour.GetSprite("04/02/MouseAnim","mouse_0");
				}
			}
			return;
		}

		if (mouseFrame > 0)
		{
			GameObject go = GameObject.Find("Scenes/04_02/Stage/Mouse").gameObject;
			go.transform.localPosition = new Vector3(go.transform.localPosition.x + 0.05f,go.transform.localPosition.y,go.transform.localPosition.z);
			// The mouse slides right 0.05 per frame until its local x reaches -0.68, then
			// AppearanceMouse is set and the first line opens.
			if(go.transform.localPosition.x >= -0.68f)
			{
				Stage04.changeProgressFlag(DataManager.ProgressFlag.AppearanceMouse,true);
				mouseFrame = 0;
				mouseTalkFrame = 1;
				mouseTalk = 0;
				GameObject.Find("Scenes/04_02/Stage").transform.FindChild("Balloon").gameObject.SetActive(true);
				SoundManager.Instance.callSound(SoundManager.Sound.Rat);
				GameObject.Find("Canvas/Text/AnimalTalk/MouseTalk").GetComponent<RubyText>().setText(MouseTalk[DataManager.Language,0]);
			}
			return;
		}


		if (cheeseFrame > 0)
		{
			GameObject go = GameObject.Find("Scenes/04_02/Stage/Mouse").gameObject;
			// Phase 1 lifts the mouse 0.05 per frame to -0.30, and phase 2 lowers it to -0.84,
			// snapping it there before the stage 10 line. Phase 3 drops the hood 0.2 per frame to
			// -1, then marks the cheese as presented and uses it up.
			if(cheeseFrame == 1)
			{
				go.transform.localPosition = new Vector3(go.transform.localPosition.x,go.transform.localPosition.y + 0.05f,go.transform.localPosition.z);
				if(go.transform.localPosition.y >= -0.30f)
				{
					cheeseFrame = 2;
				}
			}
			else if(cheeseFrame == 2)
			{
				go.transform.localPosition = new Vector3(go.transform.localPosition.x,go.transform.localPosition.y - 0.05f,go.transform.localPosition.z);
				if(go.transform.localPosition.y <= -0.84f)
				{
					go.transform.localPosition = new Vector3(go.transform.localPosition.x,-0.84f,go.transform.localPosition.z);
					mouseTalkFrame = 1;
					mouseTalk = 10;
					GameObject.Find("Scenes/04_02/Stage").transform.FindChild("Balloon").gameObject.SetActive(true);
					GameObject.Find("Canvas/Text/AnimalTalk/MouseTalk").GetComponent<RubyText>().setText(MouseTalk[DataManager.Language,2]);
					cheeseFrame = 0;
				}
			}
			else if(cheeseFrame == 3)
			{
				GameObject go2 = GameObject.Find("Scenes/04_02/Stage/Hood").gameObject;
				go2.transform.localPosition = new Vector3(go2.transform.localPosition.x,go2.transform.localPosition.y - 0.2f,go2.transform.localPosition.z);
				if(go2.transform.localPosition.y <= -1f)
				{
					Stage04.changeProgressFlag(DataManager.ProgressFlag.PresentCheese,true);
					ItemBehaviour.itemUI.useItem(DataManager.Item.Cheese);
					cheeseFrame = 0;
				}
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
		
		// Only one collider is acted on. One with a SpriteRenderer beats one without, and among
		// renderers the higher sortingOrder wins, with ties keeping the earlier one. For A without
		// a renderer, B at 2 and C at 5, C is chosen.
		Collider2D[] tapObj = Physics2D.OverlapPointAll(tapPoint);
		Collider2D tapObjResult = null;
		foreach(Collider2D item in tapObj)
		{
			if(tapObjResult == null)
			{
				tapObjResult = item;
			}
			else if(tapObjResult.GetComponent<SpriteRenderer>() == null && item.GetComponent<SpriteRenderer>() != null)
			{
				//優先度は最背面
				tapObjResult = item;
			}
			else if(tapObjResult.GetComponent<SpriteRenderer>() != null && item.GetComponent<SpriteRenderer>() != null && 
			        tapObjResult.GetComponent<SpriteRenderer>().sortingOrder < item.GetComponent<SpriteRenderer>().sortingOrder)
			{
				tapObjResult = item;
			}
		}
		
		if(tapObjResult != null)
		{
			if(tapObjResult.name == "Touch")
			{
				if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.AppearanceMouse] == false)
				{
					SoundManager.Instance.callSound(SoundManager.Sound.Poku);
					knockCount++;
					ItemBehaviour.dispPigComment(PigComment.CommentID.Hi);
					if(knockCount > 2)
					{
						mouseFrame = 1;
					}
				}
				else
				{
					// After the mouse is out, a tap with Cheese selected starts the hop; otherwise
					// the mouse speaks column 1 before the cheese is presented and column 5 after.
					if (ItemBehaviour.itemUI.selectItem == DataManager.Item.Cheese)
					{
						GameObject.Find("Scenes/04_02/Stage").transform.FindChild("Cheese").gameObject.SetActive(true);
						cheeseFrame = 1;
						SoundManager.Instance.callSound(SoundManager.Sound.Set);
					}
					else
					{
						if(SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.PresentCheese] == false)
						{
							mouseTalkFrame = 1;
							mouseTalk = 0;
							GameObject.Find("Scenes/04_02/Stage").transform.FindChild("Balloon").gameObject.SetActive(true);
							SoundManager.Instance.callSound(SoundManager.Sound.Rat);
							GameObject.Find("Canvas/Text/AnimalTalk/MouseTalk").GetComponent<RubyText>().setText(MouseTalk[DataManager.Language,1]);
						}
						else
						{
							mouseTalkFrame = 1;
							mouseTalk = 0;
							GameObject.Find("Scenes/04_02/Stage").transform.FindChild("Balloon").gameObject.SetActive(true);
							SoundManager.Instance.callSound(SoundManager.Sound.Rat);
							GameObject.Find("Canvas/Text/AnimalTalk/MouseTalk").GetComponent<RubyText>().setText(MouseTalk[DataManager.Language,5]);
						}
					}
				}


			}
			else if(tapObjResult.name == "Hood")
			{
				ItemBehaviour.itemUI.getItem(DataManager.Item.Hood);
				Stage04.changeProgressFlag(DataManager.ProgressFlag.GetHood,true);
			}
		}
	}
	
	//スワイプ判定
	private void LeftDrag()
	{
		Vector3 inputPoint = Input.mousePosition;		//移動先座標を取得
		Vector3 dragPoint  = camera.ScreenToWorldPoint(new Vector3(inputPoint.x, inputPoint.y, 10f)); //変換
		
		// A press starting above 200 pixels that moves more than 100 pixels down changes scene;
		// LeftUp zeroes firstTapPoint, so no swipe fires until the next press.
		if(firstTapPoint.y > 200 && inputPoint.y - firstTapPoint.y < -100)
		{
			Stage04.ChangeScene(1,(int)ItemBehaviour.direction.front);
		}
	}
	
	
	private void LeftUp()
	{
		Vector3 inputPoint = Input.mousePosition;
		Vector3 tapPoint   = camera.ScreenToWorldPoint(new Vector3(inputPoint.x, inputPoint.y, 10f));
		
		firstTapPoint = new Vector3(0,0,0);
	}	
}
