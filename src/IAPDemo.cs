/*
 * Sets up the Reign purchase manager with thirteen products and applies each purchase result to
 * saved game state. Create builds one persistent host and calls createIAP, which registers a
 * single ID list for every store and calls Init. Init's callback then asks for interrupted
 * purchases. Buy, restore and price requests pass straight to InAppPurchaseManager.MainInAppAPI.
 * Their callbacks match the returned ID against the item fields and grant money, stars, cars or ad
 * removal, save through Game, and refresh whichever UI screens exist.
 */
using UnityEngine;
using System;
using Reign;

public class IAPDemo : MonoBehaviour
{
	/// <summary>
	/// Set only by Create; stays non-null for the life of the app because its object is kept across
	/// scene loads.
	/// </summary>
	public static IAPDemo singleton;
	/// <summary>
	/// Product IDs are matched with string.Equals, so a store ID must equal one of these fields
	/// exactly, including case, for any reward to be granted.
	/// </summary>
	public static string item1 = "com.velrinor.speedcar.moneypack1";
	public static string item2 = "com.velrinor.speedcar.moneypack2";
	public static string item3 = "com.velrinor.speedcar.moneypack3";
	public static string item4 = "com.velrinor.speedcar.moneypack4";
	public static string item5 = "com.velrinor.speedcar.moneypack5";
	public static string item6 = "com.velrinor.speedcar.moneypack6";
	public static string item7 = "com.velrinor.speedcar.car1";
	public static string item8 = "com.velrinor.speedcar.car2";
	public static string item9 = "com.velrinor.speedcar.removead";
	public static string item10 = "com.velrinor.speedcar.star1";
	public static string item11 = "com.velrinor.speedcar.star2";
	public static string item12 = "com.velrinor.speedcar.star3";
	public static string item13 = "com.velrinor.speedcar.car3";



