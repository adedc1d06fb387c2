// Stand-in for the i-mobile ad plug-in (not its code): no ad is shown; the calls are logged.
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
	public static void registerFullScreen(string publisherId, string mediaId, string spotId)
	{
		Debug.Log("IMobile registerFullScreen " + publisherId + " " + mediaId + " " + spotId);
	}
	public static void start(string spotId) { Debug.Log("IMobile start " + spotId); }
	public static void show(string spotId) { Debug.Log("IMobile show " + spotId); }
}
