/*
 * Runs the title screen: it picks Japanese or English from the system language, shows ads and logs
 * Firebase messaging events. It slides the title bar down until the menu appears. A press dims the
 * chosen button and records it in tapID. The release acts on it: New Game (with confirmation when
 * a save exists), Continue from the saved place and scene, or Credits. Each path starts a fade to
 * the next scene and disables further input.
 */
using UnityEngine;
using Firebase.Messaging;
using GoogleMobileAds.Api;

public class Title : MonoBehaviour
{
	public Camera camera;
	public AdstirPlugin adstir;

	/// <summary>
	/// 0 while the bar is sliding in, 1 once the menu buttons are shown.
	/// </summary>
	int flag;
	/// <summary>
	/// Button pressed: 0 none, 1 New Game, 2 Continue, 3 Credits.
	/// </summary>
	int tapID;
	/// <summary>
	/// Cleared once a scene load has started, so Update ignores all later input.
	/// </summary>
	bool TouchAnable = true;

	void Awake(){
		Application.targetFrameRate = 30;
	}

	BannerView bannerView;
	void Start()
	{
		// Language 0 means Japanese; any other system language uses 1 and swaps in the English
		// sprites.
		if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			DataManager.Language = 0;
		}
		else
		{
			DataManager.Language = 1;
		}

		if (DataManager.Language != 0)
		{
			GameObject.Find("Title/Top/Bar").GetComponent<SpriteRenderer>().sprite = GetSprite("Title", "title_en");
			GameObject.Find("Title/Top").transform.FindChild("NewGame").GetComponent<SpriteRenderer>().sprite = GetSprite("Title", "bt_newgame_en");
			GameObject.Find("Title/Top").transform.FindChild("Continue").GetComponent<SpriteRenderer>().sprite = GetSprite("Title", "bt_continue_en");
			GameObject.Find("Title/Top").transform.FindChild("Credits").GetComponent<SpriteRenderer>().sprite = GetSprite("Title", "bt_credits_en");
		}

		tapID = 0;
		// タイトルからのゲームスタート時には常に広告を表示する
		PlayerPrefs.SetInt(DataManager.kPref_Ad, 1);

		// The flag is set right after this check, so this ad shows only on the first arrival at
		// the title.
		if (!DataManager.isDispImobile) {
			IMobileSdkAdsUnityPlugin.show ("YOUR_SPOT_ID");
		}
		DataManager.isDispImobile = true;

		// Handlers are added on every Start and removed in OnDestroy, so each title listens once.
		FirebaseMessaging.TokenReceived += OnTokenReceived;
		FirebaseMessaging.MessageReceived += OnMessageReceived;

