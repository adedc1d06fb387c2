/*
 * Drives stage 3. On load it shows only the saved scene among 03_01 to 03_04, replays progress
 * flags 0 to 70 so that scene objects match saved progress, and shows a bottom banner ad. Static
 * ChangeScene arms a transition that Update then animates frame by frame, sliding both cameras
 * sideways or, for front, dropping the current camera, and swapping CurrentScene when done.
 * changeProgressFlag both stores a flag and applies its visible effect, and both the startup
 * replay and puzzles such as SlantKey call it.
 */
using UnityEngine;

public class Stage03 : ItemBehaviour
{
	public AdstirPlugin adstir;

	// Use this for initialization
	void Awake ()
	{
		Application.targetFrameRate = 30;

		// All four scenes are hidden first, so the one chosen next is the only one active.
		for (int i = 1; i < 5; ++i) {
			GameObject.Find (string.Format ("Scenes/03_{0:D2}", i)).gameObject.SetActive( false );
		}

		CurrentSceneNo = SingletonMonoBehaviour<DataManager>.Instance.movePlace;
		// movePlace must name an existing child 03_NN. FindChild returns null otherwise, and the
		// .gameObject access then throws.
		CurrentScene = GameObject.Find("Scenes").transform.FindChild(string.Format("03_{0:D2}", CurrentSceneNo)).gameObject;
		CurrentScene.SetActive( true );
		Camera mainCamera = CurrentScene.transform.FindChild( "Camera" ).GetComponent<Camera>();
		mainCamera.depth = kMainCameraDepth;
		itemUI = GameObject.Find("UI/Item").GetComponent<ItemUI>();

		// TouchEnable is static and shared with puzzle scripts such as MazeKey and SlantKey, which
		// ignore input while it is false.
		TouchEnable = true;
	}

	GoogleMobileAds.Api.BannerView banner;
	void Start ()
	{
		base.Start ();

		// Each stored value is written back unchanged, but the call reapplies the scene change for
		// every flag that is true.
		for (int i = 0; i < 71; ++i) {
			changeProgressFlag ((DataManager.ProgressFlag)i, SingletonMonoBehaviour<DataManager>.Instance.progressFlags[i]);
		}

		itemUI.reloadItemList ();

		string adSpotId = "YOUR_AD_UNIT_ID";

        // バナーのサイズを決めて作成
		banner = new GoogleMobileAds.Api.BannerView(adSpotId, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Bottom);
        // リクエストを作成
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
 
        // 用意したリクエストをパラメータを指定してロード
        banner.LoadAd(request);
	}

	void OnDestroy()
	{
		// The banner is created in Start, so it can still be null if the object is destroyed
		// before then.
		if (banner != null) banner.Destroy();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// update() comes from ItemBehaviour. When it returns false, no transition step runs this
		// frame.
		if ( !update() ) {
			return;
		}

		if ( ChangingScene ) {
			bool sceneChanged = false;
			Camera currentCamera = CurrentScene.transform.FindChild( "Camera" ).GetComponent<Camera>();
			Camera nextCamera = NextScene.transform.FindChild( "Camera" ).GetComponent<Camera>();

			// Left slides both cameras' viewports left by kChangeRectX each frame until the
			// current view has moved fully off screen at x <= -1. Right is the mirror image.
			if ( ChangeDirection == (int)direction.left ) {

				currentCamera.rect = new Rect(currentCamera.rect.x - DataManager.kChangeRectX, 0, 1.0f, 1.0f );
				currentCamera.transform.localPosition = new Vector3( currentCamera.transform.localPosition.x + DataManager.kMoveX, currentCamera.transform.localPosition.y, currentCamera.transform.localPosition.z );
				nextCamera.rect = new Rect(nextCamera.rect.x - DataManager.kChangeRectX, 0, 1.0f, 1.0f );
				nextCamera.transform.localPosition = new Vector3( nextCamera.transform.localPosition.x + DataManager.kMoveX, nextCamera.transform.localPosition.y, nextCamera.transform.localPosition.z );
				if ( currentCamera.rect.x <= -1 ) sceneChanged = true;
			} else if ( ChangeDirection == (int)direction.right ) {
				currentCamera.rect = new Rect(currentCamera.rect.x + DataManager.kChangeRectX, 0, 1.0f, 1.0f );
				currentCamera.transform.localPosition = new Vector3( currentCamera.transform.localPosition.x - DataManager.kMoveX, currentCamera.transform.localPosition.y, currentCamera.transform.localPosition.z );
				nextCamera.rect = new Rect(nextCamera.rect.x + DataManager.kChangeRectX, 0, 1.0f, 1.0f );
				nextCamera.transform.localPosition = new Vector3( nextCamera.transform.localPosition.x - DataManager.kMoveX, nextCamera.transform.localPosition.y, nextCamera.transform.localPosition.z );
				if ( currentCamera.rect.x >= 1 ) sceneChanged = true;
			} else if ( ChangeDirection == (int)direction.front ) {
				// Front moves only the current camera down 0.8 per frame until it is below y
				// = -8.6, so it takes about 11 frames starting from y = 0.
				currentCamera.transform.localPosition = new Vector3( 0f, currentCamera.transform.localPosition.y - 0.8f, kCameraMainPositionZ );
				if ( currentCamera.transform.localPosition.y < -8.6 ) sceneChanged = true;
			}

			// Both cameras are reset to full view at the main position, so the outgoing scene's
			// camera is ready if that scene is shown again. Touch returns only at this point.
			if ( sceneChanged ) {
				Camera mainCamera = NextScene.transform.FindChild( "Camera" ).GetComponent<Camera>();
				mainCamera.depth = kMainCameraDepth;
				mainCamera.rect = new Rect(0, 0, 1.0f, 1.0f );
				mainCamera.transform.localPosition = new Vector3( kCameraMainPositionX, kCameraMainPositionY, kCameraMainPositionZ );
				currentCamera.rect = new Rect(0, 0, 1.0f, 1.0f );
				currentCamera.transform.localPosition = new Vector3( kCameraMainPositionX, kCameraMainPositionY, kCameraMainPositionZ );
				TouchEnable = true;
				ChangingScene = false;
				CurrentScene.SetActive(  false );
				CurrentScene = NextScene;
			}
		}
	}

