/*
 * Runs one gameplay session through Game.SetState. Start sets Ready and resets the per-run flags,
 * and StartGame sets Running, starts the timer and shows the HUD. PauseGame freezes time, and
 * ResumeGame restores it after a three-step countdown that Update measures in real time. GameOver
 * sends a failure straight to the result screens, or first through the time-up animation, and
 * sends a success to the camera animation, whose finish event opens the screens three seconds
 * later. EnableGameOverScreens counts the game, submits scores and analytics, and may show an
 * interstitial ad and a review prompt.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ChartboostSDK;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

public static GameManager instance;

/// <summary>
/// -1 means no tutorial hint; Start sets it to the TILT hint on tutorial levels.
/// </summary>
public int tutorialState = -1;
public GameState gameState;
internal bool isGameOver;


private bool canEvaluate;
private int steps;

private int stepCount;
internal bool timeUp;
/// <summary>
/// Both stay -1 until ResumeGameDelayed sets them; Update ignores them while canEvaluate is false.
/// </summary>
private float startTime = -1,delay = -1;

void Awake() {
  instance = this;
}

// Use this for initialization
void Start() {
  Game.SetState(GameState.Ready);
  if (LevelProperty.instance.tutorialLevel) {
    tutorialState = (int) GameVariables.TutorialHintTypes.TILT;
  }

  try {
    // Lets the screen sleep after 120 seconds; the empty catch ignores any failure to set it.
    Screen.sleepTimeout = 120;

  } catch {
  }

  if (AudioManager.instance != null) {
    AudioManager.instance.PlayGameplaySTK();
    AudioManager.instance.MuteGamePlayWhenAudioIsStopped();
  }

  // These are static flags on Game, so they are reset here to stop values carrying over from a
  // previous run.
  Game.deathByWater = false;
  Game._driftReadOnce = false;
  Game._jumpReadOnce = false;
  Game._raceCashReadOnce = false;
  Game._maxSpeedReadOnce = false;

}

/// <summary>
/// mGameOver true means the mission failed and false means it succeeded. Both paths first suspend
/// the timer's background work and set the GameOver state.
/// </summary>
internal void GameOver(bool mGameOver) {

  GameTimer.instance.SuspendBGOperations();
  Game.SetState(GameState.GameOver);
  isGameOver = mGameOver;
  if (isGameOver) {
    // When time ran out, the result screens wait until the HUD time-up animation has played.
    if (timeUp) {
      StartCoroutine(GameOverScreenDelayed());
    } else {

      EnableGameOverScreens();
    }
    if (AnalyticsDemo.instance != null)
      AnalyticsDemo.instance.MissionOverAnalytic("Mission_Failed");
  } else {
    // On success the HUD and arrow are hidden and the success music plays; the result screens come
    // later from CameraAnimation_OnLevelSuccessAnimationFinish.
    GameplayCameraAnimation.instance.GameOverAnimation();
    ScreenHandlerGameplay.instance.hudScreen.SetActive(false);
    HudScreen.instance.arrowRect.gameObject.SetActive(false);
AudioManager.instance.PlayMissionSuccessMusic ();
        if (AnalyticsDemo.instance != null)
          AnalyticsDemo.instance.MissionOverAnalytic("Mission_Completed");
  }
}

/// <summary>
/// WaitForSeconds uses scaled time, so this wait stalls while Time.timeScale is 0.
/// </summary>
IEnumerator GameOverScreenDelayed() {
  float delay = HudScreen.instance.timeUpAnimation.clip.length;
  HudScreen.instance.timeUpAnimation.Play();
  yield return new WaitForSeconds(delay);
  EnableGameOverScreens();
}

/// <summary>
/// Reached from the failure path, the time-up coroutine or the delayed success Invoke. gamesPlayed
/// is incremented and saved before the ad logic, so the ad and review checks see the new count.
/// </summary>
internal void EnableGameOverScreens() {
  ScreenHandlerGameplay.instance.dialogScreen.SetActive(false);
  ScreenHandlerGameplay.instance.hudScreen.SetActive(false);

  Game.gamesPlayed++;
  Game.SaveGamesPlayed();

  ScreenHandlerGameplay.instance.EnableLeaderbaordSceen();
  // Money times the car multiplier, truncated to int: 1234 money at 1.5 gives 1851.
  int totalScore = (int)(ScoreVelrinorManager.instance.moneyEarned * ScoreVelrinorManager.instance.multiplierValue);
  float healthValue = DamageReceiver.instance.healthBar.value;
  // A health value of exactly 0 plays the crash sound; any other value plays the time-up sound.
  if (healthValue == 0)
    AudioManager.instance.PlayGameOverCrashSound();
  else
    AudioManager.instance.PlayGameOverTimeUp();

  if (ScoresDemo.singleton)
    ScoresDemo.singleton.ReportScoreButton_Clicked((LevelsMissionManager.instance.currentStage + 1), totalScore, ScreenHandlerGameplay.instance.leaderBoardSCreen.GetComponent<LeaderboardScreen>());

  VelrinorBoard.instance.SubmitScore(ScreenHandlerGameplay.instance.leaderBoardSCreen.GetComponent<LeaderboardScreen>(), totalScore, LevelsMissionManager.instance.currentStage);

  if(AnalyticsDemo.instance != null)
  {
    // Only stages 0 and 1 send leaderboard analytics.
    if (LevelsMissionManager.instance.currentStage == 0)
      AnalyticsDemo.instance.LeaderboardAnalytic("CHASE", totalScore); 
    else if (LevelsMissionManager.instance.currentStage == 1)
      AnalyticsDemo.instance.LeaderboardAnalytic("PURSUIT", totalScore); 
  }

        // Ad logic runs only while adsRemoved is 0. isAdvert is true for the first two games, for
        // any score over 1000 and on every sixth game. Otherwise Random.Range(0, 3) returns 0, 1
        // or 2 and only 1 skips, giving a two-in-three chance.
        if (Game.adsRemoved == 0) {

            bool isAdvert = false;
            bool showReviewPrompt = false;

            if (Game.gamesPlayed <= 2)
            {              
                isAdvert = true;
            }
            else if (totalScore > 1000 || (Game.gamesPlayed % 6 == 0))
            {
                isAdvert = true;              
            }
            else
            {                
                if (Random.Range(0, 3) != 1) {
                    isAdvert = true;
                }
            }        

            // Even when isAdvert is false, an ad is attempted if either interstitial source
            // already has one cached. The order is Vungle on every sixth game, then a cached
            // InterstitialAdDemo ad; otherwise it caches one for next time and shows or caches a
            // Chartboost interstitial.
            if (isAdvert || InterstitialAdDemo.AdCachedStatus() || Chartboost.hasInterstitial (CBLocation.HomeScreen)) {
                if (Vungle.isAdvertAvailable() && Game.gamesPlayed % 6 == 0)
                {
                    Dictionary<string, object> options = new Dictionary<string, object>();
                    options["incentivized"] = false;
                    Vungle.playAdWithOptions(options);
                }else if (InterstitialAdDemo.AdCachedStatus()) {
                  InterstitialAdDemo.showAdClicked ();
                } 
                else {
                    InterstitialAdDemo.cacheAd ();
                    if (Chartboost.hasInterstitial (CBLocation.HomeScreen)) {
                  Chartboost.showInterstitial (CBLocation.HomeScreen);
                    } else {
                        Chartboost.cacheInterstitial (CBLocation.HomeScreen);
                    }
                }
            }            
            
        // Nested inside the adsRemoved check, so the review prompt is only reached while ads are
        // enabled.
        if (Game.ratedGame == 0)
        {
            // Review prompt on game 10 and every twentieth game while the game is not rated;
            // showReviewPrompt only controls this prompt.
            if (Game.gamesPlayed % 20 == 0 || Game.gamesPlayed == 10)
            {
                showReviewPrompt = true;

            }
        }

        if (showReviewPrompt == true) { 
            ScreenHandlerGameplay.instance.reviewGameScreen.SetActive (true);
            }
    }
}


/// <summary>
/// Empty handlers give OnEnable and OnDisable the same delegates to add to and remove from the
/// Vungle events.
/// </summary>
void onAdStartedEvent() {
}

void onAdFinishedEvent(AdFinishedEventArgs arg) {
}

void adPlayableEvent(bool playable) {
}

/// <summary>
/// On tutorial levels the timer starts unless the tutorial is the DRIFT hint, and the pause, money
/// and timer stubs are pinned with their tweens disabled. Other levels get the timer, arrow, health
/// bar and controls, plus any car head start.
/// </summary>
internal void StartGame() {
  Game.SetState(GameState.Running);
  if (LevelProperty.instance.tutorialLevel) {

    GameTutorial gameTutorial = FindObjectOfType<GameTutorial>();
    if (gameTutorial.TUTORIAL_LEVEL != (int)GameVariables.TutorialHintTypes.DRIFT) {
      GameTimer.instance.StartTimer();

    }
    HudScreen.instance.hudRivet.SetActive(true);
    // Children are found by exact name, so renaming them in the scene makes Find return null.
    HudScreen.instance.hudRivet.transform.Find("Btn - Pause").GetComponent<RectTransform>().anchoredPosition = new Vector3(-39f, -140f, 0);
    HudScreen.instance.hudRivet.transform.Find("Btn - Pause").GetComponent<UITweenPosition>().enabled = false;
    HudScreen.instance.hudRivet.transform.Find("Money Stub").GetComponent<UITweenPosition>().enabled = false;
    HudScreen.instance.hudRivet.transform.Find("Timer Stub").GetComponent<UITweenPosition>().enabled = false;

    if (AnalyticsDemo.instance != null)
      AnalyticsDemo.instance.MissionsAnalytic("Tutorial_Level");
  } else {
      
    GameTimer.instance.StartTimer();

    HudScreen.instance.arrowRect.gameObject.SetActive(true);
    HudScreen.instance.hudRivet.SetActive(true);
    HudScreen.instance.healthSlider.gameObject.SetActive(true);
    HudScreen.instance.ActivateControlsHUD();

    VelriNorCarSettings.VelriNorCarSetting carObject = Game.GetCurrentCarObject(Game.currentCarIndex);
    int headStart = carObject.headStart;
    if (headStart > 0) {
      // Seeds the checkpoint count so AddCheckpoint simply increments it: with headStart 2 the
      // count starts at 2 and the first checkpoint makes it 3.
      ScoreVelrinorManager.instance.chkPointCount = headStart;
      HudScreen.instance.DisplayNotificationUI(string.Format("{0} Checkpoint headstart", headStart), 16);
    }

    if (AnalyticsDemo.instance != null)
      AnalyticsDemo.instance.MissionsAnalytic("Game_Start");

  }
}

/// <summary>
/// The pause screen is shown and time frozen on every call; the state changes to Paused only when
/// the last state is not Ready.
/// </summary>
internal void PauseGame() {
  ScreenHandlerGameplay.instance.EnablePauseSceen();
  if (Game.lastState != GameState.Ready)
    Game.SetState(GameState.Paused);
  Time.timeScale = 0;
AudioManager.instance.MuteGamePlay();
}

/// <summary>
/// Audio unmutes immediately, but time stays frozen until the countdown ends. When a tutorial step
/// caused the pause, no countdown is started here.
/// </summary>
internal void ResumeGame() {
  if (Game.lastState != GameState.Ready)
    Game.SetState(GameState.Running);
  //if the pause screen was not called due to tutorial hints, then only proceed
  if(!LevelProperty.instance.isTutorialStepTriggered)
  ResumeGameDelayed(2f);
AudioManager.instance.UnmuteMuteGamePlay();
}

/// <summary>
/// Splits mDelay evenly across steps: 2 seconds over 3 steps is about 0.667 s each, starting with
/// "3" in counterColors[2]. Real time is used because Time.timeScale is 0 during the pause.
/// </summary>
void ResumeGameDelayed(float mDelay) {
  startTime = Time.realtimeSinceStartup;
  canEvaluate = true;
  steps = 3;
  delay = mDelay / steps;
  HudScreen.instance.resumeTimeLabel.gameObject.SetActive(true);
  HudScreen.instance.resumeTimeLabel.text = steps.ToString();
  HudScreen.instance.resumeTimeLabel.color = HudScreen.instance.counterColors[steps - 1];
  stepCount = 0;
}

void ChangeTimeScaleToRunning() {
  Time.timeScale = Game.timeScaleInGame;

}

void Update() {
  // Each elapsed step shows 2, then 1, then at the third step clears the label and restores
  // Game.timeScaleInGame. The color index steps - stepCount - 1 reaches 1 then 0, so counterColors
  // needs at least steps entries.
  if (canEvaluate && Time.realtimeSinceStartup - startTime > delay) {
    stepCount++;
    HudScreen.instance.resumeTimeLabel.text = (steps - stepCount).ToString();
    if (stepCount >= steps) {
      HudScreen.instance.resumeTimeLabel.text = string.Empty;
      ChangeTimeScaleToRunning();
      canEvaluate = false;
      HudScreen.instance.resumeTimeLabel.gameObject.SetActive(false);
      return;
    }
    HudScreen.instance.resumeTimeLabel.color = HudScreen.instance.counterColors[steps - stepCount - 1];
    startTime = Time.realtimeSinceStartup;
  }
}

  /// <summary>
  /// While tutorialAlertDisplayed is below 2, enemies are held back until the first checkpoint. At
  /// that point it is set to 2 and saved, so later calls and later runs skip the check.
  /// </summary>
  internal bool AllowEnemyActivity() {
    if (Game.tutorialAlertDisplayed < 2) {
      if (ScoreVelrinorManager.instance.chkPointCount < 1) {
        return false;
      }

      Game.tutorialAlertDisplayed = 2;
      Game.SaveTutorialDisplayedState();

     }
    return true;
  }

  void OnEnable() {
    GameplayCameraAnimation.OnLevelSuccessAnimationFinish += CameraAnimation_OnLevelSuccessAnimationFinish;

    Vungle.onAdStartedEvent += onAdStartedEvent;
    Vungle.onAdFinishedEvent += onAdFinishedEvent;
    Vungle.adPlayableEvent += adPlayableEvent;
  }

  void CameraAnimation_OnLevelSuccessAnimationFinish() {
    // Invoke finds the method by its name string, so renaming EnableGameOverScreens stops this
    // call; the 3 second delay uses scaled time.
    Invoke("EnableGameOverScreens", 3.0f);
  }

  void OnDisable() {
    GameplayCameraAnimation.OnLevelSuccessAnimationFinish -= CameraAnimation_OnLevelSuccessAnimationFinish;

    Vungle.onAdStartedEvent -= onAdStartedEvent;
    Vungle.onAdFinishedEvent -= onAdFinishedEvent;
    Vungle.adPlayableEvent -= adPlayableEvent;
  }

  void OnDestroy() {
    instance = null;
  }

  /// <summary>
  /// A false status pauses the game unless it is already over, so the result screens are not
  /// covered by the pause screen.
  /// </summary>
  void OnApplicationResume(bool status) {
    if (!status) {
      if (Game.gameState == GameState.GameOver)
        return;
      PauseGame();
    }
  }

  /// <summary>
  /// Losing focus pauses the game unless it is already over.
  /// </summary>
  void OnApplicationFocus(bool status) {
    if (!status) {
      if (Game.gameState == GameState.GameOver)
        return;
      PauseGame();
    }
  }

}
