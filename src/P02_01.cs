/*
 * Runs one room scene in which taps open puzzle panels, animate a locker, a safe and a box lid,
 * make a goat talk, play a cat-and-goat bottle sequence and hand out items. Each frame, Update
 * passes a chain of gates: the touch locks, a one-release delay, an open puzzle panel, the
 * first-time help screen, and then any running animation. Only when none of them claims the frame
 * is mouse input routed to LeftClick, LeftDrag and LeftUp. Animations share frame counters that
 * are nonzero only while they run, so a running animation blocks input until it sets its counter
 * back to zero. Progress lives in DataManager's progressFlags and is changed through
 * Stage02.changeProgressFlag. The public closePazzle is the only code here that clears dispPazzle.
 */
using UnityEngine;

public class P02_01 : MonoBehaviour {
		int baloonFrame = ItemBehaviour.kSleepBaloonFrames;

		/// <summary>
		/// Indexed as [DataManager.Language, 0]: row 0 is the Japanese line with [kanji:reading]
		/// ruby markup for RubyText, and row 1 is English. Language 0 selects Japanese here and in
		/// the help-image names.
		/// </summary>
		string[ , ] GoatTalk =  new string[ 2, 1]{ { "しもた！[降:お]りられへん。\nわしの[事:こと]はええから、\n[先:さき]にすすみなさい" },{"I can't get off.... I leave it, and you advance!"}};
				
		/// <summary>
		/// Screen position of the current press, read by LeftDrag for the swipe test. It is zeroed
		/// on release and whenever a tap opens a panel or touches an unlocked box, so its y of 0
		/// fails the y &gt; 200 test and that press can't trigger a scene change.
		/// </summary>
		Vector3 firstTapPoint;
		/// <summary>
		/// Converts screen taps to world points at distance 10 from the camera for the 2D hit test.
		/// </summary>
		public Camera camera;
		bool catTouch;
		int catFrame;
		bool dispPazzle;
		bool openLocker;
		int lockerFrame;
		bool openSafe;
		int safeFrame;
		int wideBoxFrame;
		/// <summary>
		/// Zero when idle, 1 to 8 while the bottle sequence runs, each value being one movement
		/// phase in Update.
		/// </summary>
		int catchBottleAnimationFlag;
		/// <summary>
		/// Zero when the goat is silent. While it talks, it counts frames up from 1 and is set back
		/// to 1 on each accepted tap.
		/// </summary>
		int goatTalkFrame;
		int	goatTalk;
		/// <summary>
		/// Mouth frame counter that cycles 0 to 3.
		/// </summary>
		int goatTalkAnim;
		bool howTo;

		void Start () {
			
		}
		void Update () {	
				// The order of these gates matters: each early return skips every later block,
				// including the animation counters, which then pause.
				if( !DataManager.AllTouchEnable )	return;
				if( !ItemBehaviour.TouchEnable ) return;
				// Swallows input until the button is released, so the press that closed a panel or
				// the help screen is not also read as a tap on the scene behind it.
				if( ItemBehaviour.DelayTap ) {
					if( Input.GetMouseButtonUp( 0 ) ){
						ItemBehaviour.DelayTap = false;
					}
					return;
				}
				// While a puzzle panel is shown, this scene ignores all input. Only closePazzle
				// clears the flag.
				if( dispPazzle ) return;
				// はじめての方へ表示中の場合
				if( howTo ) {
					// 画面タップ、パズル閉鎖
					if( Input.GetMouseButtonDown( 0 ) ) {
						// はじめての方へを表示終了
						Stage02.changeProgressFlag( DataManager.ProgressFlag.DispHowTo4, true );
						// The flag is set before hiding, so the check at the next block sees
						// DispHowTo4 and never reopens the help. The Canvas child is "4" for
						// language 0 and "4e" otherwise.
						GameObject.Find("UI/HowTo").transform.FindChild("4").gameObject.SetActive( false );
						GameObject.Find("Canvas/HowTo").transform.FindChild( DataManager.Language==0 ? "4" : "4e" ).gameObject.SetActive( false );
						GameObject.Find("UI/HowTo").transform.FindChild("Mask").gameObject.SetActive( false );
						howTo = false;
						// Swallows the release of this same press and re-enables hints, which were
						// turned off while the help was shown.
						ItemBehaviour.DelayTap = true;
						ItemBehaviour.EnableHint = true;
					}
					return;
				}

				// はじめての方へを表示するかどうか
				if( !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.DispHowTo4] ) {
					// Shown only while DispHowTo4 is unset. The return means the frame that opens
					// the help takes no other input.
					GameObject.Find("UI/HowTo").transform.FindChild("Mask").gameObject.SetActive( true );
					GameObject.Find("UI/HowTo").transform.FindChild("4").gameObject.SetActive( true );
					GameObject.Find("Canvas/HowTo").transform.FindChild( DataManager.Language==0 ? "4" : "4e" ).gameObject.SetActive( true );
					howTo = true;
					ItemBehaviour.EnableHint = false;
					return;
				}

