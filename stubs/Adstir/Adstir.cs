// Stand-in for the AdStir ad plug-in (not its code): a blank ad. Its answers come on the next frame,
// through the plug-in's AdstirPlugin object, as the platform's do: Load answers OnLoad; Show
// answers OnClose for the interstitial, OnComplete then OnClose for the reward video.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdstirPlugin : MonoBehaviour
{
	// Each answer with the game time of the frame it was queued in.
	static readonly Queue<KeyValuePair<float, Action>> answers = new Queue<KeyValuePair<float, Action>>();

	/// <summary>Queues a callback for the next frame, read when it is delivered.</summary>
	internal static void Answer(Func<Action<int>> callback, int spot)
	{
		if (FindObjectOfType(typeof(AdstirPlugin)) == null)
		{
			GameObject plugin = new GameObject("AdstirPlugin");
			plugin.AddComponent<AdstirPlugin>();
			DontDestroyOnLoad(plugin);
		}
		answers.Enqueue(new KeyValuePair<float, Action>(Time.time, () => { Action<int> answer = callback(); if (answer != null) answer(spot); }));
	}

	void Update()
	{
		// Only what was queued before this frame began; what this frame queues waits for the next.
		while (answers.Count > 0 && answers.Peek().Key < Time.time) answers.Dequeue().Value();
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