	/// <summary>
	/// Only arms the transition, and Update does the animation. Touch stays disabled until Update
	/// sees the transition finish, while CurrentSceneNo changes at once.
	/// </summary>
	public static void ChangeScene( int sceneNo, int direction ) {

		TouchEnable = false;
		ChangingScene = true;
		ChangeDirection = direction;
		CurrentSceneNo = sceneNo;
		GameObject nextScene = GameObject.Find("Scenes").transform.FindChild(string.Format("03_{0:D2}", CurrentSceneNo)).gameObject;
		nextScene.SetActive( true );
		NextScene = nextScene;

		// Scene numbers of 100 or more skip camera setup. They still become NextScene, and Update
		// looks up their Camera child.
		if ( sceneNo < 100 ) {
			Camera mainCamera = nextScene.transform.FindChild( "Camera" ).GetComponent<Camera>();
			mainCamera.depth = kChangeCameraDepth;

			if ( direction == (int)ItemBehaviour.direction.left || direction == (int)ItemBehaviour.direction.right ) {
				// For left, the incoming view starts one screen to the right at x = 1 and reaches
				// 0 as the current view reaches -1. Right mirrors this.
				mainCamera.rect = new Rect(direction == (int)ItemBehaviour.direction.left ? 1.0f : -1.0f, 0, 1.0f, 1.0f );
				// The offset is 33 kMoveX steps, and Update moves the camera back one kMoveX per
				// frame, so it returns to 0 after 33 frames. Front leaves the position unchanged.
				mainCamera.transform.localPosition = new Vector3( DataManager.kMoveX * 33 * ( direction == (int)ItemBehaviour.direction.left ? -1 : 1 ), mainCamera.transform.localPosition.y, mainCamera.transform.localPosition.z );
			}
		}
	}
	
