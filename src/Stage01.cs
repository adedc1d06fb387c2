/*
 * Runs stage one. On startup it shows only the saved scene among four child scenes under Scenes,
 * replays the saved progress flags into the scene objects, and loads a bottom banner ad. A scene
 * change is split in two: the static ChangeScene disables touch, prepares the next scene and parks
 * its camera off-screen. Update then slides or lowers the cameras one step per frame until the
 * switch completes and touch is re-enabled. changeProgressFlag stores a flag in DataManager and
 * also shows, hides, moves or re-skins the objects tied to it.
 */
using UnityEngine;

/// <summary>
/// ChangeScene is static, so TouchEnable, ChangingScene, ChangeDirection, CurrentSceneNo and
/// NextScene are static state that Update reads each frame.
/// </summary>
public class Stage01 : ItemBehaviour {

	//広告取得
	public AdstirPlugin adstir;

	//
	// 初回起動
	//
	private void Awake () {

		// フレーム制御
		Application.targetFrameRate = 30;

		// シーンを隠しておく
		for (int i = 1; i < 5; i++) {
			// GameObject.Find only finds active objects, so scenes 01_01 to 01_04 are hidden while
			// they can still be found by path; later lookups go through the Scenes transform,
			// which reaches inactive children.
			GameObject.Find(string.Format("Scenes/01_{0:D2}", i)).gameObject.SetActive(false);
		}

		// 保存されていたシーンを生成
		CurrentSceneNo = SingletonMonoBehaviour<DataManager>.Instance.movePlace;
		// The saved place number picks the scene; for example, movePlace 3 gives child 01_03.
		CurrentScene = GameObject.Find("Scenes").transform.FindChild(string.Format("01_{0:D2}", CurrentSceneNo)).gameObject;
		CurrentScene.SetActive(true);

		// カメラセットアップ
		Camera mainCamera = CurrentScene.transform.FindChild("Camera").GetComponent<Camera>();
		// The starting scene's camera gets the main depth directly, with no slide.
		mainCamera.depth = kMainCameraDepth;

		// アイテム欄参照取得
		itemUI = GameObject.Find("UI/Item").GetComponent<ItemUI>();

		// タッチ操作許可
		TouchEnable = true;

	}

	/// <summary>
	/// Banner created in Start and released in OnDestroy.
	/// </summary>
	GoogleMobileAds.Api.BannerView bannerView;
	//
	// ゲーム開始
	//
	private void Start () {

		// 基底クラス
		base.Start ();

		// フラグ反映
		for (int i = 0; i < 71; i++) {
			// Flags 0 to 70 are replayed in index order, so progressFlags needs at least 71
			// entries; where two flags touch one object, such as 01_02/Egg under Awake and EggGet
			// or 01_01/Cat under GetBottle and CatGet, the later index decides the final state.
			changeProgressFlag((DataManager.ProgressFlag)i, SingletonMonoBehaviour<DataManager>.Instance.progressFlags[i]);
		}

		// アイテム保存されていたらアイコンをだす
		itemUI.reloadItemList();

		//広告初期化
		string adUnitId = "YOUR_AD_UNIT_ID";
		// A standard-size banner is placed at the bottom and loaded with a default request; the
		// reference is kept so OnDestroy can release it.
		bannerView = new GoogleMobileAds.Api.BannerView(adUnitId, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Bottom);
		GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		bannerView.LoadAd(request);

	}

