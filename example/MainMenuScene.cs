// The layouts of the Loading and MainMenu scenes.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Layout;

/// <summary>
/// Builds the Loading and MainMenu scenes as object hierarchies. In Loading, a FirstEvent's Start
/// invokes a persistent call to the loading screen's "loadmenu". Build first creates the objects
/// that persist across scenes, then a canvas whose ScreenHandlerMainMenu receives each screen, and
/// wires the main menu's buttons last. The buttons come last because their handlers are methods on
/// those screens or their SetActive. Apart from the main menu and the garage, every screen starts
/// inactive and is opened through click handlers or persistent SetActive calls.
/// </summary>
public static class MainMenuScene
{
	/// <summary>
	/// The first scene: its loading screen's loadmenu runs as the scene's first event and loads
	/// MainMenu behind the progress bar.
	/// </summary>
	public static void Loading()
	{
		// A null parent makes the loading screen a root object, because Go only reparents when a
		// parent is given.
		LoadingScreen loading = Ui<LoadingScreen>("Loading", null);
		loading.isLoadingScene = true;
		loading.img = Ui<Image>("Progress", loading.gameObject);
		// The progress image starts with nothing filled.
		loading.img.fillAmount = 0;
		// The call is bound by the method name "loadmenu", so renaming that method breaks it
		// without a compile error.
		Go<FirstEvent>("FirstEvent").onStart.AddPersistentListener(loading, "loadmenu");
	}

	public static void Build()
	{
		// The objects that keep themselves across scenes, awake before the screen handler starts.
		AudioManager audio = Go<AudioManager>("AudioManager");
		// Reflection finds each public field typed AudioSource and gives it a child source named
		// after the field. A field whose name ends in "Music" gets a 600-long clip; every other
		// field gets a 3-long clip. Array fields do not match the type test, so trafficSound is
		// set separately below.
		foreach (FieldInfo f in typeof(AudioManager).GetFields())
			if (f.FieldType == typeof(AudioSource))
				f.SetValue(audio, Sound(f.Name, audio.gameObject, f.Name.EndsWith("Music") ? 600 : 3));
		audio.trafficSound = new[] { Sound("traffic1", audio.gameObject, 3), Sound("traffic2", audio.gameObject, 3) };
		Go<VelrinorBoard>("VelrinorBoard");
		Go<VelriNorCarSettings>("VelriNorCarSettings");
		Go<AnalyticsDemo>("AnalyticsDemo");
		Go<EventSystem>("EventSystem");

		// The canvas is a root UI object whose existing RectTransform is returned, which lets the
		// screen handler go on the same object.
		GameObject canvas = Ui<RectTransform>("Canvas", null).gameObject;
		ScreenHandlerMainMenu screens = canvas.AddComponent<ScreenHandlerMainMenu>();
		// The chained assignment stores the main menu screen in the handler and keeps it locally
		// for the buttons below.
		GameObject menu = screens.mainMenuScreen = Ui<RectTransform>("MainMenu", canvas).gameObject;
		screens.levelSelectionScreen = StageSelection(canvas, screens);
		screens.storeScreen = Store(canvas);
		GameObject achievements = Achievements(canvas);
		GameObject leaderboard = Leaderboard(canvas);
		GameObject rate = RateDialog(canvas);
		GameObject quit = QuitDialog(canvas);
		screens.loadingScreen = Ui<RectTransform>("Loading", canvas, false).gameObject;
		Label("Text", screens.loadingScreen, "Loading...");
		// The garage screen comes from GarageLayout and is built active.
		screens.garageScreen = GarageLayout.Build(canvas);

		Btn("Play", menu, screens.EnableLevelSelectionScreen);
		Btn("Garage", menu, screens.EnableGarageScreen);
		Btn("Store", menu, screens.EnableStoreScreen);
		// Two persistent calls are added in order: SetActive(true) on the achievements screen,
		// then SetActive(false) on the menu. The leaderboard button below does the same.
		Open(Btn<bool>("Achievements", menu, achievements.SetActive, true), menu, false);
		Open(Btn<bool>("Leaderboard", menu, leaderboard.SetActive, true), menu, false);
		// Rate and Quit only show their dialog, leaving the menu active behind it.
		Btn<bool>("Rate", menu, rate.SetActive, true);
		// The handler is named through its type, so its Target is not a UnityEngine.Object. On
		// therefore adds a runtime listener instead of a persistent call.
		Btn("Share", menu, SocialDemo.shareGameText);
		Btn<bool>("Quit", menu, quit.SetActive, true);
	}

