using System;
using System.IO;
using System.Linq;
using Reign;
using Reign.Plugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GarageTests
{
	const string G = "Canvas/Garage/";

	/// <summary>
	/// The example at its main menu with that money and stars, then the garage opened from it.
	/// </summary>
	static Session Garage(int money = 0, int stars = 0, params string[] args)
	{
		Session s = new Session(args);
		s.Do("wait 1");
		Game.totalMoney = money;
		Game.totalStars = stars;
		s.Do("tap Canvas/MainMenu/Garage");
		return s;
	}

	static string[] Taps(string path, int times)
	{
		return Enumerable.Repeat("tap " + G + path, times).ToArray();
	}

	static VelriNorCarSettings.VelriNorCarSetting Car(int index)
	{
		return Game.GetCurrentCarObject(index);
	}

	[Fact]
	public void BrowsingWrapsShowsTheSavedPaintAndUnlocksCarsWhoseStarsAreReached()
	{
		// Saved before the menu starts: the first car's upgrades, paint 1 and wheel 1; 35 stars.
		Session s = new Session();
		PlayerPrefs.SetString("Starter", "ur0011111111c00111h12g1.3p1w0.1");
		PlayerPrefs.SetInt("totalStars", 35);
		s.Do("wait 1");
		Assert.Equal(Car(0).carColors[1], GameVariables.gvCarColor);
		Assert.Equal(0.1f, GameVariables.gvWheelOffset);
		s.Do("tap Canvas/MainMenu/Garage");
		Assert.Contains("text=\"Starter\"", s.Show(G + "CarName"));
		Assert.Contains("text=\"12\"", s.Show(G + "Health"));
		Assert.Contains("text=\"1.3\"", s.Show(G + "Gear"));
		Assert.Contains("active=True", s.Show("Showroom/Podium/NCar01(Clone)"));

		// Left of the first car is the last: a premium car, locked, without rims.
		s.Do("tap " + G + "Left");
		Assert.Contains("text=\"Premium Monster\"", s.Show(G + "CarName"));
		Assert.Contains("active=True", s.Show(G + "Lock"));
		Assert.Contains("active=False", s.Show(G + "Select"));
		Assert.Contains("active=False", s.Show(G + "Rims"));
		Assert.Contains("active=True", s.Show(G + "Paints/Paint0/Lock"));

		// Right of the last is the first again; on to car 7, the first monster truck (35 stars).
		s.Do(Taps("Right", 8));
		Assert.Contains("text=\"Monster Truck\"", s.Show(G + "CarName"));
		Assert.Contains("text=\"Unlocked\"", s.Show(G + "Unlock"));
		Assert.Contains("active=True", s.Show(G + "Select"));
		Assert.Contains("active=True", s.Show("Showroom/Podium/NCar08(Clone)"));
		Assert.Contains("not found", s.Show("Showroom/Podium/NCar01(Clone)"));
		Assert.Equal(Game.unlockedCarString.Replace("h0g0", "h15g1"), Game.LoadCarData(7));
		Assert.True(Game.isMonster1Unlocked);
		Assert.True(ScoresDemo.achievementsCompleted[45]);
		// Every car passed on the way unlocked under its own name; the first car kept its data.
		Assert.Equal(8, Game.LoadTotalUnlockedCars());
		Assert.Equal("ur0011111111c00111h12g1.3p1w0.1", PlayerPrefs.GetString("Starter", ""));
	}

	[Fact]
	public void PaintsAndWheelsAreAppliedSavedAndCountedAndLockedOnesBoughtForCash()
	{
		Session s = Garage(money: 5000);
		s.Do("tap " + G + "Paints/Paint1");
		Assert.Equal(Car(0).carColors[1], GameVariables.gvCarColor);
		Assert.Contains("text=\"5000\"", s.Show(G + "Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("paintAppliedCount"));
		Assert.True(ScoresDemo.achievementsCompleted[6]);

		s.Do("tap " + G + "Paints/Paint2", "tap " + G + "Rims/Wheel2");
		Assert.Contains("active=False", s.Show(G + "Paints/Paint2/Lock"));
		Assert.Contains("active=False", s.Show(G + "Rims/Wheel2/Lock"));
		Assert.Equal(Car(0).carColors[2], GameVariables.gvCarColor);
		Assert.Equal(0.2f, GameVariables.gvWheelOffset);
		Assert.Contains("text=\"0\"", s.Show(G + "Money"));
		Assert.Equal(0, PlayerPrefs.GetInt("totalMoney"));
		Assert.Equal(1, PlayerPrefs.GetInt("wheelsAppliedCount"));
		Assert.True(ScoresDemo.achievementsCompleted[7]);
		Assert.Equal("ur0001111111c00011h10g1p2w0.2", PlayerPrefs.GetString("Starter", ""));

		// Short cash refuses a locked paint; a locked car takes no paint at all.
		s.Do("tap " + G + "Paints/Paint3");
		Assert.Contains("text=\"Not enough cash: 2000 needed.\"", s.Show(G + "Message/Text"));
		Assert.Contains("active=True", s.Show(G + "Paints/Paint3/Lock"));
		Assert.Equal(Car(0).carColors[2], GameVariables.gvCarColor);
		s.Do("tap " + G + "Message/OK", "tap " + G + "Right", "tap " + G + "Paints/Paint0");
		Assert.Contains("text=\"Unlock this car first.\"", s.Show(G + "Message/Text"));
		Assert.Equal("l", Game.LoadCarData(1));
	}

	[Fact]
	public void UpgradesCostCashAndAreOfferedOnlyWhileAffordable()
	{
		Session s = Garage(money: 4500, stars: 4);
		Assert.Contains("text=\"4\"", s.Show(G + "Stars"));
		s.Do("tap " + G + "UpgradeHealth", "tap " + G + "UpgradeGear");
		Assert.Contains("text=\"11\"", s.Show(G + "Health"));
		Assert.Contains("text=\"1.1\"", s.Show(G + "Gear"));
		Assert.Contains("text=\"2500\"", s.Show(G + "Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("isCarHealthUpgraded"));
		Assert.Equal("ur0011111111c00111h11g1.1p0w0", PlayerPrefs.GetString("Starter", ""));

		// A paint that leaves less than an upgrade's price takes them out of reach.
		s.Do("tap " + G + "Paints/Paint2");
		Assert.Contains("interactable=False", s.Show(G + "UpgradeHealth"));
		Assert.Contains("can't be tapped", s.Do("tap " + G + "UpgradeGear"));
		Assert.Equal(500, Game.totalMoney);

		// Cash from the store's video makes them affordable again on the way back.
		s.Do("tap " + G + "Store", "tap Canvas/Store/Video", "tap Canvas/Store/Back");
		Assert.Contains("text=\"1000\"", s.Show(G + "Money"));
		Assert.Contains("interactable=True", s.Show(G + "UpgradeGear"));
	}

	[Fact]
	public void ALockedCarIsBoughtOrWaitsForStarsAndTheChosenCarIsSaved()
	{
		Session s = Garage();
		s.Do("tap " + G + "Right");
		Assert.Contains("active=False", s.Show(G + "Select"));
		s.Do("tap " + G + "Lock");
		Assert.Contains("text=\"Collect 5 more stars to unlock this car.\"", s.Show(G + "Message/Text"));

		// Premium Sport (car 15): unpaid, it stays locked; paid, it opens and can be chosen.
		s.Do("tap " + G + "Message/OK");
		s.Do(Taps("Left", 3));
		Assert.Contains("buy com.velrinor.speedcar.car2 -> not paid", s.Do("tap " + G + "Lock"));
		Assert.Contains("active=True", s.Show(G + "Lock"));
		Assert.Equal("l", Game.LoadCarData(15));
		InAppPurchaseManager.MainInAppAPI = new PayingStore();
		s.Do("tap " + G + "Lock");
		Assert.Contains("active=False", s.Show(G + "Lock"));
		Assert.Equal(Game.premiumCarString.Replace("h0g0", "h10g1"), Game.LoadCarData(15));

		s.Do("tap " + G + "Select");
		Assert.Equal(15, PlayerPrefs.GetInt("currentCarIndex"));
		Assert.Contains("active=True", s.Show("Canvas/StageSelect"));
		Assert.Contains("active=False", s.Show("Canvas/Garage"));

		// Back from the garage leaves a car only browsed to, on the podium too.
		s.Do("tap Canvas/StageSelect/Garage", "tap " + G + "Right", "tap " + G + "Back");
		Assert.Equal(15, Game.currentCarIndex);
		Assert.Contains("active=True", s.Show("Canvas/MainMenu"));
		s.Do("tap Canvas/MainMenu/Garage");
		Assert.Contains("text=\"Premium Sport\"", s.Show(G + "CarName"));
	}

	[Fact]
	public void UpgradesStopAtTheirLimitsAndEveryStepIsKeptForTheNextLaunch()
	{
		string prefs = Path.GetTempFileName();
		try
		{
			Session s = Garage(30000, 0, "--prefs", prefs);
			s.Do(Taps("UpgradeHealth", 6));
			s.Do(Taps("UpgradeGear", 9));
			s.Do(Taps("UpgradePickupHealth", 5));
			s.Do(Taps("UpgradePickupTime", 9));
			foreach (string upgrade in new[] { "UpgradeHealth", "UpgradeGear", "UpgradePickupHealth", "UpgradePickupTime" })
				Assert.Contains("interactable=False", s.Show(G + upgrade));
			// 5 health, 8 gear, 4 and 8 pickup steps at Game.minUpgradeCash each.
			Assert.Equal(30000 - 25 * 1000, Game.totalMoney);

			// The next launch has them in the car settings before the garage is opened.
			s = new Session("--prefs", prefs);
			s.Do("wait 1");
			Assert.Equal(15f, Car(0).currentHealth);
			s.Do("tap Canvas/MainMenu/Garage");
			Assert.Contains("text=\"15\"", s.Show(G + "Health"));
			Assert.Contains("text=\"1.8\"", s.Show(G + "Gear"));
			Assert.Contains("text=\"+50%\"", s.Show(G + "PickupHealth"));
			Assert.Contains("text=\"+10s\"", s.Show(G + "PickupTime"));
			Assert.Equal(5000, Game.totalMoney);
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact]
	public void TheResultsScreensGarageOpensOnTheCarJustUnlockedAndSpendsItsFlags()
	{
		Session s = new Session();
		s.Do("wait 1");
		Game.totalStars = 5;
		Game.currentCarIndex = 1;
		Game.currentScreen = GameScreens.Garage;
		Game.carUnlockedByCheckpoint = true;
		Game.isGarageTutorial = true;
		SceneManager.LoadScene("MainMenu");
		s.Do("wait 0.5");
		Assert.Contains("text=\"Hatchback\"", s.Show(G + "CarName"));
		Assert.Contains("text=\"Unlocked\"", s.Show(G + "Unlock"));
		Assert.False(Game.carUnlockedByCheckpoint);
		Assert.False(Game.isGarageTutorial);
	}
}
