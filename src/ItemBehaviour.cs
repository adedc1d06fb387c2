/*
 * Holds static state shared by the scene scripts, such as the touch flags, the pig-comment timer
 * and the clear display, and a base class whose update() gates touch handling. update returns
 * false when DataManager.AllTouchEnable is off, or when a tap closes the item-get window or the
 * clear screen, so that tap goes no further; otherwise it returns true. Static helpers show and
 * hide UI objects found by path under UI and Canvas. displayClear stores the ID that update later
 * passes to clearTouch, which, like operateBGM, is an empty virtual hook.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemBehaviour : MonoBehaviour
{
	/*
     *      public static 
     */
	//カメラの座標
	public static float kCameraMainPositionX, kCameraMainPositionY, kCameraMainPositionZ;
    public static int kMainCameraDepth = -10;
	public static int kChangeCameraDepth = -15;
    public static int kUpCameraDepth = -5;

	/*
     *      public static 
     */
	//TouchEnableのフラグ
	public static bool TouchEnable = true;
	//シーン遷移中
	public static bool ChangingScene = false;
	//アイテム入手中
	public static bool ItemGet = false;
	//入手後のタップ出来なフレーム
	public static bool DelayTap = false;
	//現在のシーン番号
	public static int CurrentSceneNo = 0;
    //進む
    public static int ChangeDirection = 0;
	//表示中のシーン
	public static GameObject CurrentScene = null;
	//遷移するシーン
	public static GameObject NextScene = null;
	//吹き出し表示終了フレーム
	public static int kSleepBaloonFrames = 60;
	//拡大表示フレーム数
	public static int kScaleAnimationFrames = 15;
	//ヒント処理続行の可否
	public static bool EnableHint = true;
	//Item取得ウィンドウ
	public static ItemUI itemUI;

	//ブタの独り言用
	//経過時間
	public static int pigCommentFrame = 0;
	//直前のコメントID
	public static PigComment.CommentID lastPigCommentID = PigComment.CommentID.None;

	//シーン遷移の方向
	public enum direction { left = 1, right, front }
	//シーン番号
	public enum scene { scene_1 = 1, scene_2, scene_3, scene_4 }

	//clear表示中
	public static bool dispClear = false;
	//現在のクリアID
	private static int cid;

	public void Start()
	{
		// Any language other than 0 gets smaller fonts, tighter line spacing and a resized hint
		// box.
		if (DataManager.Language != 0) {
			//Hint文章
			GameObject.Find ("Canvas/Hint/HintText").GetComponent<RectTransform> ().sizeDelta = new Vector2 (180, 80);
			GameObject.Find ("Canvas/Hint/HintText").GetComponent<Text> ().lineSpacing = 0.8f;
			GameObject.Find ("Canvas/Hint/HintText").GetComponent<Text> ().fontSize = 12;

			//アイテム表示ウィンドウ
			GameObject.Find ("Canvas/DetailItem/ItemComment").GetComponent<Text> ().lineSpacing = 0.8f;
			GameObject.Find ("Canvas/DetailItem/ItemComment").GetComponent<Text> ().fontSize = 13;

			//吹き出し
			GameObject.Find ("Canvas/Text/AnimalTalk").GetComponent<Text> ().fontSize = 13;
		}

		// Language 0 hides Button/English, and any other value hides Button/Japanese.
		GameObject.Find ("Canvas/Hint").transform.FindChild ("Button/"+(DataManager.Language==0?"English":"Japanese")).gameObject.SetActive (false);
	}

	/*
     *      タッチ制御
     *      クリックを許可せず、動的にフラグを変更できなければ、下位でそのまま終了させる
     */
	public bool update()
	{
		if (!DataManager.AllTouchEnable)
			return false;

		//ブタ
		if (pigCommentFrame > 0) {
			// Counts calls upward from the 1 set by dispPigComment; it advances only while touch
			// is enabled, because the early return comes first.
			pigCommentFrame++;
			//3秒経過したら消す
			if (pigCommentFrame > PigComment.kPigCommentDispFrame) {
				GameObject.Find ("Canvas").transform.FindChild ("Text/PigComment").GetComponent<RubyText> ().setText (string.Empty);
				pigCommentFrame = 0;
				lastPigCommentID = PigComment.CommentID.None;
			}
		}

		//アイテム取得ウィンドウ表示関連
		if (ItemGet == true) {
			// The dismissing tap returns false and sets DelayTap, so it is not also handled as an
			// ordinary touch.
			if (Input.GetMouseButtonDown (0) == true) {
                ItemGet = false;
				displayMask (false);
				DelayTap = true;
				GameObject.Find ("UI").transform.FindChild ("GetFrame").gameObject.SetActive (false);
				GameObject.Find ("Canvas").transform.FindChild ("Text/GetItemText").GetComponent<RubyText> ().setText (string.Empty);

				//Hint表示
				GameObject.Find ("UI").transform.FindChild ("Hint").gameObject.SetActive (true);

				//吹き出し
				GameObject.Find ("Canvas").transform.FindChild ("Text/AnimalTalk").gameObject.SetActive (true);
				return false;
			}
		}

		// Checked after the item window, so when both are up one tap closes only the item window;
		// this branch hands the ID saved by displayClear to clearTouch.
		if (dispClear) {
			if (Input.GetMouseButtonDown (0) == true) {
				dispClear = false;
				DelayTap = true;
				GameObject.Find ("UI").transform.FindChild ("Clear").gameObject.SetActive (false);
				clearTouch (cid);
				return false;
			}
		}

		//完全操作不能以外の共通タッチ
		return true;
	}

	public void changeTouchEnable(bool enable)
	{
		Debug.Log ("changeTouchEnable -> " + enable);
		ItemBehaviour.TouchEnable = enable;
		// Enabling also sets DelayTap; disabling leaves DelayTap as it is.
		if (enable) ItemBehaviour.DelayTap = true;
	}

	/// <summary>
	/// ItemGetフラグを外部から制御するため切り出し
	/// </summary>
	/// <param name="flag">If set to <c>true</c> arrange.</param>
	public void changeItemGet(bool flag) {
		ItemGet = flag;
	}

	public bool checkChangingScene() {
		return ChangingScene;
	}

	public bool CheckHintEnable() {
		return ItemBehaviour.EnableHint;
	}

	/*
     *      表示
     */
	public static void displayMask(bool disp) {
		// Mask is reached with FindChild because GameObject.Find does not return inactive objects;
		// the UI root itself must be active.
		GameObject.Find ("UI").transform.FindChild ("Mask").gameObject.SetActive (disp);
	}

	/// <summary>
	/// displayMaskを外部から制御するため切り出し
	/// </summary>
	/// <param name="flag">If set to <c>true</c> arrange.</param>
	public void dispMask(bool flag) {
		displayMask (flag);
	}

	public Sprite getSpr(string fileName, string spriteName) {
		return GetSprite (fileName, spriteName);
	}

	public static Sprite GetSprite (string fileName, string spriteName)
	{

		// Loads every sprite at the path on each call and returns the first whose name matches, or
		// null if none does.
		Sprite[] sprites = Resources.LoadAll<Sprite> (fileName);
		return Array.Find<Sprite> (sprites, (sprite) => sprite.name.Equals (spriteName));

	}

	public static void dispPigComment(PigComment.CommentID commentID) {
		// Comments are skipped while Pig is inactive, which displaySubWindow(true) causes.
		if (!GameObject.Find ("UI").transform.FindChild ("Pig").gameObject.activeSelf)
			return;
		
		// The text is picked by language row and comment column; setting the frame to 1 starts the
		// timer that update advances.
		GameObject.Find ("Canvas/Text").transform.FindChild("PigComment").GetComponent<RubyText>().setText (PigComment.CommentString [DataManager.Language, (int)commentID]);
		pigCommentFrame = 1;
		lastPigCommentID = commentID;
	}

	public static void displaySubWindow(bool disp) {
		GameObject.Find ("UI").transform.FindChild ("Pig").gameObject.SetActive (!disp);
		GameObject.Find ("Canvas").transform.FindChild ("Text").gameObject.SetActive (!disp);
	}

	public static void displayClear(int id) {
		SingletonMonoBehaviour<SoundManager>.Instance.callSound (SoundManager.Sound.Clear);

		dispClear = true;
		GameObject.Find ("UI").transform.FindChild ("Clear").gameObject.SetActive (true);

		// Only the latest ID is kept, so a second call before the dismissing tap replaces it.
		cid = id;
	}

	public virtual void clearTouch(int clearID) {

	}

	public virtual void operateBGM(bool play) {
	}
}
