using UnityEngine;

/// <summary>
/// Banner ad switch. No banner plugin is part of the game, so the banner is only a flag and a log
/// line; it shows only while ads are not removed.
/// </summary>
public class AdsDemo : MonoBehaviour
{
	public static bool bannerVisible = false;

	public static void visibilityChangeAd(bool visible)
	{
		bannerVisible = visible && Game.adsRemoved == 0;
		Debug.Log(bannerVisible ? "Banner ad shown" : "Banner ad hidden");
	}
}
