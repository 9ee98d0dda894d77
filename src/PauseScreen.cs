using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class PauseScreen : MonoBehaviour {

	public Text missionText, timeValue, moneyValue;
	public Slider healthSliderValue;

	public GameObject selectButton;
	public RectTransform musicBtn;
	int musicBtnState = 1;
	// Use this for initialization
	void Start () 
	{
		missionText.text = GameVariables.levelStartDialogue [LevelsMissionManager.instance.currentMission];
	}

	// Update is called once per frame
	void Update () {

	}

	public void OnBackButtonPressed()
	{
		gameObject.SetActive (false);
		AudioManager.instance.buttonClickSound.Play ();	
	}

	public void BtnResumeGame()
	{
		OnBackButtonPressed ();
		GameManager.instance.ResumeGame ();
	}

	public void BtnMainMenu()
	{
		OnBackButtonPressed ();
		SceneManager.LoadScene ("MainMenu");
		ScreenHandlerGameplay.instance.EnableLoadingSceen ();
		// Restoring timeScale matters because pausing presumably froze time, and a new scene would
		// otherwise load paused.
		Time.timeScale = Game.timeScaleInGame;

	}

	public void BtnRestartGame()
	{
		OnBackButtonPressed ();
		ScreenHandlerGameplay.instance.EnableLoadingSceen ();
		SceneManager.LoadScene ("Gameplay");//restart
		Time.timeScale = Game.timeScaleInGame;
	}

	void OnEnable()
	{
		// The HUD is hidden while paused; OnDisable brings it back, so closing the menu from any
		// button restores it.
		ScreenHandlerGameplay.instance.hudScreen.SetActive (false);
		timeValue.text = GameTimer.instance.timerText.text;
		moneyValue.text = HudScreen.instance.moneyLabel.text;
		healthSliderValue.value = DamageReceiver.instance.healthBar.value;
		musicBtnState = Game.musicOn;
		// musicBtnState is 1 or -1 and slides the knob to x = +20 or -20. It is seeded from
		// Game.musicOn, so that setting must stay ±1.
		musicBtn.anchoredPosition = new Vector2(20 * musicBtnState, 0); 
		if (selectButton != null) {
			EventSystem.current.SetSelectedGameObject (selectButton);
		}
	}
	void OnDisable()
	{
		ScreenHandlerGameplay.instance.EnableGameplayHUDSceen ();
	}

	public void ToggleMusicButton()
	{
		musicBtnState *= -1;
		musicBtn.anchoredPosition = new Vector2((20 * musicBtnState), 0); 
		Game.musicOn = musicBtnState;
		if (AudioManager.instance != null) {
			AudioManager.instance.MuteUnmuteAudio ();
			// A state of 1 turns the sound on, so MuteGamePlay leaves the audio on and the click is heard.
			if(Game.musicOn == 1)
			{
				AudioManager.instance.MuteGamePlay ();
				AudioManager.instance.buttonClickSound.Play ();
			}
		}
		Game.SaveMusicStatus ();
	}
}
