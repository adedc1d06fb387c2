/*
 * Runs one scene of a stage: a goat that sleeps until the Awake progress flag is set, then talks
 * through a branching dialogue, fades out and is collected as an item, plus a gate that can be
 * opened and used to leave for Stage03, and horizontal swipes that change scenes. Update is a
 * priority chain. Touch locks, a pending tap release, the hint window, the dialogue, the goat fade
 * and the gate animation each return early, so only one of them runs in a frame. Plain input
 * reaches LeftClick, LeftDrag and LeftUp only when none of them is active. LeftClick starts the
 * counters and flags kept in the fields below, and Update advances them frame by frame.
 */
using UnityEngine;

public class P01_03 : MonoBehaviour {
	
	/// <summary>
	/// Screen position of the current press, set by LeftClick and cleared to zero by LeftUp or by a
	/// swipe that fires; zero means no swipe can trigger.
	/// </summary>
	Vector3			firstTapPoint;

	public Camera	camera;
	/// <summary>
	/// True while the goat fades out after the dialogue ends.
	/// </summary>
	bool			goatTouch;
	int				goatTouchCount;
	/// <summary>
	/// Fade frame counter; the fade runs while it is below 60.
	/// </summary>
	int				goatFrame;
	/// <summary>
	/// Mouth cycle index 0..3; index 3 shows sprite goat_1, so the sprites play 0,1,2,1.
	/// </summary>
	int				goatTalkAnim;
	bool			isDispHint;
	
	/// <summary>
	/// Starts at the limit so the sleep balloon timer is idle until LeftClick resets it to 0.
	/// </summary>
	int				baloonFrame = ItemBehaviour.kSleepBaloonFrames;
	
	/// <summary>
	/// Zero when the gate is idle; once set to 1 it counts up to 30 in Update.
	/// </summary>
	int				gateFrame;

	/// <summary>
	/// False when the cursor is on the top choice, true when it is on the bottom choice.
	/// </summary>
	bool			select;
	
	/// <summary>
	/// Zero means no dialogue. Otherwise it counts frames since the last line was shown, starting
	/// from 1.
	/// </summary>
	int				goatTalkFrame;
	/// <summary>
	/// Dialogue step; the value 10 means the question is on screen and a choice is awaited.
	/// </summary>
	int				goatTalk;

	/// <summary>
	/// The first index is DataManager.Language: 0 is Japanese with bracketed ruby markup, 1 is
	/// English. The second index is the line, 0..8.
	/// </summary>
	string[,] GoatTalk = {
		{ "あんさん、[覚悟:かくご]を[決:き]めた[目:め]をしとるな。\nここから、[脱出:だっしゅつ]するなとは[言:い]いまへん。\nそやけども、[無謀:むぼう][過:す]ぎると[思:おも]うてよ。", 
		  "[誰:だれ]でもいっぺんは[脱出:だっしゅつ]を[考:かんが]えるけど、\nどうしようもでけへんよ。\n[家畜:かちく]は、[家畜:かちく]らしう[生:い]きたほうがええよ。",
		  "もし、[出:で]られたとしても、[外:そと]の[世界:せかい]は\nあんさんが[想像:そうぞう]しとる[以上:いじょう]に\n[厳:きび]しいんだで。それをわかっとるのか？",
		  "・・・ほんでも[行:い]くのか？", 
		  "そないなら[物置小屋:ものおきごや]に[行:い]くとええ。\nあそこには[農具:のうぐ]が[置:お]いてあるで。\n[脱走:だっそう]に[使:つか]えるかもしれへん。", 
		  "ただ、[牧場主:ぼくじょうぬし]は[几帳面:きちょうめん]な[性格:せいかく]そやし、\n[扉:とびら]でも[何:なん]でも、カギがかけられとる。\nそう[簡単:かんたん]にはいけへんよ。", 
		  "そんでも、\nあんさん[達:たち]だけで、[大丈夫:だいじょうぶ]やろか･･･", 
		  "よし、[決:き]めた。\nわしも、ちびっとくらい\n[手伝:てつだ]ってあげようやないか。", 
		  "・・・ほな[行:い]こか。" },
        { "You have a ready eye. I don't tell not to escape. But it's too reckless.",
		  "Everyone considers an escape sometime, but it's reckless. Do you know that it's difficult?",
		  "Even if you can escape, the outside world is severe. Is it understood?",
		  "Still do you escape?",
		  "OK. Go to a back shed. A farm implement is put there. You may be able to use a farm implement for an escape.",
		  "But a back shed is locked. It's difficult to enter.",
		  "I'm worried whether it's all right with only you.",
		  "I made up my mind. I help you a little.",
		  "Let's go!"}
	};

