using UnityEngine;

/// <summary>
/// This class holds the game's fixed data: the fifty achievements in the order that
/// Game.checkAndUnlockAcheivements checks them, the car order, the mission and game-over texts and
/// the loading hints, plus the car colour and wheel offset carried from the garage into gameplay.
/// </summary>
public static class GameVariables
{
	/// <summary>
	/// One achievement. ScoresDemo registers entry i under the ID "Achievement" + (i + 1), and both
	/// platform IDs carry that same name.
	/// </summary>
	public class AchievementData
	{
		public string name;
		public string description;
		public int moneyToClaim;
		public string id_Android;
		public string id_iOS;

		public AchievementData(string name, string description, int moneyToClaim, string id_Android, string id_iOS)
		{
			this.name = name;
			this.description = description;
			this.moneyToClaim = moneyToClaim;
			this.id_Android = id_Android;
			this.id_iOS = id_iOS;
		}
	}

	public enum TutorialHintTypes
	{
		TILT,
		DRIFT
	}

	/// <summary>
	/// Entry i belongs to the check that reports achievement number i + 1; the order must match
	/// Game.checkAndUnlockAcheivements.
	/// </summary>
	public static AchievementData[] achievements = new AchievementData[]
	{
		new AchievementData("Car Collector", "Own 10 cars", 5000, "Achievement1", "Achievement1"),
		new AchievementData("Rich", "Have 100000 cash", 5000, "Achievement2", "Achievement2"),
		new AchievementData("Wrecker", "Blow up your car 50 times", 2000, "Achievement3", "Achievement3"),
		new AchievementData("Checkpoint Runner", "Reach 10 checkpoints in one run", 1000, "Achievement4", "Achievement4"),
		new AchievementData("High Scorer", "Score 2000 in an endless mission", 2000, "Achievement5", "Achievement5"),
		new AchievementData("Second Car", "Own 2 cars", 500, "Achievement6", "Achievement6"),
		new AchievementData("Fresh Paint", "Paint your car", 500, "Achievement7", "Achievement7"),
		new AchievementData("New Wheels", "Fit new alloy wheels", 500, "Achievement8", "Achievement8"),
		new AchievementData("Jump 10", "Make a jump of 10", 200, "Achievement9", "Achievement9"),
		new AchievementData("Jump 20", "Make a jump of 20", 400, "Achievement10", "Achievement10"),
		new AchievementData("Jump 30", "Make a jump of 30", 600, "Achievement11", "Achievement11"),
		new AchievementData("Jump 40", "Make a jump of 40", 800, "Achievement12", "Achievement12"),
		new AchievementData("Jump 50", "Make a jump of 50", 1000, "Achievement13", "Achievement13"),
		new AchievementData("Jump 60", "Make a jump of 60", 1200, "Achievement14", "Achievement14"),
		new AchievementData("Jump 70", "Make a jump of 70", 1400, "Achievement15", "Achievement15"),
		new AchievementData("Jump 80", "Make a jump of 80", 1600, "Achievement16", "Achievement16"),
		new AchievementData("Jump 90", "Make a jump of 90", 1800, "Achievement17", "Achievement17"),
		new AchievementData("Jump 100", "Make a jump of 100", 2000, "Achievement18", "Achievement18"),
		new AchievementData("Drift 30", "Make a drift of 30", 300, "Achievement19", "Achievement19"),
		new AchievementData("Drift 40", "Make a drift of 40", 400, "Achievement20", "Achievement20"),
		new AchievementData("Drift 50", "Make a drift of 50", 500, "Achievement21", "Achievement21"),
		new AchievementData("Drift 60", "Make a drift of 60", 600, "Achievement22", "Achievement22"),
		new AchievementData("Drift 70", "Make a drift of 70", 700, "Achievement23", "Achievement23"),
		new AchievementData("Drift 80", "Make a drift of 80", 800, "Achievement24", "Achievement24"),
		new AchievementData("Drift 90", "Make a drift of 90", 900, "Achievement25", "Achievement25"),
		new AchievementData("Drift 100", "Make a drift of 100", 1000, "Achievement26", "Achievement26"),
		new AchievementData("10 Stars", "Collect 10 stars", 500, "Achievement27", "Achievement27"),
		new AchievementData("15 Stars", "Collect 15 stars", 750, "Achievement28", "Achievement28"),
		new AchievementData("20 Stars", "Collect 20 stars", 1000, "Achievement29", "Achievement29"),
		new AchievementData("25 Stars", "Collect 25 stars", 1250, "Achievement30", "Achievement30"),
		new AchievementData("30 Stars", "Collect 30 stars", 1500, "Achievement31", "Achievement31"),
		new AchievementData("40 Stars", "Collect 40 stars", 2000, "Achievement32", "Achievement32"),
		new AchievementData("50 Stars", "Collect 50 stars", 2500, "Achievement33", "Achievement33"),
		new AchievementData("60 Stars", "Collect 60 stars", 3000, "Achievement34", "Achievement34"),
		new AchievementData("Cash Run 5000", "Earn 5000 cash in one run", 1000, "Achievement35", "Achievement35"),
		new AchievementData("Cash Run 10000", "Earn 10000 cash in one run", 2000, "Achievement36", "Achievement36"),
		new AchievementData("Cash Run 15000", "Earn 15000 cash in one run", 3000, "Achievement37", "Achievement37"),
		new AchievementData("Cash Run 20000", "Earn 20000 cash in one run", 4000, "Achievement38", "Achievement38"),
		new AchievementData("Speed 60", "Drive faster than 60 mph", 600, "Achievement39", "Achievement39"),
		new AchievementData("Speed 70", "Drive faster than 70 mph", 700, "Achievement40", "Achievement40"),
		new AchievementData("Speed 80", "Drive faster than 80 mph", 800, "Achievement41", "Achievement41"),
		new AchievementData("Speed 90", "Drive faster than 90 mph", 900, "Achievement42", "Achievement42"),
		new AchievementData("Speed 100", "Drive faster than 100 mph", 1000, "Achievement43", "Achievement43"),
		new AchievementData("Five Cars", "Own 5 cars", 1500, "Achievement44", "Achievement44"),
		new AchievementData("Eight Cars", "Own 8 cars", 3000, "Achievement45", "Achievement45"),
		new AchievementData("Monster One", "Unlock the first monster truck", 3000, "Achievement46", "Achievement46"),
		new AchievementData("Monster Two", "Unlock the second monster truck", 3000, "Achievement47", "Achievement47"),
		new AchievementData("Splash", "Crash into water", 200, "Achievement48", "Achievement48"),
		new AchievementData("Diver", "Crash into water 6 times", 500, "Achievement49", "Achievement49"),
		new AchievementData("Submarine", "Crash into water 11 times", 1000, "Achievement50", "Achievement50")
	};

