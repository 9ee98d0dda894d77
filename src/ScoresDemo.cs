/*
 * Sets up and drives leaderboards and achievements through the Reign ScoreManager, behind a lazily
 * created singleton that persists across scenes. createScoresDemo describes one leaderboard and
 * one achievement per GameVariables entry, then calls ScoreManager.Init. Init's callback starts
 * authentication, and a successful authentication requests achievement progress to merge into the
 * static flags. Those flag arrays are indexed by achievement number minus one.
 * achievementsCompleted and r_achievementsInGame are never allocated in this class, so they must
 * be set before use. Score requests keep a LeaderboardScreen that their callbacks fill.
 */
using UnityEngine;
using Reign;

public class ScoresDemo : MonoBehaviour 
{
	public static ScoresDemo singleton=null;
	
	public static Vector3 positionGPlus= new Vector3 (0.0f,0.0f,0.0f);
	/// <summary>
	/// Starts true. While it is false, createScoresDemo schedules a fallback after five seconds,
	/// and authentication hides the loading screen and shows the Google+ button, ads and menu
	/// music. The first authentication result sets it true.
	/// </summary>
	public static bool loginFunctionCalled=true;
	
	public static string packageName="com.velrinor.speedcar";
	public static int gPlusSize=3;
	
	/// <summary>
	/// Leaderboard last requested or reported; requesting and showing map 1 to Level1 and any other
	/// value to Level2.
	/// </summary>
	public int leaderboardGmId=1;
	public LeaderboardScreen leaderboardScreen;
	public bool isSignedIn = false;

	public static bool [] achievementsCompleted;
	
	public static bool[] achievementsSocialCompleted;
	public static bool[] achievementsClaimed;
	public static bool[] r_achievementsInGame;
	static bool created = false;

	internal AchievementDesc[] achievements;

	/// <summary>
	/// Returns the existing singleton, or builds it once on a new GameObject kept across scene
	/// loads and initializes scores right away.
	/// </summary>
	public static ScoresDemo Create() {
		

		if (singleton==null)
		{
			GameObject me = new GameObject();
			singleton = me.AddComponent<ScoresDemo>(); 
			me.name = "ScoresDemo";
			singleton.createScoresDemo();
			DontDestroyOnLoad(me);
		}
		return singleton;
	}
	
	/// <summary>
	/// Resets the social completion flags to one false entry per GameVariables achievement, without
	/// building any ScoreManager description.
	/// </summary>
	public static void initBackup()
	{
		AchievementDesc ach = new AchievementDesc();
		int cnt = GameVariables.achievements.Length;
		achievementsSocialCompleted = new bool[cnt];
		for(int i=0;i<achievementsSocialCompleted.Length;i++)
		{
			if(i < achievementsSocialCompleted.Length)
			{
				achievementsSocialCompleted[i] = false;
			}
		}
	}

	/// <summary>
	/// Builds an achievement that completes at 100 percent and is not incremental; every Reign
	/// Scores platform ID receives the same fixed Guid.
	/// </summary>
	AchievementDesc createAchievements(string id, string name, string description,string googlePlayId,string iOSID="iosID")
	{
		AchievementDesc ach = new AchievementDesc();
		
		System.Guid testID = new System.Guid ("00000000-0000-0000-0000-000000000000");
		
		ach.ID = id;
		ach.Name = name;
		ach.Desc = description;
		ach.PercentCompletedAtValue = 100;
		ach.IsIncremental = false;
		
		ach.Editor_ReignScores_ID = testID;
		ach.WinRT_ReignScores_ID = testID;
		ach.WP8_ReignScores_ID = testID;
		ach.BB10_ReignScores_ID = testID;
		ach.iOS_ReignScores_ID = testID;
		ach.iOS_GameCenter_ID = iOSID;
		ach.Android_ReignScores_ID = testID;
		ach.Android_GooglePlay_ID = googlePlayId;
		ach.Android_GameCircle_ID = "";
		ach.Win32_ReignScores_ID = testID;
		ach.OSX_ReignScores_ID = testID;
		ach.Linux_ReignScores_ID = testID;

		return ach;
	}