				// Every third frame the mouth advances and maps frame 3 to sprite 1, giving
				// goat_0, goat_1, goat_2, goat_1 and round again. Example: frames 3, 6, 9 and 12
				// give anim 1, 2, 3 (shown as goat_1) and then 0.
				if( goatTalkFrame > 0 ) {
					goatTalkFrame++;
					if( goatTalkFrame%3 == 0 ) {
						goatTalkAnim++;
						if( goatTalkAnim > 3 )	goatTalkAnim = 0;
						GameObject.Find("Scenes").transform.FindChild("02_01/GortShadow/Goat/Talk").gameObject.GetComponent<SpriteRenderer>().sprite =  ItemBehaviour.GetSprite("02/01/GoatAnim","goat_"+(goatTalkAnim==3?1:goatTalkAnim) );
					}
					// Releases are ignored until the counter passes 15, so the press that started
					// the talk can't end it. goatTalk starts at 0, so the first accepted release
					// makes it 1 and closes the text and balloon.
					if( goatTalkFrame > 15 && Input.GetMouseButtonUp( 0 ) ) {
						goatTalkFrame = 1;
						goatTalk++;
						if( goatTalk == 1 ) {
							GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText("");
							GameObject.Find("Scenes/02_01/GortShadow/Balloon").gameObject.SetActive( false );
							goatTalkFrame = 0;
						}
						// Counter zero means the talk has ended, so the mouth is reset to the
						// closed sprite.
						if( goatTalkFrame == 0 ) {
							goatTalkAnim = 0;
							GameObject.Find("Scenes").transform.FindChild("02_01/GortShadow/Goat/Talk").gameObject.GetComponent<SpriteRenderer>().sprite =  ItemBehaviour.GetSprite("02/01/GoatAnim","goat_0" );
						}
					}
					// No other animation or tap is handled while the goat talks.
					return;
				}

				// 小屋の扉
				if( lockerFrame > 0 ) {
					// The counter advances one per frame and the sprite changes at 10, 20 and 30,
					// so a full swing takes 30 frames.
					lockerFrame++;
					// openLocker gives the direction: opening shows half, full, then the final
					// picture; closing shows full, half, then shut.
					if( openLocker ) {
						if( lockerFrame == 10 ) {
							// ドア半開き
							GameObject.Find("Scenes/02_01/Shed/Locker").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/locker","locker_1");
						}else if( lockerFrame == 20 ) {
							// ドア全開き
							GameObject.Find("Scenes/02_01/Shed/Locker").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/locker","locker_2");
						}else if( lockerFrame == 30 ) {
							// 消費済みか、未消費かでドア絵が違う
							GameObject.Find("Scenes/02_01/Shed/Locker").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/locker", SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.GetSchop ] ? "locker_4" : "locker_3" );
							// Back to zero releases the gate, so taps reach LeftClick again from
							// the next frame.
							lockerFrame=0;
						}
					}else {
						if( lockerFrame == 10 ) {
							// ドア全開き
							GameObject.Find("Scenes/02_01/Shed/Locker").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/locker","locker_2");
						}else if( lockerFrame == 20 ) {
							// ドア半開き
							GameObject.Find("Scenes/02_01/Shed/Locker").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/locker","locker_1");
						}else if( lockerFrame == 30 ) {
							// ドア閉じる
							GameObject.Find("Scenes/02_01/Shed/Locker").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/locker", "locker_0" );
							// Same reset as the opening path; the door now shows locker_0.
							lockerFrame = 0;
						}
					}
					return;
				}
				
