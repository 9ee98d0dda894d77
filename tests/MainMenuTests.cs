// The main menu's screens through the example's layouts and commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Reign;
using Reign.Plugin;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds its own Session through Launch; Dispose then stops any leaderboard server that
/// launch started and deletes any temporary prefs file it wrote, since xUnit makes a new instance
/// per test and disposes it afterwards.
/// </summary>
public class MainMenuTests : IDisposable
{
	/// <summary>
	/// Set only when Launch is asked for the board; it stays null otherwise, so Dispose skips
	/// stopping it.
	/// </summary>
	LeaderboardServer server;
	/// <summary>
	/// Kept in a field so Dispose can delete the file and the achievements test can start a second
	/// Session on the same saved game.
	/// </summary>
	string prefs;

	public void Dispose()
	{
		if (server != null)
			server.Stop();
		if (prefs != null)
			File.Delete(prefs);
	}

	/// <summary>
	/// Launches the example with a saved game holding these values; with the leaderboard stand-in
	/// as device "dev1", else with no device id, so the board never calls.
	/// </summary>
	Session Launch(bool board, params (string key, int value)[] saved)
	{
		// The device flag is passed on every launch, with an empty id when the board is not
		// wanted.
		List<string> args = new List<string> { "--device", board ? "dev1" : "" };
		if (board)
		{
			// The server is started before its Url is handed to the session, so the board's first
			// calls at start-up find it running.
			server = new LeaderboardServer(0);
			server.Start();
			args.AddRange(new[] { "--leaderboard", server.Url });
		}
		if (saved.Length > 0)
		{
			// Only made when there are saved values; with none, no file is written and prefs stays
			// null.
			prefs = Path.GetTempFileName();
			// One line per value: the letter i, the key and the value, separated by tabs;
			// ("totalMoney", 700) becomes i, totalMoney, 700.
			File.WriteAllLines(prefs, saved.Select(p => "i\t" + p.key + "\t" + p.value));
			args.AddRange(new[] { "--prefs", prefs });
		}
		Session session = new Session(args.ToArray());
		// The tests assert on start-up state, such as sign-in and the board's player name, right
		// after Launch, so the session first waits 0.2.
		session.Do("wait 0.2");
		return session;
	}

	/// <summary>
	/// activeInHierarchy is used, so an object under a hidden parent counts as hidden too.
	/// </summary>
	static bool Active(string path)
	{
		return Player.Find(path).activeInHierarchy;
	}

	static string Text(string path)
	{
		return Player.Find(path).GetComponent<Text>().text;
	}

	/// <summary>
	/// Rank, name and score are joined with single spaces; an empty score leaves a trailing space,
	/// as in "8/8 Me ".
	/// </summary>
	static string Row(string path)
	{
		return Text(path + "/Rank") + " " + Text(path + "/Name") + " " + Text(path + "/Score");
	}

	/// <summary>
	/// Another phone's score on the leaderboard stand-in (board 1 is the chase, 2 the pursuit).
	/// </summary>
	void Post(string device, int board, int score)
	{
		WWWForm form = new WWWForm();
		// The board number is appended to the request id, so board 1 sends YOUR_GAME_ID1, and the
		// score travels as a quoted string inside the nested data objects.
		form.AddField("request", "{\"data\":{\"request_id\":\"YOUR_GAME_ID" + board + "\",\"deviceId\":\"" + device + "\",\"request\":{\"data\":{\"score\":\"" + score + "\"}}}}");
		// The post has to come back without an error, or the rows the leaderboard test expects
		// would be missing.
		Assert.Null(new WWW(server.Url + "/sendscoreapi/parse", form).error);
	}