	static GameObject StageSelection(GameObject canvas, ScreenHandlerMainMenu screens)
	{
		LevelSelectionScript stages = Ui<LevelSelectionScript>("StageSelect", canvas, false);
		GameObject go = stages.gameObject;
		// The left arrow starts inactive.
		stages.leftBtn = Btn("Left", go, stages.LeftBtn, false);
		stages.rightBtn = Btn("Right", go, stages.RightBtn);
		stages.playbutton = Btn("Play", go, stages.BtnPlayGame);
		Btn("Garage", go, stages.BtnGarageScreen);
		Btn("Store", go, stages.BtnStoreScreen);
		Btn("Back", go, stages.OnBackButtonPressed);
		stages.lockedLevelColor = new Color(0.5f, 0.5f, 0.5f);
		stages.currentLevelColor = new Color(1f, 1f, 0f);
		stages.unlockedLevelColor = Color.white;

		GarageFrameProperty noStars = Popup("NoStars", go);
		// "Yes" opens the store, then hides the popup. "No" calls the popup's DeactivateObject.
		Open(Btn("Yes", noStars.gameObject, stages.BtnStoreScreen), noStars.gameObject, false);
		Btn("No", noStars.gameObject, noStars.DeactivateObject);

		stages.areaBoardHolder = Ui<RectTransform>("Areas", go).transform;
		// Builds three areas named "1" to "3". Each area holds three mission buttons and a
		// "Levels" group of three level buttons.
		for (int a = 1; a <= 3; a++)
		{
			AreaSelectionScreen area = Ui<AreaSelectionScreen>(a.ToString(), stages.areaBoardHolder.gameObject);
			area.rankText = Label("Rank", area.gameObject);
			area.bestScoreText = Label("Best", area.gameObject);
			area.noStarPopup = noStars;
			for (int m = 1; m <= 3; m++)
			{
				EndlessMissionButton mission = Ui<EndlessMissionButton>(m.ToString(), area.gameObject);
				// m - 1 gives button types 0, 1 and 2 in order.
				mission.btnProperty = (EndlessMissionButton.MissionButtonType)(m - 1);
				mission.parentTransform = area.transform;
				// Stars needed rise by 5 per mission across all areas. For area 1, mission 1 needs
				// 0; area 1, mission 3 needs 10; area 2, mission 1 needs 15; and area 3, mission 3
				// needs 40.
				mission.starsToUnlock = ((a - 1) * 3 + m - 1) * 5;
				mission.lockSprite = Ui<Image>("Lock", mission.gameObject).gameObject;
				mission.rankText = Label("Rank", mission.gameObject);
				mission.levelStarsLabel = Label("Laps", Ui<RectTransform>("Record", mission.gameObject).gameObject);
				Button button = mission.gameObject.AddComponent<Button>();
				// The button added to the mission object calls the area's BtnStartEndlessLevel by
				// name, passing that mission component as the argument.
				button.onClick.AddPersistentListener(area, "BtnStartEndlessLevel", mission);
			}
			GameObject levels = Ui<RectTransform>("Levels", area.gameObject).gameObject;
			for (int l = 1; l <= 3; l++)
			{
				LevelButtonsScript level = Ui<LevelButtonsScript>(l.ToString(), levels);
				level.parentTransform = area.transform;
				level.lockSprite = Ui<Image>("Lock", level.gameObject).gameObject;
				level.starsFilled = Ui<LevelUIStarController>("Stars", level.gameObject);
				level.starsFilled.filledStars = new GameObject[3];
				for (int s = 0; s < 3; s++)
					level.starsFilled.filledStars[s] = Ui<Image>("Star" + (s + 1), level.starsFilled.gameObject, false).gameObject;
			}
		}
		return go;
	}