				// 金庫の扉
				if( safeFrame > 0 ) {
					// Same three-step pattern as the locker. Here GetFork chooses between the
					// emptied and the stocked open picture.
					safeFrame++;
					if( openSafe ) {
						if( safeFrame == 10 ) {
							// ドア半開き
							GameObject.Find("Scenes/02_01/Shed/Safe").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/safe","safe_1");
						}else if( safeFrame == 20 ) {
							// ドア全開き
							GameObject.Find("Scenes/02_01/Shed/Safe").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/safe","safe_2");
						}else if( safeFrame == 30 ) {
							// 消費済みか、未消費かでドア絵が違う
							GameObject.Find("Scenes/02_01/Shed/Safe").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/safe", SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.GetFork ] ? "safe_4" : "safe_3" );
							safeFrame=0;
						}
					}else {
						if( safeFrame == 10 ) {
							// ドア全開き
							GameObject.Find("Scenes/02_01/Shed/Safe").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/safe","safe_2");
						}else if( safeFrame == 20 ) {
							// ドア半開き
							GameObject.Find("Scenes/02_01/Shed/Safe").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/safe","safe_1");
						}else if( safeFrame == 30 ) {
							// ドア閉じる
							GameObject.Find("Scenes/02_01/Shed/Safe").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/safe", "safe_0" );
							safeFrame = 0;
						}
					}
					return;
				}

				// 木箱
				if( wideBoxFrame > 0 ) {
					// The lid runs through four pictures at frames 10, 20, 30 and 40. There is no
					// closing direction.
					wideBoxFrame++;
					if( wideBoxFrame == 10 ) {
						GameObject.Find("Scenes/02_01/Shed/Widebox").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/widebox","widebox_2");
					}else if( wideBoxFrame == 20 ) {
						GameObject.Find("Scenes/02_01/Shed/Widebox").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/widebox","widebox_3");
					}else if( wideBoxFrame == 30 ) {
						GameObject.Find("Scenes/02_01/Shed/Widebox").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/widebox","widebox_4");
					}else if( wideBoxFrame == 40 ) {
						GameObject.Find("Scenes/02_01/Shed/Widebox").GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/widebox","widebox_5");
						wideBoxFrame = 0;
						// Setting OpenWideBoxTop only at the end means the next Widebox tap gives
						// the wheelbarrow instead of restarting the lid.
						Stage02.changeProgressFlag( DataManager.ProgressFlag.OpenWideBoxTop , true );
					}
					return;
				}
				
