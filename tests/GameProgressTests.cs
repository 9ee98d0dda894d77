using System.Linq;
using Reign;
using UnityEngine;
using Xunit;

public class GameProgressTests
{
	// The car settings object the menu scene holds; Game's car functions read it.
	static void CarSettings()
	{
		Engine.Build(() => new GameObject("VelriNorCarSettings").AddComponent<VelriNorCarSettings>());
	}

	static int[] Completed()
	{
		return Enumerable.Range(1, 50).Where(n => ScoresDemo.achievementsCompleted[n - 1]).ToArray();
	}

	[Fact]
	public void ProgressSurvivesSaveAndLoadAndStarsCountOnlyImprovements()
	{
		Harness.Fresh();
		CarSettings();
		Game.totalMoney = 4200; Game.highScore = 77; Game.currentCarIndex = 3; Game.achMaxSpeed = 81.5f;
		Game.isControlInverted = 1; Game.upgradeTimeCount = 5; Game.missionChaseUnlocked = 0;
		Game.SaveGameSettings();
		Game.totalMoney = 0; Game.highScore = 0; Game.currentCarIndex = 0; Game.achMaxSpeed = 0f;
		Game.isControlInverted = -1; Game.upgradeTimeCount = 2;
		PlayerPrefs.SetInt("achievementsCompleted4", 1);
		PlayerPrefs.SetInt("achievementsCompleted7", 2);
		Game.SaveCarData(7, Game.premiumCarString);
		Game.LoadGameSettings();
		Assert.Equal((4200, 77, 3, 81.5f, 1, 5, 1),
			(Game.totalMoney, Game.highScore, Game.currentCarIndex, Game.achMaxSpeed, Game.isControlInverted, Game.upgradeTimeCount, Game.missionChaseUnlocked));
		// 1 = completed, 2 = completed and claimed.
		Assert.Equal(new[] { 5, 8 }, Completed());
		Assert.False(ScoresDemo.achievementsClaimed[4]);
		Assert.True(ScoresDemo.achievementsClaimed[7]);
		// Car data is kept under the car's name; car 0 is unlocked by default, car 7 (the first
		// monster truck) by its saved data.
		Assert.Equal(Game.premiumCarString, PlayerPrefs.GetString("Monster Truck", null));
		Assert.True(Game.isMonster1Unlocked);
		Assert.False(Game.isMonster2Unlocked);
		Assert.Equal("l", Game.LoadCarData(3));
		Assert.Equal(2, Game.LoadTotalUnlockedCars());

		Game.totalStars = 0;
		Game.SaveStarValue(1, 4, 2);
		Game.SaveStarValue(1, 4, 1);
		Assert.Equal(2, Game.totalStars);
		Game.SaveStarValue(1, 4, 3);
		Game.SaveStarValue(0, 13, 1);
		Assert.Equal(4, Game.totalStars);
		Assert.Equal(3, Game.LoadStarValue(1, 4));
		Assert.Equal(4, Game.LoadTotalStars());
	}