	public void createScoresDemo()
	{
		#region Leaderboard
		// Describes a single leaderboard, Level1, that ranks higher scores first and treats scores
		// as seconds.
		LeaderboardDesc[] leaderboards = new LeaderboardDesc[1];
		leaderboards[0] = new LeaderboardDesc();

		System.Guid testID = new System.Guid("00000000-0000-0000-0000-000000000000");

		leaderboards[0].SortOrder = LeaderboardSortOrders.High_Score_Wins;
		leaderboards[0].ScoreFormat = LeaderbaordScoreFormats.Unknown;
		leaderboards[0].ScoreFormat_DecimalPlaces = 0;
		leaderboards[0].ScoreTimeFormat = LeaderboardScoreTimeFormats.Score_Is_Seconds;

		leaderboards[0].ID = "Level1";
		leaderboards[0].Desc = "Level1 Desc...";

		leaderboards[0].Editor_ReignScores_ID = testID;
		leaderboards[0].WinRT_ReignScores_ID = testID;
		leaderboards[0].WP8_ReignScores_ID = testID;
		leaderboards[0].BB10_ReignScores_ID = testID;
		leaderboards[0].iOS_ReignScores_ID = testID;
		leaderboards[0].iOS_GameCenter_ID = "com.velrinor.speedcar.chase";
		leaderboards[0].Android_ReignScores_ID = testID;
		
		leaderboards[0].Android_GooglePlay_ID = "YOUR_GOOGLE_PLAY_LEADERBOARD_ID";
		leaderboards[0].Android_GameCircle_ID = "";
		
		leaderboards[0].Win32_ReignScores_ID = testID;
		leaderboards[0].OSX_ReignScores_ID = testID;
		leaderboards[0].Linux_ReignScores_ID = testID;



		#endregion Leaderboard

		#region Achievements

		// Entry i gets ID Achievement(i+1), so index 0 is Achievement1; this matches the
		// number-minus-one indexing in the report and request callbacks.
		int cnt = GameVariables.achievements.Length;
		achievements = new AchievementDesc[cnt];
		achievementsSocialCompleted = new bool[achievements.Length];

		for(int i=0;i<achievementsSocialCompleted.Length;i++)
		{
			if(i < achievementsSocialCompleted.Length)
			{
				achievementsSocialCompleted[i] = false;
			}
			
			achievements[i] = createAchievements("Achievement"+(i+1),GameVariables.achievements[i].name, GameVariables.achievements[i].description,GameVariables.achievements[i].id_Android,GameVariables.achievements[i].id_iOS);
		}

		#endregion Achievements		

		// Describe the game
		ScoreDesc desc = new ScoreDesc();
		
		// Place your game keys at https://controlpanel.reign.me/Games
		desc.ReignScores_ServicesURL        = "http://localhost:5537/Services/";
		desc.ReignScores_GameKey = "YOUR_REIGN_SCORES_GAME_KEY"; 
		desc.ReignScores_UserKey = "YOUR_REIGN_SCORES_USER_KEY";
				
		desc.LeaderboardDescs = leaderboards;
		desc.AchievementDescs = achievements;
		
		desc.Editor_ScoreAPI = ScoreAPIs.Reign_Scores;
		desc.Editor_ReignScores_GameID = "YOUR_REIGN_SCORES_GAME_ID";
		
		desc.WinRT_ScoreAPI = ScoreAPIs.Reign_Scores;
		desc.WinRT_ReignScores_GameID = "YOUR_REIGN_SCORES_GAME_ID";
		
		desc.WP8_ScoreAPI = ScoreAPIs.Reign_Scores;
		desc.WP8_ReignScores_GameID = "YOUR_REIGN_SCORES_GAME_ID";
		
		desc.BB10_ScoreAPI = ScoreAPIs.Reign_Scores;
		desc.BB10_ReignScores_GameID = "YOUR_REIGN_SCORES_GAME_ID";
		
		// iOS and Android use their native service alongside Reign Scores, while the other
		// platforms use Reign Scores only.
		desc.iOS_ScoreAPI = ScoreAPIs.GameCenter_and_Reign_Scores;
		desc.iOS_ReignScores_GameID = "YOUR_REIGN_SCORES_GAME_ID";
		
		desc.Android_ScoreAPI = ScoreAPIs.GoogleGamesServices_and_Reign_Scores;
		desc.Android_ReignScores_GameID = "YOUR_REIGN_SCORES_GAME_ID";
		
		desc.Win32_ScoreAPI = ScoreAPIs.Reign_Scores;
		desc.Win32_ReignScores_GameID = "YOUR_REIGN_SCORES_GAME_ID";
		
		desc.OSX_ScoreAPI = ScoreAPIs.Reign_Scores;
		desc.OSX_ReignScores_GameID = "YOUR_REIGN_SCORES_GAME_ID";
		
		desc.Linux_ScoreAPI = ScoreAPIs.Reign_Scores;
		desc.Linux_ReignScores_GameID = "YOUR_REIGN_SCORES_GAME_ID";

		// Init reports through createdCallback, which starts authentication only on success.
		ScoreManager.Init( desc, createdCallback , (int)positionGPlus.x, (int)positionGPlus.y, packageName);
		// Before any login has happened, schedules callbackupAndroid by name after five seconds.
		if(!loginFunctionCalled)
		{
			Invoke("callbackupAndroid",5.0f);
		}
	}
	
