// Stand-in for the ads plugin's controller: no ad service is reached. Each call is logged, and a
// rewarded video counts as watched to its end.
using UnityEngine;

public class AdsController : MonoBehaviour
{
	public static AdsController This;

	void Awake()
	{
		This = this;
	}

	public void API_ShowInterstitial()
	{
		Debug.Log("Ads: interstitial shown");
	}

	public void API_ShowRewardedVideo(System.Action onFinished)
	{
		Debug.Log("Ads: rewarded video shown");
		onFinished();
	}
}
