/*
 * Runs the stage-two room set. Awake makes scene 02_01 the current scene at the main camera depth.
 * Start replays every stored progress flag through changeProgressFlag to rebuild the scene, then
 * loads a bottom banner ad. Update animates a scene change begun by ChangeScene, moving both
 * cameras each frame until the next scene takes over. The static methods and Update share
 * ItemBehaviour's static fields (CurrentScene, NextScene, ChangingScene, ChangeDirection,
 * TouchEnable), so ChangeScene must run before Update has anything to animate.
 */
using UnityEngine;

public class Stage02 : ItemBehaviour
{
	public AdstirPlugin adstir;

	void Awake()
	{
		// Fixes 30 frames per second, which sets the speed of the per-frame transition steps
		// below.
		Application.targetFrameRate = 30;

		for (int i = 1; i < 2; ++i)
		{
			GameObject.Find(string.Format("Scenes/02_{0:D2}", i)).gameObject.SetActive(false);
		}
		CurrentSceneNo = 1;	// 小屋
		CurrentScene = GameObject.Find("Scenes").transform.FindChild(string.Format("02_{0:D2}", CurrentSceneNo)).gameObject;
		CurrentScene.SetActive(true);
		Camera camera = CurrentScene.transform.FindChild("Camera").GetComponent<Camera>();
		camera.depth = ItemBehaviour.kMainCameraDepth;

		itemUI = GameObject.Find("UI/Item").GetComponent<ItemUI>();

		ItemBehaviour.TouchEnable = true;
	}

	GoogleMobileAds.Api.BannerView bannerView;
	void Start()
	{
		base.Start();
		
		// Replays flags 0..70 from DataManager so the visual changes in changeProgressFlag match
		// the saved game; flags that are false change no objects.
		for (int i = 0; i < 71; ++i)
		{
			changeProgressFlag((DataManager.ProgressFlag)i, SingletonMonoBehaviour<DataManager>.Instance.progressFlags[i]);
		}

		itemUI.reloadItemList();

		string unitId = "/YOUR_NETWORK_CODE/YOUR_AD_UNIT_ID";
		bannerView = new GoogleMobileAds.Api.BannerView(unitId, GoogleMobileAds.Api.AdSize.Banner,
			GoogleMobileAds.Api.AdPosition.Bottom);
		var request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	void OnDestroy()
	{
		// Releases the banner created in Start when this object is destroyed.
		if (bannerView != null) bannerView.Destroy();
	}

	void Update()
	{
		// Nothing below runs on frames where the base update returns false.
		if (update () == false)
		{
			return;
		}

		if (ItemBehaviour.ChangingScene)
		{
			bool end = false;

			Camera currentCamera = CurrentScene.transform.FindChild("Camera").GetComponent<Camera>();
			Camera nextCamera = NextScene.transform.FindChild("Camera").GetComponent<Camera>();

			// Left slides the view left: both viewports move left by kChangeRectX while the
			// cameras move right, so the next room enters from the right edge.
			if (ItemBehaviour.ChangeDirection == (int)ItemBehaviour.direction.left)
			{
				currentCamera.rect = new Rect(currentCamera.rect.x - DataManager.kChangeRectX, 0f, 1f, 1f);
				currentCamera.transform.localPosition = new Vector3(currentCamera.transform.localPosition.x + DataManager.kMoveX, currentCamera.transform.localPosition.y, currentCamera.transform.localPosition.z);
				nextCamera.rect = new Rect(nextCamera.rect.x - DataManager.kChangeRectX, 0f, 1f, 1f);
				nextCamera.transform.localPosition = new Vector3(nextCamera.transform.localPosition.x + DataManager.kMoveX, nextCamera.transform.localPosition.y, nextCamera.transform.localPosition.z);

				if (currentCamera.rect.x <= -1)
				{
					end = true;
				}
			}
			else if (ItemBehaviour.ChangeDirection == (int)ItemBehaviour.direction.right)
			{
				currentCamera.rect = new Rect(currentCamera.rect.x + DataManager.kChangeRectX, 0f, 1f, 1f);
				currentCamera.transform.localPosition = new Vector3(currentCamera.transform.localPosition.x - DataManager.kMoveX, currentCamera.transform.localPosition.y, currentCamera.transform.localPosition.z);
				nextCamera.rect = new Rect(nextCamera.rect.x + DataManager.kChangeRectX, 0f, 1f, 1f);
				nextCamera.transform.localPosition = new Vector3(nextCamera.transform.localPosition.x - DataManager.kMoveX, nextCamera.transform.localPosition.y, nextCamera.transform.localPosition.z);

				if (currentCamera.rect.x >= 1)
				{
					end = true;
				}
			}
			else if (ItemBehaviour.ChangeDirection == (int)ItemBehaviour.direction.front)
			{
				// Front only drops the current camera 0.8 per frame; past -8.6 that is about
				// 11 frames.
				currentCamera.transform.localPosition = new Vector3(0, currentCamera.transform.localPosition.y - 0.8f, ItemBehaviour.kCameraMainPositionZ);

				if (currentCamera.transform.localPosition.y < -8.6f)
				{
					end = true;
				}
			}

			// On finish the next camera takes the main depth, full viewport and main position. The
			// outgoing camera is also reset before its scene is hidden, so it is ready if that
			// scene is entered again. Then touch comes back and NextScene becomes CurrentScene.
			if (end)
			{
				Camera camera = NextScene.transform.FindChild("Camera").GetComponent<Camera>();
				camera.depth = ItemBehaviour.kMainCameraDepth;
				camera.rect = new Rect(0, 0, 1f, 1f);
				camera.transform.localPosition = new Vector3(ItemBehaviour.kCameraMainPositionX, ItemBehaviour.kCameraMainPositionY, ItemBehaviour.kCameraMainPositionZ);
				currentCamera.rect = new Rect(0, 0, 1f, 1f);
				currentCamera.transform.localPosition = new Vector3(ItemBehaviour.kCameraMainPositionX, ItemBehaviour.kCameraMainPositionY, ItemBehaviour.kCameraMainPositionZ);

				ItemBehaviour.TouchEnable = true;
				ItemBehaviour.ChangingScene = false;
				CurrentScene.SetActive(false);
				CurrentScene = NextScene;
			}

			return;
		}
	}

	// string.Format("02_{0:D2}", sceneNo)のシーンへ移動するためのスクリプト
	public static void ChangeScene(int sceneNo, int direction)
	{
		// Touch stays off until Update finishes the transition.
		ItemBehaviour.TouchEnable = false;
		ItemBehaviour.ChangingScene = true;
		ItemBehaviour.ChangeDirection = direction;
		ItemBehaviour.CurrentSceneNo = sceneNo;
		GameObject nextScene = GameObject.Find("Scenes").transform.FindChild(string.Format("02_{0:D2}", ItemBehaviour.CurrentSceneNo)).gameObject;
		nextScene.SetActive(true);
		NextScene = nextScene;
		// Scene numbers of 100 or more keep their camera as it is; lower numbers get the change
		// depth and start one viewport away on the side they enter from.
		if (sceneNo < 100)
		{
			Camera camera = nextScene.transform.FindChild("Camera").GetComponent<Camera>();
			camera.depth = ItemBehaviour.kChangeCameraDepth;

			if (direction == (int)ItemBehaviour.direction.left)
			{
				// Starts at rect x 1 and camera x -33 times kMoveX, which the per-frame steps in
				// Update carry toward the centre.
				camera.rect = new Rect(1f, 0f, 1f, 1f);
				camera.transform.localPosition = new Vector3(DataManager.kMoveX * -33, camera.transform.localPosition.y, camera.transform.localPosition.z);
			}
			else if (direction == (int)ItemBehaviour.direction.right)
			{
				camera.rect = new Rect(-1f, 0f, 1f, 1f);
				camera.transform.localPosition = new Vector3(DataManager.kMoveX * 33, camera.transform.localPosition.y, camera.transform.localPosition.z);
			}
		}
	}

	// Progressの状態を完了待ちに変更する
	// 各シーンから呼び出される想定
	public static void changeProgressFlag(DataManager.ProgressFlag which, bool flag)
	{
		// The flag is stored first. Only setting one of the listed flags to true changes scene
		// objects, and clearing a flag changes nothing on screen.
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)which] = flag;

