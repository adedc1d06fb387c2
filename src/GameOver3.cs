/*
 * Runs a three-stage game-over animation held in flag: a bar slides down to y = 3, then the pig's
 * eye and tear appear and the tear fades in. A tap fades to the Title scene only after that.
 * TouchAnable stops Update once the tap has started the scene load.
 */
using UnityEngine;
using System;

public class GameOver3 : MonoBehaviour
{
	public Camera camera;
	public GameObject moveObject;
	private int flag;
	private int color;
	public AdstirPlugin adstir;
	// Use this for initialization
	void Awake(){
		Application.targetFrameRate = 30;
	}
	private bool TouchAnable=true;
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
		if (!TouchAnable) {
			return;
		}
		if (flag == 0) {
			GameObject bar = GameObject.Find ("GameOver/Bar");
			// Moves 0.03 units per frame; the check below snaps the final overshoot to exactly 3
			// before advancing to stage 1.
			bar.transform.localPosition =
				new Vector3 (bar.transform.localPosition.x,
			            bar.transform.localPosition.y - 0.03f,
						bar.transform.localPosition.z);
			if (bar.transform.localPosition.y <= 3f) {
				bar.transform.localPosition =
					new Vector3 (bar.transform.localPosition.x,
					             3f,
				             bar.transform.localPosition.z);
				
				flag = 1;
				GameObject.Find ("GameOver/pig_gameover").transform.FindChild ("pig_eye").gameObject.SetActive (true);
				// The tear starts fully transparent so stage 1 can fade it in from alpha 0.
				GameObject.Find ("GameOver/pig_gameover").transform.FindChild ("tear").transform.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0f);
				GameObject.Find ("GameOver/pig_gameover").transform.FindChild ("tear").gameObject.SetActive (true);
				color = 0;
			}
		} else if (flag == 1) {
			color++;
			GameObject.Find ("GameOver/pig_gameover").transform.FindChild ("tear").transform.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, color * 0.03f);
			// Alpha grows 0.03 per frame, so at color 33 it would be 0.99; this branch forces it
			// to 1 and ends the fade after about 1.1 s.
			if (color > 32) {
				GameObject.Find ("GameOver/pig_gameover").transform.FindChild ("tear").transform.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
				flag = 2;
			}
		}
		if (Input.GetMouseButtonDown (0)) {
			// Taps during the slide or the fade are ignored.
			if(flag!=2)
			{
				return;
			}
			flag = 3;
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("Title", 2f);
			TouchAnable=false;
		}
		
		
	}
	private Sprite GetSprite (string fileName, string spriteName)
	{
		
		//全ての画像を取得する
		Sprite[] sprites = Resources.LoadAll <Sprite> (fileName);
		return Array.Find <Sprite> (sprites, (sprite) => sprite.name.Equals (spriteName));
		
	}
}