	[Fact]
	public void AchievementThresholdsCompleteAndSaveAndTiersCompleteOneARun()
	{
		Harness.Fresh();
		CarSettings();
		Game.LoadGameSettings();
		ScoresDemo.Create();
		Game.totalMoney = 100000;
		Game.achHighestJump = 35; Game.achLongestDrift = 100; Game.achMaxMoneyInRace = 20000;
		Game.achMaxSpeed = 60f;
		Game.SaveMoneyInGame();
		// Rich (#2), and the lowest tier of jump, drift and race cash; speed must exceed 60.
		Assert.Equal(new[] { 2, 9, 19, 35 }, Completed());
		Assert.Equal(1, PlayerPrefs.GetInt("achievementsCompleted1"));
		Assert.Equal(100f, ScoreManager.Achievements["Achievement2"]);

		// Later in the same run: a first speed tier still completes, the others wait.
		Game.achMaxSpeed = 101f;
		Game.checkAndUnlockAcheivements();
		Assert.Equal(new[] { 2, 9, 19, 35, 39 }, Completed());
		Game.checkAndUnlockAcheivements();
		Assert.Equal(5, Completed().Length);

		// A new run (GameManager.Start clears the one-shot flags) completes the next tier of each.
		Game._jumpReadOnce = Game._driftReadOnce = Game._raceCashReadOnce = Game._maxSpeedReadOnce = false;
		Game.checkAndUnlockAcheivements();
		Assert.Equal(new[] { 2, 9, 10, 19, 20, 35, 36, 39, 40 }, Completed());

		// Completion survives a relaunch; a run's own unlocks are marked for the results screen.
		Game.LoadGameSettings();
		Assert.Equal(9, Completed().Length);
		Assert.False(ScoresDemo.achievementsClaimed[1]);
		ScoresDemo.r_achievementsInGame = new bool[GameVariables.achievements.Length];
		Game.achWaterCrashesCount = 1;
		Game.checkAndUnlockAcheivements(false);
		Assert.Equal(10, Completed().Length);
		Assert.True(ScoresDemo.r_achievementsInGame[47]);
		Assert.Equal(1, ScoresDemo.r_achievementsInGame.Count(r => r));
		Assert.True(ScoresDemo.CheckGameplayAchievementUnlocked());
	}

	[Fact]
	public void GarageCarUnlocksByStarsAndKeepsItsUpgradesInItsDataString()
	{
		Harness.Fresh();
		GarageCarProperty car = null;
		Engine.Build(() =>
		{
			new GameObject("VelriNorCarSettings").AddComponent<VelriNorCarSettings>();
			car = new GameObject("GarageCarProperty").AddComponent<GarageCarProperty>();
		});
		// The garage shows car 1, the Hatchback, which needs 5 stars.
		Game.currentCarIndex = 1;
		Game.totalStars = 4;
		car.LoadCarData(1, Game.LoadCarData(1));
		Assert.Null(car.paintLockedID);
		Assert.Equal("l", Game.LoadCarData(1));

		Game.totalStars = 5;
		car.LoadCarData(1, Game.LoadCarData(1));
		// Unlocked with the default flags; health and gear come from the car's settings.
		Assert.Equal("ur0011111111c00111h10g1p0w0", Game.LoadCarData(1));
		Assert.Equal(new[] { 0, 0, 1, 1, 1, 1, 1, 1, 1, 1 }, car.wheelsLockedID);
		Assert.Equal(new[] { 0, 0, 1, 1, 1 }, car.paintLockedID);
		Assert.Equal(1, Game.maxCarUnlockedIndex);

		car.SetHealthValue(12.5f);
		car.SetGearRatioValue(1.2f);
		car.SaveCurrentColorValue(3);
		car.SaveCurrentWheelValue(0.25f);
		Assert.Equal("ur0011111111c00111h12.5g1.2p3w0.25", Game.LoadCarData(1));

		// Loading the saved string puts its values into the car's settings.
		VelriNorCarSettings.VelriNorCarSetting settings = Game.GetCurrentCarObject(1);
		settings.currentHealth = 10f; settings.currentGearRatio = 1f; settings.currentColor = 0; settings.alloyWheelOffset = 0f;
		car.LoadCarData(1, Game.LoadCarData(1));
		Assert.Equal((12.5f, 1.2f, 3, 0.25f), (settings.currentHealth, settings.currentGearRatio, settings.currentColor, settings.alloyWheelOffset));

		// Another car's health changes alone, its other fields kept.
		car.SetHealthValue(20f, 0);
		Assert.Equal("ur0011111111c00111h20g0p0w0", Game.LoadCarData(0));
		Assert.Equal("ur0011111111c00111h12.5g1.2p3w0.25", Game.LoadCarData(1));

		// A bought car never opens by stars.
		Game.currentCarIndex = 14;
		Game.totalStars = 100;
		car.LoadCarData(14, Game.LoadCarData(14));
		Assert.Equal("l", Game.LoadCarData(14));
		Assert.Null(car.wheelsLockedID);
	}
}
