// The results part of the Gameplay layout: the leaderboard screen with its stats panel, the game
// over screen, the review dialog, the share screen and the achievements earned in the run.
using UnityEngine;
using UnityEngine.UI;
using static Layout;

/// <summary>
/// Each screen built here is created with its active flag false, so none of them shows until the
/// screen handler or a button turns it on.
/// </summary>
public static class ResultsLayout
{
	/// <summary>
	/// Builds the results screens under the gameplay canvas and hands them to the screen handler.
	/// </summary>
	public static void Build(GameObject canvas, ScreenHandlerGameplay handler)
	{
		// The board must be built first, because the next three assignments read the stats panel
		// that Leaderboard creates through Stats.
		LeaderboardScreen board = Leaderboard(canvas);
		handler.leaderBoardSCreen = board.gameObject;
		handler.leaderboardStatsScreen = board.scoreScreen.gameObject;
		// The handler and the stats panel hold the same Text, the one named Percentile, so a
		// message set through either appears in one place.
		handler.userMessageLabel = board.scoreScreen.userMessageLabel;
		handler.gameOverScreen = GameOver(canvas).gameObject;
		handler.reviewGameScreen = Review(canvas).gameObject;
		handler.shareGameScreen = Share(canvas);
		handler.achievementScreen = Achievements(canvas);
	}

	/// <summary>
	/// The leaderboard screen: the run's stats panel first, its Next button then shows the board's
	/// frame with the ranks and the restart, main menu, quit and share buttons.
	/// </summary>
	static LeaderboardScreen Leaderboard(GameObject canvas)
	{
		LeaderboardScreen board = Ui<LeaderboardScreen>("Leaderboard", canvas, false);
		GameObject go = board.gameObject;
		// Stats has to run before the frame's buttons are made, since the restart button and
		// doubleCashbtn below are wired through board.scoreScreen.
		board.scoreScreen = Stats(go, board);
		board.frame = Tween("Frame", go, false);
		GameObject frame = board.frame.gameObject;
		// Object names differ from field names here: levelTimeText is the child named Score and
		// dropsMadeText the one named Checkpoints. Paths given to Player.Find must use these
		// names.
		board.rankText = Label("Rank", frame);
		board.levelTimeText = Label("Score", frame);
		board.cashEarnedText = Label("Cash", frame);
		board.dropsMadeText = Label("Checkpoints", frame);
		board.totalStarsText = Label("Stars", frame);
		board.googlePlusButtonPosition = Ui<Image>("GooglePlus", frame);
		GameObject socialTab = Btn("SocialTab", frame, board.ButtonSocialClicked).gameObject;
		GameObject globalTab = Btn("GlobalTab", frame, board.BtnGlobalClicked).gameObject;
		// Both indicators are named Indicator, but their paths stay distinct because they sit
		// under different tabs, ending in SocialTab/Indicator and GlobalTab/Indicator.
		board.socialBtnIndicator = Ui<RectTransform>("Indicator", socialTab).gameObject;
		board.globalBtnIndicator = Ui<RectTransform>("Indicator", globalTab).gameObject;
		board.socialEntries = MainMenuScene.Rows("Social", frame, false);
		board.globalEntries = MainMenuScene.Rows("Global", frame, true);
		Btn("BtnUp", frame, board.UpArrow);
		Btn("BtnDown", frame, board.DownArrow);
		Btn("BtnToggle", frame, board.ToggleChasePursuitLeaderboard);
		Btn("BtnEdit", frame, board.BtnEditNameLeaderboard);
		Btn("BtnMore", frame, board.OnMoreButtonPressed);
		// The restart button lives in the board's frame, but it is stored on the stats panel.
		board.scoreScreen.nextselectedButton = Btn("BtnRestart", frame, board.ButtonRestart).gameObject;
		board.backButton = Btn("BtnMainMenu", frame, board.ButtonMainMenu);
		Btn("BtnQuit", frame, board.ButtonQuit);
		Btn("BtnShare", frame, board.BtnShareGame);
		// This is the same button as the stats panel's BtnWatchVideo, reached through the
		// GameObject that Stats stored.
		board.doubleCashbtn = board.scoreScreen.doubleCashBtn.GetComponent<Button>();

		// The edit screen is a sibling of the stats panel and the frame under the board.
		board.editScreen = Ui<LBEditScreen>("Edit", go, false);
		board.editScreen.nameInput = Ui<InputField>("Name", board.editScreen.gameObject);
		board.editScreen.emailInput = Ui<InputField>("Email", board.editScreen.gameObject);
		Btn("BtnLogin", board.editScreen.gameObject, board.editScreen.ButtonLogin);
		Btn("BtnCancel", board.editScreen.gameObject, board.editScreen.ButtonCancel);
		return board;
	}