	/// <summary>
	/// If authentication has still not reported, calls authenticateCallback as a failure so the
	/// menu setup in that callback runs anyway.
	/// </summary>
	public static void callbackupAndroid()
	{
		if(!loginFunctionCalled)
		{
			if(singleton != null)
			{
				singleton.authenticateCallback(false,"Manual Jordan");
			}
		}
	}

	void BackButton_Clicked()
	{
		if(singleton == null) return;
		Application.LoadLevel("MainDemo");
	}

	void LogoutButton_Clicked()
	{
			if(singleton == null) return;
		ScoreManager.Logout();
	}
	
	/// <summary>
	/// Stores the screen and the board id so requestScoresCallback can fill at most five rows of
	/// that screen.
	/// </summary>
	public void requestScoreButton_Clicked(int leaderBoardid,LeaderboardScreen ldsc)
	{
		if(singleton == null) return;
		leaderboardScreen = ldsc;
		leaderboardGmId = leaderBoardid;
		if(leaderBoardid == 1)
		{
			ScoreManager.RequestScores("Level1", 1, 5, requestScoresCallback);
		}else {
			ScoreManager.RequestScores("Level2", 1, 5, requestScoresCallback);
		}
		
	}
	
	/// <summary>
	/// On success, reportScoreCallback re-requests scores for the stored board, which refreshes the
	/// same screen.
	/// </summary>
	public void ReportScoreButton_Clicked(int leaderBoardid,float score,LeaderboardScreen ldsc)
	{
		if(singleton == null) return;
		leaderboardScreen = ldsc;
		leaderboardGmId = leaderBoardid;
		if(leaderBoardid == 1)
		{
			ScoreManager.ReportScore("Level1", score, reportScoreCallback);
		}else {
			ScoreManager.ReportScore("Level1", score, reportScoreCallback);
		}
	}
	
	/// <summary>
	/// achievementNumber is one-based. Without socialCheck, only the local flag, its persistence
	/// and the in-game flag change. With socialCheck, the local flag is also set if needed, and the
	/// achievement is reported once, guarded by achievementsSocialCompleted. Example: number 3
	/// touches index 2 and reports Achievement3.
	/// </summary>
	public static void ReportAchievementButton_Clicked(bool socialCheck, int achievementNumber)
	{
		if(!socialCheck)
		{
			if(achievementNumber-1 < achievementsCompleted.Length && !achievementsCompleted[achievementNumber-1]	)
			{
				achievementsCompleted[achievementNumber-1] = true;
				Game.PersitachievementsCompleted(achievementNumber-1);
				r_achievementsInGame[achievementNumber-1] = true;
			}
		}else{
			if(singleton == null) return;
			if(achievementNumber-1 < achievementsCompleted.Length && !achievementsCompleted[achievementNumber-1])
			{	
				achievementsCompleted[achievementNumber-1] = true;
				Game.PersitachievementsCompleted(achievementNumber-1);
			}
			
			if(achievementNumber-1 < achievementsSocialCompleted.Length && !achievementsSocialCompleted[achievementNumber-1])
			{	
				achievementsSocialCompleted[achievementNumber-1] = true;
				string achievementName = "Achievement"+achievementNumber;
				ScoreManager.ReportAchievement(achievementName, 100.0f, singleton.reportAchievementCallback);
			}
		}
	}
	
	public void ShowLeaderboardsButton_Clicked()
	{
		if(singleton == null) return;
		if(leaderboardGmId == 1)
		{
			ScoreManager.ShowNativeScoresPage("Level1", showNativePageCallback);
		}else {
			ScoreManager.ShowNativeScoresPage("Level2", showNativePageCallback);
		}
	}
	
	void ShowAchievementsButton_Clicked()
	{
		if(singleton == null) return;
		ScoreManager.ShowNativeAchievementsPage(showNativePageCallback);
	}
	
	void createdCallback(bool success, string errorMessage)
	{
		if(singleton == null) return;
		
		if(!success)
		{
			Debug.LogError(errorMessage);
		} else
		{
			ScoreManager.Authenticate(authenticateCallback);
		}
	}

	/// <summary>
	/// Formats a score in seconds as a TimeSpan string; for example, 125 gives 00:02:05.
	/// </summary>
	void scoreFormatCallback( long score, out string scoreValue )
	{
		var time = System.TimeSpan.FromSeconds(score);
		scoreValue = time.ToString();
	}
	