	/// <summary>
	/// Only the first call builds the object and runs createIAP; every later call returns the
	/// existing component, so Init is not repeated.
	/// </summary>
	public static IAPDemo Create()
	{
		if (singleton == null)
		{
			GameObject g = new GameObject();
			singleton = g.AddComponent<IAPDemo>();
			// Setting name on a component renames its GameObject.
			singleton.name = "IAPDemo";
			createIAP ();
			DontDestroyOnLoad(singleton);
		}
		return singleton;
	}
	public static void createIAP()
	{
		// The declared size 13 must equal the number of entries, so adding a product means
		// changing the size too. Consumables can be bought again and again; the four
		// non-consumables are item7, item8, item9 and item13.
		InAppPurchaseID[] inappIDs = new InAppPurchaseID[13]
		{
			//now adding items
			new InAppPurchaseID(IAPDemo.item1,0.99m,"$",  InAppPurchaseTypes.Consumable),
			new InAppPurchaseID(IAPDemo.item2,1.99m,"$", InAppPurchaseTypes.Consumable),
			new InAppPurchaseID(IAPDemo.item3,2.99m,"$", InAppPurchaseTypes.Consumable),
			new InAppPurchaseID(IAPDemo.item4,3.99m,"$", InAppPurchaseTypes.Consumable),
			new InAppPurchaseID(IAPDemo.item5,4.99m,"$", InAppPurchaseTypes.Consumable),
			new InAppPurchaseID(IAPDemo.item6,9.99m,"$", InAppPurchaseTypes.Consumable),
			new InAppPurchaseID(IAPDemo.item7,4.99m,"$", InAppPurchaseTypes.NonConsumable),
			new InAppPurchaseID(IAPDemo.item8,4.99m,"$", InAppPurchaseTypes.NonConsumable),
			new InAppPurchaseID(IAPDemo.item9,0.99m,"$", InAppPurchaseTypes.NonConsumable),
			new InAppPurchaseID(IAPDemo.item10,3.99m,"$", InAppPurchaseTypes.Consumable),
			new InAppPurchaseID(IAPDemo.item11,4.99m,"$", InAppPurchaseTypes.Consumable),
			new InAppPurchaseID(IAPDemo.item12,9.99m,"$", InAppPurchaseTypes.Consumable),
			new InAppPurchaseID(IAPDemo.item13,4.99m,"$", InAppPurchaseTypes.NonConsumable)




		};

		InAppPurchaseDesc descDemo = new InAppPurchaseDesc();

		descDemo.Testing = false; //Testing has to be false in order to make actual purchasest o the in app identifiers
		descDemo.ClearNativeCache = false;
		// The same array instance fills every store slot, so an edit to one entry applies to all
		// platforms.
		descDemo.Editor_InAppIDs = inappIDs;

		descDemo.WinRT_InAppPurchaseAPI = InAppPurchaseAPIs.MicrosoftStore;

		descDemo.WinRT_MicrosoftStore_InAppIDs = inappIDs;

		descDemo.WP8_InAppPurchaseAPI = InAppPurchaseAPIs.MicrosoftStore;

		descDemo.WP8_MicrosoftStore_InAppIDs = inappIDs;

		descDemo.BB10_InAppPurchaseAPI = InAppPurchaseAPIs.BlackBerryWorld;
		descDemo.BB10_BlackBerryWorld_InAppIDs = inappIDs;

		descDemo.iOS_InAppPurchaseAPI = InAppPurchaseAPIs.AppleStore;
		descDemo.iOS_AppleStore_InAppIDs = inappIDs;
		descDemo.iOS_AppleStore_SharedSecretKey = "YOUR_APPLE_SHARED_SECRET";

		descDemo.Android_InAppPurchaseAPI = InAppPurchaseAPIs.GooglePlay;
		descDemo.Android_GooglePlay_InAppIDs = inappIDs;


		descDemo.Android_GooglePlay_Base64Key = "YOUR_GOOGLE_PLAY_BASE64_KEY";

		descDemo.Android_Amazon_InAppIDs = inappIDs;

		descDemo.Android_Samsung_InAppIDs = inappIDs;
		descDemo.Android_Samsung_ItemGroupID = String.Empty;

		// Init receives the completed description and createdCallback; buyItem, restoreClicked and
		// getPriceInfoClicked all go through InAppPurchaseManager.MainInAppAPI.
		InAppPurchaseManager.Init(descDemo,createdCallback);

	}

	/// <summary>
	/// item should be one of the item fields. The reward is granted in buyAppCallback when the
	/// store reports back, not here.
	/// </summary>
	public static void buyItem(String item)
	{
		
		InAppPurchaseManager.MainInAppAPI.Buy(item, buyAppCallback);

	}

	public static void restoreClicked()
	{
		// Each restored product is reported separately to restoreAppsCallback.
		InAppPurchaseManager.MainInAppAPI.Restore(restoreAppsCallback);
	}

	public static void getPriceInfoClicked()
	{
		InAppPurchaseManager.MainInAppAPI.GetProductInfo(productInfoCallback);
	}

	public static void backClicked()
	{
		// Loads a scene by name through the older Application.LoadLevel call rather than
		// SceneManager.
		Application.LoadLevel("MainDemo");
	}

	public static void createdCallback(bool succeeded)
	{
		// Runs whatever value succeeded holds. Purchases whose award did not finish are reported
		// one by one to awardInterruptedPurchases.
		InAppPurchaseManager.MainInAppAPI.AwardInterruptedPurchases(awardInterruptedPurchases);
	}

