// Stand-in for the ads SDK's helper: reads the project's settings and logs the start; nothing goes
// over a network.
using UnityEngine;

public static class UnityAdsHelper
{
	public static void Initialize()
	{
		UnityAdsSettings settings = ScriptableObject.CreateInstance<UnityAdsSettings>();
		Debug.Log("Ads start: game id " + settings.androidGameId + ", test mode " + settings.enableTestMode);
	}
}
