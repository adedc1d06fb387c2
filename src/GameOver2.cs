/*
 * Plays a timed game-over sequence driven by a frame counter. Each Update bumps the counter, and
 * at fixed frames the moved object is shrunk and raised in steps before the scene fades to
 * GameOver3. A bottom banner ad is requested in Start and released in OnDestroy.
 */
using UnityEngine;
using System;

public class GameOver2 : MonoBehaviour
{
	public Camera camera;
	public GameObject moveObject;
	private int gameoverFlag;
	private const int kFrame = 40;
	public AdstirPlugin adstir;

	// Use this for initialization
	void Awake(){
		Application.targetFrameRate = 30;
	}
	GoogleMobileAds.Api.BannerView bannerView;
	void Start ()
	{
		 string unitId = "YOUR_AD_UNIT_ID";
		 // create a banner
		 bannerView = new GoogleMobileAds.Api.BannerView (
		   unitId,
		   GoogleMobileAds.Api.AdSize.Banner,
		   GoogleMobileAds.Api.AdPosition.Bottom);
		 // create AdRequest object
		 GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder ().Build ();
		 // load the banner
		 bannerView.LoadAd (request);
		
	}

	void OnDestroy()
	{
		if (bannerView != null) bannerView.Destroy();
	}
	
	// Update is called once per frame
	void Update ()
	{
		gameoverFlag++;
			
		// Each step is matched by equality, so it fires on one frame only. At the 30 fps target
		// set in Awake, 40 frames is about 1.3 s.
		if (gameoverFlag == kFrame) {

			moveObject.transform.localScale = new Vector3 (1f, 1f, 1f);
			moveObject.transform.localPosition = new Vector3 (0f, 0.63f, 10f);

		} else if (gameoverFlag == 80) {
			
			moveObject.transform.localScale = new Vector3 (0.9f, 0.9f, 1f);
			moveObject.transform.localPosition = new Vector3 (0f, 1.37f, 10f);

		} else if (gameoverFlag == 120) {
			
			moveObject.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);
			moveObject.transform.localPosition = new Vector3 (0f, 2.33f, 10f);
			
		} else if (gameoverFlag == 160) {
			
			moveObject.transform.localScale = new Vector3 (0.65f, 0.65f, 1f);
			moveObject.transform.localPosition = new Vector3 (0f, 3.3f, 10f);
			
		} else if (gameoverFlag == 200) {

			// Reached at frame 200, about 6.7 s in. The counter keeps rising afterwards, so the
			// load request is issued once.
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("GameOver3", 1f);
		}
		
		
	}
	private Sprite GetSprite (string fileName, string spriteName)
	{
		
		//全ての画像を取得する
		Sprite[] sprites = Resources.LoadAll <Sprite> (fileName);
		// Returns null when no sprite at the path has that name.
		return Array.Find <Sprite> (sprites, (sprite) => sprite.name.Equals (spriteName));
		
	}
}
