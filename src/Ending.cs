/*
 * Plays the ending run. Each frame scrolls the ground and, at a fifth of that speed, the sky, and
 * the ground's x position drives a fixed sequence of horse, jump, sheep and horse-cry events with
 * their sounds. While not jumping, the runner bobs and its carrot swings. Once the ground's x
 * reaches 40, the scene fades to Ending2 while the scrolling continues.
 */
using UnityEngine;

// google用Include
using GoogleMobileAds.Api;

public class Ending : MonoBehaviour {
	public 	GameObject	skyObject;
	public 	GameObject	earthObject;
	public	GameObject	horseObject;
	public	GameObject	runObject;
	public	GameObject	sheepObject;
	public AdstirPlugin	adstir;

	private bool		first = false;
	
	/// <summary>
	/// Bob direction: true moves the runner up until y passes -0.82, and false moves it down until
	/// y drops below -1.2.
	/// </summary>
	private bool		runFlag = true;
	private bool		carrotFlag = true;
	/// <summary>
	/// Starting at 3, the first carrot swing is 5 steps of 3 degrees. After that it swings 8 steps
	/// each way between 0 and 8.
	/// </summary>
	private int			carrotAnim = 3;
	/// <summary>
	/// Ground scroll per frame. It stays 0.1 until ground x passes 20, then grows by 0.005 per
	/// frame until it is about 0.3.
	/// </summary>
	private float		run = 0.1f;
	
	private const int	kJumpFrame = 250;
	/// <summary>
	/// Counts every frame. The sheep sound uses it to repeat every 17 frames.
	/// </summary>
	private int			jumpFrame;
	//ジャンプフラグ
	private bool		jump = false;
	//叫びフラグ
	private bool		cry = false;

	// Use this for initialization
	void Awake () {
		Application.targetFrameRate = 30;
	}

