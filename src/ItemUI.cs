/*
 * Drives the bottom item strip, the item detail popup with item combining, and the ad-paid hint
 * sequence of a Unity scene. Update polls the mouse each frame. A press on a frame becomes a short
 * tap that selects the item, a hold of over 20 frames that opens the detail view, or a horizontal
 * drag that scrolls the strip; tapping the pig with a helmet or goggles selected equips it and
 * saves progress. Held items live in the shared DataManager.HavingItemList, which getItem and
 * useItem change and reloadItemList redraws into the ten frames. Tapping the beehive plays a
 * rewarded video through AdstirVideoReward: OnClose starts the bee animation stepped by
 * hintProcess on the first reward and reveals the answer on a later one, while showLoading blocks
 * all input through DataManager.AllTouchEnable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class ItemUI : MonoBehaviour {
	/// <summary>
	/// Camera under UI that maps mouse positions to world points for the 2D collider hit tests.
	/// </summary>
	private Camera camera;
	/// <summary>
	/// World point of the last press; while scrolling it is updated each frame so the strip moves
	/// only by the movement since the previous frame.
	/// </summary>
	private Vector3 lastTapPoint;
	/// <summary>
	/// Frame pressed but not yet resolved. A drag past 0.15 units or a long tap sets it to null, so
	/// only an unresolved press counts as a short tap on release.
	/// </summary>
	private GameObject tapObject;
	public GameObject ItemFrameBase;
	public bool enableDispItemDetail = true;
	/// <summary>
	/// The kMaxItems frame objects created in Start; frame n shows HavingItemList[n].
	/// </summary>
	private List<GameObject> ItemList = new List<GameObject>();
	/// <summary>
	/// Frame n sits at x = -2.56 + 1.26 * n, so the tenth frame (n = 9) is at 8.78.
	/// </summary>
	private const float kItemFrameWidth = 1.26f;
	private const float kItemFrameStartX = -2.56f;
	/// <summary>
	/// Frames a press must be held before it opens the detail view; hintProcess also uses it as the
	/// wait between its timed steps.
	/// </summary>
	private const int kLongTapFrame = 20;
	private int longTapFrames = 0;
	private bool isDispItemDetail = false;
	public const int kMaxItems = 10;
	/// <summary>
	/// Item chosen by a short tap, or None; LeftUp pairs it with detailItem when combining.
	/// </summary>
	public DataManager.Item selectItem;
	/// <summary>
	/// Item shown in the detail view opened by a long tap.
	/// </summary>
	private DataManager.Item detailItem;
	/// <summary>
	/// True while a press that began on a frame is held; LeftDrag scrolls the strip only while it
	/// is set.
	/// </summary>
	private bool itemFrameOperate = false;

	public ItemBehaviour itemDelegate;
	/// <summary>
	/// Hint state: 0 idle, 1 beehive lowers, 2 bee flies in, 3 and 4 timed reveals, 5 waits for a
	/// tap, 6 bee flies out, 7 beehive rises. Any nonzero value makes Update run only hintProcess.
	/// </summary>
	private int hintOperate = 0;
	/// <summary>
	/// Frame counter for the timed hint states 3 and 4.
	/// </summary>
	private int hintFrames = 0;
	/// <summary>
	/// False until a reward has started the bee sequence; once it is set, a further completed
	/// reward reveals the answer instead.
	/// </summary>
	private bool displayHint = false;

	/// <summary>
	/// Set by didCompleteRewardedVideo; didCloseRewardedVideo acts only when it is set, then clears
	/// it.
	/// </summary>
	private bool displayVideoAd;

	// AdStir
	public const string MEDIA_ID = "YOUR_MEDIA_ID";
	public const string UNITY_ADS_GAME_ID = "YOUR_UNITY_ADS_GAME_ID";
	private const string media = "YOUR_ADSTIR_MEDIA_ID";
	/// <summary>
	/// Ad spot number passed to Init, Load and Show.
	/// </summary>
	private const int spot = 3;
	private AdstirVideoReward videoReward;
	/// <summary>
	/// Set by OnLoad and cleared by a completed, cancelled or failed video; Show plays only while
	/// it is set.
	/// </summary>
	private bool loaded = false;
	/// <summary>
	/// Set by OnApplicationPause so the next Update resumes the ad SDK once.
	/// </summary>
	private bool paused = false;
	/// <summary>
	/// Set after Init, so the pause and resume calls never reach AdstirVideoReward before it is
	/// initialized.
	/// </summary>
	private bool initialized = false;
	/// <summary>
	/// Set by OnComplete and cleared by Show, so OnClose grants a reward only for the video just
	/// played.
	/// </summary>
	private bool complete = false;

	// Use this for initialization
	void Start () {
		// Language 0 hides the HintWord child; any other language swaps in the beehive_en sprite.
		if (DataManager.Language == 0) {
			GameObject.Find ("UI").transform.FindChild ("Hint/Borad/HintWord").gameObject.SetActive (false);
		} else {
			GameObject.Find ("UI").transform.FindChild ("Hint/Beehive").gameObject.GetComponent<SpriteRenderer> ().sprite
				= itemDelegate.getSpr("Common", "beehive_en");
		}

		GameObject itemBase = GameObject.Find ("UI/Item").gameObject;
		// Frames are parented under UI/Item, so LeftDrag scrolls them all by moving that one
		// parent.
		for ( int cnt = 0 ; cnt < kMaxItems ; cnt++ ) {
			GameObject ItemFrame = GameObject.Instantiate ( ItemFrameBase );
			ItemFrame.transform.parent = itemBase.transform;
			ItemFrame.transform.localPosition = new Vector3 ( kItemFrameStartX + kItemFrameWidth * cnt, -3.65f, 0.0f );
			ItemList.Add ( ItemFrame );
		}
		camera = GameObject.Find ("UI/Camera").gameObject.GetComponent<Camera> ();

		// EquipHelmet and EquipGoggles are the flags LeftClick sets when the helmet or goggles are
		// equipped, so equipment reappears on scene load.
		if ( SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipHelmet] ) {
			GameObject.Find ("UI/Pig/pig").transform.FindChild ("helmet").gameObject.SetActive ( true ) ;
		}
		if ( SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipGoggles] ) {
			GameObject.Find ("UI/Pig/pig").transform.FindChild ("goggles").gameObject.SetActive ( true ) ;
		}

		// Must follow the creation loop, since it fills the frames with the held items' sprites.
		reloadItemList() ;

		Debug.Log ( "Adstir init." ) ;
		AdstirVideoReward.Init(media, new int[]{ spot });
		// Callbacks are assigned before the first AdstirLoad so OnLoad can record that the spot
		// has loaded.
		AdstirVideoReward.OnLoad = OnLoad;
		AdstirVideoReward.OnFailToLoad = OnFailToLoad;
		AdstirVideoReward.OnComplete = OnComplete;
		AdstirVideoReward.OnCancel = OnCancel;
		AdstirVideoReward.OnClose = OnClose;

		initialized = true;

		AdstirLoad();
	}

	// Update is called once per frame
	void Update () {
		// Runs once on the first Update after OnApplicationPause set the flag, before anything
		// that can return early.
		if ( paused ){
			Debug.Log( "AndroidResume." ) ;
			paused = false ;
			if ( initialized ) {
				AdstirVideoReward.AndroidResume();
			}
		}
		// showLoading(true) clears AllTouchEnable, so no item or hint input is read while an ad is
		// loading or playing.
		if ( !DataManager.AllTouchEnable ) {
			return ;
		}
		if ( hintOperate > 0 ) {
			hintProcess() ;
			return ;
		}

		// Counts Updates since the last press, which LeftClick resets to 0. The check below fires
		// when the count reaches 21, that is, on the 21st Update after the press.
		longTapFrames++ ;
		if ( enableDispItemDetail && tapObject && kLongTapFrame < longTapFrames ) {
			for ( int cnt = 0 ; cnt < ItemList.Count ; cnt++ ) {
				// Only a frame whose index holds an item opens the detail view, but tapObject is
				// cleared either way, so releasing after a long press never counts as a tap.
				if ( tapObject == ItemList[cnt] && cnt < SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Count ) {
					longTapItem ( SingletonMonoBehaviour<DataManager>.Instance.HavingItemList[cnt] ) ;
					break ;
				}
			}
			tapObject = null ;
		}

		// GetMouseButton is also true on the press frame, so LeftDrag runs right after LeftClick,
		// with zero movement.
		if ( Input.GetMouseButtonDown ( 0 ) ) {
			LeftClick() ;
		}
		if ( Input.GetMouseButton ( 0 ) ) {
			LeftDrag() ;
		}
		if ( Input.GetMouseButtonUp ( 0 ) ) {
			LeftUp() ;
		}
	}

	private void LeftClick() {
		Vector3 mousePosition = Input.mousePosition ;
		// Depth 10 is passed to ScreenToWorldPoint; the 2D overlap test uses only x and y.
		Vector3 tapPoint = this.camera.ScreenToWorldPoint ( new Vector3 ( mousePosition.x, mousePosition.y, 10f ) );
		lastTapPoint = tapPoint;
		Collider2D[] hitColliders = Physics2D.OverlapPointAll( tapPoint ) ;
		// Visits every collider under the point, but a frame hit returns at once, so colliders
		// after it in the array are ignored.
		foreach ( Collider2D collider in hitColliders ){
			if ( collider.name == "pig" ) {
				// With the helmet or goggles selected, tapping the pig sets the progress flag and
				// shows the gear. useItem then consumes the item and resets the selection to None.
				if ( selectItem == DataManager.Item.Helmet ) {
					SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipHelmet] = true ;
					GameObject.Find ("UI/Pig/pig").transform.FindChild ("helmet").gameObject.SetActive ( true ) ;
					useItem ( DataManager.Item.Helmet ) ;
					ItemBehaviour.dispPigComment ( PigComment.CommentID.EquipHelmet ) ;
				}
				else if ( selectItem == DataManager.Item.Goggles ) {
					SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.EquipGoggles] = true ;
					GameObject.Find ("UI/Pig/pig").transform.FindChild ("goggles").gameObject.SetActive ( true ) ;
					useItem ( DataManager.Item.Goggles ) ;
					ItemBehaviour.dispPigComment ( PigComment.CommentID.EquipGoggles ) ;
				}
				// Any tap on the pig in a scene named Stage01 to Stage04 saves that stage number
				// with ItemBehaviour.CurrentSceneNo; other scene names containing Stage leave
				// stage at 0 and save nothing.
				if ( Application.loadedLevelName.Contains ( "Stage" ) ) {
					int stage = 0 ;
					int scene = 0 ;
					if ( Application.loadedLevelName.Equals ( "Stage01" ) ) {
						stage = 1 ;
						scene = ItemBehaviour.CurrentSceneNo ;
					}
					else if ( Application.loadedLevelName.Equals ( "Stage02" ) ) {
						stage = 2 ;
						scene = ItemBehaviour.CurrentSceneNo ;
					}
					else if ( Application.loadedLevelName.Equals ( "Stage03" ) ) {
						stage = 3 ;
						scene = ItemBehaviour.CurrentSceneNo ;
					}
					else if ( Application.loadedLevelName.Equals ( "Stage04" ) ) {
						stage = 4 ;
						scene = ItemBehaviour.CurrentSceneNo ;
					}
					if ( 0 < stage ) {
						DataManager.saveData ( stage, scene ) ;
					}
				}
			}
			else if ( collider.name.Contains ( "ItemFrame" ) && !itemDelegate.checkChangingScene() ) {
				tapObject = collider.gameObject ;
				longTapFrames = 0 ;
				itemFrameOperate = true ;
				this.itemDelegate.changeTouchEnable ( false );
				return ;
			}
			else if ( collider.name == "DetailClose" && isDispItemDetail ) {
				closeDetailView ( ) ;
			}
			else if ( itemDelegate.CheckHintEnable() && collider.name == "Beehive" ) {
				if ( !this.loaded ) {
					Debug.Log ( "Adstir not loaded." );
					AdstirVideoReward.Load(spot);
					dispAdError();
					return ;
				}
				showLoading(true);
				this.displayHint = false;
				this.displayVideoAd = false;
				Show();
			}
		}
	}

	private void LeftDrag() {
		Vector3 mousePosition = Input.mousePosition ;
		Vector3 tapPoint = this.camera.ScreenToWorldPoint ( new Vector3 ( mousePosition.x, mousePosition.y, 10f ) );
		// Only horizontal movement counts; moving more than 0.15 world units from the press point
		// turns the press into a scroll.
		float distance = Mathf.Abs ( tapPoint.x - lastTapPoint.x ) ;
		if ( 0.15f < distance ) {
			tapObject = null;
		}
		// lastTapPoint is updated only while scrolling, so before the threshold is passed the
		// distance is measured from the press point.
		if ( null == tapObject && itemFrameOperate ) {
			GameObject itemBase = GameObject.Find ("UI/Item").gameObject ;
			float newPos = itemBase.transform.localPosition.x + ( tapPoint.x - lastTapPoint.x ) ;
			// With 10 frames the strip's x is kept between 0 and -(1.26 * 5) + 0.08 = -6.22, so it
			// scrolls left by at most five frame widths less 0.08.
			if ( 0 < newPos ) {
				newPos = 0 ;
			}
			else if ( newPos < - ( kItemFrameWidth * ( ItemList.Count - 5 ) ) +0.08f ) {
				newPos = - ( kItemFrameWidth * ( ItemList.Count - 5 ) ) +0.08f ;
			}
			itemBase.transform.localPosition = new Vector3 ( newPos, itemBase.transform.localPosition.y, itemBase.transform.localPosition.z ) ;
			lastTapPoint = tapPoint;
		}
	}

	private void LeftUp() {
		Vector3 mousePosition = Input.mousePosition ;
		Vector3 tapPoint = this.camera.ScreenToWorldPoint ( new Vector3 ( mousePosition.x, mousePosition.y, 10f ) );
		bool tapDetail = false ;
		Collider2D[] hitColliders = Physics2D.OverlapPointAll ( tapPoint ) ;
		// Records whether the release lands on the ItemDetail sprite of the open detail view.
		foreach ( Collider2D collider in hitColliders ){
			if ( collider.name == "ItemDetail" ) {
				tapDetail = true ;
			}
		}
		if ( isDispItemDetail && tapDetail ) {
			// detailItem is the long-pressed item and selectItem the one picked by an earlier
			// short tap, so each pair works in either order. Whip1 upgrades alone, whatever is
			// selected; Whip2 with Rope needs the GetReins flag. A release on the image with no
			// matching recipe leaves the view open.
			if ( (detailItem == DataManager.Item.Goat && selectItem == DataManager.Item.Cat )
			    || ( selectItem == DataManager.Item.Goat && detailItem == DataManager.Item.Cat ) ) {
				// closeDetailView must run before getItem. It hides the mask and shows Hint, and
				// getItem then shows the mask again and hides Hint behind the get popup; in the
				// other order the popup would be left unmasked with Hint visible.
				closeDetailView ( ) ;
				useItem ( DataManager.Item.Goat ) ;
				useItem ( DataManager.Item.Cat ) ;
				getItem ( DataManager.Item.CatAndGoat ) ;
			}
			else if ( detailItem == DataManager.Item.Whip1 ) {
				closeDetailView ( ) ;
				useItem ( DataManager.Item.Whip1 ) ;
				getItem ( DataManager.Item.Whip2 ) ;
			}
			else if ( SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)DataManager.ProgressFlag.GetReins] &&
			         (( detailItem == DataManager.Item.Whip2 && selectItem == DataManager.Item.Rope )
			    	||( selectItem == DataManager.Item.Whip2 && detailItem == DataManager.Item.Rope )) ) {
				closeDetailView ( ) ;
				useItem ( DataManager.Item.Whip2 ) ;
				useItem ( DataManager.Item.Rope ) ;
				getItem ( DataManager.Item.Whip3 ) ;
			}
			else if ( (detailItem == DataManager.Item.Whip3 && selectItem == DataManager.Item.Carrot )
			         || ( selectItem == DataManager.Item.Whip3 && detailItem == DataManager.Item.Carrot ) ) {
				closeDetailView ( ) ;
				useItem ( DataManager.Item.Whip3 ) ;
				useItem ( DataManager.Item.Carrot ) ;
				getItem ( DataManager.Item.Whip4 ) ;
			}
		}

		// A press that still holds tapObject was neither dragged nor long-pressed, so it selects
		// that frame.
		if ( null != tapObject ) {
			tapItem ( tapObject ) ;
		}
		// After a long press the detail view keeps touch disabled, and closeDetailView restores it
		// instead.
		if ( itemFrameOperate && !isDispItemDetail ) {
			this.itemDelegate.changeTouchEnable ( true );
		}
		tapObject = null ;
		itemFrameOperate = false ;
	}

	private void hintProcess() {
		if ( hintOperate == 1 ) {
			// The beehive drops 0.2 per frame and is clamped at y 4.84, where the bee appears, its
			// sound plays and the state moves to 2.
			GameObject beehive = GameObject.Find ("UI/Hint/Beehive").gameObject ;
			beehive.transform.localPosition = new Vector3 ( beehive.transform.localPosition.x, beehive.transform.localPosition.y - 0.2f, beehive.transform.localPosition.z ) ;
			if ( beehive.transform.localPosition.y < 4.84f ) {
				beehive.transform.localPosition = new Vector3 ( beehive.transform.localPosition.x, 4.84f, beehive.transform.localPosition.z ) ;
				GameObject.Find ("UI/Hint").gameObject.transform.FindChild ( "bee" ).gameObject.SetActive ( true ) ;
				hintOperate = 2 ;
				SingletonMonoBehaviour<SoundManager>.Instance.callSound ( SoundManager.Sound.Bee ) ;
			}
		}
		else if ( hintOperate == 2 ) {
			GameObject bee = GameObject.Find ("UI/Hint/bee").gameObject ;
			// The bee grows 0.05 per frame and descends 0.18, drifting left above y 3.32, right
			// down to 2.32 and left below that. Once under 1.15 it snaps to (1.83, 1.15) at scale
			// 1 and the hint board appears.
			bee.transform.localScale = new Vector3 ( bee.transform.localScale.x + 0.05f, bee.transform.localScale.y + 0.05f, bee.transform.localScale.z ) ;
			float shift = 0f ;
			if ( bee.transform.localPosition.y > 3.32f ) {
				shift = -0.1f ;
			}
			else if ( bee.transform.localPosition.y > 2.32f ) {
				shift = 0.08f ;
			}
			else {
				shift =-0.11f ;
			}

			bee.transform.localPosition = new Vector3 ( bee.transform.localPosition.x + shift, bee.transform.localPosition.y - 0.18f, bee.transform.localPosition.z ) ;
			if ( bee.transform.localPosition.y < 1.15f ) {
				bee.transform.localScale = new Vector3 ( 1.0f, 1.0f, 1f ) ;
				bee.transform.localPosition = new Vector3 ( 1.83f, 1.15f, bee.transform.localPosition.z ) ;
				hintOperate = 3 ;
				GameObject.Find ("UI/Hint").gameObject.transform.FindChild ( "Borad" ).gameObject.GetComponent<SpriteRenderer>().sprite = itemDelegate.getSpr("Common", "hint");
				GameObject.Find ("UI/Hint").gameObject.transform.FindChild ( "Borad" ).gameObject.SetActive ( true ) ;
				hintFrames = 0 ;
			}
		}
		else if ( hintOperate == 3 ) {
			// After 21 frames the hint text is set from DataManager.GetHint(false); after 21 more,
			// state 4 shows the answer buttons.
			hintFrames++ ;
			if ( hintFrames > kLongTapFrame ) {
				hintFrames = 0 ;
				hintOperate = 4 ;
				GameObject.Find ("Canvas/Hint").gameObject.transform.FindChild ( "HintText" ).gameObject.SetActive ( true ) ;
				GameObject.Find ("Canvas/Hint").gameObject.transform.FindChild ( "HintText" ).gameObject.GetComponent<RubyText>().setText(DataManager.GetHint(false));
			}
		}
		else if ( hintOperate == 4 ) {
			hintFrames++ ;
			if ( hintFrames > kLongTapFrame ) {
				hintFrames = 0 ;
				hintOperate = 5 ;
				GameObject.Find ("UI/Hint").gameObject.transform.FindChild ( "AnswerButton" ).gameObject.SetActive ( true ) ;
				GameObject.Find ("Canvas/Hint").gameObject.transform.FindChild ( "Button" ).gameObject.SetActive ( true ) ;
			}
		}
		else if ( hintOperate == 5 ) {
			// A tap on AnswerButton starts another video through Show and a tap on the board does
			// nothing. Any other tap hides the board, buttons and text and starts the bee's exit.
			// The state stays 5 while the video plays.
			if ( Input.GetMouseButtonDown ( 0 ) ) {
				Vector3 mousePosition = Input.mousePosition ;
				Vector3 tapPoint = this.camera.ScreenToWorldPoint ( new Vector3 ( mousePosition.x, mousePosition.y, 10f ) );
				lastTapPoint = tapPoint;

				Collider2D[] hitColliders = Physics2D.OverlapPointAll( tapPoint ) ;
				bool closeHint = true ;
				foreach ( Collider2D collider in hitColliders ){
					if ( collider.name == "AnswerButton" ) {
						Show() ;
						closeHint = false ;
					}
					else if ( collider.name == "Borad" ) {
						closeHint = false ;
					}
				}
				if ( closeHint ) {
					Debug.Log ( "close!" ) ;
					hintOperate = 6 ;
					GameObject.Find ("UI/Hint").gameObject.transform.FindChild ( "AnswerButton" ).gameObject.SetActive ( false ) ;
					GameObject.Find ("Canvas/Hint").gameObject.transform.FindChild ( "Button" ).gameObject.SetActive ( false ) ;
					GameObject.Find ("Canvas/Hint").gameObject.transform.FindChild ( "HintText" ).gameObject.SetActive ( false ) ;
					GameObject.Find ("UI/Hint").gameObject.transform.FindChild ( "Borad" ).gameObject.SetActive ( false ) ;
				}
			}
		}
		else if ( hintOperate == 6 ) {
			GameObject bee = GameObject.Find ("UI/Hint/bee").gameObject ;
			// Mirrors state 2: the bee shrinks and rises 0.18 per frame with reversed drift until
			// above 4.32, where it is reset to scale 0.1 at (2.59, 4.32) and hidden.
			bee.transform.localScale = new Vector3 ( bee.transform.localScale.x - 0.05f, bee.transform.localScale.y - 0.05f, bee.transform.localScale.z ) ;
			float shift = 0f ;
			if ( bee.transform.localPosition.y > 3.32f ) {
				shift = 0.1f ;
			}
			else if ( bee.transform.localPosition.y > 2.32f ) {
				shift = -0.08f ;
			}
			else {
				shift = 0.11f ;
			}
			bee.transform.localPosition = new Vector3 ( bee.transform.localPosition.x + shift, bee.transform.localPosition.y + 0.18f, bee.transform.localPosition.z ) ;

			if ( bee.transform.localPosition.y > 4.32f ) {
				bee.transform.localScale = new Vector3 ( 0.1f, 0.1f, 1f ) ;
				bee.transform.localPosition = new Vector3 ( 2.59f, 4.32f, bee.transform.localPosition.z ) ;
				hintOperate = 7 ;
				bee.SetActive ( false ) ;
			}
		}
		else if ( hintOperate == 7 ) {
			GameObject beehive = GameObject.Find ("UI/Hint/Beehive").gameObject ;
			// The beehive rises back to 6.49. Then the mask is removed, touch and
			// ItemBehaviour.DelayTap are released, and the state returns to 0 so Update reads
			// normal input again.
			beehive.transform.localPosition = new Vector3 ( beehive.transform.localPosition.x, beehive.transform.localPosition.y + 0.2f, beehive.transform.localPosition.z ) ;
			if ( beehive.transform.localPosition.y > 6.49f ) {
				beehive.transform.localPosition = new Vector3 ( beehive.transform.localPosition.x, 6.49f, beehive.transform.localPosition.z ) ;
				GameObject.Find ("UI/Hint").transform.FindChild ( "Mask" ).gameObject.SetActive ( false ) ;
				this.itemDelegate.changeTouchEnable ( true );
				ItemBehaviour.DelayTap = false ;
				hintOperate = 0 ;
				GameObject.Find ("Canvas").transform.FindChild ( "Text" ).gameObject.SetActive ( true ) ;
			}
		}
	}

	/// <summary>
	/// Fills the detail frame with the item's sprite and with its name and comment, both looked up
	/// by DataManager.Language and item index. It hides Text and Hint and disables touch until
	/// closeDetailView undoes each of these steps.
	/// </summary>
	private void longTapItem ( DataManager.Item item ) {
		this.itemDelegate.dispMask ( true );
		GameObject detail = GameObject.Find ("UI").transform.FindChild ( "DetailFrame" ).gameObject ;
		detail.GetComponent<SpriteRenderer>().sprite = itemDelegate.getSpr("Common/Item", "bg_item_detail");
		detail.SetActive ( true ) ;
		detail.transform.FindChild ( "ItemDetail" ).gameObject.GetComponent<SpriteRenderer>().sprite = itemDelegate.getSpr("Common/Item", DataManager.kItemFileName[(int)item]);

		isDispItemDetail = true ;
		detailItem = item ;
		string itemName = DataManager.kItemName[DataManager.Language, (int)item] ;
		string comment = DataManager.kItemComment[DataManager.Language, (int)item] ;

		GameObject.Find ("Canvas/DetailItem/ItemName").GetComponent<RubyText>().setText(itemName);
		GameObject.Find ("Canvas/DetailItem/ItemComment").GetComponent<RubyText>().setText(comment);
		GameObject.Find ("Canvas").transform.FindChild ( "Text" ).gameObject.SetActive ( false ) ;
		GameObject.Find ("UI").transform.FindChild ( "Hint" ).gameObject.SetActive ( false ) ;

		this.itemDelegate.changeTouchEnable ( false );
	}

	private void closeDetailView() {
		isDispItemDetail = false ;
		this.itemDelegate.changeTouchEnable ( true );
		this.itemDelegate.dispMask ( false ) ;
		GameObject.Find ("UI").transform.FindChild ( "DetailFrame" ).gameObject.SetActive ( false ) ;
		GameObject.Find ("Canvas/DetailItem/ItemName").GetComponent<RubyText>().setText(string.Empty);
		GameObject.Find ("Canvas/DetailItem/ItemComment").GetComponent<RubyText>().setText(string.Empty);
		GameObject.Find ("Canvas").transform.FindChild ( "Text" ).gameObject.SetActive ( true ) ;
		GameObject.Find ("UI").transform.FindChild ( "Hint" ).gameObject.SetActive ( true ) ;
	}
	/// <summary>
	/// Highlights the frame equal to item and resets every other frame. The selection becomes the
	/// held item at that index, or None for null, a non-frame or an empty frame; tapping the
	/// selected frame again keeps it selected.
	/// </summary>
	private void tapItem ( GameObject item ) {
		this.selectItem = DataManager.Item.None;
		for ( int cnt = 0 ; cnt < ItemList.Count ; cnt++ ) {
			if ( item == ItemList[cnt] && cnt < SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Count ) {
				SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Select);
				ItemList[cnt].GetComponent<SpriteRenderer>().sprite = itemDelegate.getSpr("Common/Item", "fr_item_1");
				this.selectItem = SingletonMonoBehaviour<DataManager>.Instance.HavingItemList[cnt];
			}else {
				ItemList[cnt].GetComponent<SpriteRenderer>().sprite = itemDelegate.getSpr("Common/Item", "fr_item_0");
			}
		}
	}

	/// <summary>
	/// Frames past the end of HavingItemList get no sprite; entries past the tenth have no frame
	/// and are not drawn.
	/// </summary>
	public void reloadItemList() {
		for ( int cnt = 0 ; cnt < ItemList.Count ; cnt++ ) {
			SpriteRenderer image = ItemList[cnt].transform.FindChild ( "Item" ).GetComponent<SpriteRenderer>() ;
			if ( cnt < SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Count ) {
				image.sprite = itemDelegate.getSpr("Common/Item", DataManager.kItemFileName[(int)SingletonMonoBehaviour<DataManager>.Instance.HavingItemList[cnt]]);
			}
			else {
				image.sprite = null ;
			}
		}
	}

	/// <summary>
	/// Shows the get popup over the mask with the item's sprite and localized text, then appends
	/// the item to HavingItemList, which allows duplicates, and redraws the frames.
	/// </summary>
	public void getItem ( DataManager.Item item ) {
		this.itemDelegate.dispMask ( true );
		GameObject get = GameObject.Find ("UI").transform.FindChild ( "GetFrame" ).gameObject ;
		get.GetComponent<SpriteRenderer>().sprite = itemDelegate.getSpr("Common/Item", "bg_item");
		get.SetActive ( true ) ;

		get.transform.FindChild ( "ItemDetail" ).gameObject.GetComponent<SpriteRenderer>().sprite = itemDelegate.getSpr("Common/Item", DataManager.kItemFileName[(int)item]);

		// Items before Cat play the Item sound, the animals the Friend sound.
		if ( item < DataManager.Item.Cat ) {
			SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Item);
		}
		else {
			SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Friend);
		}

		this.itemDelegate.changeItemGet ( true );
		GameObject.Find ("Canvas/Text/GetItemText").GetComponent<RubyText>().setText(DataManager.kItemGet[DataManager.Language, (int)item]);
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Add ( item );
		reloadItemList ();
		GameObject.Find ("UI").transform.FindChild ( "Hint" ).gameObject.SetActive ( false ) ;
		GameObject.Find ("Canvas").transform.FindChild ( "Text/AnimalTalk" ).gameObject.SetActive ( false ) ;
	
		Debug.Log ( "get Item -> " + item ) ;
	}

	/// <summary>
	/// List.Remove drops only the first matching entry and does nothing if the item is absent.
	/// Later items shift one frame left, and tapItem(null) clears the selection so no frame stays
	/// highlighted on the wrong item.
	/// </summary>
	public void useItem ( DataManager.Item item ) {
		SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Remove ( item ) ;
		tapItem ( null ) ;
		reloadItemList ();
	}

	public bool havingItem ( DataManager.Item item ) {
		return SingletonMonoBehaviour<DataManager>.Instance.HavingItemList.Contains ( item ) ;
	}

	// ロード中のロゴ表示
	IEnumerator Load() {
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator ();
		yield return new WaitForSeconds(0f);
	}
	/// <summary>
	/// Toggles LoadingMask, the indicator and AllTouchEnable together, so Update reads no input
	/// until the matching false call.
	/// </summary>
	private void showLoading ( bool disp ) {
		if ( disp ) {
			GameObject.Find ("UI").transform.FindChild ( "LoadingMask" ).gameObject.SetActive ( true ) ;
			StartCoroutine(Load());
			DataManager.AllTouchEnable = false ;
		}
		else {
			GameObject.Find ("UI").transform.FindChild( "LoadingMask" ).gameObject.SetActive( false );
			Handheld.StopActivityIndicator();
			DataManager.AllTouchEnable = true ;
		}
	}

	// 広告表示
	public void shouldDisplayRewardedVideo() {
	}
	
	public void didCacheRewardedVideo() {
		showLoading(false) ;
	}
	
	public void didDisplayRewardedVideo() {
		itemDelegate.operateBGM ( false) ;
		showLoading(false) ;
	}
	
	public void didFailToLoadRewardedVideo() {
		showLoading(false) ;
	}
	
	public void didDismissRewardedVideo() {
	}
	
	/// <summary>
	/// Acts only after didCompleteRewardedVideo set displayVideoAd. It then follows the same
	/// two-step rule as OnClose: without displayHint it starts the bee sequence, otherwise it
	/// replaces the hint with the answer.
	/// </summary>
	public void didCloseRewardedVideo() {
		if ( !this.displayVideoAd ) {
			return ;
		}

		// 表示中に閉じたら、ヒントの準備処理をする
		if ( this.displayHint ) {
			// ヒントを解答で表示し、解答表示スペースを表示する。
			GameObject.Find ("Canvas/Hint").gameObject.transform.FindChild ( "HintText" ).gameObject.GetComponent<Text>().text = DataManager.GetHint(true);
			GameObject.Find ("Canvas/Hint").gameObject.transform.FindChild ( "HintText" ).gameObject.GetComponent<RubyText>().setText(DataManager.GetHint(true));
			GameObject.Find ("UI/Hint").gameObject.transform.FindChild ( "Borad" ).gameObject.GetComponent<SpriteRenderer>().sprite = itemDelegate.getSpr("Common", "answer");
			GameObject.Find ("UI/Hint").gameObject.transform.FindChild ( "AnswerButton" ).gameObject.SetActive ( false ) ;
			GameObject.Find ("Canvas/Hint").gameObject.transform.FindChild ( "Button" ).gameObject.SetActive ( false ) ;
			// Only language 1 shows the AnswerWord child on the board.
			if ( DataManager.Language == 1 ) {
				GameObject.Find ("UI").transform.FindChild ( "Hint/Borad/AnswerWord" ).gameObject.SetActive ( true ) ;
			}
		}
		else {
			// ヒント用のハチが飛んでくるための処理
			GameObject.Find ("UI/Hint").transform.FindChild ( "Mask" ).gameObject.SetActive ( true ) ;
			hintOperate = 1 ;
			this.displayHint = true;
			this.itemDelegate.changeTouchEnable ( false ) ;
			GameObject.Find ("Canvas").transform.FindChild( "Text" ).gameObject.SetActive ( false ) ;
			GameObject.Find ("UI").transform.FindChild ( "Hint/Borad/AnswerWord" ).gameObject.SetActive ( false )  ;
		}
		displayVideoAd = false ;
	}
	public void didClickRewardedVideo() {
	}
	public void didCompleteRewardedVideo() {
		itemDelegate.operateBGM ( true ) ;
		this.displayVideoAd = true;
	}


	// AdStir

	// Adstir ロード
	public void AdstirLoad(){
		// Requests a load only when no video is ready.
		if ( !this.loaded ) {
			AdstirVideoReward.Load(spot);
		}
	}
	
	// Adstir 表示
	public void Show(){
		// complete is reset first so a reward from an earlier video cannot count for this one;
		// with nothing loaded only the error dialog appears.
		this.complete = false;
		if (this.loaded)
		{
			itemDelegate.operateBGM ( false ) ;
			showLoading(true) ;
			DataManager.isDispHint = true ;
			Debug.Log ( "Melrora adstair disp hint" ) ;
			AdstirVideoReward.Show(spot);
		}
		else
		{
			dispAdError() ;
		}
	}
	
	// Adstir コールバック定義
	public void OnLoad(int spot) {
		Debug.Log ( "Adstir Loaded." ) ;
		this.loaded = true;
	}
	public void OnFailToLoad(int spot) {
		Debug.Log ( "Adstir Failed to load." );
		this.loaded = false;
		showLoading(false) ;
		itemDelegate.operateBGM ( true );
	}
	public void OnComplete(int spot) {
		Debug.Log ( "Adstir Rewarded" ) ;
		// Clearing loaded makes the next Show wait for the reload that OnClose requests.
		this.loaded = false;
		this.complete = true;
	}
	public void OnCancel(int spot) {
		Debug.Log ( "Adstir Canceld." ) ;
		this.loaded = false;
		showLoading(false) ;
		itemDelegate.operateBGM ( true );
	}
	/// <summary>
	/// Restores BGM and input on every close, but advances the hint only when OnComplete marked
	/// this video as rewarded.
	/// </summary>
	public void OnClose(int spot) {
		Debug.Log ( "Adstir Interstitial Closed." ) ;
		itemDelegate.operateBGM ( true );
		showLoading(false) ;
		if ( this.complete ) {
			this.complete = false;
			if ( this.displayHint ) {
				// ヒントを解答で表示し、解答表示スペースを表示する。
				GameObject.Find ("Canvas/Hint").gameObject.transform.FindChild ( "HintText" ).gameObject.GetComponent<Text>().text = DataManager.GetHint(true);
				GameObject.Find ("Canvas/Hint").gameObject.transform.FindChild ( "HintText" ).gameObject.GetComponent<RubyText>().setText(DataManager.GetHint(true));
				GameObject.Find ("UI/Hint").gameObject.transform.FindChild ( "Borad" ).gameObject.GetComponent<SpriteRenderer>().sprite = itemDelegate.getSpr("Common", "answer");
				GameObject.Find ("UI/Hint").gameObject.transform.FindChild ( "AnswerButton" ).gameObject.SetActive ( false ) ;
				GameObject.Find ("Canvas/Hint").gameObject.transform.FindChild ( "Button" ).gameObject.SetActive ( false ) ;
				if ( DataManager.Language == 1 ) {
					GameObject.Find ("UI").transform.FindChild ( "Hint/Borad/AnswerWord" ).gameObject.SetActive ( true ) ;
				}
			}
			else {
				// ヒント用のハチが飛んでくるための処理
				GameObject.Find ("UI/Hint").transform.FindChild ( "Mask" ).gameObject.SetActive ( true ) ;
				hintOperate = 1 ;
				this.displayHint = true;
				this.itemDelegate.changeTouchEnable ( false ) ;
				GameObject.Find ("Canvas").transform.FindChild( "Text" ).gameObject.SetActive ( false ) ;
				GameObject.Find ("UI").transform.FindChild ( "Hint/Borad/AnswerWord" ).gameObject.SetActive ( false )  ;
			}
		}
		// Reloads after each close, since a completed or cancelled video has cleared loaded.
		AdstirLoad();
	}
	
	// Adstir ポーズ前処理
	public void OnApplicationPause() {
		Debug.Log( "AndroidPause." ) ;
		this.paused = true;
		if ( initialized ) {
			AdstirVideoReward.AndroidPause();
		}
	}

	// 広告取得失敗時の処理
	private void dispAdError(){
		// getIntersticial itself enables the stage's Interstitial and restarts BGM, so the net
		// effect here is a disabled Interstitial with BGM playing. The dialog callback repeats
		// this on submit and ignores its result.
		Interstitial interstitial = getIntersticial() ;
		if ( interstitial != null ) {
			interstitial.enabled = false ;
		}
		string msg ;
		if ( DataManager.Language != 0 ) {
			msg = "Failed to acquire advertisement.\nPlease try again.";
		}
		else {
			msg = "広告の取得に失敗しました。\n再度お試し下さい。";
		}
		DialogManager.Instance.ShowSubmitDialog( msg, (bool result) =>
        {
			Interstitial interstitial_ = getIntersticial() ;
			if ( interstitial_ != null ) {
				interstitial_.enabled = false ;
			}
		}) ;
	}

	// 現在表示されているオブジェクトのインタースティシャルを取得する
	private Interstitial getIntersticial() {
		// Takes the first of Stage01 to Stage04 found by name, in that order; with none found,
		// null is returned and nothing is enabled.
		GameObject stage = GameObject.Find ("Stage01");
		if ( stage == null ) {
			stage = GameObject.Find ("Stage02");
		}
		if ( stage == null ) {
			stage = GameObject.Find ("Stage03");
		}
		if ( stage == null ) {
			stage = GameObject.Find ("Stage04");
		}

		Interstitial interstitial = null ;
		if ( stage != null ) {
			interstitial = stage.GetComponent<Interstitial>();
			interstitial.enabled = true;
			itemDelegate.operateBGM(true);
		}
		return interstitial ;
	}
}