	/// <summary>
	/// The run's stats panel (EndlessDialogueScreen) with the double cash offer and the garage hint;
	/// its new car and no-video popups sit beside it, as the board's buttons open them too.
	/// </summary>
	static EndlessDialogueScreen Stats(GameObject parent, LeaderboardScreen board)
	{
		EndlessDialogueScreen stats = Ui<EndlessDialogueScreen>("Stats", parent);
		GameObject go = stats.gameObject;
		stats.lbScreen = board;
		// The tween goes on the panel's own object, so the panel itself is what moves.
		stats.thisTween = go.AddComponent<UITweenPosition>();
		stats.thisTween.curve = Curve();
		stats.missionTypeLabel = Label("MissionType", go);
		stats.currentScoreLabel = Label("Score", go);
		stats.bestScoreLabel = Label("Best", go);
		stats.cashEarnedLabel = Label("Cash", go);
		stats.userMessageLabel = Label("Percentile", go);
		stats.totalStarsLabel = Label("Stars", go);
		stats.bestScoreAlert = Go("BestScoreAlert", go, false);
		stats.garageAlert = Go("GarageAlert", go, false);
		stats.watchVideoAdsTween = Tween("DoubleCash", go, false);
		stats.doubleCashBtn = Btn("BtnWatchVideo", stats.watchVideoAdsTween.gameObject, stats.BtnWatchVideoAds).gameObject;
		stats.btnNext = Btn("BtnNext", go, stats.BtnNext).gameObject;
		Button garage = Btn("BtnGarage", go, stats.BtnGarageScreen);
		// The Image is added before ColorPingPong, so the Graphic that ColorPingPong looks up in
		// Awake is present whenever Awake runs.
		garage.gameObject.AddComponent<Image>();
		stats.btnGarageScale = garage.gameObject.AddComponent<UIScaleEffect>();
		// Both effects start off. Disabling ColorPingPong puts its fromColor back and resets its
		// phase.
		stats.btnGarageScale.enabled = false;
		garage.gameObject.AddComponent<ColorPingPong>().enabled = false;
		Btn("BtnRemoveAds", go, stats.buyRemoveAds);
		// The popups are children of the board, not of the panel, so hiding the panel leaves them
		// as they are.
		stats.noVideoAdsPopUp = Popup("NoVideoAds", parent);
		stats.newCarUnlockedPopUp = Popup("NewCarUnlocked", parent);
		Btn("BtnCheckout", stats.newCarUnlockedPopUp.gameObject, stats.BtnCheckoutCar);
		return stats;
	}

	/// <summary>
	/// The mission results screen (GameoverScreen); no code path opens it, it only answers the back key.
	/// </summary>
	static GameoverScreen GameOver(GameObject canvas)
	{
		GameoverScreen over = Ui<GameoverScreen>("GameOver", canvas, false);
		GameObject go = over.gameObject;
		over.healthValue = Ui<Slider>("Health", go);
		over.levelTimeText = Label("Time", go);
		over.cashEarnedText = Label("Cash", go);
		over.gameOverText = Label("Title", go);
		over.messageText = Label("Message", Ui<RectTransform>("MessagePanel", go, false).gameObject);
		over.starHolder = Ui<StarsComponentHandler>("Stars", go);
		// There are exactly three stars, named Star1 to Star3 because the loop uses i + 1.
		over.starHolder.stars = new GameObject[3];
		for (int i = 0; i < 3; i++)
			over.starHolder.stars[i] = Ui<Image>("Star" + (i + 1), over.starHolder.gameObject).gameObject;
		// These three fields hold the UITweenPosition added to each button, not the Button itself.
		over.nextButton = Btn("BtnNext", go, over.ButtonNextLevel).gameObject.AddComponent<UITweenPosition>();
		over.mainMenuButton = Btn("BtnMainMenu", go, over.ButtonMainMenu).gameObject.AddComponent<UITweenPosition>();
		over.restartButton = Btn("BtnRestart", go, over.ButtonRestart).gameObject.AddComponent<UITweenPosition>();
		// Curve returns a new object on each call, so each tween gets its own curve.
		foreach (UITweenPosition tween in new[] { over.nextButton, over.mainMenuButton, over.restartButton })
			tween.curve = Curve();
		over.buttonAddMoney = Btn("BtnAddMoney", go, over.ButtonGetMoreCash).gameObject;
		over.garageAlert = Go("GarageAlert", go, false);
		// Unlike the stats panel's popups, these two are children of the game over screen itself.
		over.getMoreCashPanel = Popup("GetMoreCash", go);
		Btn("BtnWatchVideo", over.getMoreCashPanel.gameObject, over.AddMoreCashInInventory);
		over.noVideoAdsPopUp = Popup("NoVideoAds", go);
		over.garageBtn = Btn("BtnGarage", go, over.ButtonGarageScreen).gameObject.AddComponent<UIScaleEffect>();
		over.garageBtn.enabled = false;
		over.blackShade = Go("BlackShade", go, false);
		// The share button starts inactive.
		over.shareBtn = Btn("BtnShare", go, over.BtnShareGame, false).gameObject;
		Btn("BtnQuit", go, over.ButtonQuit);
		Btn("BtnBack", go, over.OnBackButtonPressed);
		return over;
	}

