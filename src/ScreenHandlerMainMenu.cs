using UnityEngine;

/// <summary>
/// Main-menu screen switcher and the game's start. Start loads the saved game once per launch,
/// creates the lasting score, purchase and social objects, plays the menu music and shows the
/// first screen. Reached through the static instance set in Awake and cleared in OnDestroy.
/// </summary>
public class ScreenHandlerMainMenu : MonoBehaviour
{
	public static ScreenHandlerMainMenu instance;
	public GameObject mainMenuScreen;
	public GameObject loadingScreen;
	public GameObject garageScreen;
	public GameObject storeScreen;
	public GameObject levelSelectionScreen;

	/// <summary>
	/// Set once the saved game is loaded, so a return to the menu from gameplay does not load it
	/// again over the values the run changed.
	/// </summary>
	public static bool savedGameLoaded = false;

	void Awake()
	{
		instance = this;
	}
	//=================================init--
	void Start()
	{
		// The saved game loads before ScoresDemo is created, because the sign-in callbacks read
		// the completed achievements that LoadGameSettings fills.
		if (!savedGameLoaded)
		{
			Game.LoadGameSettings();
			savedGameLoaded = true;
		}

		// Each Create builds its object only once and keeps it across scene loads.
		ScoresDemo.Create();
		IAPDemo.Create();
		SocialDemo.Create();

		if (AudioManager.instance)
		{
			AudioManager.instance.PlayMainMenuSTK();
		}

		// The results screen's garage button leaves Game.currentScreen at Garage. The garage is
		// then entered as if from the main menu.
		bool showGarage = Game.currentScreen == GameScreens.Garage;
		Game.currentScreen = GameScreens.Menu;
		if (showGarage)
		{
			EnableGarageScreen();
		}
		else
		{
			EnableMainMenuScreen();
		}
	}

	//=============//============ screen management =============//=================
	// Game.currentScreen names the screen shown. Game.lastScreen is the screen that the store's and
	// the stage selection's back buttons return to, so only those two record it on entry; callers
	// that want another back target set it after the call.

	public void EnableMainMenuScreen()
	{
		ShowOnly(mainMenuScreen, null);
		Game.currentScreen = GameScreens.Menu;
	}

	public void EnableGarageScreen()
	{
		ShowOnly(garageScreen, null);
		Game.currentScreen = GameScreens.Garage;
	}

	/// <summary>
	/// Opened from the garage, the store lies over it and the garage stays up, since the store's
	/// back button then only hides the store.
	/// </summary>
	public void EnableStoreScreen()
	{
		ShowOnly(storeScreen, Game.currentScreen == GameScreens.Garage ? garageScreen : null);
		Game.lastScreen = Game.currentScreen;
		Game.currentScreen = GameScreens.Store;
	}

	public void EnableLevelSelectionScreen()
	{
		ShowOnly(levelSelectionScreen, null);
		Game.lastScreen = Game.currentScreen;
		Game.currentScreen = GameScreens.StageSelect;
	}

	/// <summary>
	/// Shown while the Gameplay scene loads; the screen records are left to the callers.
	/// </summary>
	public void EnableLoadingScreen()
	{
		ShowOnly(loadingScreen, null);
	}

	/// <summary>
	/// Hides every screen but the given one and keepOpen, then shows the given one.
	/// </summary>
	void ShowOnly(GameObject screen, GameObject keepOpen)
	{
		GameObject[] screens = { mainMenuScreen, loadingScreen, garageScreen, storeScreen, levelSelectionScreen };
		for (int i = 0; i < screens.Length; i++)
		{
			if (screens[i] && screens[i] != screen && screens[i] != keepOpen)
			{
				screens[i].SetActive(false);
			}
		}
		if (screen)
		{
			screen.SetActive(true);
		}
	}

	private void OnDestroy()
	{
		instance = null;
	}
}
