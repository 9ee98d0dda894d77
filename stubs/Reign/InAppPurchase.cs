// Stand-in for Reign's in-app purchase API (no store here): Init succeeds; the default plugin in
// MainInAppAPI answers every Buy and Restore unpaid, has no product info and no interrupted
// purchases. MainInAppAPI is settable so that a test can put a paying plugin in its place.
using System;
using UnityEngine;
using Reign.Plugin;

namespace Reign
{
    public enum InAppPurchaseAPIs { AppleStore, BlackBerryWorld, GooglePlay, MicrosoftStore }

    public enum InAppPurchaseTypes { Consumable, NonConsumable }

    public class InAppPurchaseID
    {
        public string ID;
        public decimal Price;
        public string CurrencySymbol;
        public InAppPurchaseTypes Type;

        public InAppPurchaseID(string id, decimal price, string currencySymbol, InAppPurchaseTypes type)
        {
            ID = id; Price = price; CurrencySymbol = currencySymbol; Type = type;
        }
    }

    public class InAppPurchaseInfo { }

    public class InAppPurchaseDesc
    {
        public bool Testing, ClearNativeCache;
        public InAppPurchaseID[] Editor_InAppIDs;
        public InAppPurchaseAPIs WinRT_InAppPurchaseAPI, WP8_InAppPurchaseAPI, BB10_InAppPurchaseAPI, iOS_InAppPurchaseAPI, Android_InAppPurchaseAPI;
        public InAppPurchaseID[] WinRT_MicrosoftStore_InAppIDs, WP8_MicrosoftStore_InAppIDs, BB10_BlackBerryWorld_InAppIDs, iOS_AppleStore_InAppIDs;
        public InAppPurchaseID[] Android_GooglePlay_InAppIDs, Android_Amazon_InAppIDs, Android_Samsung_InAppIDs;
        public string iOS_AppleStore_SharedSecretKey, Android_GooglePlay_Base64Key, Android_Samsung_ItemGroupID;
    }

    public static class InAppPurchaseManager
    {
        public static IInAppPurchasePlugin MainInAppAPI { get; set; } = new UnpaidInAppPurchasePlugin();

        public static void Init(InAppPurchaseDesc desc, Action<bool> createdCallback)
        {
            if (createdCallback != null) createdCallback(true);
        }
    }
}

namespace Reign.Plugin
{
    public interface IInAppPurchasePlugin
    {
        void Buy(string inAppID, Action<string, string, bool> purchasedCallback);
        void Restore(Action<string, bool> restoreCallback);
        void GetProductInfo(Action<InAppPurchaseInfo[], bool> callback);
        void AwardInterruptedPurchases(Action<string, bool> callback);
    }

    // The default store: nothing is ever paid for.
    public class UnpaidInAppPurchasePlugin : IInAppPurchasePlugin
    {
        public void Buy(string inAppID, Action<string, string, bool> purchasedCallback)
        {
            Debug.Log("InAppPurchase: buy " + inAppID + " -> not paid");
            if (purchasedCallback != null) purchasedCallback(inAppID, null, false);
        }

        public void Restore(Action<string, bool> restoreCallback)
        {
            Debug.Log("InAppPurchase: restore -> nothing restored");
            if (restoreCallback != null) restoreCallback(null, false);
        }

        public void GetProductInfo(Action<InAppPurchaseInfo[], bool> callback)
        {
            if (callback != null) callback(new InAppPurchaseInfo[0], false);
        }

        public void AwardInterruptedPurchases(Action<string, bool> callback) { }
    }

    // Reign's AdMob plugin, reduced to the device id this project added to it.
    public class AdMob_AdPlugin_Android
    {
        public static string deviceIdU = Environment.MachineName;
    }
}
