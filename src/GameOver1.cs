/*
 * Slides the object left by 0.1 per frame until it reaches x = -19, then clamps it there and fades
 * to GameOver2 over one second, while a bottom banner is shown.
 */
using UnityEngine;

// google用Include
using GoogleMobileAds.Api;

public class GameOver1 : MonoBehaviour {
	public	Camera	camera;
	//パスリ
	public	GameObject	moveObject;
	public	AdstirPlugin	adstir;

	//ゲームオーバーフラグ
	private	int		gameoverFlag = 0;
	// Use this for initialization
	void Awake () {
		Application.targetFrameRate = 30;
	}
	BannerView bannerView;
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

	// Update is called once per frame
	void Update () {
		if (gameoverFlag == 0) {
			moveObject.transform.localPosition = new Vector3(moveObject.transform.localPosition.x - 0.1f, moveObject.transform.localPosition.y, moveObject.transform.localPosition.z);
			if (moveObject.transform.localPosition.x <= -19f) {
				moveObject.transform.localPosition = new Vector3(-19f, moveObject.transform.localPosition.y, moveObject.transform.localPosition.z);
				// The flag stops the movement and keeps the scene load from being requested again.
				gameoverFlag = 1;
				FadeManager.Instance.LoadLevel("GameOver2", 1.0f);
			}
		}
	}

    //tで指定したスプライト名に一致する画像を取得
    private Sprite GetSprite(string fileName, string spriteName) 
    {
        // Loads every sprite under the path on each call and returns the first name match, or
        // null.
        Sprite[] sprites = Resources.LoadAll<Sprite>(fileName);
		return System.Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
    }
}