	[Fact]
	public void StartLoadsTheSavedGameOnceSignsInAndShowsTheMenuOrTheGarage()
	{
		Session s = Launch(true, ("totalMoney", 700));
		// The loading progress line must be the first thing printed, before the menu appears.
		Assert.StartsWith("loading progress: 0", s.Output);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.True(Active("Canvas/MainMenu"));
		Assert.Equal(700, Game.totalMoney);
		Assert.True(AudioManager.instance.mainMenuMusic.isPlaying);
		Assert.True(ScoresDemo.singleton.isSignedIn);
		Assert.True(IAPDemo.singleton && SocialDemo.singleton);
		Assert.True(VelrinorBoard.initializedLeaderboard);
		Assert.Equal("Player1", VelrinorBoard.PlayerName);

		// A run's garage button: the menu loads again at the garage, keeps what the run changed and
		// the objects made once.
		ScoresDemo scores = ScoresDemo.singleton;
		// Changed before the reload so the checks below show that the run's money and screen
		// outlive the scene load.
		Game.totalMoney = 900;
		Game.currentScreen = GameScreens.Garage;
		SceneManager.LoadScene("MainMenu");
		s.Do("wait 0.2");
		Assert.Equal(900, Game.totalMoney);
		Assert.Same(scores, ScoresDemo.singleton);
		// Exactly one root object of each name must exist after the reload, so the objects made at
		// the first start are not made again.
		foreach (string name in new[] { "ScoresDemo", "IAPDemo", "SocialDemo", "AudioManager", "VelrinorBoard" })
			Assert.Single(Engine.Roots, r => r.name == name);
		Assert.True(ScreenHandlerMainMenu.instance.garageScreen.activeInHierarchy);
		Assert.False(Active("Canvas/MainMenu"));
		Assert.Equal(GameScreens.Garage, Game.currentScreen);
	}

	[Fact]
	public void StorePagesSellsThroughBillingPaysForAVideoAndGoesBack()
	{
		Session s = Launch(false);
		s.Do("tap Canvas/MainMenu/Store");
		Assert.True(Active("Canvas/Store"));
		Assert.False(Active("Canvas/MainMenu"));
		Assert.False(Active("Canvas/Store/Left"));
		// The store has eight pages here: Left is hidden on the first, and seven Right taps reach
		// the last, where Right hides.
		for (int i = 0; i < 7; i++)
			s.Do("tap Canvas/Store/Right");
		Assert.False(Active("Canvas/Store/Right"));
		s.Do("tap Canvas/Store/Left");
		Assert.True(Active("Canvas/Store/Right") && Active("Canvas/Store/Left"));

		// The billing stand-in doesn't take the payment: nothing changes.
		Assert.Contains("not paid", s.Do("tap Canvas/Store/Frame/MoneyPack1"));
		// The failed pack leaves the money at the fresh game's 0.
		Assert.Equal(0, Game.totalMoney);
		// A watched video pays 500 and counts one video ad, both written to PlayerPrefs as well as
		// shown.
		s.Do("tap Canvas/Store/Video");
		Assert.Equal("500", Text("Canvas/Store/Money"));
		Assert.Equal((500, 1), (PlayerPrefs.GetInt("totalMoney"), PlayerPrefs.GetInt("videoAdsCount")));

		InAppPurchaseManager.MainInAppAPI = new PayingStore(IAPDemo.item7);
		// The amount each money pack, 1 to 5, must add to the saved total; with 500 held, pack 1
		// leaves 15500.
		int[] money = { 15000, 40000, 100000, 300000, 500000 };
		for (int i = 0; i < 5; i++)
		{
			int before = Game.totalMoney;
			s.Do("tap Canvas/Store/Frame/MoneyPack" + (i + 1));
			Assert.Equal(before + money[i], PlayerPrefs.GetInt("totalMoney"));
		}
		Assert.Equal(Game.totalMoney.ToString(), Text("Canvas/Store/Money"));
		// Tapping the three star packs in turn brings the total to 26 stars, saved and shown.
		s.Do("tap Canvas/Store/Frame/StarPacks/Star1", "tap Canvas/Store/Frame/StarPacks/Star2", "tap Canvas/Store/Frame/StarPacks/Star3");
		Assert.Equal((26, "26"), (PlayerPrefs.GetInt("totalStars"), Text("Canvas/Store/Stars")));
		// Remove-ads and restore together save adsRemoved as 1 and store the premium car's data in
		// slot 14.
		s.Do("tap Canvas/Store/Frame/RemoveAdsFrame/RemoveAds", "tap Canvas/Store/Restore");
		Assert.Equal(1, PlayerPrefs.GetInt("adsRemoved"));
		Assert.Equal(Game.premiumCarString, Game.LoadCarData(14));

		s.Do("tap Canvas/Store/Back");
		Assert.True(Active("Canvas/MainMenu"));
		Assert.False(Active("Canvas/Store"));
	}

