/*
 * Shows the second ending screen with a bottom banner and ignores presses for the first 500
 * frames, about 17 seconds at 30 fps. It then fades to Title on the next press and stops updating.
 */
using UnityEngine;

// google用Include
using GoogleMobileAds.Api;

public class Ending2 : MonoBehaviour {
	public AdstirPlugin	adstir;
	private	const int	kStopFrames = 500;
	//停止フレーム
	private	int stopFrame;

	private	bool		TouchAnable = true;

	BannerView bannerView;
	// Use this for initialization
	void Start () 
	{
		string adUnitId = "YOUR_AD_UNIT_ID";
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	void OnDestroy()
	{
		if (bannerView != null) bannerView.Destroy();
	}

	void Awake () {
		Application.targetFrameRate = 30;
	}
	
	void Update () {

		if (!TouchAnable) return;

		//シーンが切り替わる時から、指定フレーム数秒数止まらせる処理
		stopFrame ++;
		if(stopFrame > kStopFrames)
        {
			if (Input.GetMouseButtonDown(0)) {
				//　Titleシーンをロードする
				FadeManager.Instance.LoadLevel("Title", 2.0f);
				TouchAnable = false;
			}
		}
	}
}