	static GameObject Store(GameObject canvas)
	{
		StoreScreenScript store = Ui<StoreScreenScript>("Store", canvas, false);
		GameObject go = store.gameObject;
		store.moneyLabel = Label("Money", go);
		store.starLabel = Label("Stars", go);
		store.leftButton = Btn("Left", go, store.BtnLeftPressed).gameObject;
		store.rightButton = Btn("Right", go, store.BtnRightPressed).gameObject;
		// Ui returns the object's own RectTransform here instead of adding a second one.
		store.frameTransform = Ui<RectTransform>("Frame", go);
		GameObject frame = store.frameTransform.gameObject;
		Btn("MoneyPack1", frame, store.ButtonMoneyPack1);
		Btn("MoneyPack2", frame, store.ButtonMoneyPack2);
		Btn("MoneyPack3", frame, store.ButtonMoneyPack3);
		Btn("MoneyPack4", frame, store.ButtonMoneyPack4);
		Btn("MoneyPack5", frame, store.ButtonMoneyPack5);
		store.starPackFrame = Ui<RectTransform>("StarPacks", frame);
		Btn("Star1", store.starPackFrame.gameObject, store.ButtonStar1);
		Btn("Star2", store.starPackFrame.gameObject, store.ButtonStar2);
		Btn("Star3", store.starPackFrame.gameObject, store.ButtonStar3);
		store.removeAdsFrame = Ui<RectTransform>("RemoveAdsFrame", frame);
		store.removeads = Btn("RemoveAds", store.removeAdsFrame.gameObject, store.ButtonRemoveAds).gameObject;
		Btn("Video", go, store.ButtonWatchVideoAd);
		Btn("Restore", go, store.BtnRestore);
		Btn("Back", go, store.OnBackButtonPressed);
		store.noVideoAdsPopUp = Popup("NoVideo", go);
		// The text is set through the label that Popup created.
		store.noVideoAdsPopUp.economomyValue.text = "No video available right now.";
		Btn("OK", store.noVideoAdsPopUp.gameObject, store.noVideoAdsPopUp.DeactivateObject);
		return go;
	}

	/// <summary>
	/// The list is filled on the first opening from the inactive skeleton, one copy an achievement.
	/// </summary>
	static GameObject Achievements(GameObject canvas)
	{
		AchievementScreen screen = Ui<AchievementScreen>("Achievements", canvas, false);
		GameObject go = screen.gameObject;
		screen.MAIN_MENU = true;
		screen.backBtn = Btn("Back", go, screen.OnBackButtonPressed).gameObject;
		screen.moneyLabel = Label("Money", go);
		screen.lockedColor = new Color(0.5f, 0.5f, 0.5f);
		screen.toClaimColor = new Color(1f, 1f, 0f);
		screen.claimedColor = new Color(0f, 1f, 0f);
		// The stub is an inactive template inside "List" and is stored as the screen's skeleton.
		AchievementStub stub = Ui<AchievementStub>("Stub", Ui<RectTransform>("List", go).gameObject, false);
		screen.skeleton = stub.gameObject;
		stub.bg = stub.gameObject.AddComponent<Image>();
		stub.headerText = Label("Header", stub.gameObject);
		stub.descriptionText = Label("Description", stub.gameObject);
		stub.moneyText = Label("Money", stub.gameObject);
		stub.lockGO = Ui<Image>("Lock", stub.gameObject).gameObject;
		stub.tickGO = Ui<Image>("Tick", stub.gameObject).gameObject;
		// The Claim button passes the stub's own transform to ClaimAchievements, so the handler
		// gets the row that was clicked.
		stub.claimGO = Btn<Transform>("Claim", stub.gameObject, screen.ClaimAchievements, stub.transform).gameObject;
		return go;
	}

	static GameObject Leaderboard(GameObject canvas)
	{
		LeaderboardScreen board = Ui<LeaderboardScreen>("Leaderboard", canvas, false);
		GameObject go = board.gameObject;
		board.MAIN_MENU_SCREEN = true;
		board.backButton = Btn("Back", go, board.OnBackButtonPressed);
		board.rankText = Label("Rank", go);
		board.cashEarnedText = Label("Cash", go);
		board.globalBtnIndicator = Ui<Image>("Indicator", Btn("GlobalTab", go, board.BtnGlobalClicked).gameObject).gameObject;
		board.socialBtnIndicator = Ui<Image>("Indicator", Btn("SocialTab", go, board.ButtonSocialClicked).gameObject).gameObject;
		board.globalEntries = Rows("Global", go, true);
		board.socialEntries = Rows("Social", go, false);
		Btn("Up", go, board.UpArrow);
		Btn("Down", go, board.DownArrow);
		Btn("Toggle", go, board.ToggleChasePursuitLeaderboard);
		Btn("More", go, board.OnMoreButtonPressed);
		Btn("Share", go, board.BtnShareGame);
		Btn("EditName", go, board.BtnEditNameLeaderboard);

		// The chained assignment stores the edit screen on the board and keeps it locally. The
		// screen starts inactive.
		LBEditScreen edit = board.editScreen = Ui<LBEditScreen>("Edit", go, false);
		edit.nameInput = Ui<InputField>("Name", edit.gameObject);
		edit.emailInput = Ui<InputField>("Email", edit.gameObject);
		// Login first calls ButtonLogin, then hides the edit screen through a second persistent
		// call.
		Open(Btn("Login", edit.gameObject, edit.ButtonLogin), edit.gameObject, false);
		Btn("Cancel", edit.gameObject, edit.ButtonCancel);
		return go;
	}

