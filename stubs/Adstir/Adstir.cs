// Stand-in for the AdStir ad plug-in (not its code): a blank ad. Load answers OnLoad; Show answers
// OnClose for the interstitial, OnComplete then OnClose for the reward video.
using System;
using UnityEngine;

public class AdstirPlugin : MonoBehaviour { }

public class AdstirInterstitial
{
	public static Action<int> OnLoad, OnFailToLoad, OnCancel, OnClose;

	public static void Init(string media, int[] spots) { Debug.Log("AdstirInterstitial.Init " + media); }
	public static void Load(int spot) { if (OnLoad != null) OnLoad(spot); }
	public static void Show(int spot)
	{
		Debug.Log("AdstirInterstitial.Show " + spot);
		if (OnClose != null) OnClose(spot);
	}
}

public class AdstirVideoReward
{
	public static Action<int> OnLoad, OnFailToLoad, OnComplete, OnCancel, OnClose;

	public static void Init(string media, int[] spots) { Debug.Log("AdstirVideoReward.Init " + media); }
	public static void Load(int spot) { if (OnLoad != null) OnLoad(spot); }
	public static void Show(int spot)
	{
		Debug.Log("AdstirVideoReward.Show " + spot);
		if (OnComplete != null) OnComplete(spot);
		if (OnClose != null) OnClose(spot);
	}
	public static void AndroidPause() { }
	public static void AndroidResume() { }
}
