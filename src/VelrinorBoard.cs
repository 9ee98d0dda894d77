/*
 * A single persistent Unity component that talks to a remote leaderboard service and fills a
 * LeaderboardScreen with the results. Update waits until AdMob_AdPlugin_Android.deviceIdU has a
 * value, then InitStart checks the device with the server, loads the stored name and email, sets
 * initializedLeaderboard, and submits bestScore once. SubmitScore, fetchScore and fetchNextScore
 * do nothing until that flag is set; each one stores the board and screen in shared fields and
 * starts a coroutine that POSTs a JSON request in the form field "request". Responses are parsed
 * into the small data classes below, and rows of globalEntries are rewritten. The static
 * minPlayerIndex and maxPlayerIndex record the ranks on the visible page, and fetchNextScore uses
 * them for paging.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using Reign.Plugin;

public class VelrinorBoard : MonoBehaviour
{
    /// <summary>
    /// Device identifier copied from the ad plugin in Update. Every request method returns without
    /// sending anything while it is null or empty.
    /// </summary>
    public static string deviceId = string.Empty;
    // LEADERBOARDS
    public static string Gameid = "YOUR_GAME_ID";
    /// <summary>
    /// Root address for all endpoints. Each request appends its own path, such as /api/parse or
    /// /sendscoreapi/parse.
    /// </summary>
    public static string baseUrl = "https://server11.leaderboard.example/leaderboard";
    /// <summary>
    /// Rank shown in the last filled row of the current page. Each new request resets it to -1, and
    /// fetchNextScore reads it to build the forward page window.
    /// </summary>
    public static int maxPlayerIndex = -1;

    /// <summary>
    /// Set by InitStart or startUpdateName once the server returns a user name or email. The three
    /// score methods check it before sending anything.
    /// </summary>
    public static bool initializedLeaderboard = false;

    /// <summary>
    /// Email address from the server profile, or the value passed to updateNameEmailId.
    /// </summary>
    public static string EmailId = string.Empty;
    /// <summary>
    /// Name from the server profile. Each listing compares it with every row's userName to find the
    /// player's own row, which is labelled "Me".
    /// </summary>
    public static string PlayerName = string.Empty;

    /// <summary>
    /// Rank shown in the first row of the current page. Backward paging and the "Me" row checks
    /// read it; a value of 1 means the page starts at the top.
    /// </summary>
    public static int minPlayerIndex= 0;
    /// <summary>
    /// maxrank and minrank set the rank window that startFetchNextScore asks for. fetchNextScore
    /// recomputes both before each request.
    /// </summary>
    public static int maxrank = 5;
    public static int minrank;
    /// <summary>
    /// Ensures the saved best score is sent only once after startup. It stays false if InitStart
    /// could not initialize the leaderboard.
    /// </summary>
    public static bool sentHighScoreToServer = false;

    /// <summary>
    /// Last daily rank text received for board 0 (prevRankChase) and board 1 (prevRankPursuit). The
    /// next submit on the same board compares against it to show how far the player moved.
    /// </summary>
    public static string prevRankChase= string.Empty;
    public static string prevRankPursuit = string.Empty;
    /// <summary>
    /// Daily rank text such as "5/120"; the number before the slash is the rank.
    /// startFetchNextScore reuses it for the "Me" row.
    /// </summary>
    public string dailyRank = string.Empty;

    /// <summary>
    /// Global rank text from the last submit, one field per board, with backslashes removed.
    /// </summary>
    public static string globalLeaderBoard1Rank = string.Empty;
    public static string globalLeaderBoard2Rank = string.Empty;

    /// <summary>
    /// Score about to be sent. startSubmitScore truncates it to int, so 123.9 is sent as 123.
    /// </summary>
    public float currentScore = 0.0f;
    public static float bestScore = 0.0f;
    /// <summary>
    /// Board in use: 0 or 1. It selects the request_id suffix (Gameid followed by leaderBoard+1)
    /// and which previous-rank field applies.
    /// </summary>
    public int leaderBoard = 0;
    /// <summary>
    /// Screen whose rows the coroutines fill. It is null when InitStart submits the score, so that
    /// coroutine stops before touching the UI.
    /// </summary>
    public LeaderboardScreen leaderboardScreen;
    /// <summary>
    /// Last computed change in daily rank (prior minus current). fetchNextScore pages reapply it to
    /// the player's row.
    /// </summary>
    public int rankDailyDifference = 0;

    //**************SINGLETON CLASS ***********
    public static VelrinorBoard instance = null;
    /// <summary>
    /// Assigns nothing inside the try, so deviceId keeps the value Update copied in.
    /// </summary>
    void Start() 
    {
        try 
        {
        } 
        catch (System.Exception e)
        {
            deviceId = string.Empty;
        }
    }

    public static bool calledInitStart = false;
    /// <summary>
    /// Polls every frame until the plugin supplies a device id, then starts the device check once.
    /// </summary>
    public void Update()
    {
        // calledInitStart is set on the first step of InitStart. StartCoroutine runs that step
        // right away, up to the first yield, so the flag is already true on the next frame and no
        // second check is started.
        if (!AdMob_AdPlugin_Android.deviceIdU.Equals(string.Empty) && !calledInitStart) {
            deviceId = AdMob_AdPlugin_Android.deviceIdU;

            Uri uri = new Uri(VelrinorBoard.baseUrl + "/api/parse");
            StartCoroutine(InitStart(uri.ToString()));
        }
    }

    /// <summary>
    /// Registers or looks up this device on the server and loads the player's profile. On success
    /// it pushes the stored best score.
    /// </summary>
    IEnumerator InitStart(string myUri) {
        calledInitStart = true;

        String osVersion = System.Environment.OSVersion.Version.ToString();
        // The JSON body is built by string concatenation. Only deviceId is URL-escaped, and the
        // timestamp uses local time in yyyy-MM-dd HH:mm:ss format.
        string postData = "{\"timestamp\": \"" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid + "\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + (leaderBoard+1) + "\", \"device_info\":{ \"os\":\"wp\", \"osversion\": \"" + osVersion + "\",\"model\":\"GT-I9300\", \"isemulator\": false, \"gameversion\": \"1.0\", \"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" }, \"request\": { \"type\": \"check device Id\" } }}";

        WWWForm data = new WWWForm();
        // The whole JSON text travels as one form field named "request".
        data.AddField("request", postData);

        // create download request
        WWW www = new WWW(myUri, data);
        // wait until the download is done
        yield return www;

        // Runs after the download finishes. Any parse or null-reference error below is swallowed
        // by the empty catch, so a failed check leaves the static state unchanged.
        string responseString = www.text;

        try
        {
            if (responseString != null) 
            {
                JSONObject jsnObj = new JSONObject(responseString);
                responseDataClass responseData = new responseDataClass(jsnObj);

                // Every coroutine here treats data.code "0000" as success. If code is missing, the
                // Equals call throws and the catch ends the handling.
                if (responseData != null && responseData.data != null && responseData.data.code.Equals("0000"))
                {
                    if (responseData.userprofile != null && responseData.userprofile.userName != null)
                    {
                        VelrinorBoard.PlayerName = responseData.userprofile.userName;
                        VelrinorBoard.initializedLeaderboard = true;
                    }
                    // Only the first address in the email array is kept.
                    if (responseData.userprofile != null && responseData.userprofile.email != null && responseData.userprofile.email.Length > 0)
                    {
                        VelrinorBoard.EmailId = responseData.userprofile.email.ElementAt<string>(0);
                        VelrinorBoard.initializedLeaderboard = true;
                    }
                    // SubmitScore is called with a null screen, so only the global rank and
                    // achievement part of startSubmitScore runs. If neither name nor email
                    // arrived, SubmitScore returns early, and the flag stays false.
                    if(!sentHighScoreToServer)
                    {
                        currentScore = bestScore;
                        this.SubmitScore(null, currentScore, 0);
                        sentHighScoreToServer = initializedLeaderboard;
                    }
                }
            } 
        } 
        catch {}
    }

    /// <summary>
    /// Sends a score for one board and, if a screen is given, refreshes its rows with the returned
    /// listing and rank change.
    /// </summary>
    public void SubmitScore (LeaderboardScreen ldbScreen, float score, int leaderboardId) 
    {
        // Before initialization this only calls Start and drops the score. The caller must submit
        // again later.
        if (initializedLeaderboard == false) {
        	Start ();
        	return;
        }

        //submit score to the server
        this.currentScore = score;
        this.leaderBoard = leaderboardId;
        this.leaderboardScreen = ldbScreen;
        if (deviceId != null && !deviceId.Equals(string.Empty)) {
        	try {
        		// Resets the page bounds before the response sets them again from the returned
        		// rows.
        		VelrinorBoard.maxPlayerIndex = -1;
        		VelrinorBoard.minPlayerIndex = 0;
        		
        		Uri uri = new Uri(VelrinorBoard.baseUrl + "/sendscoreapi/parse");
        		StartCoroutine(startSubmitScore(uri.ToString()));
        	} catch(System.Exception e) { }
        }
    }

    /// <summary>
    /// Posts the score, then handles the reply. It stores the global rank and may unlock the
    /// rank-one achievement, and if a screen is set it fills up to globalEntries.Length rows and
    /// shows the daily rank change.
    /// </summary>
    IEnumerator startSubmitScore(string myUri) {
		string postData = "{\"timestamp\": \"" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid + "\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + (leaderBoard+1) + "\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"update and send score\", \"data\":{ \"score\":\"" + (int)this.currentScore + "\" } } }}";

        WWWForm data = new WWWForm();
        data.AddField("request", postData);

        // create download request
        WWW www = new WWW(myUri, data);
        // wait until the download is done
        yield return www;

        string responseString = www.text;

        try
        {
            if (responseString != null) 
            {
                // Renames keys in the reply so ScoresDataClass can read them: "5top24hrsPlayers"
                // becomes top24hrsPlayers and "24hrsrank" becomes hrsrank.
                responseString = responseString.Replace("5top24hrsPlayers", "top24hrsPlayers").Replace("24hrsrank", "hrsrank");
                JSONObject jsnObj = new JSONObject(responseString);
                responseDataClass responseData = new responseDataClass(jsnObj);

                if (responseData != null && responseData.data != null && responseData.data.code.Equals("0000")) 
                {
                	if (responseData.scores != null && responseData.scores.globalrank != null) {
                    	if(leaderBoard == 0) {
							// Removes any backslash characters, so a value such as 3\/120 becomes
							// 3/120. The text before the first slash is then parsed as the rank.
							globalLeaderBoard1Rank = string.Empty + responseData.scores.globalrank.Replace( "\\", string.Empty);
                            string[] globalRankArray = globalLeaderBoard1Rank.Split('/');
                            if (globalRankArray.Length >= 1)
                            {
                                // A value with no slash is parsed whole. A non-numeric value
                                // throws, and the catch ends the coroutine.
                                int globalRank = int.Parse(globalRankArray[0]);
                                // Rank 1 on either board sets and saves the same global-rank-one
                                // achievement.
                                if (globalRank == 1)
                                {
                                    Game.achGlobalRankOneAchieved = 1;
                                    //Unlock acheivment! => Top global ranker
                                    Game.SaveGlobalRankOneAchievement();
                                    Game.checkAndUnlockAcheivements(true);
                                }
                            }
                        } else {
							globalLeaderBoard2Rank = string.Empty + responseData.scores.globalrank.Replace( "\\", string.Empty);
                            string[] globalRankArray = globalLeaderBoard2Rank.Split('/');
                            if (globalRankArray.Length >= 1)
                            {
                                int globalRank = int.Parse(globalRankArray[0]);
                                if (globalRank == 1)
                                {
                                    Game.achGlobalRankOneAchieved = 1;
                                    //Unlock acheivment! => Top global ranker
                                    Game.SaveGlobalRankOneAchievement();
                                    Game.checkAndUnlockAcheivements(true);
                                }
                            }
                        }
                    }

					if (leaderboardScreen == null) {
						yield break;
					}

                    if (responseData.scores != null && responseData.scores.top24hrsPlayers != null)
                    {
                        // Index of the row that holds the player, or -1 if the player is not in
                        // the returned list.
                        int index = -1;

                        // Each returned player fills the row at the same index. If the reply holds
                        // more players than globalEntries has rows, the index throws and the catch
                        // stops filling.
                        for(int i = 0; i < responseData.scores.top24hrsPlayers.Length; i++)
                        {
                            if (i == 0)
                            {
                                // The first and last returned ranks become the page bounds. For
                                // ranks 1 to 5, minPlayerIndex is 1 and maxPlayerIndex is 5.
                                VelrinorBoard.minPlayerIndex = responseData.scores.top24hrsPlayers.ElementAt<RankedPlayer>(0).rank;
                            }
                            if (i == responseData.scores.top24hrsPlayers.Length - 1)
                            {
                                VelrinorBoard.maxPlayerIndex = responseData.scores.top24hrsPlayers.ElementAt<RankedPlayer>(i).rank;
                            }
                            leaderboardScreen.globalEntries[i].playerRank.text = responseData.scores.top24hrsPlayers.ElementAt<RankedPlayer>(i).rank.ToString();
                            if (VelrinorBoard.PlayerName.Equals(responseData.scores.top24hrsPlayers.ElementAt<RankedPlayer>(i).userName))
                            {
                                leaderboardScreen.globalEntries[i].playerName.text = "Me";
                                index = i;
                            }
                            else {
                                leaderboardScreen.globalEntries[i].playerName.text = responseData.scores.top24hrsPlayers.ElementAt<RankedPlayer>(i).userName;
                            }

                            leaderboardScreen.globalEntries[i].playerScore.text = responseData.scores.top24hrsPlayers.ElementAt<RankedPlayer>(i).score;
                        }
                        int priorRank = -1;
                        int currentRank = -1;

                        dailyRank = responseData.scores.hrsrank.Replace( "\\", string.Empty);
                        string priorRankOfUserOnCurrentBoard = string.Empty;
                        // A rank change can only be computed once this board already has a stored
                        // daily rank. The first submit on a board just stores it and shows 0.
                        if ((leaderBoard == 0 && !prevRankChase.Equals(string.Empty)) || (leaderBoard == 1 && !prevRankPursuit.Equals(string.Empty)))
                        {
                            if (leaderBoard == 0)
                            {
                                priorRankOfUserOnCurrentBoard = prevRankChase;
                                // The new rank replaces the stored one right after it is read, so
                                // the next submit compares against this result.
                                prevRankChase = dailyRank;
                            }
                            else
                            {
                                priorRankOfUserOnCurrentBoard = prevRankPursuit;
                                prevRankPursuit = dailyRank;
                            }
                            
                            string[] dateRankArray = priorRankOfUserOnCurrentBoard.Split('/');
                            if (dateRankArray.Length >= 1)
                            {
                                // Example: prior "8/50" and current "5/50" give 8 - 5 = 3. A
                                // positive value means the player moved up.
                                priorRank = int.Parse(dateRankArray[0]);
                            }

                            dateRankArray = dailyRank.Split('/');
                            if (dateRankArray.Length >= 1)
                            {
                                currentRank = int.Parse(dateRankArray[0]);
                            }

                            if (index != -1) {//Person in top 5 players
                                leaderboardScreen.globalEntries[index].UpdateRanks(priorRank - currentRank);
                            }
                            else
                            {//Set holder to unknown person
                                // The fifth row (index 4) is the slot reserved for the player when
                                // they are not in the listed ranks. It is filled with "Me" below.
                                leaderboardScreen.globalEntries[4].UpdateRanks(priorRank - currentRank);
                            }
                            rankDailyDifference = priorRank - currentRank;//This is to save the rank difference while scrolling the global leaderboard
                        }
                        else
                        {
                            if(leaderBoard == 0)
                            {
                                prevRankChase = dailyRank;
                            }
                            else
                            {
                                prevRankPursuit = dailyRank;
                            }
                            if (index != -1)
                            {
                                leaderboardScreen.globalEntries[index].UpdateRanks(0);
                            }
                            else
                            {//Set holder to unknown person
                                leaderboardScreen.globalEntries[4].UpdateRanks(0);
                            }
                        }
						// Shows the global rank text with backslashes removed.
						leaderboardScreen.rankText.text = string.Empty + responseData.scores.globalrank.Replace( "\\", string.Empty);
                        if (index == -1)
                        {
                            // Overwrites the fifth row with the player's daily rank and no score.
                            // Lowering maxPlayerIndex makes the rank that row would have shown
                            // come back on the next forward page: with ranks 1 to 5,
                            // maxPlayerIndex becomes 4 and the next page starts at 5.
                            leaderboardScreen.globalEntries[4].playerRank.text = dailyRank;
                            leaderboardScreen.globalEntries[4].playerName.text = "Me";
                            leaderboardScreen.globalEntries[4].playerScore.text = string.Empty;
                            maxPlayerIndex--;//Done to avoid doubling
                        }
                        // Only runs when a gameplay screen instance and its label exist.
                        if (ScreenHandlerGameplay.instance != null && ScreenHandlerGameplay.instance.userMessageLabel != null)
                        {
                            EndlessDialogueScreen.updatePercentage(ScreenHandlerGameplay.instance.userMessageLabel);
                        }
                        
                    }
                } 
            } 
        } 
        catch {}
    }

    /// <summary>
    /// Loads the opening view for a board: the first listing and, when the player is not in it,
    /// their daily rank in the fifth row.
    /// </summary>
    public void fetchScore(LeaderboardScreen ldbScreen, int leaderboardId) 
    {
        if (initializedLeaderboard == false) {
        	Start ();
        	return;
        }

        //fetch alltime scores, 5 top players in last 24 hrs and user daily rank for the screen
        this.leaderBoard = leaderboardId;
        this.leaderboardScreen = ldbScreen;
        if (deviceId != null && !deviceId.Equals(string.Empty)) {
        	try {
        		VelrinorBoard.maxPlayerIndex = -1;
        		VelrinorBoard.minPlayerIndex = 0;
        		
        		// This endpoint takes no score and no rank window. The server decides which
        		// players to return.
        		Uri uri = new Uri(VelrinorBoard.baseUrl + "/fetchScoreAndRankApi/parse");
        		StartCoroutine(startFetchScore(uri.ToString()));
        	} catch(Exception e) { }
        }
    }

    /// <summary>
    /// Like the listing part of startSubmitScore, but it computes no rank change and touches no
    /// global rank or achievement.
    /// </summary>
    IEnumerator startFetchScore(string myUri) {
		string postData = "{\"timestamp\": \"" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid + "\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + (leaderBoard+1) + "\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"fetch Scores And Ranks\" } }}";

        WWWForm data = new WWWForm();
        data.AddField("request", postData);

        // create download request
        WWW www = new WWW(myUri, data);
        // wait until the download is done
        yield return www;

        string responseString = www.text;

        try
        {
            if (responseString != null) 
            {
                // Maps this endpoint's keys onto what the parser expects. topRankedPlayers becomes
                // top24hrsPlayers, 24hrsrank becomes hrsrank, and a rankedPlayers object becomes
                // scores, so ScoresDataClass reads it.
                responseString = responseString.Replace("topRankedPlayers", "top24hrsPlayers").Replace("24hrsrank", "hrsrank").Replace("rankedPlayers", "scores");
                JSONObject jsnObj = new JSONObject(responseString);
                responseDataClass responseData = new responseDataClass(jsnObj);

                if (responseData != null && responseData.data != null && responseData.data.code.Equals("0000")) 
                {
                    if (responseData.scores != null && responseData.scores.top24hrsPlayers != null)
                    {
                        int index = -1;
                        for(int i = 0; i < responseData.scores.top24hrsPlayers.Length; i++)
                        {
                            if (i == 0)
                            {
                                VelrinorBoard.minPlayerIndex = responseData.scores.top24hrsPlayers.ElementAt<RankedPlayer>(0).rank;
                            }
                            if (i == responseData.scores.top24hrsPlayers.Length - 1)
                            {
                                VelrinorBoard.maxPlayerIndex = responseData.scores.top24hrsPlayers.ElementAt<RankedPlayer>(i).rank;
                            }
                            leaderboardScreen.globalEntries[i].playerRank.text = responseData.scores.top24hrsPlayers.ElementAt<RankedPlayer>(i).rank.ToString();
                            if (VelrinorBoard.PlayerName.Equals(responseData.scores.top24hrsPlayers.ElementAt<RankedPlayer>(i).userName))
                            {
                                leaderboardScreen.globalEntries[i].playerName.text = "Me";
                                index = i;
                            }
                            else {
                                leaderboardScreen.globalEntries[i].playerName.text = responseData.scores.top24hrsPlayers.ElementAt<RankedPlayer>(i).userName;
                            }

                            leaderboardScreen.globalEntries[i].playerScore.text = responseData.scores.top24hrsPlayers.ElementAt<RankedPlayer>(i).score;
                        }

                        // The player row is only added on the first page (starting at rank 1).
                        // Unlike startSubmitScore, hrsrank is used here without removing
                        // backslashes.
                        if (index == -1 && VelrinorBoard.minPlayerIndex == 1)
                        {
                            dailyRank = responseData.scores.hrsrank;
                            leaderboardScreen.globalEntries[4].playerRank.text = dailyRank;
                            leaderboardScreen.globalEntries[4].playerName.text = "Me";
                            leaderboardScreen.globalEntries[4].playerScore.text = string.Empty;
                            maxPlayerIndex--;//Done to avoid doubling
                        }
                    }
                } 
            } 
        } 
        catch {}
    }

    /// <summary>
    /// Computes the next or previous window of five ranks from the current page bounds and requests
    /// it.
    /// </summary>
    public void fetchNextScore(LeaderboardScreen ldbScreen, int leaderboardId, bool forwardRank) 
    {
        if (initializedLeaderboard == false) {
        	Start ();
        	return;
        }

        //fetch next 5 top players from last rank
        this.leaderBoard = leaderboardId;
        this.leaderboardScreen = ldbScreen;
        if (deviceId != null && !deviceId.Equals(string.Empty)) {
        	try {
                if (forwardRank)
                {
                    // Forward: with maxPlayerIndex 5 the window is 6 to 10. After the "Me"
                    // decrement it is 4, giving 5 to 9.
                    VelrinorBoard.minrank = VelrinorBoard.maxPlayerIndex + 1;
                    VelrinorBoard.maxrank = VelrinorBoard.maxPlayerIndex + 5;
                }
                else
                {
                    // Backward: with minPlayerIndex 11 the window is 6 to 10. With minPlayerIndex
                    // 4 it becomes -1 to 3, which the clamps below turn into 1 to 5.
                    VelrinorBoard.minrank = VelrinorBoard.minPlayerIndex - 5;
                    VelrinorBoard.maxrank = VelrinorBoard.minPlayerIndex - 1;
                    if (VelrinorBoard.minrank < 1)
                    {
                        VelrinorBoard.minrank = 1;
                    }
                    if (VelrinorBoard.maxrank < 5)
                    {
                        VelrinorBoard.maxrank = 5;
                    }
                }
        		
        		Uri uri = new Uri(VelrinorBoard.baseUrl + "/fetchscoreapi/parse");
        		StartCoroutine(startFetchNextScore(uri.ToString()));
        	} catch(Exception e) { }
        }
    }

    /// <summary>
    /// Requests the ranks from minrank to maxrank and refills the screen rows. It reapplies the
    /// stored rank change so the player's row keeps its indicator.
    /// </summary>
    IEnumerator startFetchNextScore(string myUri)
    {
        // The scope is fixed at "24hrs". The start and end ranks are sent as strings.
        string postData = "{\"timestamp\": \"" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid + "\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + (leaderBoard + 1) + "\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"fetch scores\", \"data\":{ \"scope\":\"24hrs\" , \"startingrank\":\"" + minrank + "\",\"endingrank\":\"" + maxrank + "\"} } }}";

        WWWForm data = new WWWForm();
        data.AddField("request", postData);

        // create download request
        WWW www = new WWW(myUri, data);
        // wait until the download is done
        yield return www;

        string responseString = www.text;

        try
        {
            if (responseString != null)
            {
                JSONObject jsnObj = new JSONObject(responseString);
                responseDataClass responseData = new responseDataClass(jsnObj);

                // This endpoint's list is read from the top-level rankedPlayers field, not from
                // scores, and the key-renaming step is skipped.
                if (responseData != null && responseData.data != null && responseData.data.code.Equals("0000")
                    && responseData.rankedPlayers != null)
                {
                    // Called before the rows are filled so that only the rows set below carry a
                    // rank change.
                    leaderboardScreen.ResetUpdateRanksGlobal();
                    int index = -1;
                    for (int i = 0; i < responseData.rankedPlayers.Length; i++)
                    {
                        if(i == 0)
                        {
                            VelrinorBoard.minPlayerIndex = responseData.rankedPlayers.ElementAt<RankedPlayer>(0).rank;
                        }
                        if(i == responseData.rankedPlayers.Length - 1)
                        {
                            VelrinorBoard.maxPlayerIndex = responseData.rankedPlayers.ElementAt<RankedPlayer>(i).rank;
                        }
                        leaderboardScreen.globalEntries[i].playerRank.text = responseData.rankedPlayers.ElementAt<RankedPlayer>(i).rank.ToString();
                        if (VelrinorBoard.PlayerName.Equals(responseData.rankedPlayers.ElementAt<RankedPlayer>(i).userName))
                        {
                            leaderboardScreen.globalEntries[i].playerName.text = "Me";
                            index = i;
                        }
                        else
                        {
                            leaderboardScreen.globalEntries[i].playerName.text = responseData.rankedPlayers.ElementAt<RankedPlayer>(i).userName;
                        }

                        leaderboardScreen.globalEntries[i].playerScore.text = responseData.rankedPlayers.ElementAt<RankedPlayer>(i).score;
                    }
                    // The player row reuses dailyRank from the last submit or fetch, because this
                    // reply carries no rank of its own.
                    if (index == -1 && VelrinorBoard.minPlayerIndex == 1)
                    {
                        leaderboardScreen.globalEntries[4].playerRank.text = dailyRank;
                        leaderboardScreen.globalEntries[4].playerName.text = "Me";
                        leaderboardScreen.globalEntries[4].playerScore.text = string.Empty;
                        maxPlayerIndex--;//Done to avoid doubling
                        leaderboardScreen.globalEntries[4].UpdateRanks(rankDailyDifference);//Set the difference just so that it wont be cleared
                    }
                    if (index != -1)
                    {
                        leaderboardScreen.globalEntries[index].UpdateRanks(rankDailyDifference);//Set the difference just so that it wont be cleared
                    }
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Stores the new name and email locally before the request, because startUpdateName reads them
    /// from these static fields. It does not check initializedLeaderboard.
    /// </summary>
    public void updateNameEmailId(string name, string emailid) //This function is used in fetching screen when the player selects to send score with proper email id and player name
    {
		if (deviceId != null && !deviceId.Equals(string.Empty)) {
			try {
				EmailId = emailid;
				PlayerName = name;
				
				Uri uri = new Uri(VelrinorBoard.baseUrl + "/updateuserapi/parse");
				StartCoroutine(startUpdateName(uri.ToString()));
			} catch(Exception e) { }
		}
	}

	/// <summary>
	/// Sends the profile update. On success it takes the name and email the server returns, which
	/// can set initializedLeaderboard.
	/// </summary>
	IEnumerator startUpdateName(string myUri) {
        string postData = string.Empty;
        // The email array is only sent when the address contains '@'. Otherwise only the name is
        // updated.
        if (EmailId.Contains("@"))
		{
			// The request_id always ends in "1", whatever board is selected. The name and email go
			// through JsonEscape, so quotes or control characters do not break the JSON.
			postData = "{\"timestamp\": \"" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid + "\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + "1\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"update userProfile\", \"data\":{ \"userName\":\"" + JsonEscape(VelrinorBoard.PlayerName) + "\",\"email\":[\"" + JsonEscape(VelrinorBoard.EmailId) + "\"] } } }}";
		}
		else {
			postData = "{\"timestamp\": \"" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid + "\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + "1\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"update userProfile\", \"data\":{ \"userName\":\"" + JsonEscape(VelrinorBoard.PlayerName) + "\" } } }}";
		}

        WWWForm data = new WWWForm();
        data.AddField("request", postData);

        // create download request
        WWW www = new WWW(myUri, data);
        // wait until the download is done
        yield return www;

		string responseString = www.text;

        try
        {
            if (responseString != null) 
            {
                JSONObject jsnObj = new JSONObject(responseString);
                responseDataClass responseData = new responseDataClass(jsnObj);

                // Unlike the other handlers, this one does not check responseData for null before
                // reading data.
                if (responseData.data != null && responseData.data.code.Equals("0000")) 
                {
                    if (responseData.userprofile != null && responseData.userprofile.userName != null)
                    {
                        VelrinorBoard.PlayerName = responseData.userprofile.userName;
                        VelrinorBoard.initializedLeaderboard = true;
                    }
                    if (responseData.userprofile != null && responseData.userprofile.email != null && responseData.userprofile.email.Length > 0)
                    {
                        VelrinorBoard.EmailId = responseData.userprofile.email[0];
                        VelrinorBoard.initializedLeaderboard = true;
                    }
                }
			} 
		} 
		catch {}
	}

    private static string JsonEscape(string value)
    {
        if (value == null)
        {
            return string.Empty;
        }
        System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
        foreach (char c in value)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < 0x20)
                    {
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        sb.Append(c);
                    }
                    break;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Keeps the first instance across scene loads and destroys any later copy, so instance always
    /// points to the surviving component.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}

/// <summary>
/// Holds a user profile from a reply. Missing fields stay null, and any exception stops parsing,
/// leaving the rest unset.
/// </summary>
public class UserprofileDataClass {
	public string userName;
	public string[] email;
	
	
	public UserprofileDataClass(JSONObject jsnObj) {
		try {
			if (jsnObj.HasField("userName")) {
				this.userName = jsnObj.GetField("userName").str;
			}
			
			if (jsnObj.HasField("email")) {
				List<JSONObject> jsnList = jsnObj.GetField ("email").list;
				// An empty email list leaves email null, so callers see it the same as a missing
				// field.
				if (jsnList.Count == 0) {
					return;
				}
				this.email = new string[jsnList.Count];
				for(int i = 0; i < jsnList.Count; i++) {
					this.email[i] = jsnList[i].str;
				}
			}
		} catch(Exception) {
		}
	}
}

/// <summary>
/// Holds the reply status block. Only code is read by the handlers, where "0000" means success.
/// </summary>
public class DataDataClass {
	public string code;
	public string result;
	public string requestid;
	
	public DataDataClass(JSONObject jsnObj) {
		try {
			if (jsnObj.HasField("code")) {
				this.code = jsnObj.GetField("code").str;
			}
			
			if (jsnObj.HasField("result")) {
				this.result = jsnObj.GetField("result").str;
			}
			
			if (jsnObj.HasField("requestid")) {
				this.requestid = jsnObj.GetField("requestid").str;
			}
		} catch(Exception) {
		}
	}
}

/// <summary>
/// Top-level reply. Each nested object is parsed only when its key is present, and an exception
/// part way through leaves the remaining fields null.
/// </summary>
public class responseDataClass {
	public string deviceid;
	public UserprofileDataClass userprofile;
	public ScoresDataClass scores;
	public DataDataClass data;
	public RankedPlayer[] rankedPlayers;
	
	
	public responseDataClass(JSONObject jsnObj) {
		try {
			if (jsnObj.HasField("deviceid")) {
				this.deviceid = jsnObj.GetField("deviceid").str;
			}
			
			if (jsnObj.HasField("userprofile")) {
				this.userprofile = new UserprofileDataClass(jsnObj.GetField("userprofile"));
			}
			
			if (jsnObj.HasField("userprofile")) {
				this.userprofile = new UserprofileDataClass(jsnObj.GetField("userprofile"));
			}
			
			if (jsnObj.HasField("scores")) {
				this.scores = new ScoresDataClass(jsnObj.GetField("scores"));
			}
			
			if (jsnObj.HasField("data")) {
				this.data = new DataDataClass(jsnObj.GetField("data"));
			}
			
			// Used by the page-fetch reply. An empty list leaves rankedPlayers null, and
			// startFetchNextScore then skips the update.
			if (jsnObj.HasField("rankedPlayers")) {
				List<JSONObject> jsnList = jsnObj.GetField ("rankedPlayers").list;
				if (jsnList.Count == 0) {
					return;
				}
				this.rankedPlayers = new RankedPlayer[jsnList.Count];
				for(int i = 0; i < jsnList.Count; i++) {
					this.rankedPlayers[i] = new RankedPlayer(jsnList[i]);
				}
			}
		} catch(Exception) {
		}
	}
}

/// <summary>
/// One leaderboard row. The rank is read from the JSON number and cast to int, which drops any
/// fraction. The score stays as the server's string and is shown as-is.
/// </summary>
public class RankedPlayer {
	public int rank;
	public string userName;
	public string score;
	
	public RankedPlayer(JSONObject jsnObj) {
		try {
			if (jsnObj.HasField("rank")) {
				this.rank = (int)jsnObj.GetField("rank").n;
			}
			
			if (jsnObj.HasField("userName")) {
				this.userName = jsnObj.GetField("userName").str;
			}
			
			if (jsnObj.HasField("score")) {
				this.score = jsnObj.GetField("score").str;
			}
		} catch(Exception) {
		}
	}
}

/// <summary>
/// Holds the rank texts and the player list returned in the scores object. hrsrank and
/// top24hrsPlayers are read only after the handlers rename the server's keys.
/// </summary>
public class ScoresDataClass {
	public string globalrank;
	public string hrsrank;
	public RankedPlayer[] top24hrsPlayers;
	
	public ScoresDataClass(JSONObject jsnObj) {
		try {
			if (jsnObj.HasField("globalrank")) {
				this.globalrank = jsnObj.GetField("globalrank").str;
			}
			
			if (jsnObj.HasField("hrsrank")) {
				this.hrsrank = jsnObj.GetField("hrsrank").str;
			}
			
			if (jsnObj.HasField("top24hrsPlayers")) {
				List<JSONObject> jsnList = jsnObj.GetField ("top24hrsPlayers").list;
				// An empty player list leaves top24hrsPlayers null, so the handlers skip filling
				// rows and showing ranks.
				if (jsnList.Count == 0) {
					return;
				}
				this.top24hrsPlayers = new RankedPlayer[jsnList.Count];
				for(int i = 0; i < jsnList.Count; i++) {
					this.top24hrsPlayers[i] = new RankedPlayer(jsnList[i]);
				}
			}
		} catch(Exception) {
		}
	}
}
