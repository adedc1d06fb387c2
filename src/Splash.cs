/*
 * Shows a splash screen for 180 frames, about 6 s at the 30 fps target, or until a tap, then fades
 * to the Title scene once. Awake registers and starts the full-screen ad plugin, and Start resets
 * the stored ad preference to 0.
 */
using UnityEngine;
using System;

public class Splash : MonoBehaviour
{
	public Camera camera;
	private int flag;
	private int count;
	private int tapID;
	// Use this for initialization
	void Awake(){
		Application.targetFrameRate = 30;
		IMobileSdkAdsUnityPlugin.registerFullScreen("YOUR_MEDIA_ID", "YOUR_SPOT_ID_INTERSTITIAL", "YOUR_SPOT_ID_NOTIFY_INSTALL");
		IMobileSdkAdsUnityPlugin.start("YOUR_SPOT_ID_NOTIFY_INSTALL");
	}
	void Start ()
	{
		PlayerPrefs.SetInt(DataManager.kPref_Ad,0);
	}
	
	// Update is called once per frame
	private bool TouchAnable=true;
	void Update ()
	{
		if (!TouchAnable) {
			return;
		}
		if (Input.GetMouseButtonDown (0)) {
			// Jumping past 180 makes this frame's check load Title at once.
			count=1000;
		}

		count++;
		if(count>180)
		{
			TouchAnable=false;
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("Title", 0.3f);
		}
		
		
	}
	private Sprite GetSprite (string fileName, string spriteName)
	{
		
		//全ての画像を取得する
		Sprite[] sprites = Resources.LoadAll <Sprite> (fileName);
		return Array.Find <Sprite> (sprites, (sprite) => sprite.name.Equals (spriteName));
		
	}
}