	/// <summary>
	/// Five rows "1" to "5", each with its rank, name and score and its rank-change arrows.
	/// </summary>
	internal static LBEntryStub[] Rows(string name, GameObject parent, bool active)
	{
		// The list starts active or inactive as the caller asks. In the leaderboard, the global
		// list starts shown and the social list hidden.
		GameObject list = Ui<RectTransform>(name, parent, active).gameObject;
		LBEntryStub[] rows = new LBEntryStub[5];
		for (int i = 0; i < 5; i++)
		{
			LBEntryStub row = rows[i] = Ui<LBEntryStub>((i + 1).ToString(), list);
			row.playerRank = Label("Rank", row.gameObject);
			row.playerName = Label("Name", row.gameObject);
			row.playerScore = Label("Score", row.gameObject);
			// Both arrow images start inactive, and each carries a "Value" label.
			row.upArrowRank = Label("Value", Ui<Image>("Up", row.gameObject, false).gameObject);
			row.downArrowRank = Label("Value", Ui<Image>("Down", row.gameObject, false).gameObject);
		}
		return rows;
	}

	static GameObject RateDialog(GameObject canvas)
	{
		RateGameHotfoot rate = Ui<RateGameHotfoot>("Rate", canvas, false);
		GameObject go = rate.gameObject;
		// Each button calls its handler, then hides the dialog through a persistent
		// SetActive(false). The "Now" button is also stored on the component.
		rate.nowButton = Open(Btn("Now", go, rate.RateNow), go, false).gameObject;
		// RateLater is named through the type, so On adds it as a runtime listener, while the hide
		// is added as a persistent call.
		Open(Btn("Later", go, RateGameHotfoot.RateLater), go, false);
		Open(Btn("Never", go, rate.RateNever), go, false);
		return go;
	}

	static GameObject QuitDialog(GameObject canvas)
	{
		GameQuitScreen quit = Ui<GameQuitScreen>("QuitDialog", canvas, false);
		Btn("Yes", quit.gameObject, quit.BtnQuitGame);
		// The "No" button is the dialog's selectButton.
		quit.selectButton = Btn("No", quit.gameObject, quit.OnBackbuttonPressed).gameObject;
		return quit.gameObject;
	}

	static GarageFrameProperty Popup(string name, GameObject parent)
	{
		// Each popup starts inactive and carries a "Text" label.
		GarageFrameProperty popup = Ui<GarageFrameProperty>(name, parent, false);
		popup.economomyValue = Label("Text", popup.gameObject);
		return popup;
	}

	/// <summary>
	/// Adds to the button's onClick a persistent call that shows or hides the object.
	/// </summary>
	static Button Open(Button button, GameObject target, bool active)
	{
		// SetActive is bound by name with a bool argument, so one button can show one object and
		// hide another.
		button.onClick.AddPersistentListener(target, "SetActive", active);
		return button;
	}

	static AudioSource Sound(string name, GameObject parent, float length)
	{
		AudioSource source = Go<AudioSource>(name, parent);
		source.clip = new AudioClip { length = length };
		return source;
	}
}

/// <summary>
/// A scene's first event, as an animation event on its first frame would call it.
/// </summary>
public class FirstEvent : MonoBehaviour
{
	/// <summary>
	/// The event is created at construction, so listeners can be added right after AddComponent, as
	/// Loading does.
	/// </summary>
	public UnityEvent onStart = new UnityEvent();

	void Start()
	{
		// The listeners run once, when Start runs.
		onStart.Invoke();
	}
}
