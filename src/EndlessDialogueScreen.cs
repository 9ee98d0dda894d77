/*
 * Drives the results panel shown after an endless run. Start reads the run's totals from
 * ScoreVelrinorManager, fills the labels and compares the score with the stored chase or pursuit
 * best. It then chooses between the achievement popup, the double-cash video offer, a new-car
 * prompt and a garage tutorial. The double-cash offer tries Chartboost, then Vungle, then Unity
 * Ads. Every completed view ends in CallbackCashAdded, which deposits moneyEarned into the vault a
 * second time and refreshes both this panel and the leaderboard's cash text one frame later.
 * Vungle handlers are attached in OnEnable, removed in OnDisable, and pass their reward to Update
 * through a flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class EndlessDialogueScreen : MonoBehaviour
{
    public Text missionTypeLabel;
    public Text currentScoreLabel;
    public Text bestScoreLabel;
    public Text cashEarnedLabel;
    public Text userMessageLabel;//Percentile text
    public Text totalStarsLabel;
    public GameObject nextselectedButton;
    public GameObject doubleCashBtn;
    public GameObject lastObject;
    public LeaderboardScreen lbScreen;
    public UITweenPosition thisTween;
    public UITweenPosition watchVideoAdsTween;
    public GameObject garageAlert;
    public GameObject bestScoreAlert;

    [Header("Frames")]
    public GarageFrameProperty noVideoAdsPopUp;
    public GarageFrameProperty newCarUnlockedPopUp;
    /// <summary>
    /// Cash shown in cashEarnedLabel; it starts at moneyEarned and grows by moneyEarned again when
    /// the video reward is paid, so 300 becomes 600.
    /// </summary>
    private int cashEarned;
    /// <summary>
    /// Index of the first car EvaluateNewCarUnlocked found that can now be unlocked; -1 means none
    /// has been found yet.
    /// </summary>
    private int unlockedCar = -1;

    public GameObject btnNext;
    public UIScaleEffect btnGarageScale;

    /// <summary>
    /// Set only on the Vungle path, so a Vungle ad finishing without this button having been
    /// pressed pays nothing here.
    /// </summary>
    private bool doublecashButtonClicked = false;
    /// <summary>
    /// Latches after the first Vungle reward so a second completed view on the same panel does not
    /// pay again.
    /// </summary>
    private bool doubleCashGot = false;
    /// <summary>
    /// The Vungle finish handler sets this and Update clears it and pays, so the reward runs in
    /// this component's own update rather than inside the ad callback.
    /// </summary>
    private bool rewardCash = false;

    // Use this for initialization
	void Start () 
    {
        cashEarned = ScoreVelrinorManager.instance.moneyEarned;
        cashEarnedLabel.text = string.Format("${0}", cashEarned);

        // The multiplier becomes a whole percentage by truncation, e.g. moneyEarned 250 at
        // multiplierValue 1.5 gives 150 and a shown score of RoundToInt(250 * 150 / 100f) = 375; a
        // multiplier of 1.257 counts as 125%.
        int multiplierPercentage = (int)(ScoreVelrinorManager.instance.multiplierValue * 100);

        int collectedCash = Mathf.RoundToInt((cashEarned * multiplierPercentage) / 100f);

        currentScoreLabel.text = string.Format("{0}", collectedCash);


        totalStarsLabel.text = ScoreVelrinorManager.instance.starsCollectedInCurrentLevel.ToString();

        // Stays 0 if the stage is neither 0 nor 1, so any score then counts as a new best.
        int bestscoreInMission = 0;
        missionTypeLabel.text = "Game Over";

        if (LevelsMissionManager.instance.currentStage == 0)//Chase Mission
        {
            // The stored best is not written here; the label shows the larger of the stored best
            // and this run.
            bestscoreInMission = Mathf.Max(Game.endlessChaseScore, collectedCash);
        }
        else if (LevelsMissionManager.instance.currentStage == 1)//Pursuit Mission
        {
            bestscoreInMission = Mathf.Max(Game.endlessPursuitScore, collectedCash);
        }

        bestScoreLabel.text = string.Format("{0}", bestscoreInMission);

        // Because the best already includes this run, this holds whenever the run matches or beats
        // the stored best, ties included.
        if (collectedCash >= bestscoreInMission && bestScoreAlert != null)
        {
            bestScoreAlert.gameObject.SetActive(true);//it represent that we got new highscore
        }
        updatePercentage(userMessageLabel);

        if (ScoresDemo.r_achievementsInGame != null)
            ScoresDemo.r_achievementsInGame = null;

        // A fresh flag array sized to the achievement list is created before
        // checkAndUnlockAcheivements runs, so flags from an earlier run are not carried over.
        ScoresDemo.r_achievementsInGame = new bool[GameVariables.achievements.Length];
        // Check and unlock new achievements
        Game.checkAndUnlockAcheivements(false);

        // Only one popup is offered from here: the double-cash offer is evaluated only when no
        // achievement came out of the check, otherwise the achievement screen opens.
        if (ScoresDemo.CheckGameplayAchievementUnlocked() == false)
        {//Achievement clear so enable double cash popup
            EvaluateDoubleCash();
        }
        else if (ScreenHandlerGameplay.instance)
        {//Achievement unlocked so enable achievement popup
            ScreenHandlerGameplay.instance.EnableAchievementScreen();
        }

        // EvaluateDoubleCash may already have found a car and set unlockedCar, in which case the
        // scan is not repeated; the result decides whether the garage tutorial is considered.
        bool isNewCarUnlocked = (unlockedCar >= 0) ? true : EvaluateNewCarUnlocked();
        //Evaluate garage upgradation
        EvaluateGarageUpdates(isNewCarUnlocked);

    }

    void OnEnable()
    {
        if (thisTween)//Play move in the screen animation
        {
            thisTween.PlayForwardDelayed();
        }

        // Each subscription is matched by a removal in OnDisable, so a hidden panel does not
        // receive Vungle events.
        Vungle.onAdStartedEvent += onAdStartedEvent;
        Vungle.onAdFinishedEvent += onAdFinishedEvent;
        Vungle.adPlayableEvent += adPlayableEvent;
    }

    //Code to update the percentage text based on the world rank.
    public static void updatePercentage(Text textlabel)
    {
        // Expects dailyRank as "rank/players"; e.g. "30/1000" gives 0.03 and the top 5% text,
        // while "300/1000" gives 0.3 and the top 50% text. Without a '/' the label stays empty,
        // and non-numeric parts make int.Parse throw.
        textlabel.text = string.Empty;
        int playerRank = 1000;
        int numberOfPlayers = 1000;

        string[] rankParts = VelrinorBoard.instance.dailyRank.Split('/');
        if (rankParts.Length >= 2)
        {
           playerRank = int.Parse(rankParts[0]);
           numberOfPlayers = int.Parse(rankParts[1]);
           // With 0 players the result is infinity or NaN; both fail every comparison below and
           // fall through to the bottom 50% text.
           float rankPercent = (float)playerRank / (float)numberOfPlayers;

            if (rankPercent <= 0.05f)
            {//you are in top 5% of the players
                textlabel.text = "You are in top 5% of the players.";
            }
            else if (rankPercent <= 0.1f)
            {//you are in top 10% of the players
                textlabel.text = "You are in top 10% of the players.";
            }
            else if (rankPercent <= 0.2f)
            {//you are in top 20% of the players
                textlabel.text = "You are in top 20% of the players.";
            }
            else if (rankPercent <= 0.5f)
            {//you are in top 50% of the players
                textlabel.text = "You are in top 50% of the players.";
            }
            else
            {//you are in bottom 50% of the players
                textlabel.text = "You are in bottom 50% of the players.";
            }
        }
    }
    void OnDisable()
    {
        Vungle.onAdStartedEvent -= onAdStartedEvent;
        Vungle.onAdFinishedEvent -= onAdFinishedEvent;
        Vungle.adPlayableEvent -= adPlayableEvent;
    }

    public void BtnWatchVideoAds()
    {
        AddMoreCashInInventory();
        AudioManager.instance.buttonClickSound.Play();
    }

    //Function called after pressing garage button
    public void BtnGarageScreen()
    {
        // The loading screen is shown before the single-mode load replaces the gameplay scene;
        // Game.currentScreen then records Garage as the screen to show.
        ScreenHandlerGameplay.instance.EnableLoadingSceen();
        SceneManager.LoadScene("MainMenu", LoadSceneMode.Single);


        if (AudioManager.instance != null)
        {
            AudioManager.instance.buttonClickSound.Play();
            AudioManager.instance.StopGameplaySTK();
        }

        Game.currentScreen = GameScreens.Garage;
    }

    public void BtnNext()
    {
        lbScreen.frame.gameObject.SetActive(true);
        lbScreen.frame.PlayForwardDelayed();

        // Focus moves to nextselectedButton before this panel is hidden, so keyboard or controller
        // navigation continues on the leaderboard.
        EventSystem.current.SetSelectedGameObject(nextselectedButton);

        gameObject.SetActive(false);
    }

    public void AddMoreCashInInventory()
    {
        AudioManager.instance.buttonClickSound.Play();

        // Providers are tried in a fixed order and only the first available one is shown; if none
        // has an ad, the no-video popup opens instead.
        if (Chartboost.hasRewardedVideo(CBLocation.HomeScreen))
        {
            Chartboost.didCompleteRewardedVideo -= HandledidCompleteRewardedVideo;
            Chartboost.didCompleteRewardedVideo += HandledidCompleteRewardedVideo; //Add to event before showing ad
            Chartboost.showRewardedVideo(CBLocation.HomeScreen);
        }
        else if (Vungle.isAdvertAvailable())
        {
            // Marks the click so onAdFinishedEvent pays only for an ad started from this button.
            doublecashButtonClicked = true;

            Dictionary<string, object> options = new Dictionary<string, object>();
            options["incentivized"] = true;
            Vungle.playAdWithOptions(options);
        }
        else if (VelrinorUnityAds.isReady(VelrinorUnityAds.ZoneRewardString))
        {
            var options = new ShowOptions();
            // Unity Ads reports the outcome through the static HandleShowResult, and only Finished
            // pays.
            options.resultCallback = HandleShowResult;
            VelrinorUnityAds.ShowAds(VelrinorUnityAds.ZoneRewardString, options);
        }
        else
        {
            noVideoAdsPopUp.ActivateObject();
        }
    }

    /// <summary>
    /// Static so it can be attached to the Chartboost event. It finds the live panel among the
    /// children of the gameplay leaderboard screen and pays through it, then unsubscribes so each
    /// showing pays at most once.
    /// </summary>
    public static void HandledidCompleteRewardedVideo(CBLocation arg1, int arg2)
    {
        if (ScreenHandlerGameplay.instance != null)
        {
            EndlessDialogueScreen script = ScreenHandlerGameplay.instance.leaderBoardSCreen.transform.GetComponentInChildren<EndlessDialogueScreen>();
            script.CallbackCashAdded();
        }

        //Remove method from event
        Chartboost.didCompleteRewardedVideo -= HandledidCompleteRewardedVideo;
    }

    public static void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:

                if (ScreenHandlerGameplay.instance != null)
                {
                    EndlessDialogueScreen script = ScreenHandlerGameplay.instance.leaderBoardSCreen.transform.GetComponentInChildren<EndlessDialogueScreen>();
                    script.CallbackCashAdded();
                }
                break;

            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;

            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    void onAdStartedEvent()
    {
        Debug.Log("onAdStartedEvent");
    }

    void onAdFinishedEvent(AdFinishedEventArgs arg)
    {
        Debug.Log("onAdFinishedEvent. watched: " + arg.TimeWatched +
                ", length: " + arg.TotalDuration +
                ", isCompletedView: " + arg.IsCompletedView);

        // Pays only for a full view that this panel's button started, and only once per panel.
        if (arg.IsCompletedView == true && doublecashButtonClicked == true&&doubleCashGot==false)
        {
            doubleCashGot = true;
            rewardCash = true;
        }
    }

    void Update()
    {
        if(rewardCash)
        {
            rewardCash = false;
            CallbackCashAdded();
        }
    }

    void adPlayableEvent(bool playable)
    {
        Debug.Log("adPlayableEvent: " + playable);
    }

    /// <summary>
    /// Deposits moneyEarned again on top of the deposit LeaderboardScreen.Start already made,
    /// saves, hides the video offer and returns focus to the control that was selected before the
    /// offer took it.
    /// </summary>
    void CallbackCashAdded()
    {
        //Adding Money in inventory
        Game.AddMoneyToVault(ScoreVelrinorManager.instance.moneyEarned);

        Game.SaveGameSettings();

        if (watchVideoAdsTween)//Play watch video animation
        {
            watchVideoAdsTween.PlayReverse();
        }

        if (lastObject)
        {
            EventSystem.current.SetSelectedGameObject(lastObject);
        }

        StartCoroutine(RefreshCashLabel());
    }

    IEnumerator RefreshCashLabel()
    {
        // Waits one frame before the labels are rewritten.
        yield return null;

        cashEarned += ScoreVelrinorManager.instance.moneyEarned;
        cashEarnedLabel.text = string.Format("${0}", cashEarned);

        //Update cash label in score screen
        if (ScreenHandlerGameplay.instance != null)
        {
            LeaderboardScreen script = ScreenHandlerGameplay.instance.leaderBoardSCreen.transform.GetComponent<LeaderboardScreen>();
            // Shows the vault total after the deposit made in CallbackCashAdded.
            script.cashEarnedText.text = string.Format("{0} $", Game.totalMoney);
        }
    }

    void EvaluateGarageUpdates(bool newCarUnlocked = false)
    {
        // The alert object is always hidden here; showGarageAlert only records that the player
        // once held at least minUpgradeCash, and this method never clears it.
        garageAlert.SetActive(false);

        if (Game.showGarageAlert == false)
        {//If alert shown not yet
            if (Game.totalMoney >= Game.minUpgradeCash)
            {
                Game.showGarageAlert = true;
            }
        }


        if(newCarUnlocked == false)//New car unlocked so do not evaluate other garage updates
        {//Evaluate car durablity upgrade

            // The tutorial is considered only while car health has not been upgraded. With car
            // index 1, each result screen adds a death and the third one starts it; with car index
            // 2 it starts at once.
            if (Game.isCarHealthUpgraded == 0)
            {

                if (Game.currentCarIndex == 1)
                {
                    Game.car2DeathCount++;
                    Game.SaveCar2DeathCount();

                    if (Game.car2DeathCount >= 3)
                    {
                        Game.isGarageTutorial = true;
                        // The tutorial hides Next and turns on the scale and colour pulse of the
                        // garage button, leaving the garage as the way forward.
                        btnNext.SetActive(false);
                        btnGarageScale.enabled = true;
                        btnGarageScale.gameObject.GetComponent<ColorPingPong>().enabled = true;
                    }
                }
                else if (Game.currentCarIndex == 2)
                {
                    Game.isGarageTutorial = true;
                    btnNext.SetActive(false);
                    btnGarageScale.enabled = true;
                    btnGarageScale.gameObject.GetComponent<ColorPingPong>().enabled = true;
                }
            }
        }
    }

    internal void EvaluateDoubleCash()
    {
        // The offer needs at least 200 earned in the run and no newly unlockable car; without
        // watchVideoAdsTween nothing is shown.
        if (ScoreVelrinorManager.instance.moneyEarned >= 200 && EvaluateNewCarUnlocked() == false)
        {
            if (watchVideoAdsTween)//Play watch video animation
            {
                watchVideoAdsTween.gameObject.SetActive(true);
                watchVideoAdsTween.PlayForwardDelayed();

                // Remembered so CallbackCashAdded can hand focus back after the reward.
                lastObject = EventSystem.current.currentSelectedGameObject;

                if (doubleCashBtn)
                {
                    EventSystem.current.SetSelectedGameObject(doubleCashBtn);
                }
            }
        }
    }

    internal bool EvaluateNewCarUnlocked()
    {
        for (int i = 0; i < ScoreVelrinorManager.instance.carUnlockStarCount.Length; i++)
        {
            // Also refreshes ScoreVelrinorManager.carUnlockStarCount from each car's starToUnlock
            // as it goes; entries after the returned car are left as they were.
            ScoreVelrinorManager.instance.carUnlockStarCount[i] = Game.GetCurrentCarObject(i).starToUnlock;

            // A car with starToUnlock 0 never counts. For example, with totalStars 40, a car
            // needing 30 whose saved data does not start with 'u' is returned, and the first such
            // car in index order wins.
            if (ScoreVelrinorManager.instance.carUnlockStarCount[i] > 0 && Game.totalStars >= ScoreVelrinorManager.instance.carUnlockStarCount[i])
            {
                //Check for the car state
                if (Game.LoadCarData(i)[0] != 'u')
                {
                    unlockedCar = i;
                    return true;
                }
            }
        }

        return false;
    }

    public void BtnCheckoutCar()
    {
        // unlockedCar must already be set by an earlier EvaluateNewCarUnlocked call; that car
        // becomes the current car before the menu loads.
        Game.currentCarIndex = unlockedCar;
        Game.SaveCarIndexValue();

        BtnGarageScreen();
        // Set after LoadScene is called; Unity completes a single-mode load later in the frame
        // cycle, so the flag is in place before the menu scene starts.
        Game.carUnlockedByCheckpoint = true;
    }

    public void buyRemoveAds()
    {
        // Starts the purchase of IAPDemo.item9.
        IAPDemo.buyItem(IAPDemo.item9);
    }
}