	[Fact]
	public void StoreWithNoVideoShowsItsPopupWithoutAdsHasNoOfferAndGoesBackToStageSelection()
	{
		Session s = Launch(false, ("adsRemoved", 1));
		// Set after the launch so the video button finds no ad ready.
		Advertisement.ready = false;
		s.Do("tap Canvas/MainMenu/Play", "tap Canvas/StageSelect/Store");
		Assert.False(Active("Canvas/StageSelect"));
		Assert.False(Active("Canvas/Store/Frame/RemoveAdsFrame"));
		// With ads already removed the store reaches its last page after six Right taps, one fewer
		// than in the other store test.
		for (int i = 0; i < 6; i++)
			s.Do("tap Canvas/Store/Right");
		Assert.False(Active("Canvas/Store/Right"));

		s.Do("tap Canvas/Store/Video");
		Assert.True(Active("Canvas/Store/NoVideo"));
		// The video popup pays nothing and counts no video.
		Assert.Equal((0, 0), (Game.totalMoney, Game.videoAdsCount));
		// Back returns to stage selection because the store was opened from there.
		s.Do("tap Canvas/Store/NoVideo/OK", "tap Canvas/Store/Back");
		Assert.False(Active("Canvas/Store/NoVideo"));
		Assert.True(Active("Canvas/StageSelect"));
		Assert.False(Active("Canvas/Store"));
	}

	[Fact]
	public void StageSelectionRefusesAMissionShortOfStarsAndLoadsGameplayForAnOpenOne()
	{
		Session s = Launch(false);
		s.Do("tap Canvas/MainMenu/Play");
		Assert.True(Active("Canvas/StageSelect"));
		Assert.False(Active("Canvas/MainMenu"));
		s.Do("tap Canvas/StageSelect/Back");
		Assert.True(Active("Canvas/MainMenu"));
		Assert.False(Active("Canvas/StageSelect"));

		s.Do("tap Canvas/MainMenu/Play", "tap Canvas/StageSelect/Areas/2/1");
		// A fresh game has no stars, so the second area's first mission, which needs 15, only
		// opens this popup and the scene stays MainMenu.
		Assert.Equal("15 stars required.\nGet More Stars?", Text("Canvas/StageSelect/NoStars/Text"));
		Assert.True(Active("Canvas/StageSelect/NoStars"));
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		s.Do("tap Canvas/StageSelect/NoStars/No");
		Assert.False(Active("Canvas/StageSelect/NoStars"));

		s.Do("tap Canvas/StageSelect/Areas/1/1");
		Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
		// Area 1, mission 1 is stored zero-based as stage 0, mission 0, and entering gameplay
		// stops the menu music.
		Assert.Equal((0, 0), (Game.selectedStage, Game.selectedMission));
		Assert.False(AudioManager.instance.mainMenuMusic.isPlaying);
	}

