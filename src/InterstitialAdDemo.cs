using ChartboostSDK;
using UnityEngine;

/// <summary>
/// Full-screen ad between runs, through Chartboost's interstitial at the home screen location;
/// statics only.
/// </summary>
public class InterstitialAdDemo : MonoBehaviour
{
	public static bool AdCachedStatus()
	{
		return Chartboost.hasInterstitial(CBLocation.HomeScreen);
	}

	public static void cacheAd()
	{
		Chartboost.cacheInterstitial(CBLocation.HomeScreen);
	}

	public static void showAdClicked()
	{
		Chartboost.showInterstitial(CBLocation.HomeScreen);
	}
}