	/// <summary>
	/// Grants the same rewards as buyAppCallback, so any change to an amount or a car slot must be
	/// made in both methods. A failed result, or an ID that matches no item, changes nothing.
	/// </summary>
	public static void awardInterruptedPurchases(String inAppID ,bool succeeded)
	{
		if (succeeded)
		{
			
			// The money packs item1 to item6 add 15000, 40000, 100000, 300000, 500000 and 5000000.
			// The total is saved before the store label is redrawn, and the label changes only
			// while the main-menu screen handler exists.
			if (IAPDemo.item1.Equals(inAppID))
			{
				Game.totalMoney += 15000;
				Game.SaveMoneyInGame();
				if (ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().moneyLabel.text = Game.totalMoney.ToString();
				}
			}
			else if (IAPDemo.item2.Equals(inAppID))
			{
				Game.totalMoney += 40000;
				Game.SaveMoneyInGame();
				if (ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().moneyLabel.text = Game.totalMoney.ToString();
				}
			}
			else if (IAPDemo.item3.Equals(inAppID))
			{
				Game.totalMoney += 100000;
				Game.SaveMoneyInGame();
				if (ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().moneyLabel.text = Game.totalMoney.ToString();
				}
			}
			else if (IAPDemo.item4.Equals(inAppID))
			{
				Game.totalMoney += 300000;
				Game.SaveMoneyInGame();
				if (ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().moneyLabel.text = Game.totalMoney.ToString();
				}
			}
			else if (IAPDemo.item5.Equals(inAppID))
			{
				Game.totalMoney += 500000;
				Game.SaveMoneyInGame();
				if (ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().moneyLabel.text = Game.totalMoney.ToString();
				}
			}
			else if (IAPDemo.item6.Equals(inAppID))
			{
				Game.totalMoney += 5000000;
				Game.SaveMoneyInGame();
				if (ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().moneyLabel.text = Game.totalMoney.ToString();
				}
			}
			else if (IAPDemo.item7.Equals(inAppID))
			{
				// The car items write Game.premiumCarString into slots 14, 15 and 16. The lock
				// button is hidden only if the car on show is the one bought, so buying item8
				// while car 15 is shown unlocks it on screen.
				Game.SaveCarData(14,Game.premiumCarString);
				if(GarageManager.instance){GarageManager.instance.LoadCarProperties();}
				if(ScreenHandlerMainMenu.instance && Game.currentCarIndex == 14)
				{
					ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
				}

			}
			else if (IAPDemo.item8.Equals(inAppID))
			{
				Game.SaveCarData(15,Game.premiumCarString);
				if(GarageManager.instance){GarageManager.instance.LoadCarProperties();}
				if(ScreenHandlerMainMenu.instance && Game.currentCarIndex == 15)
				{
					ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
				}
			}
			else if (IAPDemo.item9.Equals(inAppID))
			{
				
				
				// The flag is stored as 1 and saved before the ad is hidden, so the removal
				// persists.
				Game.adsRemoved = 1;
				Game.SaveRemoveAds();
				AdsDemo.visibilityChangeAd(false);
			}
			else if (IAPDemo.item10.Equals(inAppID))
			{
			
				// The star packs item10 to item12 add 3, 8 and 15. The garage star label and the
				// current car's data are reloaded only when the garage screen is active.
				Game.totalStars+=3;
				
				Game.SaveStarsInGame();
				if(ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().starLabel.text = Game.totalStars.ToString();
				}
				if(GarageScreenScript.instance && GarageScreenScript.instance.gameObject.activeSelf)
				{
					GarageScreenScript.instance.RefreshStarLabel();
					
					if(GarageCarProperty.instance)GarageCarProperty.instance.LoadCarData(Game.currentCarIndex,Game.LoadCarData(Game.currentCarIndex));
				}
			}
			else if (IAPDemo.item11.Equals(inAppID))
			{
			
				Game.totalStars+=8;
				
				Game.SaveStarsInGame();
				if(ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().starLabel.text = Game.totalStars.ToString();
				}
				if(GarageScreenScript.instance && GarageScreenScript.instance.gameObject.activeSelf)
				{
					GarageScreenScript.instance.RefreshStarLabel();
					if(GarageCarProperty.instance)GarageCarProperty.instance.LoadCarData(Game.currentCarIndex,Game.LoadCarData(Game.currentCarIndex));
				}
			}
			else if (IAPDemo.item12.Equals(inAppID))
			{
			
				Game.totalStars+=15;
				
				Game.SaveStarsInGame();
				if(ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().starLabel.text = Game.totalStars.ToString();
				}
				if(GarageScreenScript.instance && GarageScreenScript.instance.gameObject.activeSelf)
				{
					GarageScreenScript.instance.RefreshStarLabel();
					if(GarageCarProperty.instance)GarageCarProperty.instance.LoadCarData(Game.currentCarIndex,Game.LoadCarData(Game.currentCarIndex));
				}
			}
			else if (IAPDemo.item13.Equals(inAppID))
			{
				Game.SaveCarData(16,Game.premiumCarString);
				if(GarageManager.instance){GarageManager.instance.LoadCarProperties();}
				if(ScreenHandlerMainMenu.instance && Game.currentCarIndex == 16)
				{
					ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
				}
				// item13 also sets the unlock flag and re-runs the achievement check, so an
				// achievement tied to this car can complete at purchase time.
				Game.isMonster2Unlocked = true;
				Game.checkAndUnlockAcheivements(true);
				
			}


			
		}

	}