	[Fact]
	public void StageSelectionShowsLocksRecordsRanksAndStarsAndItsButtonsLeadOn()
	{
		// The saved values drive each check below: laps records for the first two missions, the
		// chase best, one unlocked mission index and two stars on the first level.
		Session s = Launch(true, ("totalStars", 5), ("maxEndlessLaps", 7), ("maxPursuitLaps", 3), ("endlessChaseScore", 1200),
			("currentUnlockedMission", 1), ("stars00", 2));
		s.Do("tap Canvas/MainMenu/Play");
		string area = "Canvas/StageSelect/Areas/1/";
		// This device is the only one on the new server, so its rank is 1/1.
		Assert.Equal(("Global Rank: 1/1", "Best:1200"), (Text(area + "Rank"), Text(area + "Best")));
		Assert.Equal(("7", "3"), (Text(area + "1/Record/Laps"), Text(area + "2/Record/Laps")));
		Assert.False(Active(area + "1/Lock") || Active(area + "2/Lock"));
		// With currentUnlockedMission at 1 the first two missions are open and the third is locked
		// with no record shown.
		Assert.True(Active(area + "3/Lock"));
		Assert.False(Active(area + "3/Record"));
		// Level stars: two on the first, none yet on the second, the third locked.
		Assert.True(Active(area + "Levels/1/Stars/Star2"));
		Assert.False(Active(area + "Levels/1/Stars/Star3") || Active(area + "Levels/1/Lock"));
		Assert.True(Active(area + "Levels/2/Stars"));
		Assert.False(Active(area + "Levels/2/Stars/Star1") || Active(area + "Levels/3/Stars"));

		// Two Right taps reach the last area and hide Right; two Left taps return to the first and
		// hide Left.
		s.Do("tap Canvas/StageSelect/Right", "tap Canvas/StageSelect/Right");
		Assert.False(Active("Canvas/StageSelect/Right"));
		s.Do("tap Canvas/StageSelect/Left", "tap Canvas/StageSelect/Left");
		Assert.False(Active("Canvas/StageSelect/Left"));
		Assert.True(Active("Canvas/StageSelect/Right"));
		// Reopened, an open mission shows its board's rank.
		s.Do("tap Canvas/StageSelect/Store", "tap Canvas/Store/Back");
		Assert.Equal("Global Rank: 1/1", Text(area + "1/Rank"));

		s.Do("tap " + area + "2");
		Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
		// The second mission tile loads gameplay with mission index 1.
		Assert.Equal((0, 1), (Game.selectedStage, Game.selectedMission));
	}

	[Fact]
	public void AchievementsListTheirStateAndAClaimPaysOnceAndIsSaved()
	{
		// A saved achievementsCompleted value of 1 shows a claim button, 2 shows a tick.
		Session s = Launch(false, ("achievementsCompleted1", 1), ("achievementsCompleted2", 2), ("totalMoney", 100));
		s.Do("tap Canvas/MainMenu/Achievements");
		Assert.False(Active("Canvas/MainMenu"));
		Assert.Equal(51, Player.Find("Canvas/Achievements/List").transform.childCount);
		string list = "Canvas/Achievements/List/";
		// The first row is the car collection achievement paying 5K, still locked in a new game.
		Assert.Equal(("Car Collector", "5K"), (Text(list + "0/Header"), Text(list + "0/Money")));
		Assert.True(Active(list + "0/Lock") && Active(list + "49/Lock"));
		Assert.True(Active(list + "1/Claim"));
		Assert.True(Active(list + "2/Tick"));
		Assert.False(Active(list + "2/Claim"));

		s.Do("tap " + list + "1/Claim");
		// The claim adds 5000 to the saved 100 and moves the achievement's value from 1 to 2.
		Assert.Equal("5100", Text("Canvas/Achievements/Money"));
		Assert.Equal((5100, 2), (PlayerPrefs.GetInt("totalMoney"), PlayerPrefs.GetInt("achievementsCompleted1")));
		Assert.Contains("can't be tapped", s.Do("tap " + list + "1/Claim"));
		s.Do("tap Canvas/Achievements/Back");
		Assert.True(Active("Canvas/MainMenu"));

		// Claimed for good: the next launch lists it claimed and pays nothing more.
		s = new Session("--device", "", "--prefs", prefs);
		s.Do("wait 0.2", "tap Canvas/MainMenu/Achievements");
		Assert.True(Active(list + "1/Tick"));
		Assert.False(Active(list + "1/Claim"));
		Assert.Equal(5100, Game.totalMoney);
	}

