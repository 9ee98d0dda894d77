using System.Linq;
using Reign;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultsTests
{
	const string Car = "Car01(Clone)/GateTrigger";

	// From the menu to a run of the chosen stage and mission, driven 20 units so the timer runs.
	static string Start(Session session, int mission = 0)
	{
		session.Do("wait 6", "tap Canvas/MainMenu/Play", "wait 1");
		Game.selectedMission = mission;
		return session.Do(mission == 0 ? "tap Canvas/StageSelect/Areas/1/1" : "tap Canvas/StageSelect/Play", "wait 2", "drive 1 0", "wait 5");
	}

	static string Text(string path)
	{
		return Player.Find(path).GetComponent<Text>().text;
	}

	static bool Active(string path)
	{
		GameObject go = Player.Find(path);
		return go && go.activeInHierarchy;
	}

	[Fact]
	public void ResultsShowTheRunPayItAndLeadOn()
	{
		using LeaderboardServer server = new LeaderboardServer(0);
		server.Start();
		Session session = new Session("--leaderboard", server.Url, "--device", "dev1");
		Start(session);
		int money = Game.totalMoney;
		session.Do("hit Checkpoint " + Car, "wait 2", "hit Checkpoint " + Car, "wait 60");
		int earned = ScoreVelrinorManager.instance.moneyEarned;
		Assert.InRange(earned, 200, 1000);
		Assert.Equal((1, 1), (Game.gamesPlayed, PlayerPrefs.GetInt("gamesPlayed")));
		Assert.Equal(("" + earned, "" + earned, "$" + earned, "2"), (Text("Canvas/Leaderboard/Stats/Score"),
			Text("Canvas/Leaderboard/Stats/Best"), Text("Canvas/Leaderboard/Stats/Cash"), Text("Canvas/Leaderboard/Stats/Stars")));
		Assert.Equal((money + earned, earned, earned), (PlayerPrefs.GetInt("totalMoney"), PlayerPrefs.GetInt("endlessChaseScore"), PlayerPrefs.GetInt("achMaxMoneyInRace")));
		Assert.Equal(earned, ScoreManager.Scores["Level1"][ScoreManager.PlayerName]);
		// The only player on the board: rank 1 of 1, the bottom half.
		Assert.Equal("You are in bottom 50% of the players.", Text("Canvas/Leaderboard/Stats/Percentile"));

		// Held at full speed for a minute: the speed achievement (#39) is earned, shown first and claimed.
		Assert.True(Active("Canvas/Achievements/Frame/List/38/Claim"));
		Assert.False(Active("Canvas/Leaderboard/Stats/DoubleCash"));
		session.Do("tap Canvas/Achievements/Frame/List/38/Claim");
		Assert.Equal((money + earned + GameVariables.achievements[38].moneyToClaim, "Next"), (Game.totalMoney, Text("Canvas/Achievements/Frame/BtnSkip/Label")));
		money = Game.totalMoney;
		session.Do("tap Canvas/Achievements/Frame/BtnSkip", "tap Canvas/Leaderboard/Stats/DoubleCash/BtnWatchVideo");
		Assert.Equal((money + earned, "$" + 2 * earned), (PlayerPrefs.GetInt("totalMoney"), Text("Canvas/Leaderboard/Stats/Cash")));

		session.Do("tap Canvas/Leaderboard/Stats/BtnNext", "wait 1");
		Assert.Equal(("1/1", "1", "Me", "" + earned), (Text("Canvas/Leaderboard/Frame/Rank"), Text("Canvas/Leaderboard/Frame/Global/1/Rank"),
			Text("Canvas/Leaderboard/Frame/Global/1/Name"), Text("Canvas/Leaderboard/Frame/Global/1/Score")));
		Assert.Contains("Share: ", session.Do("tap Canvas/Leaderboard/Frame/BtnShare"));
		session.Do("tap Canvas/Leaderboard/Frame/BtnQuit", "tap Canvas/Quit/No", "tap Canvas/Leaderboard/Frame/BtnRestart", "wait 1");
		Assert.Equal(("Gameplay", false), (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, Active("Canvas/Leaderboard")));
		session.Do("drive 1 0", "wait 65", "tap Canvas/Leaderboard/Stats/BtnNext", "tap Canvas/Leaderboard/Frame/BtnMainMenu", "wait 1");
		Assert.Equal((2, "MainMenu", true), (Game.gamesPlayed, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, Active("Canvas/MainMenu")));
		Assert.DoesNotContain("Exception", session.Output);
	}

	[Fact]
	public void AGarageHintOrANewCarLeadsToTheGarage()
	{
		// Car 2 with its health never upgraded: Next gives way to the pulsing garage button.
		Session session = new Session();
		Game.currentCarIndex = 2;
		Start(session);
		session.Do("wait 60");
		Assert.Equal((false, true, true), (Active("Canvas/Leaderboard/Stats/BtnNext"), Game.isGarageTutorial,
			Player.Find("Canvas/Leaderboard/Stats/BtnGarage").GetComponent<UIScaleEffect>().enabled));
		session.Do("tap Canvas/Leaderboard/Stats/BtnGarage", "wait 1");
		Assert.Equal(("MainMenu", true), (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, Active("Canvas/Garage")));

		// Two checkpoints raise the stars from 4 to 6: car 1 (5 stars) can be unlocked, so no double
		// cash is offered, and restart opens the new car popup, whose checkout takes it to the garage.
		session = new Session();
		Game.totalStars = 4;
		Start(session);
		session.Do("hit Checkpoint " + Car, "wait 2", "hit Checkpoint " + Car, "wait 60");
		Assert.True(ScoreVelrinorManager.instance.moneyEarned >= 200);
		Assert.Equal((6, false, true), (Game.totalStars, Active("Canvas/Leaderboard/Stats/DoubleCash"), Active("Canvas/Leaderboard/Stats/BtnNext")));
		session.Do("tap Canvas/Leaderboard/Stats/BtnNext", "tap Canvas/Leaderboard/Frame/BtnRestart");
		Assert.True(Active("Canvas/Leaderboard/NewCarUnlocked"));
		session.Do("tap Canvas/Leaderboard/NewCarUnlocked/BtnCheckout", "wait 1");
		Assert.Equal((1, "MainMenu", true), (PlayerPrefs.GetInt("currentCarIndex"), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, Active("Canvas/Garage")));
		Assert.DoesNotContain("Exception", session.Output);
	}

	[Fact]
	public void TheReviewPromptOpensOnGameSixtyAndNotOnceRated()
	{
		Session session = new Session();
		Game.gamesPlayed = 59;
		Start(session);
		// Game 60: every sixth game asks for an interstitial (none ready: cached for the next time).
		Assert.Contains("Chartboost: cache interstitial", session.Do("wait 60"));
		Assert.True(Active("Canvas/Review"));
		Assert.Contains("OpenURL", session.Do("tap Canvas/Review/BtnRateNow"));
		Assert.Equal((1, false), (PlayerPrefs.GetInt("ratedGame"), Active("Canvas/Review")));
		Game.gamesPlayed = 79;
		session.Do("tap Canvas/Leaderboard/Stats/BtnNext", "tap Canvas/Leaderboard/Frame/BtnRestart", "wait 1", "drive 1 0", "wait 65");
		Assert.Equal((80, false), (Game.gamesPlayed, Active("Canvas/Review")));
		Assert.DoesNotContain("Exception", session.Output);
	}

	// One more end of a run after the first: the interstitial requests printed and whether the review
	// prompt opened.
	static (int, bool) EndRun(Session session, int game, int score, int adsRemoved = 0)
	{
		Game.gamesPlayed = game - 1;
		ScoreVelrinorManager.instance.moneyEarned = score;
		Game.adsRemoved = adsRemoved;
		ScreenHandlerGameplay.instance.reviewGameScreen.SetActive(false);
		int from = session.Output.Length;
		GameManager.instance.EnableGameOverScreens();
		string printed = session.Output.Substring(from);
		return (printed.Split("Chartboost: cache interstitial").Length - 1, ScreenHandlerGameplay.instance.reviewGameScreen.activeSelf);
	}

	[Fact]
	public void AfterARunAdsAreAskedForAndTheReviewPromptOpensByTheRules()
	{
		Session session = new Session();
		Start(session);
		session.Do("wait 60");
		// Ads: the first two games, a score over 1000 and every sixth game always ask for one (cached
		// twice: the interstitial, then Chartboost's own); other games roll; removed ads ask for none.
		int[] Asks(int game, int score, int adsRemoved = 0)
		{
			return Enumerable.Range(0, 10).Select(_ => EndRun(session, game, score, adsRemoved).Item1).Distinct().OrderBy(n => n).ToArray();
		}
		Assert.Equal(new[] { 2 }, Asks(1, 0));
		Assert.Equal(new[] { 2 }, Asks(2, 0));
		Assert.Equal(new[] { 2 }, Asks(7, 1001));
		Assert.Equal(new[] { 2 }, Asks(12, 0));
		Assert.Equal(new[] { 0, 2 }, Asks(7, 1000));
		Assert.Equal(new[] { 0 }, Asks(1, 5000, 1));
		Assert.False(EndRun(session, 10, 0, adsRemoved: 1).Item2);
		// Review: game 10 and every 20th.
		Assert.True(EndRun(session, 10, 0).Item2);
		Assert.True(EndRun(session, 40, 0).Item2);
		Assert.False(EndRun(session, 11, 0).Item2);
		Assert.False(EndRun(session, 30, 0).Item2);
	}

	[Fact]
	public void PercentileTextFollowsTheDailyRank()
	{
		Harness.Fresh();
		Text label = null;
		Engine.Build(() =>
		{
			new GameObject("VelrinorBoard").AddComponent<VelrinorBoard>();
			label = new GameObject("label").AddComponent<Text>();
		});
		string Percentile(string rank)
		{
			VelrinorBoard.instance.dailyRank = rank;
			EndlessDialogueScreen.updatePercentage(label);
			return label.text;
		}
		Assert.Equal("You are in top 5% of the players.", Percentile("1/20"));
		Assert.Equal("You are in top 10% of the players.", Percentile("2/20"));
		Assert.Equal("You are in top 20% of the players.", Percentile("4/20"));
		Assert.Equal("You are in top 50% of the players.", Percentile("10/20"));
		Assert.Equal("You are in bottom 50% of the players.", Percentile("11/20"));
		Assert.Equal("You are in bottom 50% of the players.", Percentile("0/0"));
		Assert.Equal("", Percentile("7"));
	}

	[Fact]
	public void LevelRatingWantsHealthAndSpeedForThreeStars()
	{
		Session session = new Session();
		Start(session);
		int Rating(float timeForLevel, float timeLeft, float health)
		{
			GameTimer.instance.timeForLevel = timeForLevel;
			GameTimer.instance.currentTime = timeLeft;
			DamageReceiver.instance.floatCurrentHealth = health * DamageReceiver.instance.floatMaxHealth;
			return LevelProperty.instance.ComputePlayerRating();
		}
		// Three stars take at least 0.8 health and under 35 s; either alone gives two, neither one.
		Assert.Equal(3, Rating(60, 26, 0.8f));
		Assert.Equal(2, Rating(60, 25, 0.8f));
		Assert.Equal(2, Rating(60, 26, 0.7f));
		Assert.Equal(1, Rating(60, 25, 0.7f));
		// Endless (a negative time limit): the time counted up is the time taken.
		Assert.Equal(3, Rating(-1, 34, 1));
		Assert.Equal(2, Rating(-1, 35, 1));
		// The time is rounded to hundredths first: 34.996 s counts as 35.
		Assert.Equal(2, Rating(60, 25.004f, 1));
	}

	[Fact]
	public void TutorialBlocksPauseWithTheirMessagesAndATouchGoesOn()
	{
		Session session = new Session("--touch");
		Start(session, 3);
		Assert.True(LevelProperty.instance.tutorialLevel);
		// Touch mode, first play: the control schemes come first; the choice is saved and starts the game.
		Assert.True(Active("Canvas/TutorialScreen"));
		// Tilt is on by default; inverting mirrors its picture. Scheme 2 turns tilt off and inverts.
		session.Do("tap Canvas/TutorialScreen/Invert");
		Assert.Equal((1, true, -1f), (PlayerPrefs.GetInt("isControlInverted"), Active("Canvas/TutorialScreen/Scheme1/Check"),
			Player.Find("Canvas/TutorialScreen/Scheme1").transform.localScale.x));
		session.Do("tap Canvas/TutorialScreen/Scheme2");
		Assert.Equal((-1, 1, 1), (PlayerPrefs.GetInt("useAccelerometer"), PlayerPrefs.GetInt("isControlInverted"), PlayerPrefs.GetInt("tutorialAlertDisplayed")));
		Assert.Equal((true, -1f), (Player.Find("Canvas/TutorialScreen/Scheme2/Check").activeSelf, Player.Find("Canvas/TutorialScreen/Scheme2").transform.localScale.x));
		Assert.Equal(GameState.Running, Game.gameState);
		Assert.False(Active("Canvas/TutorialScreen"));

		// Each message pauses the game; a touch in its first second is not taken, a later one goes on.
		// The checkpoint message opens the map at once; the map's checkpoint shows a second later.
		var steps = new[] { ("hit Tutorial/1", "Follow the car.", 1), ("hit Tutorial/2", "This is your checkpoint.", 0),
			("wait 0", "This is your map.", 1), ("wait 1", "This is your checkpoint on map.", 1), ("hit Tutorial/3", "Reach the last check point.", 1) };
		for (int i = 0; i < steps.Length; i++)
		{
			session.Do(steps[i].Item1 + (steps[i].Item1.StartsWith("hit") ? " " + Car : ""), "wait 0.2");
			Assert.Equal((0f, true, steps[i].Item2), (Time.timeScale, Active("Canvas/TutorialScreen"), Text("Canvas/TutorialScreen/MessageBox/Message")));
			session.Do("touch 640 360", "touch");
			Assert.Equal(i, GameManager.instance.tutorialState);
			session.Do("wait 1", "touch 640 360", "touch");
			Assert.Equal((i + 1, (float)steps[i].Item3), (GameManager.instance.tutorialState, Time.timeScale));
		}
		Assert.DoesNotContain("Exception", session.Output);
	}
}
