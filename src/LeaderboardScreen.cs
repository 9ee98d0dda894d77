/*
 * Shared leaderboard and run-summary panel. With MAIN_MENU_SCREEN set it only loads the chase
 * board. Otherwise Start records the finished endless run: it updates the chase or pursuit best,
 * the achievement maxima and the play count, deposits moneyEarned into the vault and saves. Chase
 * (0) and pursuit (1) boards are chosen by chaseLeaderboardShown, which the toggle, the arrow
 * buttons and the loaders all read. Restart and main menu defer to the EndlessDialogueScreen in
 * scoreScreen, showing its new-car popup instead of leaving when a car became unlockable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;

public class LeaderboardScreen : MonoBehaviour
{
	private int startIndex;
	private int endIndex;
	public Button backButton;
	public Button doubleCashbtn;
	public LBEntryStub[] socialEntries;
	public LBEntryStub[] globalEntries;
	public GameObject socialBtnIndicator;
	public GameObject globalBtnIndicator;
	public Text rankText;
	public Text levelTimeText;
	public Text cashEarnedText;
	public Text dropsMadeText;
	public Text totalStarsText;
	public bool MAIN_MENU_SCREEN;
	public LBEditScreen editScreen;
	public EndlessDialogueScreen scoreScreen;
	public bool chaseLeaderboardShown = true;
	public UITweenPosition frame;

	// This image is required to determine position of Google Play Games built-in leaderboard button.
	public Image googlePlusButtonPosition;

	void Awake()
	{
		// The social tab is hidden and the global tab moved into its place; InitList in Start
		// turns the global indicator back on.
		socialBtnIndicator.transform.parent.gameObject.SetActive( false );
		globalBtnIndicator.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2( -171.6f, -20.3f );
		globalBtnIndicator.SetActive( false );
	}
	
	void Start()
	{
		if( !MAIN_MENU_SCREEN ){
			//Activity On start of leaderboard
			int roundCash = ScoreVelrinorManager.instance.moneyEarned;

			int multiplierPercentage = (int)(ScoreVelrinorManager.instance.multiplierValue * 100);

			// Same truncated-percentage score as the results panel, e.g. 250 at 1.5 gives 375.
			int collectedCash = Mathf.RoundToInt((roundCash * multiplierPercentage) / 100f);

			// Shows the total before this run's deposit; the text is rewritten after saving below.
			cashEarnedText.text = string.Format("{0} $", Game.totalMoney);
			levelTimeText.text = collectedCash.ToString();
			dropsMadeText.text = ScoreVelrinorManager.instance.chkPointCount.ToString();
			totalStarsText.text = Game.totalStars.ToString();

			if (LevelsMissionManager.instance.currentMission == 0)
			{//Chase Mission
				// Taking the maximum means the stored best never drops.
				Game.endlessChaseScore = Mathf.Max(Game.endlessChaseScore, collectedCash);

				if (ScoreVelrinorManager.instance.chkPointCount >= 2 && AnalyticsDemo.instance != null)
				{
					AnalyticsDemo.instance.SendAnalyticsResult("Endless_Second_Point_Cleared");
				}
			}
			else
			if (LevelsMissionManager.instance.currentMission == 1)
			{//Chase Pursuit
				Game.endlessPursuitScore = Mathf.Max(Game.endlessPursuitScore, collectedCash);
			}


			Game.achEndlessPlaysCount++;

			// The base moneyEarned is deposited, not the multiplied score; roundCash also feeds
			// achMaxMoneyInRace.
			Game.AddMoneyToVault(ScoreVelrinorManager.instance.moneyEarned);
			Game.achMaxSpeed = Mathf.Max(Game.achMaxSpeed, ScoreVelrinorManager.instance.maxCarSpeed);
			Game.achLongestDrift = Mathf.Max(Game.achLongestDrift, ScoreVelrinorManager.instance.maxCarDrift);
			Game.achHighestJump = Mathf.Max(Game.achHighestJump, ScoreVelrinorManager.instance.maxCarJump);
			Game.achMaxMoneyInRace = Mathf.Max(Game.achMaxMoneyInRace, roundCash);

			Game.SaveGameSettings();
		}
		else {
			chaseLeaderboardShown = true;
			LoadEndlessChaseLeaderboard();
		}

		if (cashEarnedText)
		{
			// Runs in both modes, so the label reflects the vault after any deposit made above.
			cashEarnedText.text = string.Format("{0} $", Game.totalMoney);
		}


		InitList();
	}

	internal void UpdateRankText(string mRank)
	{
		this.rankText.text = mRank;
	}

	void InitList()
	{
		globalEntries[0].transform.parent.gameObject.SetActive( true );
		HighlightGlobalBtnIndicator();
	}

	void RefreshList()
	{
	}

	public void DownArrow()
	{
		if (chaseLeaderboardShown)
		{
			// The second argument picks the board (0 chase, 1 pursuit); the third is true for Down
			// and false for Up.
			VelrinorBoard.instance.fetchNextScore(this, 0 , true);
		}
		else
		{
			VelrinorBoard.instance.fetchNextScore(this, 1, true);
		}
	}

	public void UpArrow()
	{
		if (chaseLeaderboardShown)
		{
			VelrinorBoard.instance.fetchNextScore(this, 0, false);
		}
		else
		{
			VelrinorBoard.instance.fetchNextScore(this, 1, false);
		}
	}

	public void OnBackButtonPressed()
	{
		ScreenHandlerMainMenu.instance.EnableMainMenuScreen();
		gameObject.SetActive( false );
	}
	
	public void OnMoreButtonPressed()
	{
		if( ScoresDemo.singleton ){
			ScoresDemo.singleton.ShowLeaderboardsButton_Clicked();
		}
	}

	public void ButtonSocialClicked()
	{
		socialEntries[0].transform.parent.gameObject.SetActive( true );
		globalEntries[0].transform.parent.gameObject.SetActive( false );
		HighlightSocialBtnIndicator();
	}

	public void BtnGlobalClicked()
	{
		socialEntries[0].transform.parent.gameObject.SetActive( false );
		globalEntries[0].transform.parent.gameObject.SetActive( true );
		HighlightGlobalBtnIndicator();
	}

	void HighlightSocialBtnIndicator()
	{
		socialBtnIndicator.SetActive( true );
		globalBtnIndicator.SetActive( false );
	}
	
	void HighlightGlobalBtnIndicator()
	{
		socialBtnIndicator.SetActive( false );
		globalBtnIndicator.SetActive( true );
	}

	public void ButtonRestart()
	{
		// The new-car check applies only when stars were collected this run. The popup then
		// replaces the reload, while the click sound and StopGameplaySTK still run.
		if (ScoreVelrinorManager.instance.starsCollectedInCurrentLevel > 0 && scoreScreen.EvaluateNewCarUnlocked())
		{
			scoreScreen.newCarUnlockedPopUp.ActivateObject();
		}
		else
		{
			ScreenHandlerGameplay.instance.EnableLoadingSceen();
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}

		if (AudioManager.instance != null)
		{
			AudioManager.instance.buttonClickSound.Play();
			AudioManager.instance.StopGameplaySTK();
		}
		Resources.UnloadUnusedAssets();
	}

	public void ButtonQuit()
	{
		ScreenHandlerGameplay.instance.EnableGameQuitSceen();
	}

	public void ButtonMainMenu()
	{

		if (ScoreVelrinorManager.instance.starsCollectedInCurrentLevel > 0 && scoreScreen.EvaluateNewCarUnlocked())
		{
			scoreScreen.newCarUnlockedPopUp.ActivateObject();
		}
		else
		{
			ScreenHandlerGameplay.instance.EnableLoadingSceen();
			SceneManager.LoadScene("MainMenu", LoadSceneMode.Single);
		}

		if (AudioManager.instance != null)
		{
			AudioManager.instance.buttonClickSound.Play();
			AudioManager.instance.StopGameplaySTK();
		}
	}

	public void ToggleChasePursuitLeaderboard()
	{
		// Flipping the flag before loading keeps the arrows paging the board that is now shown.
		chaseLeaderboardShown = !chaseLeaderboardShown;

		if (chaseLeaderboardShown)
		{
			LoadEndlessChaseLeaderboard();
		}
		else
		{
			LoadEndlessPursuitLeaderboard();
		}
	}

	public void LoadEndlessChaseLeaderboard()
	{
		// Chase submits with board 0 and requests leaderboard 1; pursuit uses 1 and 2.
		VelrinorBoard.instance.SubmitScore(this, 0, 0);
		if( ScoresDemo.singleton ){
			ScoresDemo.singleton.requestScoreButton_Clicked( 1, this );
		}
	}

	public void LoadEndlessPursuitLeaderboard()
	{
		VelrinorBoard.instance.SubmitScore(this,0, 1);
		if( ScoresDemo.singleton ){
			ScoresDemo.singleton.requestScoreButton_Clicked( 2, this );
		}
	}

	public void BtnEditNameLeaderboard()
	{
		editScreen.nameInput.text = VelrinorBoard.PlayerName;
		editScreen.emailInput.text = VelrinorBoard.EmailId;
		editScreen.gameObject.SetActive( true );
	}

	public void OnEnable()
	{
		if (frame && frame.gameObject.activeSelf)
		{
			frame.PlayForwardDelayed();
		}

		if (ScoresDemo.singleton != null && googlePlusButtonPosition != null)
		{
			ScoresDemo.positionGPlus = googlePlusButtonPosition.rectTransform.position;
			// x moves left by 32 units scaled by the root's scale. y is reflected about the root's
			// y position and lowered the same way, e.g. root y 360, button y 600 and scale 1 give
			// 120 - 32 = 88.
			ScoresDemo.positionGPlus.x = googlePlusButtonPosition.rectTransform.position.x - 32f * googlePlusButtonPosition.rectTransform.root.transform.localScale.x;
			ScoresDemo.positionGPlus.y = googlePlusButtonPosition.rectTransform.root.transform.position.y * 2 -googlePlusButtonPosition.rectTransform.position.y - 32f * googlePlusButtonPosition.rectTransform.root.transform.localScale.y;
			ScoresDemo.singleton.GooglePlusUpdate (true);
		}

		if (backButton)
		{
			// Focus starts on the back button for controller navigation.
			EventSystem.current.SetSelectedGameObject(backButton.gameObject);
		}
	}

	public void OnDisable()
	{
	}

	public void ResetUpdateRanksGlobal()
	{
		for( int i = 0; i < globalEntries.Length; i++){
			globalEntries[i].ResetUpdateRanks();
		}
	}
	public void BtnShareGame()
	{
		// Both modes call the same share text; only the log line differs.
		if (MAIN_MENU_SCREEN)
		{
			Debug.Log("BTn Share game main meu");
			SocialDemo.shareGameText();
		}
		else {
			Debug.Log("BTn Share game endless game");
			SocialDemo.shareGameText();
		}
	}
}