	/// <summary>
	/// The null check covers the case where this component is destroyed before Start has created
	/// the banner.
	/// </summary>
	void OnDestroy() {
		if (bannerView != null) bannerView.Destroy();
	}
	//
	// 毎フレーム処理
	//
	private void  Update () {

		// The base class update decides whether this frame is processed at all.
		if (!update()) {
			return;
		}

		// シーン切り替え
		if (ChangingScene) {
			bool finish = false;
			Camera currentCamera = CurrentScene.transform.FindChild("Camera").GetComponent<Camera>();
			Camera sceneCamera = NextScene.transform.FindChild("Camera").GetComponent<Camera>();
			// 横に流す
			if (ChangeDirection == (int)direction.left) {
				// In a left slide, both viewports move left by kChangeRectX and both cameras move
				// right by kMoveX each frame; the outgoing rect.x reaching -1 means it has left
				// the screen.
				currentCamera.rect = new Rect(currentCamera.rect.x - DataManager.kChangeRectX, 0f, 1f, 1f);
				currentCamera.transform.localPosition = new Vector3(currentCamera.transform.localPosition.x + DataManager.kMoveX, currentCamera.transform.localPosition.y, currentCamera.transform.localPosition.z);
				sceneCamera.rect = new Rect(sceneCamera.rect.x - DataManager.kChangeRectX, 0f, 1f, 1f);
				sceneCamera.transform.localPosition = new Vector3(sceneCamera.transform.localPosition.x + DataManager.kMoveX, sceneCamera.transform.localPosition.y, sceneCamera.transform.localPosition.z);
				if (currentCamera.rect.x <= -1f) {
					finish = true;
				}
			} else if (ChangeDirection == (int)direction.right) {
				// The right slide mirrors the left one and ends when rect.x reaches 1.
				currentCamera.rect = new Rect(currentCamera.rect.x + DataManager.kChangeRectX, 0f, 1f, 1f);
				currentCamera.transform.localPosition = new Vector3(currentCamera.transform.localPosition.x - DataManager.kMoveX, currentCamera.transform.localPosition.y, currentCamera.transform.localPosition.z);
				sceneCamera.rect = new Rect(sceneCamera.rect.x + DataManager.kChangeRectX, 0f, 1f, 1f);
				sceneCamera.transform.localPosition = new Vector3(sceneCamera.transform.localPosition.x - DataManager.kMoveX, sceneCamera.transform.localPosition.y, sceneCamera.transform.localPosition.z);
				if (currentCamera.rect.x >= 1f) {
					finish = true;
				}
			} else if (ChangeDirection == (int)direction.front) {
				// The front transition only lowers the outgoing camera by 0.8 per frame, with x
				// pinned to 0; it ends once y drops below -8.6, which takes 11 frames from a start
				// of y 0.
				currentCamera.transform.localPosition = new Vector3(0, currentCamera.transform.localPosition.y - 0.8f, kCameraMainPositionZ);
				if(currentCamera.transform.localPosition.y < -8.6f){
					finish = true;
				}
			}
				
			// 変更終了
			if (finish) {
				// カメラセットアップ
				Camera mainCamera = NextScene.transform.FindChild("Camera").GetComponent<Camera>();
				// Both cameras are reset to the full viewport and the main position, so no
				// per-frame drift carries over and the outgoing camera is ready if its scene is
				// shown again.
				mainCamera.depth = kMainCameraDepth;
				mainCamera.rect = new Rect(0, 0, 1, 1);
				mainCamera.transform.localPosition = new Vector3(kCameraMainPositionX, kCameraMainPositionY, kCameraMainPositionZ);
				currentCamera.rect = new Rect(0, 0, 1, 1);
				currentCamera.transform.localPosition = new Vector3(kCameraMainPositionX, kCameraMainPositionY, kCameraMainPositionZ);
				// タッチ許可
				TouchEnable = true;
				// 変更終了
				ChangingScene = false;
				// 現在のシーンを消す
				CurrentScene.SetActive(false);
				// 取り換え
				CurrentScene = NextScene;
			}
		}

	}

	//
	// シーン変更
	//
	public static void ChangeScene(int sceneNo, int direction) {
		// タッチ許可終了
		TouchEnable = false;
		// 変更開始
		ChangingScene = true;
		// CurrentSceneNo switches to the incoming scene at once, while CurrentScene still points
		// to the outgoing one until Update finishes the transition.
		ChangeDirection = direction;
		CurrentSceneNo = sceneNo;

		//
		// シーン新規作成
		//
		GameObject readyScene = GameObject.Find("Scenes").transform.FindChild(string.Format("01_{0:D2}", CurrentSceneNo)).gameObject;
		// Only the numbers matching scene_1 to scene_4 are reloaded through their controller's
		// Load; other numbers skip this step.
		if (sceneNo == (int)scene.scene_1) {
			readyScene.GetComponent<P01_01>().Load();
		} else if (sceneNo == (int)scene.scene_2) {
			readyScene.GetComponent<P01_02>().Load();
		} else if (sceneNo == (int)scene.scene_3) {
			readyScene.GetComponent<P01_03>().Load();
		} else if (sceneNo == (int)scene.scene_4) {
			readyScene.GetComponent<P01_04>().Load();
		}
		// 次シーンを取得
		NextScene = readyScene;
		NextScene.SetActive(true);
		// The camera is prepared only for numbers below 100; the incoming camera gets the
		// transition depth.
		if (sceneNo < 100) {
			// カメラを手前にセット
			Camera sceneCamera = readyScene.transform.FindChild("Camera").GetComponent<Camera>();
			sceneCamera.depth = kChangeCameraDepth;
			if (direction == (int)ItemBehaviour.direction.left || direction == (int)ItemBehaviour.direction.right) {
				// In a left slide the new viewport starts one screen to the right (rect.x 1) and
				// its camera sits 33 kMoveX steps to the left; a right slide mirrors both, and
				// Update moves them back.
				sceneCamera.rect = new Rect((direction == (int)ItemBehaviour.direction.left)? 1f : -1f, 0f, 1f, 1f);
				sceneCamera.transform.localPosition = new Vector3(DataManager.kMoveX * 33f * ((direction == (int)ItemBehaviour.direction.left)? -1f : 1f), sceneCamera.transform.localPosition.y, sceneCamera.transform.localPosition.z); 
			}
		}

	}