		string adUnitId = "YOUR_AD_UNIT_ID";
		// Create a 320x50 banner at the bottom of the screen.
		bannerView = new BannerView(adUnitId, new AdSize(320, 50), AdPosition.Bottom);
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the banner with the request.
		bannerView.LoadAd(request);
	}

	void OnDestroy()
	{
		FirebaseMessaging.TokenReceived -= OnTokenReceived;
		FirebaseMessaging.MessageReceived -= OnMessageReceived;
		if (bannerView != null) bannerView.Destroy();
	}

	public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
	{
		Debug.Log("Received Registration Token: " + token.Token);
	}

	public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
	{
		Debug.Log("Received a new message from: " + e.Message.From);
	}

	void Update()
	{
		if (!TouchAnable) return;

		if (flag == 0)
		{
			GameObject bar = GameObject.Find("Title/Top/Bar");
			// Moves the bar down 0.01 per frame and clamps it at y = 3, where the menu appears.
			bar.transform.localPosition = new Vector3(bar.transform.localPosition.x, bar.transform.localPosition.y - 0.01f, bar.transform.localPosition.z);

			if (bar.transform.localPosition.y <= 3)
			{
				bar.transform.localPosition = new Vector3(bar.transform.localPosition.x, 3, bar.transform.localPosition.z);
				flag = 1;
				GameObject.Find("Title/Top").transform.FindChild("Logo").gameObject.SetActive(true);
				GameObject.Find("Title/Top").transform.FindChild("NewGame").gameObject.SetActive(true);
				GameObject.Find("Title/Top").transform.FindChild("Credits").gameObject.SetActive(true);
				// Continue appears only when a saved place exists; otherwise New Game is moved to
				// x = 0, the centre.
				if (PlayerPrefs.HasKey(DataManager.kPref_Place))
				{
					GameObject.Find("Title/Top").transform.FindChild("Continue").gameObject.SetActive(true);
				}
				else
				{
					GameObject obj = GameObject.Find("Title/Top").transform.FindChild("NewGame").gameObject;
					obj.transform.localPosition = new Vector3(0, obj.transform.localPosition.y, obj.transform.localPosition.z);
				}
			}
		}

		if (Input.GetMouseButtonDown(0))
		{
			// A press during the slide sets the bar to y = 3. On the next frame the slide step
			// takes it to 2.99, clamps it to 3 and shows the menu.
			if (flag == 0)
			{
				GameObject bar = GameObject.Find("Title/Top/Bar");
				bar.transform.localPosition = new Vector3(bar.transform.localPosition.x, 3, bar.transform.localPosition.z);
				return;
			}
			else
			{
				Vector3 mp = Input.mousePosition;
				Vector3 tp = camera.ScreenToWorldPoint(new Vector3(mp.x, mp.y, 10.0f));
				Collider2D[] cols = Physics2D.OverlapPointAll(tp);
				// Dims the pressed button to 0.7 grey; if several colliders overlap, the last
				// match sets tapID.
				foreach (Collider2D c in cols)
				{
					if ("NewGame" == c.name)
					{
						c.GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f);
						tapID = 1;
					}
					else if ("Continue" == c.name)
					{
						c.GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f);
						tapID = 2;
					}
					else if ("Credits" == c.name)
					{
						c.GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f);
						tapID = 3;
					}
				}
			}
		}

		// The action depends only on the button recorded at press time, not on where the release
		// happens.
		if (Input.GetMouseButtonUp(0))
		{
			if (tapID == 1)
			{
				tapID = 0;
				// With a save present, data is reset only when the dialog answer is yes; with no
				// save, a new game starts directly.
				if (PlayerPrefs.HasKey(DataManager.kPref_Place))
				{
					SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Set);
					GameObject.Find("Title/Top").transform.FindChild("NewGame").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
					string message = string.Empty;
					if (DataManager.Language != 0)
					{
						DialogManager.Instance.SetLabel("YES", "NO", "Close");
						message = "If you select \"New Game\", saved data will expire.\nIs it OK?";
					}
					else
					{
						DialogManager.Instance.SetLabel("はい", "いいえ", "閉じる");
						message = "はじめからのばあい、ほぞんデータはすべてきえてしまいます。\nよろしいですか？";
					}
					DialogManager.Instance.ShowSelectDialog(message, (result) =>
					{
						if (result)
						{
							DataManager.InitData();
							SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Opening", 2.0f);
							TouchAnable = false;
						}
					});
				}
				else
				{
					DataManager.InitData();
					SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Opening", 2.0f);
					TouchAnable = false;
				}
			}
			else if (tapID == 2)
			{
				DataManager.loadData();
				SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Set);
				SingletonMonoBehaviour<DataManager>.Instance.movePlace = PlayerPrefs.GetInt(DataManager.kPref_Place);
				// Builds the scene name from the saved scene number, e.g. 4 gives "Stage04".
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Stage0" + PlayerPrefs.GetInt(DataManager.kPref_Scene), 2.0f);
				TouchAnable = false;
			}
			else if (tapID == 3)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.callSound(SoundManager.Sound.Set);
				GameObject.Find("Title/Top").transform.FindChild("Credits").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Credit", 0.5f);
				TouchAnable = false;
			}
		}
	}
	/// <summary>
	/// Loads every sprite at the Resources path and returns the first one with the given name, or
	/// null when none matches.
	/// </summary>
	private Sprite GetSprite(string fileName, string spriteName)
	{
		Sprite[] sprites = Resources.LoadAll<Sprite>(fileName);
		return System.Array.Find<Sprite>(sprites, (sprite) => sprite.name.Equals(spriteName));
	}
}
