// Stand-in for the Chartboost SDK (no ad network here): never has an ad ready, shows nothing and
// never pays (interstitial requests print a line); the reward event only exists to be subscribed.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");
        private readonly string name;
        private CBLocation(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public class Chartboost : MonoBehaviour
    {
        public static Action<CBLocation, int> didCompleteRewardedVideo;

        public static bool hasInterstitial(CBLocation location) { return false; }
        public static bool hasRewardedVideo(CBLocation location) { return false; }
        public static void cacheInterstitial(CBLocation location) { Debug.Log("Chartboost: cache interstitial at " + location); }
        public static void cacheRewardedVideo(CBLocation location) { }
        public static void showInterstitial(CBLocation location) { Debug.Log("Chartboost: show interstitial at " + location); }
        public static void showRewardedVideo(CBLocation location) { }
    }
}
