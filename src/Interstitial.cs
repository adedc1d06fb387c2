using UnityEngine;
using System;

public class Interstitial : MonoBehaviour {
	const string media = "MEDIA-00000000";		
	const int isSpot = 4;

	AdstirInterstitial interstitial;

	private bool isLoaded;

	public AudioSource audio;

	// インタースティシャルが開始、終了した時
	public static Action<bool> OnChange;

	// Use this for initialization
	void Start () {
		Debug.Log("Interstitial init.");

		// インタースティシャル広告を作る
		AdstirInterstitial.Init(media, new int []{ isSpot });

		// ロード完了
		AdstirInterstitial.OnLoad = this.IsOnLoad;

		// ロードの失敗
		AdstirInterstitial.OnFailToLoad = this.IsOnFailToLoad;

		// キャンセル
		AdstirInterstitial.OnCancel = this.IsOnCancel;

		// クローズイベント
		AdstirInterstitial.OnClose = this.IsOnClose;

		IntersticialLoad ();
	}

	// Update is called once per frame
	void Update () {

	}

	void OnApplicationPause (bool pauseStatus)
	{
		// The ad is shown only on resume, not on pause.
		if (!pauseStatus) {
			this.IsShow ();
		}
	}


	public void IntersticialLoad() {

		// No new load is requested while an ad is already loaded.
		if (!isLoaded) {
			AdstirInterstitial.Load(isSpot);
		}
	}


	public void IsShow()
	{
		Debug.Log("Interstitial IsShow.");
		//HowToPlayのフラグがあったらキャンセル
		if (DataManager.isDispHint) {
			Debug.Log("Createra is show cancel.");
			DataManager.isDispHint = false;
			return;
		}

		if (isLoaded) {
			// The music is stopped before the ad opens and restarted in IsOnClose or IsOnCancel.
			operateBGM (false);
			AdstirInterstitial.Show(isSpot);
			if(OnChange!=null) OnChange(true);
		} else {
			// When no ad is ready, this resume shows nothing and only asks for a load for next
			// time.
			IntersticialLoad ();
		}
	}

	/// <summary>
	/// ロード完了
	/// </summary>
	public void IsOnLoad(int spot)
	{
		Debug.Log("Interstitial Loaded.");

		isLoaded = true;
	}

	/// <summary>
	/// ロードの失敗
	/// </summary>
	public void IsOnFailToLoad(int spot)
	{
		Debug.Log("Interstitial Failed to load.");
		isLoaded = false;
	}

	/// <summary>
	/// キャンセル
	/// </summary>
	public void IsOnCancel(int spot)
	{
		Debug.Log("Interstitial Canceled.");
		// A cancel ends the ad as a close does, and asks for a new load straight away.
		isLoaded = false;

		operateBGM (true);
		if(OnChange!=null) OnChange(false);

		IntersticialLoad();
	}


	/// <summary>
	/// インタースティシャルが閉じられた
	/// </summary>
	public void IsOnClose(int spot)
	{
		Debug.Log("Interstitial Closed.");
		// Each ad is shown once; the flag is cleared so the next show waits for a fresh load.
		isLoaded = false;

		operateBGM (true);
		if(OnChange!=null) OnChange(false);

		IntersticialLoad();
	}


	public void operateBGM(bool play) {
		if (audio != null) {
			if (play) audio.Play ();
			else audio.Stop ();
		}
	}
}