	//
	// 進行フラグを立てる
	//
	public static void changeProgressFlag(DataManager.ProgressFlag which, bool flag) {
		// The flag is always stored, but the scene changes below run only when it is set to true,
		// so clearing a flag leaves the objects as they are.
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)which] = flag;
		if (which == DataManager.ProgressFlag.Awake && flag) {
			// 最初に起きて声を聞いたら
			GameObject.Find("Scenes").transform.FindChild("01_02/Egg").gameObject.SetActive(true);
			GameObject.Find("Scenes").transform.FindChild("01_02/BigBasket").gameObject.SetActive(false);
			GameObject.Find("Scenes").transform.FindChild("01_02/BigBasketShadow").gameObject.SetActive(false);
			GameObject.Find("Scenes").transform.FindChild("01_01/Cat/Sleep").gameObject.SetActive(false);
			GameObject.Find("Scenes").transform.FindChild("01_02/Dog/Sleep").gameObject.SetActive(false);
			GameObject.Find("Scenes").transform.FindChild("01_04/Cow/Sleep").gameObject.SetActive(false);
		} else if (which == DataManager.ProgressFlag.ChickenGet && flag) {
			// ニワトリをゲットしたら
			GameObject.Find("Scenes").transform.FindChild("01_02/Chicken").gameObject.SetActive(false);
			GameObject.Find("Scenes").transform.FindChild("01_02/ChickenShadow").gameObject.SetActive(false);
		} else if (which == DataManager.ProgressFlag.CheeseGet && flag) {
			// チーズゲットしたら
			GameObject.Find("Scenes").transform.FindChild("01_02/Cheese").gameObject.SetActive(false);
		} else if (which == DataManager.ProgressFlag.EggGet && flag) {
			// たまご完成したら
			GameObject.Find("Scenes").transform.FindChild("01_02/Egg").gameObject.SetActive(false);
			// The nest mark appears with the finished egg and is hidden again by PutWool.
			GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Mark").gameObject.SetActive(true);
		} else if (which == DataManager.ProgressFlag.GoatGet && flag) {
			// ヤギをゲットしたら
			GameObject.Find("Scenes").transform.FindChild("01_03/Goat").gameObject.SetActive(false);
		} else if (which == DataManager.ProgressFlag.CatGet && flag) {
			GameObject.Find("Scenes").transform.FindChild("01_01/Cat").gameObject.SetActive(false);
		} else if (which == DataManager.ProgressFlag.OpenDialLock && flag) {
			// ダイアルロック解除
			GameObject.Find("Scenes").transform.FindChild("01_01/House/DoorTouch/Door").gameObject.SetActive(true);
		} else if (which == DataManager.ProgressFlag.GetBottle && flag) {
			// ビンを取った時
			GameObject.Find("Scenes").transform.FindChild("01_01/Cat").gameObject.SetActive(true);
			// Taking the bottle brings the cat back asleep, which reverses what Awake and CatGet
			// do to 01_01/Cat.
			GameObject.Find("Scenes").transform.FindChild("01_01/Cat/Sleep").gameObject.SetActive(true);
		} else if (which == DataManager.ProgressFlag.GetStrawRoll && flag) {
			// 藁ゲットした時
			GameObject.Find("Scenes").transform.FindChild("01_04/Straw").gameObject.SetActive(false);
		} else if (which == DataManager.ProgressFlag.PresentMilk && flag) {
			// チーズ引き渡し時
		} else if (which == DataManager.ProgressFlag.GetDog && flag) {
			// 犬を仲間にした時
			GameObject.Find("Scenes").transform.FindChild("01_02/Bowl").gameObject.GetComponent<SpriteRenderer>().sprite = GetSprite("01/02/bowlAnim", "bowl_4");
			GameObject.Find("Scenes").transform.FindChild("01_02/Dog").gameObject.SetActive(false);
		} else if (which == DataManager.ProgressFlag.OpenGate && flag) {
			// 門を開放したら
			GameObject.Find("Scenes").transform.FindChild("01_03/Gate").gameObject.GetComponent<SpriteRenderer>().sprite = GetSprite("01/03/gate", "gate_2");
		} else if (which == DataManager.ProgressFlag.DriveSheep && flag) {
			// 羊を小屋に帰したら
			GameObject.Find("Scenes").transform.FindChild("01_03/SheepBack").gameObject.SetActive(false);
			GameObject.Find("Scenes").transform.FindChild("01_03/SheepFront").gameObject.SetActive(false);
		} else if (which == DataManager.ProgressFlag.PutWool && flag) {
			// タマゴ巣に置いたら
			GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Wool").gameObject.SetActive(true);
			GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Shadow").gameObject.SetActive(true);
			GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Mark").gameObject.SetActive(false);
		} else if (which == DataManager.ProgressFlag.PutEgg && flag) {
			// ヒヨコ置いたら
			GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Wool").gameObject.GetComponent<SpriteRenderer>().sprite = GetSprite("01/02/birthChick", "birthChick0");
			// The Wool object is reused to show the chick; BirthChick later swaps it to frame
			// birthChick12.
			GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Wool").gameObject.transform.localPosition = new Vector3(1.4f, 2f, 10f);
		} else if (which == DataManager.ProgressFlag.PutChicken && flag) {
			// ニワトリ出現
			GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Chicken").gameObject.SetActive(true);
			GameObject.Find("Scenes").transform.FindChild("01_02/Birth/ChickenShadow").gameObject.SetActive(true);
		} else if (which == DataManager.ProgressFlag.BirthChick && flag) {
			// ヒヨコを誕生させたら
			GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Wool").gameObject.GetComponent<SpriteRenderer>().sprite = GetSprite("01/02/birthChick", "birthChick12");
			GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Foot").gameObject.SetActive(true);
			// The chicken and its shadow are only moved here, not activated, so they are visible
			// only if PutChicken has shown them.
			GameObject.Find("Scenes").transform.FindChild("01_02/Birth/Chicken").transform.localPosition = new Vector3(3f, 2.6f, 10f);
			GameObject.Find("Scenes").transform.FindChild("01_02/Birth/ChickenShadow").transform.localPosition = new Vector3(3f, 1.25f, 10f);
		} else if (which == DataManager.ProgressFlag.OpenHole01_04 && flag) {
			// 巣穴を開いたら
			GameObject.Find("Scenes").transform.FindChild("01_04/Hole/Hole").gameObject.SetActive(false);
		} else if (which == DataManager.ProgressFlag.FindCarrot && flag) {
			// 人参を手に入れたら
			GameObject.Find("Scenes").transform.FindChild("01_04/Hole/Rabbit").gameObject.SetActive(true);
			GameObject.Find("Scenes").transform.FindChild("01_04/Hole/Rabbit/Carrot").gameObject.SetActive(true);
			// The rabbit is shown holding its carrot; GetCarrot later hides only the carrot.
			GameObject.Find("Scenes").transform.FindChild("01_04/Hole/Rabbit").transform.localPosition = new Vector3(0.1f, 1.35f, 10f);
		} else if (which == DataManager.ProgressFlag.GetCarrot && flag) {
			// ウサギに人参渡したら
			GameObject.Find("Scenes").transform.FindChild("01_04/Hole/Rabbit/Carrot").gameObject.SetActive(false);
		}
	}

	//
	// 問題クリアから取得したタッチ判定
	//
	public override void clearTouch(int clearID) {
		// clearID is ignored, and every clear is forwarded to the puzzle handler on scene 01_01.
		GameObject.Find("Scenes").transform.FindChild("01_01").GetComponent<P01_01>().clearPazzle();
	}

	//
	// 派生クラスで実装するBGM操作
	//
	public override void operateBGM(bool play) {
		if (play) {
			// Play and Stop act on the AudioSource of the object named Stage01.
			GameObject.Find("Stage01").GetComponent<AudioSource>().Play();
		} else {
			GameObject.Find("Stage01").GetComponent<AudioSource>().Stop();
		}
	}

}
