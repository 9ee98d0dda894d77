/*
 * Runs the stage selection screen. It keeps a stage index, moves it between 0 and 2 with left and
 * right buttons that hide themselves at either end, and hands off to the other menu screens
 * through ScreenHandlerMainMenu. Each button action plays the AudioManager click sound. Awake
 * reads the starting stage from Game.selectedStage and hides the main menu, so
 * ScreenHandlerMainMenu.instance must already exist.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;





public class LevelSelectionScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no selection screen is alive.
    /// </summary>
    public static LevelSelectionScript instance;
    public int currentMission = 0;

    public Button rightBtn;
    public Button leftBtn;

    public Button playbutton;

 
   
    public Transform areaBoardHolder;

   

    /// <summary>
    /// Only its x value changes. Each step adds -850 going right or +850 going left, so two right
    /// presses from stage 0 leave x at -1700.
    /// </summary>
    Vector3 target;
    [Header("Color Schemes")]
    public Color lockedLevelColor;
    public Color currentLevelColor;
    public Color unlockedLevelColor;


   

    private void Awake()
    {
        instance = this;
        currentMission = Game.selectedStage;
        ScreenHandlerMainMenu.instance.mainMenuScreen.SetActive(false);
    }



    // Update is called once per frame
    void Update()
    {
       

    }

    public void BtnSettingScreen()
    {
      
    }

    public void BtnGarageScreen()
    {
        ScreenHandlerMainMenu.instance.EnableGarageScreen();
        gameObject.SetActive(false);
        AudioManager.instance.buttonClickSound.Play();

    }

    public void BtnLeaderboardScreen()
    {
        Debug.Log("leader board");
        AudioManager.instance.buttonClickSound.Play();
    }

    public void BtnPlayGame()
    {
        ScreenHandlerMainMenu.instance.EnableLoadingScreen();
        SceneManager.LoadScene("Gameplay");
        AudioManager.instance.buttonClickSound.Play();
        Resources.UnloadUnusedAssets();

    }
    public void BtnStoreScreen()
    {
        ScreenHandlerMainMenu.instance.EnableStoreScreen();
        gameObject.SetActive(false);
        AudioManager.instance.buttonClickSound.Play();
    }

    /// <summary>
    /// Only the Menu and Garage values of Game.lastScreen switch to another screen. With any other
    /// value this screen is just hidden.
    /// </summary>
    public void OnBackButtonPressed()
    {
        if(Game.lastScreen == GameScreens.Menu)
        {
            ScreenHandlerMainMenu.instance.EnableMainMenuScreen();
            Game.lastScreen = GameScreens.StageSelect;
        }
        else if (Game.lastScreen == GameScreens.Garage)
        {
            BtnGarageScreen();
            Game.lastScreen = GameScreens.Menu;
        }
        gameObject.SetActive(false);
        AudioManager.instance.buttonClickSound.Play();
    }

    public void RightBtn()
    {
        // The upper bound 2 and the check below it must agree, or the right button would hide
        // early or never hide.
        if (currentMission < 2)
        {
            currentMission++;
            leftBtn.gameObject.SetActive(true);
            MoveHouse(-850);

            if (currentMission == 2)
            {
                rightBtn.gameObject.SetActive(false);
            }
            AudioManager.instance.buttonClickSound.Play();
        }

    }
    public void LeftBtn()
    {

        if (currentMission > 0)
        {
            currentMission--;
            rightBtn.gameObject.SetActive(true);
            MoveHouse(850);
            if (currentMission == 0)
            {
                leftBtn.gameObject.SetActive(false);
            }
            AudioManager.instance.buttonClickSound.Play();
        }
    }






    public void OnEnable()
    {
    
        // Selecting the play button each time the screen is shown gives UI navigation a starting
        // point.
        EventSystem.current.SetSelectedGameObject(playbutton.gameObject);
    }



    void MoveHouse(float mOffSet)
    {
        target.x += mOffSet;
    }

    private void OnDestroy()
    {
        instance = null;
    }

}