	[Fact]
	public void LeaderboardLoadsPagesTogglesEditsTheNameAndFillsTheSocialRows()
	{
		Session s = Launch(true);
		// Seven other phones post 200 to 800 on the chase board and one posts 50 on the pursuit
		// board, while this device posts nothing.
		for (int i = 2; i <= 8; i++)
			Post("phone" + i, 1, i * 100);
		Post("phone2", 2, 50);
		// The reported score fills the first social row.
		ScoreManager.ReportScore("Level1", 1234, null);
		s.Do("tap Canvas/MainMenu/Leaderboard", "wait 0.1");
		string rows = "Canvas/Leaderboard/Global/";
		Assert.False(Active("Canvas/MainMenu"));
		Assert.Equal("8/8", Text("Canvas/Leaderboard/Rank"));
		Assert.Equal("1 Player8 800", Row(rows + "1"));
		// Having posted nothing, this device ranks last at 8/8, and its row on the first page has
		// an empty score.
		Assert.Equal("8/8 Me ", Row(rows + "5"));
		Assert.Equal("1 Me 1234", Row("Canvas/Leaderboard/Social/1"));

		// Down moves to the next page: ranks 5 to 7 are Player4 to Player2 with 400 to 200, and
		// this device is fourth with 0.
		s.Do("tap Canvas/Leaderboard/Down", "wait 0.1");
		Assert.Equal("5 Player4 400", Row(rows + "1"));
		Assert.Equal("8 Me 0", Row(rows + "4"));
		s.Do("tap Canvas/Leaderboard/Up", "wait 0.1");
		Assert.Equal("1 Player8 800", Row(rows + "1"));

		// Toggle switches to the pursuit board, where only phone2 and this device appear.
		s.Do("tap Canvas/Leaderboard/Toggle", "wait 0.1");
		Assert.Equal("2/2", Text("Canvas/Leaderboard/Rank"));
		Assert.Equal("1 Player2 50", Row(rows + "1"));
		Assert.Equal("2 Me 0", Row(rows + "2"));

		s.Do("tap Canvas/Leaderboard/EditName");
		// The edit field opens holding the current player name.
		Assert.Equal("Player1", Player.Find("Canvas/Leaderboard/Edit/Name").GetComponent<InputField>().text);
		s.Do("type Canvas/Leaderboard/Edit/Name Ann Lee", "type Canvas/Leaderboard/Edit/Email ann@example.com", "tap Canvas/Leaderboard/Edit/Login");
		Assert.False(Active("Canvas/Leaderboard/Edit"));
		Assert.Equal(("Ann Lee", "ann@example.com"), (VelrinorBoard.PlayerName, VelrinorBoard.EmailId));

		s.Do("tap Canvas/Leaderboard/Back");
		Assert.True(Active("Canvas/MainMenu"));
		Assert.False(Active("Canvas/Leaderboard"));
	}

	[Fact]
	public void RateSharesAndQuits()
	{
		Session s = Launch(false);
		// Later closes the prompt and saves no rating.
		s.Do("tap Canvas/MainMenu/Rate", "tap Canvas/Rate/Later");
		Assert.False(Active("Canvas/Rate"));
		Assert.Equal(0, Game.ratedGame);
		// Rate now opens the store page and saves ratedGame as 1.
		string printed = s.Do("tap Canvas/MainMenu/Rate", "tap Canvas/Rate/Now");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.velrinor.speedcar", printed);
		Assert.Equal(1, PlayerPrefs.GetInt("ratedGame"));
		Assert.False(Active("Canvas/Rate"));

		Assert.Contains("Share: Speed Car:WW WarZone", s.Do("tap Canvas/MainMenu/Share"));

		// No closes the dialog and the game keeps running; only Yes prints Quit and sets the
		// player's Quit flag.
		s.Do("tap Canvas/MainMenu/Quit", "tap Canvas/QuitDialog/No");
		Assert.False(Active("Canvas/QuitDialog"));
		Assert.False(s.player.Quit);
		Assert.Contains("Quit", s.Do("tap Canvas/MainMenu/Quit", "tap Canvas/QuitDialog/Yes"));
		Assert.True(s.player.Quit);
	}
}