				// 一升瓶関係
				if( catchBottleAnimationFlag > 0 ) {
				
						// Phases 1 to 3 move the whole Gort object. From phase 4 on, only its Cat
						// child moves.
						GameObject animalGameObject;
						if( 4 > catchBottleAnimationFlag ) {
							animalGameObject = GameObject.Find("Scenes/02_01/CatAndGoatAnimation/Gort").gameObject;
						}else {
							animalGameObject = GameObject.Find("Scenes/02_01/CatAndGoatAnimation/Gort/Cat").gameObject;
						}
						
						// Each phase tests the position before moving, so the last step can
						// overshoot for one frame before it is snapped. Example in phase 2: y 2.9
						// is not above 3.0, so it moves to 3.2; on the next frame it is snapped to
						// 3.0 and phase 3 begins.
						if( catchBottleAnimationFlag == 1 ) {
							if( animalGameObject.transform.localPosition.y > -0.8f ) {
								animalGameObject.transform.localPosition = new Vector3( animalGameObject.transform.localPosition.x , -0.8f , animalGameObject.transform.localPosition.z );
								catchBottleAnimationFlag = 2;
								// 効果音再生
								SingletonMonoBehaviour<SoundManager>.Instance.callSound( SoundManager.Sound.Jump );
							}else {
								// Phase 1 rises 0.1 per frame to -0.8, then plays a jump sound.
								animalGameObject.transform.localPosition = new Vector3( animalGameObject.transform.localPosition.x , animalGameObject.transform.localPosition.y + 0.1f , animalGameObject.transform.localPosition.z );
							}
						}else if( catchBottleAnimationFlag == 2 ) {
							if( animalGameObject.transform.localPosition.y > 3.0f ) {
								animalGameObject.transform.localPosition = new Vector3( animalGameObject.transform.localPosition.x , 3.0f , animalGameObject.transform.localPosition.z );
								catchBottleAnimationFlag = 3;
							}else {
								// Phase 2 rises 0.3 per frame up to 3.0.
								animalGameObject.transform.localPosition = new Vector3( animalGameObject.transform.localPosition.x , animalGameObject.transform.localPosition.y + 0.3f , animalGameObject.transform.localPosition.z );
							}
						}else if( catchBottleAnimationFlag == 3 ) {
							if( animalGameObject.transform.localPosition.y < 2.61f ) {
								animalGameObject.transform.localPosition = new Vector3( animalGameObject.transform.localPosition.x , 2.61f , animalGameObject.transform.localPosition.z );
								catchBottleAnimationFlag = 4;
								// 効果音再生
								SingletonMonoBehaviour<SoundManager>.Instance.callSound( SoundManager.Sound.Jump );
							}else {
								// Phase 3 drops 0.2 per frame to 2.61 and plays the jump sound on
								// landing.
								animalGameObject.transform.localPosition = new Vector3( animalGameObject.transform.localPosition.x , animalGameObject.transform.localPosition.y - 0.2f , animalGameObject.transform.localPosition.z );
							}
						}else if( catchBottleAnimationFlag == 4 ) {
							if( animalGameObject.transform.localPosition.y > 5.0f ) {
								animalGameObject.transform.localPosition = new Vector3( animalGameObject.transform.localPosition.x , 5.0f , animalGameObject.transform.localPosition.z );
								catchBottleAnimationFlag = 5;
							}else {
								// Phases 4 and 5 move the cat left by 0.05 per frame, first up to
								// 5.0 and then down to 4.4, in an arc.
								animalGameObject.transform.localPosition = new Vector3( animalGameObject.transform.localPosition.x - 0.05f, animalGameObject.transform.localPosition.y + 0.1f , animalGameObject.transform.localPosition.z );
							}
						}else if( catchBottleAnimationFlag == 5 ) {
							if( animalGameObject.transform.localPosition.y < 4.4f ) {
								animalGameObject.transform.localPosition = new Vector3( animalGameObject.transform.localPosition.x , 4.4f , animalGameObject.transform.localPosition.z );
								catchBottleAnimationFlag = 6;
							}else {
								animalGameObject.transform.localPosition = new Vector3( animalGameObject.transform.localPosition.x - 0.05f, animalGameObject.transform.localPosition.y - 0.1f , animalGameObject.transform.localPosition.z );
							}
						}else if( catchBottleAnimationFlag == 6 ) {
							if( animalGameObject.transform.localPosition.x < -5.7f ) {
								animalGameObject.transform.localPosition = new Vector3( -5.7f , animalGameObject.transform.localPosition.y , animalGameObject.transform.localPosition.z );
								catchBottleAnimationFlag = 7;
								// 一升瓶をねこの子にする
								GameObject.Find("Scenes/02_01/Shed/Bottle").transform.parent = animalGameObject.transform;
								// ねこの向きを変える
								animalGameObject.transform.Rotate( new Vector3(0,180,0) );
								// 効果音再生
								SingletonMonoBehaviour<SoundManager>.Instance.callSound( SoundManager.Sound.Jump );
							}else {
								// Phase 6 slides left 0.1 per frame to x -5.7. There the bottle is
								// reparented to the cat, which is turned 180 degrees about y to
								// face back.
								animalGameObject.transform.localPosition = new Vector3( animalGameObject.transform.localPosition.x - 0.1f, animalGameObject.transform.localPosition.y , animalGameObject.transform.localPosition.z );
							}
						}else if( catchBottleAnimationFlag == 7 ) {
							if( animalGameObject.transform.localPosition.y < -8.5f ) {
								animalGameObject.transform.localPosition = new Vector3( animalGameObject.transform.localPosition.x , -8.5f, animalGameObject.transform.localPosition.z );
								catchBottleAnimationFlag = 8;
								// 一升瓶をねこのカゴに移動
								animalGameObject.transform.FindChild("Bottle").gameObject.SetActive( false );
								Stage02.changeProgressFlag(DataManager.ProgressFlag.GetBottle, true);
								// アイテム取得日操作
								ItemBehaviour.itemUI.useItem( DataManager.Item.CatAndGoat );								
								ItemBehaviour.itemUI.getItem( DataManager.Item.Bottle );								
															
							}else {
								// Phase 7 moves down and right, +0.1 x and -0.3 y per frame, to y
								// -8.5.
								animalGameObject.transform.localPosition = new Vector3( animalGameObject.transform.localPosition.x + 0.1f, animalGameObject.transform.localPosition.y - 0.3f , animalGameObject.transform.localPosition.z );
							}

						}else if( catchBottleAnimationFlag == 8 ) {
							if( animalGameObject.transform.localPosition.x > 6.5f ) {
								// Phase 8 runs right 0.3 per frame until x passes 6.5, then hides
								// the cat and ends the sequence.
								animalGameObject.SetActive( false );
								catchBottleAnimationFlag = 0;
							}else {
								animalGameObject.transform.localPosition = new Vector3( animalGameObject.transform.localPosition.x + 0.3f, animalGameObject.transform.localPosition.y , animalGameObject.transform.localPosition.z );
							}
						}
					return;
				}
								