	/// <summary>
	/// Receives the price data requested by getPriceInfoClicked; the list is walked only when
	/// succeeded is true.
	/// </summary>
	public static void productInfoCallback(InAppPurchaseInfo[] priceInfos, bool succeeded)
	{

		if (succeeded)
		{
			foreach (InAppPurchaseInfo priceInfo in priceInfos)
			{
			}
		}
	}

	/// <summary>
	/// Rewards a purchase that has just completed. The table must stay in step with
	/// awardInterruptedPurchases, and nothing is granted when succeeded is false.
	/// </summary>
	public static void buyAppCallback(String inAppID,String receipt,bool succeeded)
	{
		if(succeeded)
		{
			// The IDs are distinct, so at most one branch runs and the order of the chain does not
			// matter.
			if (IAPDemo.item1.Equals(inAppID))
			{
				Game.totalMoney += 15000;
				Game.SaveMoneyInGame();
				if (ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().moneyLabel.text = Game.totalMoney.ToString();
				}
			}
			else if (IAPDemo.item2.Equals(inAppID))
			{
				Game.totalMoney += 40000;
				Game.SaveMoneyInGame();
				if (ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().moneyLabel.text = Game.totalMoney.ToString();
				}
			}
			else if (IAPDemo.item3.Equals(inAppID))
			{
				Game.totalMoney += 100000;
				Game.SaveMoneyInGame();
				if (ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().moneyLabel.text = Game.totalMoney.ToString();
				}
			}
			else if (IAPDemo.item4.Equals(inAppID))
			{
				Game.totalMoney += 300000;
				Game.SaveMoneyInGame();
				if (ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().moneyLabel.text = Game.totalMoney.ToString();
				}
			}
			else if (IAPDemo.item5.Equals(inAppID))
			{
				Game.totalMoney += 500000;
				Game.SaveMoneyInGame();
				if (ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().moneyLabel.text = Game.totalMoney.ToString();
				}
			}
			else if (IAPDemo.item6.Equals(inAppID))
			{
				Game.totalMoney += 5000000;
				Game.SaveMoneyInGame();
				if (ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().moneyLabel.text = Game.totalMoney.ToString();
				}
			}
			else if (IAPDemo.item7.Equals(inAppID))
			{
				Game.SaveCarData(14,Game.premiumCarString);
				if(GarageManager.instance){GarageManager.instance.LoadCarProperties();}
				if(ScreenHandlerMainMenu.instance && Game.currentCarIndex == 14)
				{
					ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
				}
			}
			else if (IAPDemo.item8.Equals(inAppID))
			{
				Game.SaveCarData(15,Game.premiumCarString);
				if(GarageManager.instance){GarageManager.instance.LoadCarProperties();}
				if(ScreenHandlerMainMenu.instance && Game.currentCarIndex == 15)
				{
					ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
				}
			}
			else if (IAPDemo.item9.Equals(inAppID))
			{
				Game.adsRemoved = 1;
				Game.SaveRemoveAds();
				AdsDemo.visibilityChangeAd(false);
			}
			else if (IAPDemo.item10.Equals(inAppID))
			{
				
				Game.totalStars+=3;
				
				Game.SaveStarsInGame();
				if(ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().starLabel.text = Game.totalStars.ToString();
				}
				if(GarageScreenScript.instance && GarageScreenScript.instance.gameObject.activeSelf)
				{
					GarageScreenScript.instance.RefreshStarLabel();
					if(GarageCarProperty.instance)GarageCarProperty.instance.LoadCarData(Game.currentCarIndex,Game.LoadCarData(Game.currentCarIndex));
				}
			}
			else if (IAPDemo.item11.Equals(inAppID))
			{
				
				Game.totalStars+=8;
				
				Game.SaveStarsInGame();
				if(ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().starLabel.text = Game.totalStars.ToString();
				}
				if(GarageScreenScript.instance && GarageScreenScript.instance.gameObject.activeSelf)
				{
					GarageScreenScript.instance.RefreshStarLabel();
					if(GarageCarProperty.instance)GarageCarProperty.instance.LoadCarData(Game.currentCarIndex,Game.LoadCarData(Game.currentCarIndex));
				}
			}
			else if (IAPDemo.item12.Equals(inAppID))
			{
				Game.totalStars+=15;
				
				Game.SaveStarsInGame();
				if(ScreenHandlerMainMenu.instance)
				{
					ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript>().starLabel.text = Game.totalStars.ToString();
				}
				if(GarageScreenScript.instance && GarageScreenScript.instance.gameObject.activeSelf)
				{
					GarageScreenScript.instance.RefreshStarLabel();
					if(GarageCarProperty.instance)GarageCarProperty.instance.LoadCarData(Game.currentCarIndex,Game.LoadCarData(Game.currentCarIndex));
				}
			}
			else if (IAPDemo.item13.Equals(inAppID))
			{
				Game.SaveCarData(16,Game.premiumCarString);
				if(GarageManager.instance){GarageManager.instance.LoadCarProperties();}
				if(ScreenHandlerMainMenu.instance && Game.currentCarIndex == 16)
				{
					ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
				}
				Game.isMonster2Unlocked = true;
				Game.checkAndUnlockAcheivements(true);
				
			}
		}
	}

