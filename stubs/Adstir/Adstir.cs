// Stand-in for the AdStir ad plug-in (not its code): a blank ad. Its answers come on the next frame,
// through the plug-in's AdstirPlugin object, as the platform's do: Load answers OnLoad; Show
// answers OnClose for the interstitial, OnComplete then OnClose for the reward video.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdstirPlugin : MonoBehaviour
{
	static readonly Queue<Action> answers = new Queue<Action>();

	/// <summary>Queues a callback for the next frame, read when it is delivered.</summary>
	internal static void Answer(Func<Action<int>> callback, int spot)
	{
		if (FindObjectOfType(typeof(AdstirPlugin)) == null)
		{
			GameObject plugin = new GameObject("AdstirPlugin");
			plugin.AddComponent<AdstirPlugin>();
			DontDestroyOnLoad(plugin);
		}
		answers.Enqueue(() => { Action<int> answer = callback(); if (answer != null) answer(spot); });
	}

	void Update()
	{
		for (int count = answers.Count; count > 0; count--) answers.Dequeue()();
	}

	void OnDisable() { answers.Clear(); }
}

public class AdstirInterstitial
{
	public static Action<int> OnLoad, OnFailToLoad, OnCancel, OnClose;

	public static void Init(string media, int[] spots) { Debug.Log("AdstirInterstitial.Init " + media); }
	public static void Load(int spot) { AdstirPlugin.Answer(() => OnLoad, spot); }
	public static void Show(int spot)
	{
		Debug.Log("AdstirInterstitial.Show " + spot);
		AdstirPlugin.Answer(() => OnClose, spot);
	}
}

public class AdstirVideoReward
{
	public static Action<int> OnLoad, OnFailToLoad, OnComplete, OnCancel, OnClose;

	public static void Init(string media, int[] spots) { Debug.Log("AdstirVideoReward.Init " + media); }
	public static void Load(int spot) { AdstirPlugin.Answer(() => OnLoad, spot); }
	public static void Show(int spot)
	{
		Debug.Log("AdstirVideoReward.Show " + spot);
		AdstirPlugin.Answer(() => OnComplete, spot);
		AdstirPlugin.Answer(() => OnClose, spot);
	}
	public static void AndroidPause() { }
	public static void AndroidResume() { }
}