				// マウスクリック
				if ( Input.GetMouseButtonDown( 0 ) ) {
					// Down, held and up are tested on their own, so one frame can run more than
					// one of these handlers.
					LeftClick();
				}
				// マウスドラッグ中
				if( Input.GetMouseButton(0) ) {
					LeftDrag();
				}
				// マウスクリック解除
				if ( Input.GetMouseButtonUp( 0 ) ) {
					LeftUp();
				}
		
		}
		/// <summary>
		/// 左クリック
		/// </summary>
		void LeftClick() {
			// マウスクリック位置の取得と変換
			Vector3 mousePos = Input.mousePosition;
			// Only the world point is hit-tested. The raw screen position is kept for the swipe
			// test in LeftDrag.
			Vector3 tapPoint = camera.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, 10f));
			// タップした位置情報を記録
			firstTapPoint = mousePos;
			// クリックした位置にオブジェクトがあるかチェックする
			Collider2D [] cols = Physics2D.OverlapPointAll (tapPoint);
			// クリックした位置にオブジェクトがあったときの処理をここに記述
			Collider2D col = null;
			// 配置されているColliderの数だけループ
			foreach( Collider2D colTemp in cols ) {
				// Picks one collider: any collider with a SpriteRenderer beats one without, and
				// among those the higher sortingOrder wins. Ties and two colliders without sprites
				// keep the first one found.
				if( col == null ) {
					col = colTemp;
				}else if( col.GetComponent<SpriteRenderer>() == null && colTemp.GetComponent<SpriteRenderer>() != null ) {
					// 新しく見つかったオブジェクトがSprite画像を持っているなら表示順に関係なく
					col = colTemp;
				}else if( col.GetComponent<SpriteRenderer>() != null && colTemp.GetComponent<SpriteRenderer>() != null && col.GetComponent<SpriteRenderer>().sortingOrder < colTemp.GetComponent<SpriteRenderer>().sortingOrder ) {
					// 見つけたオブジェクトの表示順が手前だったら
					col = colTemp;
				}
			}
			if ( col != null ) {
				// The tap is dispatched by the exact GameObject name. A name with no branch does
				// nothing.
				if( col.gameObject.name == "Colorkey" ) {
					// The colour puzzle opens only until OpenColorLock is set. After that, tapping
					// the key does nothing.
					if( !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.OpenColorLock ] ) {
						// 色kyパズルパネルを出す
						dispPazzle = true;
						GameObject.Find("Scenes/02_01").transform.FindChild("ColorKeyPanel").gameObject.SetActive(true);
						firstTapPoint = new Vector3();
						// サブウインドウ状態へ（位置変化なし・常時触れる）
						ItemBehaviour.displaySubWindow( true );					
					}
				}else if( col.gameObject.name == "Blackboard" ) {
					// Same pattern for the blackboard: a panel until ClearBlackBoard is set, and
					// nothing afterwards.
					if( !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.ClearBlackBoard ] ) {
						// 黒板パズルパネルを出す
						dispPazzle = true;
						GameObject.Find("Scenes/02_01").transform.FindChild("BlackBoardPanel").gameObject.SetActive(true);
						firstTapPoint = new Vector3();
						// サブウインドウ状態へ（位置変化なし・常時触れる）
						ItemBehaviour.displaySubWindow( true );					
					}
				}else if( col.gameObject.name == "Locker" ) {
					// The locker only opens once OpenColorLock, the colour key puzzle, is solved.
					// While it is open, the first tap takes the item if GetSchop is unset, and
					// later taps close it.
					if( SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.OpenColorLock ] ) {
						if( !openLocker ) {
							SingletonMonoBehaviour<SoundManager>.Instance.callSound( SoundManager.Sound.OpenLocker );
							openLocker = true;
							lockerFrame = 1;
						}else {
							if( !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.GetSchop ] ) {
								// The door is known to be still here, because Update returns while
								// lockerFrame runs. The sprite is swapped directly because the
								// opening animation ended on the stocked picture.
								col.gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/locker","locker_4");
								Stage02.changeProgressFlag( DataManager.ProgressFlag.GetSchop , true );
								ItemBehaviour.itemUI.getItem( DataManager.Item.Schop );
							}else {
								SingletonMonoBehaviour<SoundManager>.Instance.callSound( SoundManager.Sound.OpenLocker );					
								openLocker = false;
								lockerFrame = 1;	
							}
						}
					}else {
                        // Tapping the locker before the colour lock is solved only shows a
                        // comment.
                        ItemBehaviour.dispPigComment(PigComment.CommentID.NotOpen);
						
					}
				
				}else if( col.gameObject.name == "Safe" ) {
					// Until OpenSafeLock is set, a tap opens the button-key panel instead of the
					// door.
					if( !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.OpenSafeLock ] ) {
						// ボタンキーパズルパネルを出す
						dispPazzle = true;
						GameObject.Find("Scenes/02_01").transform.FindChild("ButtonKeyPanel").gameObject.SetActive(true);
						firstTapPoint = new Vector3();
						// サブウインドウ状態へ（位置変化なし・常時触れる）
						ItemBehaviour.displaySubWindow( true );
					}else {
						// Once OpenSafeLock is set the safe behaves like the locker: a tap opens
						// it, a tap takes the fork, a tap closes it.
						if( !openSafe ) {
							SingletonMonoBehaviour<SoundManager>.Instance.callSound( SoundManager.Sound.OpenSafe );
							openSafe = true;
							safeFrame = 1;
						}else {
							if( !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.GetFork ] ) {
								// The same direct swap as the locker: the open safe is drawn empty
								// as the fork is taken.
								col.gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite("02/01/safe","safe_4");
								Stage02.changeProgressFlag( DataManager.ProgressFlag.GetFork , true );
								ItemBehaviour.itemUI.getItem( DataManager.Item.Fork );
							}else {
								SingletonMonoBehaviour<SoundManager>.Instance.callSound( SoundManager.Sound.OpenSafe );					
								openSafe = false;
								safeFrame = 1;							
							}
						}
					}
				}else if( col.gameObject.name == "Widebox" ) {
					// The dial panel is shown until OpenWideBoxLock is set. After that, taps work
					// the lid and the contents.
					if( !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.OpenWideBoxLock ] ) {
						// ダイアルパズルパネルを出す
						dispPazzle = true;
						GameObject.Find("Scenes/02_01").transform.FindChild("DialPanel").gameObject.SetActive(true);
						firstTapPoint = new Vector3();
						// サブウインドウ状態へ（位置変化なし・常時触れる）
						ItemBehaviour.displaySubWindow( true );
					}else {
						// OpenWideBoxTop is set when the lid animation ends. After that, taps give
						// the wheelbarrow once, guarded by GetWheelBarrow.
						if( !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.OpenWideBoxTop ] ) {
							// 蓋をあける
							SingletonMonoBehaviour<SoundManager>.Instance.callSound( SoundManager.Sound.OpenWidebox );
							// Only starts the lid. Update blocks taps until frame 40, when
							// OpenWideBoxTop is set.
							wideBoxFrame = 1;
						}else {
							if( !SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.GetWheelBarrow ] ) {
								// GetWheelBarrow guards the grant, so later taps on the open box
								// do nothing.
								Stage02.changeProgressFlag( DataManager.ProgressFlag.GetWheelBarrow , true );
								ItemBehaviour.itemUI.getItem( DataManager.Item.Wheelbarrow );
							}
						}
						// Zeroed in both branches, so this tap can't begin a swipe out of the
						// scene.
						firstTapPoint = new Vector3();
					}
				}else if( col.gameObject.name == "Bottle" ) {
					// The sequence starts only while CatAndGoat is the selected item. Otherwise
					// the tap plays the bottle sound and shows a comment.
					if( ItemBehaviour.itemUI.selectItem == DataManager.Item.CatAndGoat ){
						catchBottleAnimationFlag = 1;
						// Sets the same movePlace value that LeftDrag sets before leaving for
						// Stage01.
						SingletonMonoBehaviour<DataManager>.Instance.movePlace = 1;
						GameObject.Find("Scenes/02_01").transform.FindChild("CatAndGoatAnimation").gameObject.SetActive(true);
					}else {
						// 効果音再生
						SingletonMonoBehaviour<SoundManager>.Instance.callSound( SoundManager.Sound.Bottle );
                        ItemBehaviour.dispPigComment(PigComment.CommentID.NotReach);					
					}
					
				}else if( col.gameObject.name == "Paint" ) {
                    ItemBehaviour.dispPigComment(PigComment.CommentID.Paint);					
				}else if( col.gameObject.name == "Formula" ) {
                    ItemBehaviour.dispPigComment(PigComment.CommentID.NotRead);					
				}else if( col.gameObject.name == "Goat" ) {
					// 効果音再生
					SingletonMonoBehaviour<SoundManager>.Instance.callSound( SoundManager.Sound.Goat );
					// テキスト表示
					GameObject.Find("Canvas/Text/AnimalTalk").GetComponent<RubyText>().setText( GoatTalk[DataManager.Language,0] );
					goatTalkFrame = 1;
					goatTalk = 0;
					GameObject.Find("Scenes/02_01/GortShadow").gameObject.transform.FindChild("Balloon").gameObject.SetActive( true );					
										
				}
			}
		}
		/// <summary>
		/// ドラッグ中
		/// </summary>
		void LeftDrag() {
			// マウスポジションを取得してワールド座標に変換
			Vector3 mousePos = Input.mousePosition;
			// A swipe leaves the scene: the press must start above 200 pixels from the screen
			// bottom and the pointer must now be more than 100 pixels lower. Example: a press at y
			// 500 dragged to 390 gives -110 and leaves.
			Vector3 tapPoint = camera.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, 10.0f));
		
			// 移動
			if( firstTapPoint.y > 200 && mousePos.y-firstTapPoint.y < -100 ) {
				// 移動音再生
				SingletonMonoBehaviour<SoundManager>.Instance.callSound( SoundManager.Sound.Move );			
				// ステージ遷移のため操作を停止です
				ItemBehaviour.TouchEnable = false;
				// 小屋から移動したことを記録しておく　次の画面でを表示するのに使用
				SingletonMonoBehaviour<DataManager>.Instance.movePlace = 1;
				// フェード開始
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(  "Stage01" , 1.0f );
			}
		}
		/// <summary>
		/// クリック解除
		/// </summary>
		void LeftUp() {
			// マウスポジションを取得してワールド座標に変換
			Vector3 mousePos = Input.mousePosition;
			// Zeroing on release means a new drag can only count from a fresh press.
			Vector3 tapPoint = camera.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, 10.0f));
			// タップした位置情報をゼロに
			firstTapPoint = new Vector3();
		}
		// パズルを閉じる
		public void closePazzle( int pazzleID ) {
			// Ids 0 to 3 select the colour key, blackboard, button key and dial panels. Any other
			// id hides no panel but still clears the flags. DelayTap swallows the release of the
			// closing tap.
			dispPazzle = false;
			ItemBehaviour.DelayTap = true;			
			// ウインドウ状態へ
			ItemBehaviour.displaySubWindow( false );
			if( pazzleID == 0 ) {
				// 色kyパズルパネルを閉じる
				GameObject.Find("Scenes/02_01").transform.FindChild("ColorKeyPanel").gameObject.SetActive(false);			
			}else if( pazzleID == 1 ) {
				// 黒板パズルパネル
				GameObject.Find("Scenes/02_01").transform.FindChild("BlackBoardPanel").gameObject.SetActive(false);			
			}else if( pazzleID == 2 ) {
				// ボタンキーパズルパネルを閉じる
				GameObject.Find("Scenes/02_01").transform.FindChild("ButtonKeyPanel").gameObject.SetActive(false);
			}else if( pazzleID == 3 ) {
				// ダイアルパズルパネルを閉じる
				GameObject.Find("Scenes/02_01").transform.FindChild("DialPanel").gameObject.SetActive(false);
			}
			
			// When the closed puzzle has just set its flag, the door starts opening right away.
			// DelayTap is cleared because Update returns before the door counters while it is set,
			// so the animation would otherwise wait for the release.
			if( pazzleID == 0 && SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.OpenColorLock ] ) {
				SingletonMonoBehaviour<SoundManager>.Instance.callSound( SoundManager.Sound.OpenLocker );
				openLocker = true;
				lockerFrame = 1;
				ItemBehaviour.DelayTap = false;				
			}else if( pazzleID == 2 && SingletonMonoBehaviour<DataManager>.Instance.progressFlags[ (int)DataManager.ProgressFlag.OpenSafeLock ] ) {
				// The button-key puzzle opens the safe the same way. Ids 1 and 3 have no follow-up
				// here, so the box lid opens on a later Widebox tap.
				SingletonMonoBehaviour<SoundManager>.Instance.callSound( SoundManager.Sound.OpenSafe );
				openSafe = true;
				safeFrame = 1;
				ItemBehaviour.DelayTap = false;				
			}
		}
}