	/// <summary>
	/// Only the non-consumables item7, item8, item9 and item13 are re-granted; a restored
	/// consumable ID falls through without a reward.
	/// </summary>
	public static void restoreAppsCallback(String inAppID,bool succeeded)
	{
		if (succeeded)
		{
			if (IAPDemo.item7.Equals(inAppID))
			{
				Game.SaveCarData(14,Game.premiumCarString);if(GarageManager.instance){GarageManager.instance.LoadCarProperties();}
				if(ScreenHandlerMainMenu.instance && Game.currentCarIndex == 14)
				{
					ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
				}


			}
			else if (IAPDemo.item8.Equals(inAppID))
			{
				Game.SaveCarData(15,Game.premiumCarString);if(GarageManager.instance){GarageManager.instance.LoadCarProperties();}
				if(ScreenHandlerMainMenu.instance && Game.currentCarIndex == 15)
				{
					ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
				}
			}
			else if (IAPDemo.item9.Equals(inAppID))
			{
				Game.adsRemoved = 1;
				Game.SaveRemoveAds();
				AdsDemo.visibilityChangeAd(false);
			}
			else if (IAPDemo.item13.Equals(inAppID))
			{
				Game.SaveCarData(16,Game.premiumCarString);
				if(GarageManager.instance){GarageManager.instance.LoadCarProperties();}
				if(ScreenHandlerMainMenu.instance && Game.currentCarIndex == 16)
				{
					ScreenHandlerMainMenu.instance.garageScreen.GetComponent<GarageScreenScript>().DisableLockButton();
				}
				Game.isMonster2Unlocked = true;
				Game.checkAndUnlockAcheivements(true);
				
			}
			// This sits outside the ID checks, so one analytics event is sent for every successful
			// restore callback, matched item or not.
			if (AnalyticsDemo.instance != null)
			{
				AnalyticsDemo.instance.SendAnalyticsResult("Restore_Purchase");
			}


		}
	}
}
