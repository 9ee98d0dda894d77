/*
 * Holds the gameplay UI panels behind a static instance and shows them through the Enable methods.
 * It also treats Escape as a back key. Each Escape press closes or advances only the topmost
 * overlay, checked in a fixed priority order: review, share, then the game-over panels. If the
 * game is not over, the press pauses the game. The loading screen shown at scene start is hidden
 * after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
public class ScreenHandlerGameplay : MonoBehaviour
{
    public static ScreenHandlerGameplay	instance;
    public GameObject compassTextAndImage;
	public GameObject hudScreen;
	public GameObject pauseScreen;
	public GameObject gameOverScreen;
	public GameObject loadingScreen;
	public GameObject quitScreen;
	public GameObject dialogScreen;
    public GameObject leaderBoardSCreen;
    public GameObject leaderboardStatsScreen;
    public GameObject reviewGameScreen;
    public ShareScreen shareGameScreen;
    public Text userMessageLabel;
    public TutorialScreen tutorialScreen;
    public AchievementScreen achievementScreen; 
  
    void Awake()
	{
		instance = this;
    }
	//=================================init--
	IEnumerator Start () 
	{
		// Keeps the loading screen up for half a second before hiding it.
		yield return new WaitForSeconds(0.5f);
		if(loadingScreen)
		{
			loadingScreen.SetActive(false);
		}
	}

    private void Update()
    {
        // checking for back key press
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The review and share overlays are checked first, so they close before any game-state
            // handling runs.
            if (reviewGameScreen.activeSelf)
            {
                reviewGameScreen.SetActive(false);
            }
            else if (shareGameScreen && shareGameScreen.gameObject.activeSelf)
            {
                shareGameScreen.gameObject.SetActive(false);
            }
            else if (Game.gameState == GameState.GameOver)
            {
                if (achievementScreen.gameObject.activeSelf)
                {
                    achievementScreen.BtnSkipAchievementScreen();
                }
                else if (gameOverScreen.GetComponent<GameoverScreen>().getMoreCashPanel.gameObject.activeSelf)
                {
                    gameOverScreen.GetComponent<GameoverScreen>().getMoreCashPanel.DeactivateObject();
                }
                else if (leaderBoardSCreen.activeSelf)
                {
                    var leaderBoard = leaderBoardSCreen.GetComponent<LeaderboardScreen>();
                    if (leaderBoard.editScreen.gameObject.activeSelf)
                    {
                        leaderBoard.editScreen.gameObject.SetActive(false);
                    }
                    else if (leaderboardStatsScreen.GetComponent<EndlessDialogueScreen>().newCarUnlockedPopUp.gameObject.activeSelf)
                    {
                        leaderboardStatsScreen.GetComponent<EndlessDialogueScreen>().newCarUnlockedPopUp.gameObject.SetActive(false);
                    }
                    else if (leaderboardStatsScreen.activeSelf)
                    {
                        leaderboardStatsScreen.GetComponent<EndlessDialogueScreen>().BtnNext();
                    }
                    else
                    {
                        leaderBoard.ButtonMainMenu();
                    }
                }
                else if (gameOverScreen.activeSelf)
                {
                    gameOverScreen.GetComponent<GameoverScreen>().ButtonMainMenu();
                }
            }
            else
            {
                // In any other game state, Escape pauses the game.
                GameManager.instance.PauseGame();
            }
        }
    }

    internal void EnableGameplayHUDSceen()
	{
		hudScreen.SetActive(true);
        // for controller issues refreshing UI which always make navigation first game object .

        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(UnityEngine.EventSystems.EventSystem.current.firstSelectedGameObject);
    }
	internal void EnablePauseSceen()
	{
		pauseScreen.SetActive(true);
	}
	internal void EnableGameoverSceen()
	{
		gameOverScreen.SetActive(true);
	}
	internal void EnableLoadingSceen()
	{
		loadingScreen.SetActive(true);
        // The integer Random.Range excludes its upper bound, so the index always falls within
        // loadingHints. The array must not be empty.
        string hint = GameVariables.loadingHints[Random.Range(0,GameVariables.loadingHints.Length)];
        // The loading screen must carry a GarageFrameProperty so it can receive the hint text.
        loadingScreen.GetComponent<GarageFrameProperty>().SetTextValue(hint);
	}
	internal void EnableLeaderbaordSceen()
	{
		leaderBoardSCreen.SetActive(true);
	}
	internal void EnableGameQuitSceen()
	{
		quitScreen.SetActive(true);		
	}
	internal void EnableDialogueScreen()
	{
		dialogScreen.SetActive(true);		
	}
    internal void EnableTutorialScreen()
    {
        tutorialScreen.gameObject.SetActive(true);
    }
    //=============//============ sceen management =============//=================
    private void OnDestroy()
	{
		instance = null;
	}
    internal void EnableAchievementScreen()
    {
        achievementScreen.gameObject.SetActive(true);
    }
}
