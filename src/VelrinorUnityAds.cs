using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Thin wrapper over Unity Ads for the rewarded video zone; statics only.
/// </summary>
public class VelrinorUnityAds : MonoBehaviour
{
	public static string ZoneRewardString = "rewardedVideo";

	public static bool isReady(string zone)
	{
		return Advertisement.IsReady(zone);
	}

	public static void ShowAds(string zone, ShowOptions options)
	{
		Advertisement.Show(zone, options);
	}
}
