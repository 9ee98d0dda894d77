/*
 * Drives one city's endless-mode selection panel: Awake reads the city index from the GameObject's
 * name and fills the rank and best-score labels. A mission button press either opens a popup
 * asking for more stars or stores the chosen mission and stage in Game and loads the Gameplay
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AreaSelectionScreen : MonoBehaviour {
    public Text rankText;
    public Text bestScoreText;

    private int cityID;
    public GarageFrameProperty noStarPopup; 


    Vector3 targetPos;
    bool startScrolling = false;
    // Use this for initialization
    void Awake () {
        // The GameObject name must parse as a one-based integer, so "3" gives index 2; a
        // non-numeric name throws FormatException.
        cityID = int.Parse(this.gameObject.name) - 1;

        if(rankText) 
            rankText.text = "Global Rank: " + VelrinorBoard.globalLeaderBoard1Rank;

        if(bestScoreText)
            bestScoreText.text = "Best:" + Game.endlessChaseScore;
    }

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    }

    public void BtnStartEndlessLevel(EndlessMissionButton missionButton)
    {
        int cityIDUnlocked = int.Parse(this.gameObject.name);
        int missionID = int.Parse(missionButton.gameObject.name);

        // With 10 total stars and starsToUnlock of 12, this branch shows the popup and nothing
        // loads.
        if(Game.totalStars < missionButton.starsToUnlock)
        {
            string noStarText = string.Format("{0} stars required.\nGet More Stars?", missionButton.starsToUnlock);
            noStarPopup.SetTextValue(noStarText);
            noStarPopup.ActivateObject();
        }
        else
        {
            // Both indices are stored before loading because the Gameplay scene reads them from
            // Game; LoadScene finishes on the next frame, so the lines after it still run here.
            Game.selectedMission = missionID - 1;
            Game.selectedStage = cityIDUnlocked - 1;
            ScreenHandlerMainMenu.instance.EnableLoadingScreen();
            SceneManager.LoadScene("Gameplay");

            Game.currentScreen = GameScreens.Menu;
            Resources.UnloadUnusedAssets();

            if(AudioManager.instance != null)
            {
                AudioManager.instance.buttonClickSound.Play();
                AudioManager.instance.StopMainMenuSTK();
            }
        }

    }

}
