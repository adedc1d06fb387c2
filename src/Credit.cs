/*
 * Runs the credits screen: a bottom banner ad, the English credit image when the language is not
 * 0, and a pig that walks across the screen through a frame-counted state machine that Update
 * advances once per frame. A tap on the pig sends it dashing off, and a tap anywhere else fades to
 * Title and stops all further updates, including the animation.
 */
using UnityEngine;

// google用Include
using GoogleMobileAds.Api;

public class Credit : MonoBehaviour {
	public Camera		camera;
	public GameObject	animal;
	public AdstirPlugin	adstir;

	/// <summary>
	/// Step of the pig animation. Steps 0 to 5 form the idle loop and 10 and 11 the tap reaction,
	/// and Update sets 10 or 11 on a tap.
	/// </summary>
	private int			animalAction = 0;
	/// <summary>
	/// Frames spent in a timed step. It is reset to 0 when steps 1, 3, 5 and 10 are entered.
	/// </summary>
	private int			animalActionFrame = 0;
	private int			flag = 0;
	private	bool		TouchAnable = true;

	// Use this for initialization
	void Awake () {
		// Every timing below is a frame count, so at this target 30 frames are about one second.
		Application.targetFrameRate = 30;
	}

	BannerView bannerView;
	void Start() {
		// Exclusion of language.
		if (DataManager.Language != 0) {
			GameObject.Find("MainView/Top/Credit").GetComponent<SpriteRenderer>().sprite = GetSprite("Credit", "credit_en");
		}

		string adUnitId = "YOUR_AD_UNIT_ID";
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	void OnDestroy() {
		// Releases the banner created in Start when this object is destroyed, such as when the
		// scene is replaced.
		if (bannerView != null) bannerView.Destroy();
	}

	// Update is called once per frame
	void Update () {

		if (!TouchAnable) return;

		// The animation steps before the tap is read, so a reset from a tap takes effect from the
		// next frame.
		AnimalsAction();
		
		if (Input.GetMouseButtonUp(0)) {
			Vector3 mousePosition = Input.mousePosition;
 			// A z of 10 gives the world point 10 units in front of the camera. Every 2D collider
 			// under that point is checked by its GameObject name.
 			Collider2D[] hits = Physics2D.OverlapPointAll(camera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 10)));
			foreach (Collider2D hit in hits) {
				if ("Animal" == hit.name) {
					// A second tap during the wait skips what is left of the 150 frames and starts
					// the dash at once.
					if (animalAction == 10) {
						animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn5");
						animalAction = 11;
					}
					else {
						// Any other step, including a dash in progress, restarts the wait. The
						// rotation is reset because step 3 can leave the sprite mirrored.
						animalAction = 10;
						animalActionFrame = 0;
						animal.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
						animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn8");
					}
					// Returning here keeps a tap on the pig from also leaving the scene.
					return;
				}
			}
			
			//　titleシーンをロードする
			FadeManager.Instance.LoadLevel("Title", 0.5f);
			TouchAnable = false;
		}
	}


	/// <summary>
	/// Moves the pig along its loop at 0.05 per frame: left to 2.45, pause, left to -1.95, look
	/// around, off past -4.5, wrap to 4.5, wait, and repeat. Starting again from 4.5, it takes
	/// about 41 frames to reach 2.45.
	/// </summary>
	private void AnimalsAction() {
		// left
		if (animalAction == 0) {
			animal.transform.localPosition = new Vector3(animal.transform.localPosition.x - 0.05f, animal.transform.localPosition.y, animal.transform.localPosition.z);
			if (animal.transform.localPosition.x < 2.45f) {
				animal.transform.localPosition = new Vector3(2.45f, animal.transform.localPosition.y, animal.transform.localPosition.z);
				animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn6");
				animalAction = 1;
				animalActionFrame = 0;
			}
		}
		else if (animalAction == 1) {
			// The counter is not reset at 120 because step 2 does not read it.
			animalActionFrame++;
			if (animalActionFrame == 10) {
				animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn7");
			}
			else if (animalActionFrame == 110) {
				animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn6");
			}
			else if (animalActionFrame == 120) {
				animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn5");
				animalAction = 2;
			}
		}
		else if (animalAction == 2) {
			animal.transform.localPosition = new Vector3(animal.transform.localPosition.x - 0.05f, animal.transform.localPosition.y, animal.transform.localPosition.z);
			if (animal.transform.localPosition.x < -1.95f) {
				animal.transform.localPosition = new Vector3(-1.95f, animal.transform.localPosition.y, animal.transform.localPosition.z);
				animalAction = 3;
				animalActionFrame = 0;
			}

		}
		else if (animalAction == 3) {
			animalActionFrame++;
			if (animalActionFrame == 10) {
				animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn3");
			}
			else if (animalActionFrame == 20) {
				animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn2");
			}
			else if (animalActionFrame == 30) {
				animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn1");
			}
			else if (animalActionFrame == 40) {
				// A 180-degree turn about Y mirrors the sprite from frame 40 until frame 240.
				animal.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
				animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn2");
			}
			else if (animalActionFrame == 240) {
				animal.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn1");
			}
			else if (animalActionFrame == 250) {
				animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn2");
			}
			else if (animalActionFrame == 260) {
				animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn3");
			}
			else if (animalActionFrame == 270) {
				animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn4");
				animalAction = 4;
			}
		}
		else if (animalAction == 4) {
			animal.transform.localPosition = new Vector3(animal.transform.localPosition.x - 0.05f, animal.transform.localPosition.y, animal.transform.localPosition.z);
			if (animal.transform.localPosition.x < -4.5f) {
				animal.transform.localPosition = new Vector3(4.5f, animal.transform.localPosition.y, animal.transform.localPosition.z);
				animalAction = 5;
				animalActionFrame = 0;
			}
		}
		else if (animalAction == 5) {
			animalActionFrame++;
			if (animalActionFrame == 300) {
				animalAction = 0;
			}
		}
		
		//touch
		// 「ﾌﾞｰﾝ」になるまで待つ
		else if (animalAction == 10) {
			animalActionFrame++;
			// After 150 frames, about five seconds, the dash starts without a second tap.
			if (animalActionFrame == 150) {
				animal.GetComponent<SpriteRenderer>().sprite = GetSprite("Opening/pigTurn", "pigTurn5");
				animalAction = 11;
			}
		}
		else if (animalAction == 11) {
			// The dash moves at 0.15 per frame, three times the walk speed, and rejoins the loop
			// at the pause step 5.
			animal.transform.localPosition = new Vector3(animal.transform.localPosition.x - 0.15f, animal.transform.localPosition.y, animal.transform.localPosition.z);
			if (animal.transform.localPosition.x < -4.5f) {
				animal.transform.localPosition = new Vector3(4.5f, animal.transform.localPosition.y, animal.transform.localPosition.z);
				animalAction = 5;
				animalActionFrame = 0;
			}
		}
	}

    //tで指定したスプライト名に一致する画像を取得
    private Sprite GetSprite(string fileName, string spriteName) 
    {
        // Loads every sprite under this Resources path on each call. Returns the first one whose
        // name matches, or null when none does.
        Sprite[] sprites = Resources.LoadAll<Sprite>(fileName);
		return System.Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
    }
}
