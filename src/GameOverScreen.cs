/*
 * Shows the end-of-mission result screen and settles that run's rewards and progress once, in
 * Start. Start reads the rating, health and time from the level singletons, then branches: a
 * failed run pays only the score money, recentres the restart and main-menu buttons, shows a
 * failure message and counts repeated failures of the same mission. A completed run saves stars,
 * pays score, star cash and a health bonus, advances Game.selectedMission and selectedStage to the
 * next mission, updates unlocks, then animates the health slider or runs a garage tutorial step.
 * ButtonRestart undoes that advance, and the rewarded-video handlers credit 500 and refresh the
 * live screen's label.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ChartboostSDK;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class GameoverScreen : MonoBehaviour {

	public Slider healthValue;
	public Text levelTimeText, cashEarnedText, gameOverText, messageText;

	public StarsComponentHandler starHolder;
	[Header("Buttons")]
	public UITweenPosition nextButton, mainMenuButton, restartButton;
	public GameObject buttonAddMoney;

	[Header("Alert")]
	public GameObject garageAlert;


	float health;
	float levelTime;
	int cashEarned;
	[Header("Frames")]
	public GarageFrameProperty getMoreCashPanel;
	public GarageFrameProperty noVideoAdsPopUp;
	public UIScaleEffect garageBtn;
	public GameObject blackShade;
	public GameObject shareBtn;
	void Awake () {
		starHolder.DeactivateStars ();

	}
	void Start () {
		int levelRating = LevelProperty.instance.ComputePlayerRating ();
		health = DamageReceiver.instance.healthBar.value;
		levelTime = LevelProperty.instance.GetLevelCompleteTime;
		// The index runs backwards from the rating, so a rating of 3 reads money[0] and a rating
		// of 1 reads money[2]; the rating must keep 3 - levelRating inside the array.
		int levelStarCash = LevelProperty.instance.money [3 - levelRating];
		cashEarned = ScoreVelrinorManager.instance.moneyEarned + levelStarCash;
		cashEarnedText.text = string.Format ("{0} $", cashEarned);
		healthValue.value = health;
		if (GameManager.instance.isGameOver) {
			levelTimeText.text = GameTimer.instance.timerText.text;
			if (nextButton != null) {
				nextButton.gameObject.SetActive (false);
			}
			// On failure only the score money goes to the vault, so the star cash folded into
			// cashEarned is shown in the label but not paid.
			Game.AddMoneyToVault (ScoreVelrinorManager.instance.moneyEarned);
			Game.SaveGameSettings ();
			// With fromPosition equal to toPosition the tween has no travel, so both buttons sit
			// still at x = 100 and x = -100.
			restartButton.fromPosition.x = 100f;
			restartButton.toPosition.x = 100f;
			restartButton.SetTransform ();
			mainMenuButton.fromPosition.x = -100f;
			mainMenuButton.toPosition.x = -100f;
			mainMenuButton.SetTransform ();
			ShowGameoverText ();
			CheckLevelFailedCount ();
			// Returning here skips stars, progression and unlocks; settings were already saved
			// above.
			return;
		} else {
			// currentMission is zero-based, so mission 0 is shown as "Mission 1".
			gameOverText.text = string.Format ("Mission {0} Accomplished !", LevelsMissionManager.instance.currentMission + 1);
			levelTimeText.text = string.Format ("{0}s", levelTime);
			if (shareBtn) {
				shareBtn.SetActive (true);
			}
			messageText.transform.parent.gameObject.SetActive (false);
		}

		starHolder.UpdateStars (levelRating);
		Game.selectedMission = LevelsMissionManager.instance.currentMission;
		Game.selectedStage = LevelsMissionManager.instance.currentStage;

		mainMenuButton.enabled = true;
		restartButton.enabled = true;
		nextButton.enabled = true;
		// Stars are stored under the mission just played, before selectedMission is advanced
		// below.
		Game.SaveStarValue (Game.selectedStage, Game.selectedMission, levelRating);
		// Health in the slider scales to cash, so 0.75 remaining health gives a 750 bonus.
		int healthBonus = (int)(healthValue.value * 1000f);
		if (LevelProperty.instance.tutorialLevel) {
			healthBonus = 0;
			mainMenuButton.gameObject.SetActive (false);
			restartButton.gameObject.SetActive (false);
		}
		Game.AddMoneyToVault (cashEarned + healthBonus);
		// Each stage has missions 0 to 13. Stage 0 mission 13 becomes stage 1 mission -1 and then
		// mission 0; stage 1 mission 5 becomes 6; stage 2 mission 13 fails both tests and stays
		// put.
		if (Game.selectedStage < 3) {
			if (Game.selectedMission == 13 && Game.selectedStage < 2) {
				Game.selectedStage++;
				Game.selectedMission = -1;
			}
			if (Game.selectedMission < 13)
				Game.selectedMission = Game.selectedMission + 1;
		}
		// Max keeps the unlocked map from ever going down when an earlier stage is replayed.
		Game.currentUnlockedMap = Mathf.Max (Game.currentUnlockedMap, Game.selectedStage);
		Game.SetMaxUnlockedMapLevels (Game.selectedStage);
		Game.currentUnlockedMission = Game.GetMaxUnlockedMapLevels (Game.selectedStage);

		EvaluateGarageUpdates ();

		// The newly selected mission is 1 only when mission 0 was just finished, so clearing a
		// stage's first mission unlocks chase on stage 0 and pursuit on stage 1.
		if (Game.selectedMission-1 == 0) {
			if (Game.selectedStage == 0) {
				Game.missionChaseUnlocked = 1;
			}
			else if (Game.selectedStage == 1) {
				Game.missionPursuitUnlocked = 1;
			}
		}
		if (LevelProperty.instance.tutorialLevel) {
			GameTutorial tutorial = FindObjectOfType (typeof(GameTutorial)) as GameTutorial;
			if (tutorial.TUTORIAL_LEVEL == 3) {
				VelriNorCarSettings.VelriNorCarSetting currentCarObject = Game.GetCurrentCarObject (Game.currentCarIndex);
				// The garage counts as visited if the car's health or gear ratio differs from its
				// starting value, or the car index is 12 or more.
				if (currentCarObject.currentHealth != currentCarObject.starthealth || currentCarObject.currentGearRatio != currentCarObject.startGearRatio || Game.currentCarIndex >= 12) {
					Game.garageVisted = 1;
				}
				// On the first pass the shade and garage button highlight start the garage
				// tutorial; marking it visited stops it repeating.
				if (Game.garageVisted == 0) {
					blackShade.SetActive (true);
					garageBtn.enabled = true;
					Game.isGarageTutorial = true;
					Game.garageVisted = 1;
				}
			}
		} else {
			StartCoroutine (AnimateSlider ());
		}

		Game.SaveGameSettings ();
	}
	void ShowGameoverText()
	{
		// Time-up is detected from the timer label reading "0"; if neither test matches,
		// gameOverTextIndex keeps its earlier value and that message is shown.
		if (levelTimeText.text == "0") {
			GameVariables.gameOverTextIndex = 0;
			AudioManager.instance.PlayGameOverTimeUp ();
		} else if (health == 0f) {
			GameVariables.gameOverTextIndex = 1;
			AudioManager.instance.PlayGameOverCrashSound ();
		}
		messageText.text = GameVariables.gameOverTexts [GameVariables.gameOverTextIndex];
		gameOverText.text = string.Format ("Mission {0} Failed !", LevelsMissionManager.instance.currentMission + 1);
	
		messageText.transform.parent.gameObject.SetActive (true);
	}

	public void OnBackButtonPressed()
	{
		gameObject.SetActive (false);
	}

	public void ButtonRestart()
	{
		// On success Start already advanced the mission unless it was the last one, so restarting
		// steps back one, wrapping from mission 0 to mission 13 of the previous stage.
		if (!GameManager.instance.isGameOver && Game.selectedMission != LevelsMissionManager.instance.currentMission) {
			if ((Game.selectedStage > 0) && (Game.selectedMission == 0)) {
				Game.selectedMission = 13;
				Game.selectedStage--;
			} else {
				Game.selectedMission -= 1;
			}
		}
		ScreenHandlerGameplay.instance.EnableLoadingSceen ();
		// LoadScene finishes on a later frame, so the sound and unload calls below still run on
		// this screen.
		SceneManager.LoadScene ("Gameplay");//restart
		if (AudioManager.instance != null) {
			AudioManager.instance.buttonClickSound.Play ();
			AudioManager.instance.StopGameplaySTK ();
		}
		Resources.UnloadUnusedAssets ();
	}

	public void ButtonQuit() {
		ScreenHandlerGameplay.instance.EnableGameQuitSceen ();
	}

	public void ButtonMainMenu()
	{
		ScreenHandlerGameplay.instance.EnableLoadingSceen ();
		SceneManager.LoadScene ("MainMenu");
		if (AudioManager.instance != null) {
			AudioManager.instance.buttonClickSound.Play ();
			AudioManager.instance.StopGameplaySTK ();
		}
	}

	public void ButtonNextLevel()
	{
		ScreenHandlerGameplay.instance.EnableLoadingSceen ();
		SceneManager.LoadScene ("Gameplay");
		if (AudioManager.instance != null) {
			AudioManager.instance.buttonClickSound.Play ();
			AudioManager.instance.StopGameplaySTK ();
		}
	}
	IEnumerator AnimateSlider()
	{
		float sliderValue = healthValue.value;
		// Each hundredth of health is one step, so the loop drains the slider to zero; at zero
		// health steps is 0 and the loop never runs.
		int steps = (int)(sliderValue * 100f);
		float duration = 1f;
		float miniSteps = duration / steps;
		yield return new WaitForSeconds (2);
	
			AudioManager.instance.cashAdditionSound.Play ();
		float actualValue = steps;
		float mCash = cashEarned;
			for (int i = 0; i < steps; i++) {
				actualValue = actualValue - 1;
				healthValue.value = actualValue / 100f;
			// Ten per step adds up to the health bonus paid in Start: 0.75 health gives 75 steps
			// and 750 on the label.
			mCash += 10f;
			cashEarnedText.text = string.Format ("{0} $", mCash);
				yield return new WaitForSeconds (miniSteps);
			}
	}


	public void ButtonGarageScreen()
	{
		ScreenHandlerGameplay.instance.EnableLoadingSceen ();
		SceneManager.LoadScene ("MainMenu");
		AudioManager.instance.buttonClickSound.Play ();
		Game.currentScreen = GameScreens.Garage;
	}

	public void ButtonGetMoreCash()
	{
		getMoreCashPanel.ActivateObject ();
		AudioManager.instance.buttonClickSound.Play ();
	}


	public void AddMoreCashInInventory()
	{
		AudioManager.instance.buttonClickSound.Play ();
		if (Chartboost.hasRewardedVideo (CBLocation.HomeScreen)) {	
			// Track when video was completed
			Chartboost.didCompleteRewardedVideo -= HandledidCompleteRewardedVideo;
			// Removing before adding keeps repeated taps from subscribing the handler twice; the
			// handler also unsubscribes itself after paying.
			Chartboost.didCompleteRewardedVideo += HandledidCompleteRewardedVideo;
			Chartboost.showRewardedVideo (CBLocation.HomeScreen);
		} else if(VelrinorUnityAds.isReady(VelrinorUnityAds.ZoneRewardString))
		{
			var vo = new ShowOptions ();
			vo.resultCallback = HandleShowResult;
			VelrinorUnityAds.ShowAds (VelrinorUnityAds.ZoneRewardString, vo);
		}else {
			noVideoAdsPopUp.ActivateObject();

		}
	}

	/// <summary>
	/// Static, so it can be registered without a screen reference; it reaches the live screen
	/// through ScreenHandlerGameplay and pays 500 whatever the arguments are.
	/// </summary>
	public static void HandledidCompleteRewardedVideo(CBLocation arg1, int arg2)
	{
		Game.AddMoneyToVault (500);
		Game.SaveGameSettings ();
		Game.videoAdsCount++;
		Game.SaveVideoAdsCount ();
		if (ScreenHandlerGameplay.instance != null) {
			ScreenHandlerGameplay.instance.gameOverScreen.GetComponent<GameoverScreen> ().CallbackCashAdded ();
		}
		Chartboost.didCompleteRewardedVideo -= HandledidCompleteRewardedVideo;
	}

	public static void HandleShowResult(ShowResult result)
	{
		switch (result) {
		// Only a finished ad pays; skipped or failed results just log.
		case ShowResult.Finished:
			Game.AddMoneyToVault (500);
			Game.SaveGameSettings ();
			Game.videoAdsCount++;
			Game.SaveVideoAdsCount ();
			if (ScreenHandlerGameplay.instance != null) {
				ScreenHandlerGameplay.instance.gameOverScreen.GetComponent<GameoverScreen> ().CallbackCashAdded ();
			}
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
		
	}

	void CallbackCashAdded()
	{
		RefreshCashLabel ();
	}
	void RefreshCashLabel()
	{
		// Mirrors the 500 the ad handlers already put in the vault; this only updates the
		// displayed total.
		cashEarned += 500;
		float mmoney = (float)cashEarned;
		cashEarnedText.text = string.Format ("{0} $",mmoney);
	}

	void CheckLevelFailedCount()
	{
		// levelFailedCount counts consecutive failures of the same mission and restarts at 1 when
		// a different mission fails.
		if (Game.selectedMission != Game.lastMissionPlayed) {
			Game.levelFailedCount = 1;
		} else {
			Game.levelFailedCount++;
		}
		Game.lastMissionPlayed = Game.selectedMission;
	}

	public void BtnShareGame()
	{
		Debug.Log ("BTn Share game");
		SocialDemo.shareGameText ();
	}


	void EvaluateGarageUpdates()
	{
		if (garageAlert == null) {
			return;
		}
		garageAlert.SetActive (false);
		// The alert appears at most once while showGarageAlert stays set, and only when total
		// money reaches the cheapest upgrade.
		if (Game.showGarageAlert == false) {
			if (Game.totalMoney >= Game.minUpgradeCash) {
				Game.showGarageAlert = true;
				garageAlert.SetActive (true);
			}
		}
	}
}