	void authenticateCallback( bool succeeded, string errorMessage)
	{
		Debug.Log("Authenticated: " + succeeded);
		if(ScreenHandlerMainMenu.instance && !loginFunctionCalled)
		{
			ScreenHandlerMainMenu.instance.loadingScreen.SetActive(false);
		}
		
		// Every result except a failure that carries a message marks the player as signed in.
		if(!succeeded && errorMessage != null)
		{
			Debug.LogError(errorMessage);
		} else 
		{
			isSignedIn = true;
		}
		
		if ( succeeded )
		{
			ScoreManager.RequestAchievements(requestAchievementsCallback);
		}
		if(!loginFunctionCalled)
		{
			GooglePlusUpdate(true);
			AdsDemo.visibilityChangeAd(true);
			if(AudioManager.instance)
			{
				AudioManager.instance.PlayMainMenuSTK();
			}
		}
		loginFunctionCalled = true;

	}
	
	/// <summary>
	/// For each remote achievement at 100 percent or more, the one whose ID is Achievement(i+1)
	/// marks index i as socially complete. If index i is not yet complete locally, it is completed
	/// and persisted as well.
	/// </summary>
	void requestAchievementsCallback( Achievement[] achievements, bool succeeded, string errorMessage)
	{
		if ( succeeded )
		{
			Debug.Log("Got Achievement count: " + achievements.Length);
			foreach(Achievement achievement in achievements)
			{
				Debug.Log(string.Format("Achievement {0} PercentCompleted {1}",achievement.ID,achievement.PercentComplete));
				for(int i=0;i<achievementsSocialCompleted.Length;i++)
				{
					if(achievement.ID.Equals("Achievement"+(i+1)) && achievement.PercentComplete >= 100.0f)
					{
						achievementsSocialCompleted[i] = true;
						if(achievementsCompleted[i] == false)
						{
							achievementsCompleted[i] = true;
							Game.PersitachievementsCompleted(i);
						}
					}
				}

			}
		}else 
		{
			string txt = "Request Achievements Error: " + errorMessage;
			Debug.LogError(txt);
		}
	}
	
	void showNativePageCallback( bool succeeded, string errorMessage)
	{
		Debug.Log("Show Native Page: " + succeeded);
		
		if ( !succeeded )
		{
			Debug.LogError(errorMessage);
		}
	}
	
	void reportScoreCallback( bool succeeded, string errorMessage)
	{
		if(succeeded) {
			requestScoreButton_Clicked(leaderboardGmId,leaderboardScreen);
		}
	}
	
	/// <summary>
	/// Scores arrive as one string, with entries separated by '~' and fields by '|'. Field 0 gives
	/// the rank, field 1 the name and the last field the score; entries with fewer than three
	/// fields are skipped. Example: "1|P|900" gives rank 1, name P and score 900.
	/// </summary>
	void requestScoresCallback( string scores, bool succeeded, string errorMessage)
	{
		if(succeeded)
		{
			if(leaderboardScreen == null) return;
			string[] lScores = scores.Split('~');
			for(int i=0; i<lScores.Length && i<5; i++)
			{
				string[] lScore = lScores[i].Split('|');
				if(lScore.Length >= 3)
				{
					leaderboardScreen.socialEntries[i].playerRank.text = lScore[0];
					leaderboardScreen.socialEntries[i].playerName.text = lScore[1];
					leaderboardScreen.socialEntries[i].playerScore.text = lScore[lScore.Length-1];
				}
			}
		}

		// Runs after every scores response, whether or not it succeeded.
		Game.checkAndUnlockAcheivements(true);
	}
	
	void reportAchievementCallback( bool succeeded, string errorMessage)
	{
		Debug.Log("Report Achievement Done: " + succeeded);
	}

	/// <summary>
	/// Places the Google+ button at positionGPlus truncated to integers, with the package name and
	/// gPlusSize.
	/// </summary>
	public void GooglePlusUpdate(bool visibilty)
	{
		ScoreManager.GooglePlusUpdate(packageName, (int)positionGPlus.x, (int)positionGPlus.y, visibilty, gPlusSize);
	}

	public void GooglePlusVisibility(bool visibilty)
	{
		ScoreManager.GooglePlusVisibility(visibilty);
	}

	/// <summary>
	/// True when any achievement is both complete and earned in gameplay. The loop runs over the
	/// GameVariables achievements, so both arrays need at least that many entries.
	/// </summary>
	public static bool CheckGameplayAchievementUnlocked()
	{
		for(int i=0;i<GameVariables.achievements.Length;i++)
		{
			if(achievementsCompleted[i] == true && r_achievementsInGame[i] == true)
			{
				return true;
			}
		}
		return false;
	}
}