	// Use this for initialization
	void Start () {

    }

    public void Load() {
        // Transform.FindChild is used because it can reach the child even while it is inactive.
        GameObject.Find("Scenes").transform.FindChild("01_03/Goat/Sleeping").gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update () {

	    if (!DataManager.AllTouchEnable) { return; }
		if (!ItemBehaviour.TouchEnable) { return; }

		// While set, frames are consumed until the button is released, so that release reaches
		// none of the handlers below.
		if (ItemBehaviour.DelayTap) {
			if (Input.GetMouseButtonUp(0)) {
				ItemBehaviour.DelayTap = false;
			}
			return;
		}

		// The hint window is modal: only a press on HintClose is handled.
		if (isDispHint) {
			if (Input.GetMouseButtonDown(0)) {
				Vector3 position = Input.mousePosition;
				Collider2D collider = Physics2D.OverlapPoint(camera.ScreenToWorldPoint(new Vector3(position.x, position.y, 10.0f)));
				if (collider != null && collider.gameObject.name == "HintClose") {
					isDispHint = false;
					GameObject.Find("Scenes/01_03").transform.FindChild("HintDetail").gameObject.SetActive(false);
					ItemBehaviour.displaySubWindow(false);
				}
			}
			return;
		}
		
		// Counts from 0 up to kSleepBaloonFrames and then hides the balloon; it does not return,
		// so input is still handled while it runs.
		if (baloonFrame < ItemBehaviour.kSleepBaloonFrames) {
			baloonFrame++;
			if (baloonFrame == ItemBehaviour.kSleepBaloonFrames) {
				GameObject.Find("Scenes/01_03/Goat/Sleeping").gameObject.SetActive(false);
			}
		}

		if (goatTalkFrame > 0) {
			goatTalkFrame++;
			// The mouth changes every third frame, so one full 0,1,2,1 cycle takes 12 frames.
			if (goatTalkFrame % 3 == 0) {
				goatTalkAnim++;
				if (goatTalkAnim > 3) {
					goatTalkAnim = 0;
				}
				GameObject.Find("Scenes").transform.FindChild("01_03/Goat/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/03/GoatAnim", "goat_" + (goatTalkAnim == 3 ? 1 : goatTalkAnim));
			}
			// Lines can only be advanced after more than 15 frames. A line is shown at frame 1, so
			// the first release accepted comes at frame 16. The check goatTalk < 10 keeps this
			// branch out of the choice state.
			if (goatTalk < 10 && (goatTalkFrame > 15) && Input.GetMouseButtonUp(0)) {
				goatTalkFrame = 1;
				goatTalk++;
				if (goatTalk == 1) {
					SoundManager.Instance.callSound(SoundManager.Sound.Goat);
					GameObject.Find("Canvas/Text/GoatTalk").GetComponent<RubyText>().setText(GoatTalk[DataManager.Language,1]);
				} else if (goatTalk == 2) {
					SoundManager.Instance.callSound(SoundManager.Sound.Goat);
					GameObject.Find("Canvas/Text/GoatTalk").GetComponent<RubyText>().setText(GoatTalk[DataManager.Language,2]);
					ItemBehaviour.dispPigComment(PigComment.CommentID.GoatLongTalk);
				} else if (goatTalk == 3) {
					SoundManager.Instance.callSound(SoundManager.Sound.Goat);
					GameObject.Find("Canvas/Text/GoatTalk").GetComponent<RubyText>().setText(GoatTalk[DataManager.Language,3]);
					// The question and cursor appear, and the step jumps to 10. Setting select to
					// false matches the cursor's starting position on the top choice.
					GameObject.Find("Canvas/Text").transform.FindChild(DataManager.Language == 0 ? "Question" : "QuestionE").gameObject.SetActive(true);
					GameObject.Find("Canvas/Text").transform.FindChild("Select").gameObject.SetActive(true);
					SoundManager.Instance.callSound(SoundManager.Sound.Set);
					ItemBehaviour.dispPigComment(PigComment.CommentID.None);
					goatTalk = 10;
					select = false;
				} else if (goatTalk == 4) {
					ItemBehaviour.dispPigComment(PigComment.CommentID.Sleepy);
					SoundManager.Instance.callSound(SoundManager.Sound.Goat);
					GameObject.Find("Canvas/Text/GoatTalk").GetComponent<RubyText>().setText(GoatTalk[DataManager.Language,5]);
				} else if (goatTalk == 5) {
					SoundManager.Instance.callSound(SoundManager.Sound.Goat);
					GameObject.Find("Canvas/Text/GoatTalk").GetComponent<RubyText>().setText(GoatTalk[DataManager.Language,6]);
				} else if (goatTalk == 6) {
					ItemBehaviour.dispPigComment(PigComment.CommentID.Oops);
					SoundManager.Instance.callSound(SoundManager.Sound.Goat);
					GameObject.Find("Canvas/Text/GoatTalk").GetComponent<RubyText>().setText(GoatTalk[DataManager.Language,7]);
				} else if (goatTalk == 7) {
					SoundManager.Instance.callSound(SoundManager.Sound.Goat);
					GameObject.Find("Canvas/Text/GoatTalk").GetComponent<RubyText>().setText(GoatTalk[DataManager.Language,8]);
				} else if (goatTalk == 8) {
					// Setting goatTalkFrame to 0 stops the dialogue branch on the next frame, and
					// goatTouch starts the fade.
					GameObject.Find("Scenes/01_03/Goat/Balloon").gameObject.SetActive(false);
					GameObject.Find("Canvas/Text/GoatTalk").GetComponent<RubyText>().setText(string.Empty);
					goatTalkFrame = 0;
					goatFrame = 0;
					goatTouch = true;
					GameObject.Find("UI").transform.FindChild("Hint").gameObject.SetActive(true);
				}
				// Returns the mouth to the closed sprite goat_0 when the dialogue ends.
				if (goatTalkFrame == 0) {
					goatTalkAnim = 0;
					GameObject.Find("Scenes").transform.FindChild("01_03/Goat/Talk").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/03/GoatAnim", "goat_" + goatTalkAnim);
				}
			} else if (goatTalk == 10 && Input.GetMouseButtonUp(0)) {
				Vector3 position = Input.mousePosition;
				Collider2D collider = Physics2D.OverlapPoint(camera.ScreenToWorldPoint(new Vector3(position.x, position.y, 10.0f)));
				if (collider != null) {
					if (collider.gameObject.name == "Top") {
						if (select) {
							SoundManager.Instance.callSound(SoundManager.Sound.Select);
							select = false;
							// These local y positions, -97.5 and -122.0, mark the top and bottom
							// rows.
							GameObject.Find("Canvas/Text/Select").transform.localPosition = new Vector3(-1.2f, -97.5f, 0.0f);
						} else {
							SoundManager.Instance.callSound(SoundManager.Sound.Set);
							GameObject.Find("Canvas/Text").transform.FindChild(DataManager.Language == 0 ? "Question" : "QuestionE").gameObject.SetActive(false);
							GameObject.Find("Canvas/Text").transform.FindChild("Select").gameObject.SetActive(false);
							SoundManager.Instance.callSound(SoundManager.Sound.Goat);
							GameObject.Find("Canvas/Text/GoatTalk").GetComponent<RubyText>().setText(GoatTalk[DataManager.Language,0]);
							goatTalk = 0;
						}
					} else if (collider.gameObject.name == "Bottom") {
						if (!select) {
							SoundManager.Instance.callSound(SoundManager.Sound.Select);
							select = true;
							GameObject.Find("Canvas/Text/Select").transform.localPosition = new Vector3(-1.2f, -122.0f, 0.0f);
						} else {
							SoundManager.Instance.callSound(SoundManager.Sound.Set);
							GameObject.Find("Canvas/Text").transform.FindChild(DataManager.Language == 0 ? "Question" : "QuestionE").gameObject.SetActive(false);
							GameObject.Find("Canvas/Text").transform.FindChild("Select").gameObject.SetActive(false);
							SoundManager.Instance.callSound(SoundManager.Sound.Goat);
							GameObject.Find("Canvas/Text/GoatTalk").GetComponent<RubyText>().setText(GoatTalk[DataManager.Language,4]);
							goatTalk = 3;
						}
					}
				}
			}
			// Regular click handling stays off for as long as the dialogue runs.
			return;
		}
		
		if (goatTouch) {
			GameObject goat = GameObject.Find("Scenes/01_03/Goat");
			GameObject goatTalk = GameObject.Find("Scenes/01_03/Goat/Talk");
			GameObject shadow = GameObject.Find("Scenes/01_03/Goat/GoatShadow");
			// goatFrame is incremented after the comparison, so the alpha uses 1..60. The alpha is
			// 1 - 0.03 × n: it is 0.01 at n = 33 and below zero from n = 34. The goat stays
			// invisible until the 61st call collects it.
			if (goatFrame++ < 60) {
				goat.transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1-goatFrame * 0.03f);
				goatTalk.transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1-goatFrame * 0.03f);
				shadow.transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1-goatFrame * 0.03f);
			} else {
				goatTouch = false;
				Stage01.changeProgressFlag(DataManager.ProgressFlag.GoatGet, true);
				ItemBehaviour.itemUI.getItem(DataManager.Item.Goat);
			}
			return;
		}

		// The gate sprite swaps at frame 15, and the OpenGate flag is set at frame 30.
		if (gateFrame > 0) {
			gateFrame++;
			if (gateFrame == 15) {
				GameObject.Find("Scenes/01_03/Gate").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("01/03/gate","gate_1");
			} else if (gateFrame == 30) {
				Stage01.changeProgressFlag(DataManager.ProgressFlag.OpenGate, true);
				gateFrame = 0;
			}
			return;
		}
        
        // Reached only when no animation, dialogue or window is active.
        if ( Input.GetMouseButtonDown(0) ) {
            LeftClick();
        }
        if ( Input.GetMouseButton(0) ) {
            LeftDrag();
        }
        if ( Input.GetMouseButtonUp(0) ) {
            LeftUp();
        }
	}
    
    private void LeftClick() {
        
		Vector3 position = Input.mousePosition;
        Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(position.x, position.y, 10.0f));
        // The press point is stored before the collider test, so a swipe can start anywhere.
        firstTapPoint = position;
        Collider2D collider = Physics2D.OverlapPoint(worldPoint);
        if (collider != null) {
            if (collider.gameObject.name == "Goat") {
				// The Awake flag chooses between the dialogue and the sleeping balloon.
				if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.Awake]) {
					goatTalkFrame = 1;
					goatTalk = 0;
					collider.transform.FindChild("Balloon").gameObject.SetActive(true);
					SoundManager.Instance.callSound(SoundManager.Sound.Goat);
					GameObject.Find("Canvas/Text/GoatTalk").GetComponent<RubyText>().setText(GoatTalk[DataManager.Language,0]);
					GameObject.Find("UI").transform.FindChild("Hint").gameObject.SetActive(false);
				} else {
					// Resetting baloonFrame to 0 restarts the balloon timer in Update.
					baloonFrame = 0;
					collider.gameObject.transform.FindChild("Sleeping").gameObject.SetActive(true);
					ItemBehaviour.dispPigComment(PigComment.CommentID.SleepingGoat);
				}
		        return;
			} else if (collider.gameObject.name == "Hint") {
				// The hint responds only after the goat has been obtained.
				if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GoatGet]) {
					isDispHint = true;
					GameObject.Find("Scenes/01_03").transform.FindChild("HintDetail").gameObject.SetActive(true);
					ItemBehaviour.displaySubWindow(true);
				}
				return;
			} else if (collider.gameObject.name == "GateTouch") {
				// The gate ignores presses until the goat is obtained. If it is open, the scene
				// moves to Stage03. If the bottle is held, the opening animation starts. Otherwise
				// a comment appears.
				if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GoatGet]) {
					if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.OpenGate]) {
						SoundManager.Instance.callSound(SoundManager.Sound.Move);
						SingletonMonoBehaviour<DataManager>.Instance.movePlace = 1;
						FadeManager.Instance.LoadLevel("Stage03", 1.0f);
						// Blocks Update while the fade loads the next level.
						ItemBehaviour.TouchEnable = false;
					}
					else if (SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetBottle]) {
						SoundManager.Instance.callSound(SoundManager.Sound.OpenGate);
						gateFrame = 1;
						ItemBehaviour.dispPigComment(PigComment.CommentID.OpenGate);
					}
					else {
						ItemBehaviour.dispPigComment(PigComment.CommentID.NotOpenGate);
					}
				}
				return;
			} else if (collider.gameObject.name == "WoodTouch") {
				ItemBehaviour.dispPigComment(PigComment.CommentID.Log);
                return;
            }
        }
    }
    
    private void LeftDrag() {
        
		Vector3 position = Input.mousePosition;
        Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(position.x, position.y, 10.0f));


		// Zero means there is no press, or the press has already produced a swipe.
		if(firstTapPoint == Vector3.zero){
			return;
		}
		// The threshold is 50 pixels. For example, a press at x = 400 dragged to x = 340 gives 60,
		// which changes to scene 4. Zeroing firstTapPoint afterwards allows only one change per
		// press.
		if(firstTapPoint.x - position.x > 50){
			//右
			Stage01.ChangeScene(4, (int)ItemBehaviour.direction.left);
			firstTapPoint = Vector3.zero;
		}else if(firstTapPoint.x - position.x < -50){
			//左
			Stage01.ChangeScene(2, (int)ItemBehaviour.direction.right);
			firstTapPoint = Vector3.zero;
		}
		
    }

    private void LeftUp() {
		Vector3 position = Input.mousePosition;
        Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(position.x, position.y, 10.0f));
		   
		// Clearing firstTapPoint means the next drag needs a fresh press.
		firstTapPoint = Vector3.zero;
    }

}