	/// <summary>
	/// Prefab name of each car, in garage order: "Car_prefabs/" + name for gameplay and
	/// "Garage Cars/N" + name for the podium. Car 7 and car 16 are the monster trucks; cars 14, 15
	/// and 16 are bought (IAPDemo item7, item8, item13).
	/// </summary>
	public static string[] carSequence = new string[]
	{
		"Car01", "Car02", "Car03", "Car04", "Car05", "Car06", "Car07", "Car08", "Car09",
		"Car10", "Car11", "Car12", "Car13", "Car14", "Car15", "Car16", "Car17"
	};

	/// <summary>
	/// 1-based position of each car in VelriNorCarSettings.velriNorCars. Values 15 to 17 (cars 14
	/// to 16) have no alloy wheels, and 17 (car 16) has no paintable body, as GarageManager expects.
	/// </summary>
	public static int[] carSequenceIndex = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17 };

	/// <summary>
	/// How many failed runs in a row at the same best checkpoint count apply the checkpoint patch;
	/// also the length of Game's pointsHolder.
	/// </summary>
	public static readonly int checkpointHackValue = 3;

	/// <summary>
	/// 0: time up, 1: crashed.
	/// </summary>
	public static string[] gameOverTexts = new string[] { "Time's up!", "Your car is wrecked!" };
	public static int gameOverTextIndex = 0;

	public static Color gvCarColor = new Color(1f, 1f, 1f);
	public static float gvWheelOffset = 0f;

	/// <summary>
	/// Garage prices and steps. A health or gear ratio step and a pickup upgrade each cost
	/// Game.minUpgradeCash, the cheapest upgrade; a locked paint or wheel costs more. Health goes up
	/// to maxHealthUpgrades steps above the car's starthealth, the gear ratio up to the car's
	/// maxGearRatio. The pickup counts (Game.upgradeHealthCount, upgradeTimeCount) go up by one to
	/// their maxima. Wheel i is the texture offset i * wheelOffsetStep of the rims' strip.
	/// </summary>
	public static int paintPrice = 2000;
	public static int wheelPrice = 3000;
	public static float healthUpgradeStep = 1f;
	public static int maxHealthUpgrades = 5;
	public static float gearUpgradeStep = 0.1f;
	public static int maxUpgradeHealthCount = 5;
	public static int maxUpgradeTimeCount = 10;
	public static float wheelOffsetStep = 0.1f;

	/// <summary>
	/// A released build, so StagesLoader's developer switches stay off.
	/// </summary>
	public static bool isReadyForAppStore = true;

	/// <summary>
	/// Start text of each mission number (LevelsMissionManager.currentMission): 0 chase, 1 pursuit,
	/// 2 the third city, 3 to 13 the later missions GameOverScreen steps through, 14 the timed
	/// endless run. PauseScreen shows it as the mission text.
	/// </summary>
	public static string[] levelStartDialogue = new string[]
	{
		"The police are after you. Reach every checkpoint before the time runs out.",
		"Keep ahead of the pursuit. Every checkpoint refills your time.",
		"A new city and more police. Reach the checkpoints and stay in one piece.",
		"Mission 4: reach the checkpoints before the time runs out.",
		"Mission 5: reach the checkpoints before the time runs out.",
		"Mission 6: reach the checkpoints before the time runs out.",
		"Mission 7: reach the checkpoints before the time runs out.",
		"Mission 8: reach the checkpoints before the time runs out.",
		"Mission 9: reach the checkpoints before the time runs out.",
		"Mission 10: reach the checkpoints before the time runs out.",
		"Mission 11: reach the checkpoints before the time runs out.",
		"Mission 12: reach the checkpoints before the time runs out.",
		"Mission 13: reach the checkpoints before the time runs out.",
		"Mission 14: reach the checkpoints before the time runs out.",
		"Endless run: how many checkpoints can you reach?"
	};

	/// <summary>
	/// DialogueScreen's start text for stage 1 (the pursuit city), by the same mission numbers.
	/// </summary>
	public static string[] levelTwoStartDialogue = new string[]
	{
		"You are in pursuit country now. Reach every checkpoint before the time runs out.",
		"Pick up the fuel at each checkpoint and keep the police behind you.",
		"The pursuit goes on. Reach the checkpoints and stay in one piece.",
		"Pursuit 4: pick up the fuel at each checkpoint.",
		"Pursuit 5: pick up the fuel at each checkpoint.",
		"Pursuit 6: pick up the fuel at each checkpoint.",
		"Pursuit 7: pick up the fuel at each checkpoint.",
		"Pursuit 8: pick up the fuel at each checkpoint.",
		"Pursuit 9: pick up the fuel at each checkpoint.",
		"Pursuit 10: pick up the fuel at each checkpoint.",
		"Pursuit 11: pick up the fuel at each checkpoint.",
		"Pursuit 12: pick up the fuel at each checkpoint.",
		"Pursuit 13: pick up the fuel at each checkpoint.",
		"Pursuit 14: pick up the fuel at each checkpoint.",
		"Endless pursuit: how far can you get?"
	};

	public static string[] loadingHints = new string[]
	{
		"Every checkpoint refills your timer.",
		"Beat your checkpoint record to earn stars; stars unlock new cars.",
		"Near misses with traffic pay bonus cash.",
		"Upgrade health and gear ratio in the garage.",
		"Keep out of the water!"
	};
}