	public static void changeProgressFlag( DataManager.ProgressFlag which, bool flag ) {
		// The flag is stored for any value. The scene effects below run only when the flag is
		// true, so setting a flag to false never undoes a visual change.
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)which] = flag;
		
		// At most one branch runs per call. Flags with no branch here, such as OpenBoxLock from
		// SlantKey, are only stored.
		if ( which == DataManager.ProgressFlag.SetDog && flag == true ) {
			GameObject.Find("Scenes").transform.FindChild("03_01/Dog").gameObject.SetActive( true );
		} else if ( which == DataManager.ProgressFlag.DriveSheep && flag == true ) {
			for ( int i = 0; i < 6; i++ ) {
				GameObject.Find("Scenes").transform.FindChild("03_01/Sheep/sheep_" + i).gameObject.SetActive( false );
			}
		} else if ( which == DataManager.ProgressFlag.GetWool && flag == true ) {
			GameObject.Find("Scenes").transform.FindChild("03_01/Wool").gameObject.SetActive( false );
		} else if ( which == DataManager.ProgressFlag.OpenStable && flag == true ) {
			GameObject.Find("Scenes").transform.FindChild("03_03/Shutter").gameObject.SetActive( false );
		} else if ( which == DataManager.ProgressFlag.OpenHole03_02 && flag == true ) {
			GameObject.Find("Scenes").transform.FindChild("03_02/Hole/HoleBase").gameObject.SetActive( false );
		} else if ( which == DataManager.ProgressFlag.OpenHole03_04_02 && flag == true ) {
			GameObject.Find("Scenes").transform.FindChild("03_04/Hole2/Hole").gameObject.SetActive( false );
		} else if ( which == DataManager.ProgressFlag.OpenHole03_04_03 && flag == true ) {
			GameObject.Find("Scenes").transform.FindChild("03_04/Hole3/Hole").gameObject.SetActive( false );
		} else if ( which == DataManager.ProgressFlag.OpenHole03_04_04 && flag == true ) {
			GameObject.Find("Scenes").transform.FindChild("03_04/Hole4/Hole").gameObject.SetActive( false );
		} else if ( which == DataManager.ProgressFlag.PutOutRabbit && flag == true ) {
			GameObject rabbit = GameObject.Find("Scenes").transform.FindChild("03_04/HoleRabbit").gameObject;
			// The rabbit is redrawn at sorting order 50 at (1.0, 0.15). Its shadow is shown 1.15
			// units lower, at (1.0, -1.0).
			rabbit.GetComponent<SpriteRenderer>().sortingOrder = 50;
			rabbit.transform.localPosition = new Vector3( 1.0f, 0.15f, 10f );
			GameObject shadow = GameObject.Find("Scenes").transform.FindChild("03_04/ShadowRabbit").gameObject;
			shadow.SetActive( true );
			shadow.transform.localPosition = new Vector3( 1.0f, -1.0f, 10f );
		} else if ( which == DataManager.ProgressFlag.GetRabbit && flag == true ) {
			GameObject.Find("Scenes").transform.FindChild("03_04/HoleRabbit").gameObject.SetActive( false );
			GameObject.Find("Scenes").transform.FindChild("03_04/ShadowRabbit").gameObject.SetActive( false );
		} else if ( which == DataManager.ProgressFlag.PutOutBOX && flag == true ) {
			GameObject.Find("Scenes").transform.FindChild("03_04/Chest").gameObject.SetActive( true );
			GameObject.Find("Scenes").transform.FindChild("03_04/Hole4/HoleChest").gameObject.SetActive( false );
		} else if ( which == DataManager.ProgressFlag.OpenBox && flag == true ) {
			// Chest sprites are loaded by name from 03/04: chest_3 after OpenBox and chest_4 after
			// GetWhip.
			GameObject.Find("Scenes").transform.FindChild("03_04/Chest").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite( "03/04", "chest_3" );
		} else if ( which == DataManager.ProgressFlag.GetWhip && flag == true ) {
			GameObject.Find("Scenes").transform.FindChild("03_04/Chest").gameObject.GetComponent<SpriteRenderer>().sprite = ItemBehaviour.GetSprite( "03/04", "chest_4" );
		}
		else if (which == DataManager.ProgressFlag.EquipHood && flag == true) {
			GameObject.Find("Scenes").transform.FindChild("03_03/Horse/Hood").gameObject.SetActive(true);
		}
		else if (which == DataManager.ProgressFlag.EquipReins && flag == true) {
			GameObject.Find("Scenes").transform.FindChild("03_03/Horse/Reins").gameObject.SetActive(true);
		}
		else if (which == DataManager.ProgressFlag.EquipSaddle && flag == true) {
			GameObject.Find("Scenes").transform.FindChild("03_03/Horse/Saddle").gameObject.SetActive(true);
		}
	}

	public override void clearTouch(int clearID)
	{
		// Clear ID 0 closes the P03_03 puzzle, and any other ID closes P03_04.
		if (clearID == 0)
		{
			GameObject.Find("Scenes").transform.FindChild("03_03").GetComponent<P03_03>().closePazzle();
		}
		else
		{
			GameObject.Find("Scenes").transform.FindChild("03_04").GetComponent<P03_04>().closePazzle();
		}
	}

    public override void operateBGM(bool play)
    {
        // Music comes from the AudioSource on the object named Stage03, which is found by name on
        // every call.
        if (play)
        {
            GameObject.Find("Stage03").GetComponent<AudioSource>().Play();
        }
        else
        {
            GameObject.Find("Stage03").GetComponent<AudioSource>().Stop();
        }
    }
}
