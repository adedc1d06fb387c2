/*
 * Drives stage 4: it activates the saved scene, replays every stored progress flag onto the scene
 * objects and shows a bottom banner. ChangeScene sets shared static state (next scene, direction,
 * touch lock). Update then animates the cameras frame by frame until the new scene is in place. At
 * that point it restores camera rects and positions, deactivates the old scene and unlocks touch.
 * changeProgressFlag stores a flag and, for certain flags set to true, edits objects in scenes
 * 04_01 or 04_02.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Stage04 : ItemBehaviour
{
	public AdstirPlugin adstir;

	void Awake()
	{
		Application.targetFrameRate = 30;

		// Deactivates 04_01 and 04_02 first, then reactivates only the one saved in movePlace;
		// place 1, for example, formats as "04_01".
		for (int i = 1; i < 3; i++)
		{
			GameObject.Find(string.Format("Scenes/04_{0:D2}", i)).gameObject.SetActive(false);
		}

		CurrentSceneNo = SingletonMonoBehaviour<DataManager>.Instance.movePlace;
		CurrentScene = GameObject.Find("Scenes").transform.FindChild(string.Format("04_{0:D2}", CurrentSceneNo)).gameObject;
		CurrentScene.SetActive(true);
		Camera camera = CurrentScene.transform.FindChild("Camera").GetComponent<Camera>();
		camera.depth = kMainCameraDepth;

		itemUI = GameObject.Find("UI/Item").GetComponent<ItemUI>();

		TouchEnable = true;
	}

	BannerView bannerView;
	void Start()
	{
		base.Start();

		// Writes each of the 71 stored flags back through changeProgressFlag, so objects already
		// taken or moved in saved progress appear that way on load.
		for (int i = 0; i < 71; i++)
		{
			changeProgressFlag((DataManager.ProgressFlag)i, SingletonMonoBehaviour<DataManager>.Instance.progressFlags[i]);
		}

		itemUI.reloadItemList();

		string adUnitId = "YOUR_AD_UNIT_ID";
		// Create a 320x50 banner at the bottom of the screen.
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the banner with the request.
		bannerView.LoadAd(request);
	}

	void OnDestroy()
	{
		// Releases the banner created in Start when this object goes away.
		if (bannerView != null) bannerView.Destroy();
	}

	void Update()
	{
		// Skips the frame, including any camera transition, when the base update returns false.
		if (!update()) return;

		if (ChangingScene)
		{
			bool done = false;

			Camera currentCamera = CurrentScene.transform.FindChild("Camera").GetComponent<Camera>();
			Camera nextCamera = NextScene.transform.FindChild("Camera").GetComponent<Camera>();

			// Left slides both cameras left by 0.03 of the viewport per frame; they finish
			// after about 34 frames when the old rect reaches -1.
			if (ChangeDirection == (int)direction.left)
			{
				currentCamera.rect = new Rect(currentCamera.rect.x - (0.03f), 0, 1, 1);
				currentCamera.transform.localPosition = new Vector3(currentCamera.transform.localPosition.x + (0.085f), currentCamera.transform.localPosition.y, currentCamera.transform.localPosition.z);
				nextCamera.rect = new Rect(nextCamera.rect.x - (0.03f), 0, 1, 1);
				nextCamera.transform.localPosition = new Vector3(nextCamera.transform.localPosition.x + (0.085f), nextCamera.transform.localPosition.y, nextCamera.transform.localPosition.z);

				if (currentCamera.rect.x <= -1.0f)
				{
					done = true;
				}
			}
			else if (ChangeDirection == (int)direction.right)
			{
				// Mirrors the left slide: both cameras move right until the old camera's rect
				// reaches x = 1.
				currentCamera.rect = new Rect(currentCamera.rect.x + (0.03f), 0, 1, 1);
				currentCamera.transform.localPosition = new Vector3(currentCamera.transform.localPosition.x - (0.085f), currentCamera.transform.localPosition.y, currentCamera.transform.localPosition.z);
				nextCamera.rect = new Rect(nextCamera.rect.x + (0.03f), 0, 1, 1);
				nextCamera.transform.localPosition = new Vector3(nextCamera.transform.localPosition.x - (0.085f), nextCamera.transform.localPosition.y, nextCamera.transform.localPosition.z);

				if (currentCamera.rect.x >= 1.0f)
				{
					done = true;
				}
			}
			else if (ChangeDirection == (int)direction.front)
			{
				// Front only drops the current camera 0.8 per frame until it passes -8.6,
				// about 11 frames.
				currentCamera.transform.localPosition = new Vector3(0, currentCamera.transform.localPosition.y - 0.8f, ItemBehaviour.kCameraMainPositionZ);

				if (currentCamera.transform.localPosition.y < -8.6f)
				{
					done = true;
				}
			}
			else
			{
				Camera camera = NextScene.transform.FindChild("Camera").GetComponent<Camera>();

				// Grows the rect from ChangeScene's (0.38, 0.34, 0.33, 0.33) over
				// kScaleAnimationFrames frames, ending at x = 0, y = 0 and size 1.0 (0.33 + 0.67).
				// Other values of 100 or more leave the rect unchanged here, so they finish only
				// if its x is already 0 or less.
				if (ChangeDirection == 100)
				{
					camera.rect = new Rect(camera.rect.x - (0.38f / ItemBehaviour.kScaleAnimationFrames), camera.rect.y - (0.34f / ItemBehaviour.kScaleAnimationFrames), camera.rect.width + (0.67f / ItemBehaviour.kScaleAnimationFrames), camera.rect.height + (0.67f / ItemBehaviour.kScaleAnimationFrames));
				}

				if (camera.rect.x <= 0.0f)
				{
					done = true;
				}
			}

			// Snaps both cameras to the full viewport and main position, so accumulated float
			// steps leave no offset. The old camera is reset before its scene is deactivated,
			// ready for the next transition.
			if (done)
			{
				Camera camera = NextScene.transform.FindChild("Camera").GetComponent<Camera>();
				camera.depth = kMainCameraDepth;
				camera.rect = new Rect(0, 0, 1, 1);
				camera.transform.localPosition = new Vector3(ItemBehaviour.kCameraMainPositionX, kCameraMainPositionY, ItemBehaviour.kCameraMainPositionZ);
				currentCamera.rect = new Rect(0, 0, 1, 1);
				currentCamera.transform.localPosition = new Vector3(ItemBehaviour.kCameraMainPositionX, kCameraMainPositionY, ItemBehaviour.kCameraMainPositionZ);
				TouchEnable = true;
				ChangingScene = false;

				CurrentScene.SetActive(false);
				CurrentScene = NextScene;
			}
		}
	}

	/// <summary>
	/// Directions: left and right slide horizontally, front drops the view, and 100 and above draw
	/// the new scene on top as a zoom.
	/// </summary>
	public static void ChangeScene(int sceneNo, int direction)
	{
		// Touch stays locked until Update finishes the transition.
		TouchEnable = false;
		ChangingScene = true;
		ChangeDirection = direction;
		CurrentSceneNo = sceneNo;
		GameObject sceneObject = GameObject.Find("Scenes").transform.FindChild(string.Format("04_{0:D2}", CurrentSceneNo)).gameObject;
		sceneObject.SetActive(true);
		NextScene = sceneObject;

		Camera camera = sceneObject.transform.FindChild("Camera").GetComponent<Camera>();
		// Values below 100 draw the new camera at the change depth. Left and right park it one
		// viewport away on the opposite side: for left, rect x = 1 and local x = -2.805.
		// Thirty-three steps of 0.085 bring that x back to 0.
		if (direction < 100)
		{
			camera.depth = kChangeCameraDepth;

			if (direction == (int)ItemBehaviour.direction.left || direction == (int)ItemBehaviour.direction.right)
			{
				camera.rect = new Rect((direction == (int)ItemBehaviour.direction.left ? 1 : -1), 0, 1, 1);
				camera.transform.localPosition = new Vector3((2.805f * (direction == (int)ItemBehaviour.direction.left ? -1 : 1)), camera.transform.localPosition.y, camera.transform.localPosition.z);
			}
		}
		else
		{
			if (direction == 100)
			{
				camera.rect = new Rect(0.38f, 0.34f, 0.33f, 0.33f);
			}
			// Zoom directions use the upper depth, so the growing view is drawn over the current
			// scene.
			camera.depth = kUpCameraDepth;
		}
	}

	/// <summary>
	/// Always stores the flag, but changes scene objects only when it is true; passing false does
	/// not restore anything. Both OpenMaze and GetReins set the maze sprite, so on load the one
	/// with the higher enum value, replayed later, wins.
	/// </summary>
	public static void changeProgressFlag(DataManager.ProgressFlag which, bool flag)
	{
		SingletonMonoBehaviour<DataManager>.Instance.progressFlags[(int)which] = flag;

		if (which == DataManager.ProgressFlag.GetRope && flag)
		{
			GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Rope").gameObject.SetActive(false);
		}
		else if (which == DataManager.ProgressFlag.GetGoggles && flag)
		{
			GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Goggles").gameObject.SetActive(false);
		}
		else if (which == DataManager.ProgressFlag.DownBucket && flag)
		{
			GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Bucket").gameObject.transform.localEulerAngles = new Vector3(0, 0, 90);
			GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Bucket/Helmet").gameObject.transform.localPosition = new Vector3(0, 1, 0);
		}
		else if (which == DataManager.ProgressFlag.GetHelmet && flag)
		{
			GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Bucket/Helmet").gameObject.SetActive(false);
		}
		else if (which == DataManager.ProgressFlag.OpenMaze && flag)
		{
			GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Maze").gameObject.GetComponent<SpriteRenderer>().sprite = GetSprite("04/01/maze", "maze_3");
		}
		else if (which == DataManager.ProgressFlag.GetReins && flag)
		{
			GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Maze").gameObject.GetComponent<SpriteRenderer>().sprite = GetSprite("04/01/maze", "maze_4");
		}
		else if (which == DataManager.ProgressFlag.OpenRoulette && flag)
		{
			GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Toolbox").gameObject.GetComponent<SpriteRenderer>().sprite = GetSprite("04/01/toolbox", "toolbox_4");
		}
		else if (which == DataManager.ProgressFlag.GetSaddle && flag)
		{
			GameObject.Find("Scenes").transform.FindChild("04_01/Stage/Toolbox").gameObject.GetComponent<SpriteRenderer>().sprite = GetSprite("04/01/toolbox", "toolbox_5");
		}
		else if (which == DataManager.ProgressFlag.AppearanceMouse && flag)
		{
			GameObject.Find("Scenes").transform.FindChild("04_02/Stage/Mouse").gameObject.transform.localPosition = new Vector3(-0.68f, -0.84f, 0);
		}
		else if (which == DataManager.ProgressFlag.PresentCheese && flag)
		{
			GameObject.Find("Scenes").transform.FindChild("04_02/Stage/Hood").gameObject.transform.localPosition = new Vector3(0, -1.0f, 0);
		}
		else if (which == DataManager.ProgressFlag.GetHood && flag)
		{
			GameObject.Find("Scenes").transform.FindChild("04_02/Stage/Hood").gameObject.SetActive(false);
		}
	}

	public override void clearTouch(int clearID)
	{
		// Forwards the clear ID to the puzzle component on scene 04_01.
		GameObject.Find("Scenes").transform.FindChild("04_01").GetComponent<P04_01>().closePazzle(clearID);
	}

	public override void operateBGM(bool play)
	{
		if (play)
		{
			// Starts or stops the background music on the AudioSource of the object named Stage04.
			GameObject.Find("Stage04").GetComponent<AudioSource>().Play();
		}
		else
		{
			GameObject.Find("Stage04").GetComponent<AudioSource>().Stop();
		}
	}
}