	BannerView bannerView;
	void Start () 
	{
		jumpFrame = 0;

		string adUnitId = "YOUR_AD_UNIT_ID";
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	void OnDestroy()
	{
		if (bannerView != null) bannerView.Destroy();
	}
	
	// Update is called once per frame
	void Update () {
		jumpFrame++;

		if (earthObject.transform.localPosition.x < 40f) {
			if (!jump) {
				// x % 1 is 0 for every int, so this block and the carrot block run on each frame
				// that is not a jump.
				if (jumpFrame % 1 == 0) {
					if (runFlag) {
						runObject.transform.localPosition = new Vector3(runObject.transform.localPosition.x, runObject.transform.localPosition.y + 0.1f, runObject.transform.localPosition.z);
						if (-0.82f < runObject.transform.localPosition.y) {
							runFlag = false;
						}
					}
					else {
						runObject.transform.localPosition = new Vector3(runObject.transform.localPosition.x, runObject.transform.localPosition.y - 0.1f, runObject.transform.localPosition.z);
						if (-1.2f > runObject.transform.localPosition.y) {
							runFlag = true;
						}
					}
				}
				if (jumpFrame % 1 == 0) {
					GameObject carrot = runObject.transform.FindChild("Carrot").gameObject;
					if (carrotFlag) {
						carrotAnim++;
						carrot.transform.Rotate(new Vector3(0f, 0f, -3f));
						if (carrotAnim == 8) {
							carrotFlag = false;
						}
					}
					else {
						carrotAnim--;
						carrot.transform.Rotate(new Vector3(0f, 0f, 3f));
						if (carrotAnim == 0) {
							carrotFlag = true;
						}
					}
				}
			}
			if (earthObject.transform.localPosition.x > 20f && run < 0.3f) {
				run += 0.005f;
			}
			earthObject.transform.localPosition = new Vector3(earthObject.transform.localPosition.x + run, earthObject.transform.localPosition.y, earthObject.transform.localPosition.z);
			skyObject.transform.localPosition = new Vector3(skyObject.transform.localPosition.x + (run/5f), skyObject.transform.localPosition.y, skyObject.transform.localPosition.z);
  
			// The bands are exclusive and leave gaps where nothing happens. At 0.1 per frame, the
			// span from 2 to 6 lasts 40 frames, which lifts the horse by 2 and shrinks it by 0.16.
			if((earthObject.transform.localPosition.x > 2f) && (earthObject.transform.localPosition.x < 6f)){
				horseObject.transform.localPosition = new Vector3(horseObject.transform.localPosition.x, horseObject.transform.localPosition.y + 0.05f, horseObject.transform.localPosition.z);
				horseObject.transform.localScale = new Vector3(horseObject.transform.localScale.x - 0.004f, horseObject.transform.localScale.y - 0.004f, horseObject.transform.localScale.z);
			}
			else if((earthObject.transform.localPosition.x > 7f) && (earthObject.transform.localPosition.x < 9f)){
				horseObject.transform.localPosition = new Vector3(horseObject.transform.localPosition.x, horseObject.transform.localPosition.y - 0.05f, horseObject.transform.localPosition.z);
				horseObject.transform.localScale = new Vector3(horseObject.transform.localScale.x + 0.004f, horseObject.transform.localScale.y + 0.004f, horseObject.transform.localScale.z);
			}
			else if((earthObject.transform.localPosition.x > 10f) && (earthObject.transform.localPosition.x < 12.5f)){
				// The jump flag makes the sound and the mute happen once. It also pauses the bob
				// and the carrot swing.
				if (!jump) {
					SoundManager.Instance.callSound (SoundManager.Sound.Jump);
					jump = true;
					GameObject.Find("Ending").GetComponent<AudioSource>().mute = true;
				}
				// At 0.1 per frame, the span from 10 to 12.5 is 25 frames, a rise of 0.75 that the
				// 25-frame fall below undoes.
				runObject.transform.localPosition = new Vector3(runObject.transform.localPosition.x, runObject.transform.localPosition.y + 0.03f, runObject.transform.localPosition.z);
			}
			else if((earthObject.transform.localPosition.x > 12.5f) && (earthObject.transform.localPosition.x < 15f)){
				runObject.transform.localPosition = new Vector3(runObject.transform.localPosition.x, runObject.transform.localPosition.y - 0.03f, runObject.transform.localPosition.z);
			}
			else if((earthObject.transform.localPosition.x > 15f) && (earthObject.transform.localPosition.x < 16f)){
				// Landing: the sheep sound plays once and the music is unmuted.
				if (jump) {
					SoundManager.Instance.callSound (SoundManager.Sound.Sheep);
					jump = false;
					GameObject.Find("Ending").GetComponent<AudioSource>().mute = false;
				}
			}
			else if((earthObject.transform.localPosition.x > 16f) && (earthObject.transform.localPosition.x < 20f)){
				sheepObject.transform.localPosition = new Vector3(sheepObject.transform.localPosition.x - 0.05f, sheepObject.transform.localPosition.y, sheepObject.transform.localPosition.z);
				if (jumpFrame % 17 == 0) {
					SoundManager.Instance.callSound (SoundManager.Sound.Sheep);
				}
			}
			else if((earthObject.transform.localPosition.x > 20f)) {
				//馬鳴き
				if (!cry) {
					cry = true;
					SoundManager.Instance.callSound(SoundManager.Sound.Horse);
				}
				sheepObject.transform.localPosition = new Vector3(sheepObject.transform.localPosition.x + 0.03f, sheepObject.transform.localPosition.y, sheepObject.transform.localPosition.z);

				// From here on, the music pitch rises by 0.008 each frame.
				GameObject.Find("Ending").GetComponent<AudioSource>().pitch += 0.008f;
			}
		}
		else {
			// first keeps the scene load to one request, since this branch runs every frame until
			// the fade ends.
			if (!first) {
				first = true;
				FadeManager.Instance.LoadLevel("Ending2", 2f);
				GameObject.Find("Ending").GetComponent<AudioSource>().mute = true;
			}
			// Scrolling continues and the runner drifts up by 0.02 per frame while the fade plays.
			skyObject.transform.localPosition = new Vector3(skyObject.transform.localPosition.x + 0.04f, skyObject.transform.localPosition.y, skyObject.transform.localPosition.z);
			earthObject.transform.localPosition = new Vector3(earthObject.transform.localPosition.x + 0.05f, earthObject.transform.localPosition.y, earthObject.transform.localPosition.z);

			runObject.transform.localPosition = new Vector3(runObject.transform.localPosition.x, runObject.transform.localPosition.y + 0.02f, runObject.transform.localPosition.z);
		}
	}
}
