/*
 * Buys store items through IAPDemo and checks what each purchase leaves in Game and PlayerPrefs.
 * Before a PayingStore is set, buying item1 changes nothing and saves no totalMoney; after it,
 * item1 adds 15000 to the 500 held, item10 saves 3 stars, item7 stores the premium car in slot 14,
 * and restoring saves adsRemoved so the banner stays hidden.
 */
using System;
using Reign;
using Reign.Plugin;
using UnityEngine;
using Xunit;

public class PurchaseTests
{
	[Fact]
	public void AnUnpaidPurchaseGivesNothingAndAPaidOneGivesItsPack()
	{
		Harness.Fresh();
		Engine.Build(() => new GameObject("VelriNorCarSettings").AddComponent<VelriNorCarSettings>());
		IAPDemo.Create();
		Game.totalMoney = 500;
		IAPDemo.buyItem(IAPDemo.item1);
		Assert.Equal(500, Game.totalMoney);
		Assert.Equal(-1, PlayerPrefs.GetInt("totalMoney", -1));

		InAppPurchaseManager.MainInAppAPI = new PayingStore(IAPDemo.item9);
		IAPDemo.buyItem(IAPDemo.item1);
		Assert.Equal(15500, Game.totalMoney);
		Assert.Equal(15500, PlayerPrefs.GetInt("totalMoney"));
		// A star pack and a car are kept too.
		IAPDemo.buyItem(IAPDemo.item10);
		Assert.Equal(3, PlayerPrefs.GetInt("totalStars"));
		IAPDemo.buyItem(IAPDemo.item7);
		Assert.Equal(Game.premiumCarString, Game.LoadCarData(14));
		Assert.Equal(2, Game.LoadTotalUnlockedCars());
		// Restoring the remove-ads purchase removes the banner for good.
		IAPDemo.restoreClicked();
		Assert.Equal(1, PlayerPrefs.GetInt("adsRemoved"));
		AdsDemo.visibilityChangeAd(true);
		Assert.False(AdsDemo.bannerVisible);
	}
}