	/// <summary>
	/// The review prompt: each answer also closes it.
	/// </summary>
	static RateGameHotfoot Review(GameObject canvas)
	{
		RateGameHotfoot rate = Ui<RateGameHotfoot>("Review", canvas, false);
		GameObject go = rate.gameObject;
		rate.nowButton = Btn("BtnRateNow", go, rate.RateNow).gameObject;
		// RateLater is static, so this button's handler does not depend on this instance.
		Btn("BtnLater", go, RateGameHotfoot.RateLater);
		Btn("BtnNever", go, rate.RateNever);
		// Passing true makes GetComponentsInChildren include inactive buttons. The loop runs after
		// all three answers exist, so each of them also gets the SetActive(false) listener.
		foreach (Button button in go.GetComponentsInChildren<Button>(true))
			button.onClick.AddPersistentListener(go, "SetActive", false);
		return rate;
	}

	static ShareScreen Share(GameObject canvas)
	{
		ShareScreen share = Ui<ShareScreen>("ShareScreen", canvas, false);
		Btn("BtnShare", share.gameObject, SocialDemo.shareGameText);
		// BtnClose is made with Ui rather than Btn, so closing the screen is the only listener it
		// gets.
		Ui<Button>("BtnClose", share.gameObject).onClick.AddPersistentListener(share.gameObject, "SetActive", false);
		return share;
	}

	/// <summary>
	/// The achievements earned in the run, one clone of the skeleton row each, to claim.
	/// </summary>
	static AchievementScreen Achievements(GameObject canvas)
	{
		AchievementScreen screen = Ui<AchievementScreen>("Achievements", canvas, false);
		screen.MAIN_MENU = false;
		// Locked rows are grey, rows to claim use Unity's Color.yellow values, and claimed rows
		// are green.
		screen.lockedColor = new Color(0.5f, 0.5f, 0.5f);
		screen.toClaimColor = new Color(1, 0.92f, 0.016f);
		screen.claimedColor = new Color(0, 1, 0);
		screen.frame = Tween("Frame", screen.gameObject);
		GameObject frame = screen.frame.gameObject;
		screen.moneyLabel = Label("Money", frame);
		GameObject list = Ui<RectTransform>("List", frame).gameObject;
		// The skeleton row is inactive, so only the clones made from it show.
		AchievementStub stub = Ui<AchievementStub>("Skeleton", list, false);
		GameObject row = stub.gameObject;
		stub.bg = row.AddComponent<Image>();
		stub.headerText = Label("Header", row);
		stub.descriptionText = Label("Description", row);
		stub.moneyText = Label("Money", row);
		stub.lockGO = Go("Lock", row, false);
		stub.tickGO = Go("Tick", row, false);
		// The row's Transform is passed to ClaimAchievements, so the claim call receives the row
		// it belongs to.
		stub.claimGO = Btn<Transform>("Claim", row, screen.ClaimAchievements, row.transform).gameObject;
		screen.skeleton = row;
		Button skip = Btn("BtnSkip", frame, screen.BtnSkipAchievementScreen);
		screen.skipLabel = Label("Label", skip.gameObject, "Skip");
		// The Skip button also serves as the screen's back button.
		screen.backBtn = skip.gameObject;
		return screen;
	}

	static GarageFrameProperty Popup(string name, GameObject parent)
	{
		// Every popup has the same shape: created inactive, with a child Text named Text and a
		// BtnClose that calls DeactivateObject.
		GarageFrameProperty popup = Ui<GarageFrameProperty>(name, parent, false);
		popup.economomyValue = Label("Text", popup.gameObject);
		Btn("BtnClose", popup.gameObject, popup.DeactivateObject);
		return popup;
	}

	static UITweenPosition Tween(string name, GameObject parent, bool active = true)
	{
		UITweenPosition tween = Ui<UITweenPosition>(name, parent, active);
		tween.curve = Curve();
		// With playOnStart false, the tween waits until it is started explicitly.
		tween.playOnStart = false;
		return tween;
	}

	static AnimationCurve Curve()
	{
		// The curve is linear: at time 0.5 it returns 0.5.
		return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	}
}
