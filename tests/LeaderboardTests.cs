using Reign.Plugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests
{
	// A phone launching with this device id: the car settings (the rank-one achievement check reads
	// them) and the board, whose first frames check the device in and send the best score.
	static VelrinorBoard Launch(LeaderboardServer server, string device)
	{
		Harness.Fresh();
		VelrinorBoard.baseUrl = server.Url;
		AdMob_AdPlugin_Android.deviceIdU = device;
		VelrinorBoard board = null;
		Engine.Build(() =>
		{
			new GameObject("VelriNorCarSettings").AddComponent<VelriNorCarSettings>();
			board = new GameObject("VelrinorBoard").AddComponent<VelrinorBoard>();
		});
		Engine.Run(0.1f);
		return board;
	}

	static Text Label(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.SetActive(active);
		return go.AddComponent<Text>();
	}

	// The main menu's board with its five rows; opening it loads the chase board.
	static LeaderboardScreen OpenScreen()
	{
		LeaderboardScreen screen = null;
		Engine.Build(() =>
		{
			GameObject root = new GameObject("Leaderboard");
			screen = root.AddComponent<LeaderboardScreen>();
			screen.MAIN_MENU_SCREEN = true;
			screen.rankText = Label("rank", root.transform);
			screen.socialBtnIndicator = Label("indicator", Label("social", root.transform).transform).gameObject;
			screen.globalBtnIndicator = Label("indicator", Label("global", root.transform).transform).gameObject;
			screen.socialEntries = new LBEntryStub[0];
			Transform list = Label("list", root.transform).transform;
			screen.globalEntries = new LBEntryStub[5];
			for (int i = 0; i < 5; i++)
			{
				Transform row = new GameObject("row" + i).transform;
				row.SetParent(list);
				LBEntryStub entry = screen.globalEntries[i] = row.gameObject.AddComponent<LBEntryStub>();
				entry.playerRank = Label("rank", row);
				entry.playerName = Label("name", row);
				entry.playerScore = Label("score", row);
				entry.upArrowRank = Label("text", Label("up", row, false).transform);
				entry.downArrowRank = Label("text", Label("down", row, false).transform);
			}
		});
		Engine.Run(0.1f);
		return screen;
	}

	static string Row(LeaderboardScreen screen, int i)
	{
		LBEntryStub e = screen.globalEntries[i];
		return e.playerRank.text + " " + e.playerName.text + " " + e.playerScore.text;
	}

	[Fact]
	public void ScoresRankOnTheServerAndANewNameReachesOtherPlayers()
	{
		using LeaderboardServer server = new LeaderboardServer(0);
		server.Start();

		VelrinorBoard board = Launch(server, "device-1");
		Assert.True(VelrinorBoard.initializedLeaderboard);
		Assert.Equal("Player1", VelrinorBoard.PlayerName);
		LeaderboardScreen screen = OpenScreen();
		Assert.Equal("1 Me 0", Row(screen, 0));
		board.SubmitScore(screen, 900, 0);
		Engine.Step();
		Assert.Equal("1 Me 900", Row(screen, 0));
		Assert.Equal("1/1", screen.rankText.text);
		board.updateNameEmailId("Ace", "ace@example.com");
		Engine.Step();
		Assert.Equal(("Ace", "ace@example.com"), (VelrinorBoard.PlayerName, VelrinorBoard.EmailId));

		// Another phone sees the renamed player above itself, then climbs over it.
		board = Launch(server, "device-2");
		Assert.Equal("Player2", VelrinorBoard.PlayerName);
		Assert.Equal(0, Game.achGlobalRankOneAchieved);
		screen = OpenScreen();
		Assert.Equal("1 Ace 900", Row(screen, 0));
		Assert.Equal("2 Me 0", Row(screen, 1));
		Assert.Equal("2/2", screen.rankText.text);
		board.SubmitScore(screen, 1000, 0);
		Engine.Step();
		Assert.Equal("1 Me 1000", Row(screen, 0));
		Assert.Equal("2 Ace 900", Row(screen, 1));
		Assert.Equal("1/2", screen.rankText.text);
		// Up one place since the last look, and rank one is saved for its achievement.
		Assert.True(screen.globalEntries[0].upArrowRank.transform.parent.gameObject.activeSelf);
		Assert.Equal("1", screen.globalEntries[0].upArrowRank.text);
		Assert.Equal(1, PlayerPrefs.GetInt("achGlobalRankOneAchieved"));
	}
}