		if (which == DataManager.ProgressFlag.ClearBlackBoard && flag == true)
		{
			GameObject obj = GameObject.Find("Scenes").transform.FindChild("02_01/Shed/Blackboard/Text").gameObject;
			obj.SetActive(false);
		}
		else if (which == DataManager.ProgressFlag.OpenWideBoxLock && flag == true)
		{
			GameObject obj = GameObject.Find("Scenes").transform.FindChild("02_01/Shed/Widebox").gameObject;
			obj.GetComponent<SpriteRenderer>().sprite = GetSprite("02/01/widebox","widebox_1");
		}
		else if (which == DataManager.ProgressFlag.OpenWideBoxTop && flag == true)
		{
			GameObject obj = GameObject.Find("Scenes").transform.FindChild("02_01/Shed/Widebox").gameObject;
			obj.GetComponent<SpriteRenderer>().sprite = GetSprite("02/01/widebox","widebox_5");
		}
		else if (which == DataManager.ProgressFlag.GetWheelBarrow && flag == true)
		{
			GameObject obj = GameObject.Find("Scenes").transform.FindChild("02_01/Shed/Widebox").gameObject;
			obj.GetComponent<SpriteRenderer>().sprite = GetSprite("02/01/widebox","widebox_6");
		}
		else if (which == DataManager.ProgressFlag.GetBottle && flag == true)
		{
			// The bottle is hidden only when it is still found under 02_01/Shed; GortShadow is
			// shown in either case.
			if (GameObject.Find("Scenes").transform.FindChild("02_01/Shed/Bottle") != null)
			{
				GameObject obj = GameObject.Find("Scenes").transform.FindChild("02_01/Shed/Bottle").gameObject;
				obj.SetActive(false);
			}

			GameObject objGortShadow = GameObject.Find("Scenes/02_01").transform.FindChild("GortShadow").gameObject;
			objGortShadow.SetActive(true);
		}
	}

	override public void clearTouch(int clearID)
	{
		// Hands the clear ID to the P02_01 component on scene 02_01, which closes its puzzle.
		P02_01 p02_01 = GameObject.Find("Scenes").transform.FindChild("02_01").GetComponent<P02_01>();
		p02_01.closePazzle(clearID);
	}

	override public void operateBGM(bool play)
	{
		// Plays or stops the AudioSource on the Stage02 object.
		if (play)
		{
			GameObject.Find("Stage02").GetComponent<AudioSource>().Play();
		}
		else
		{
			GameObject.Find("Stage02").GetComponent<AudioSource>().Stop();
		}
	}
}
