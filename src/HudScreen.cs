/*
 * Drives the in-game HUD as a scene singleton: Awake registers the instance, Start binds to the
 * hero car, and Update turns its speed into a label and passes it to ScoreVelrinorManager each
 * frame until game over or drowning. Gameplay code calls the internal methods to update labels and
 * play tweened popups for cash, checkpoints and notifications. ActivateControlsHUD picks the
 * on-screen control layout from input mode and settings, and CheckAndRestartAnimation pulses the
 * accelerator button until a checkpoint is reached. Enabling and disabling the HUD hides and shows
 * ads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class HudScreen : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null between scenes.
	/// </summary>
	public static HudScreen instance;
	public Text speedLabel, moneyLabel, resumeTimeLabel, checkpointLabel, gameStarsLabel, copCountLabel;
	public RectTransform arrowRect;

	public Blip playerBlip;
	public Slider healthSlider;
	public RectTransform sliderRect;

	internal VehicleParent vp;

	[Header("Unity - Animations")]
	public Animation dropMadeText, outOfTimeText, greatDriftText, timeUpAnimation, copsActivatedText, copsAddedText;

	public GameObject hudRivet, controlRivet, stubIntelMessage;


	[Header("Animated Text")]
	public Text animatedMoneyLabel;
	public UITweenPosition animatedMoneyTween;
	UIFaderScript animatedMoneyFader;
	public Text nearMissMoneyLabel;
	public UITweenPosition nearMissMoneyTween;
	public Text addTimerLabel;
	public UITweenPosition addTimerTween;
	public Text dropMadeLabel;
	public UIFaderScript dropMadeFader;
	public UITweenPosition carUnlockTween;
	public GameObject endlessTimerStub;

	[Header("Tutorial Helpers")]
	public GameObject minimapHelp;
	public GameObject cashHelp, timerHelp;

	public Color[] counterColors;

	[Header("Controls HUD")]
	public GameObject control1;
	public GameObject control2, control3;
	public Button fireButton;

	/// <summary>
	/// Running total shown by the bonus popup while it is still visible.
	/// </summary>
	int bufferCash  = 0;
	void Awake()
	{
		instance = this;

		hudRivet.SetActive (false);
		arrowRect.gameObject.SetActive (false);
	}

	void Start () 
	{
		playerBlip.target = HeroCarProperty.instance.transform;
		vp = HeroCarProperty.instance.transform.GetComponent<VehicleParent> ();
		animatedMoneyFader = animatedMoneyTween.gameObject.GetComponent<UIFaderScript> ();
		sliderRect = healthSlider.gameObject.GetComponent<RectTransform> ();
		// Mission 14 shows the endless timer stub; every other mission hides it.
		if (LevelsMissionManager.instance.currentMission == 14) {
			endlessTimerStub.SetActive (true);		
		} else {
			endlessTimerStub.SetActive (false);
		}
		// Mission 0 uses maxEndlessLaps, mission 1 maxPursuitLaps, and any other mission
		// maxLapsStage3.
		int mStar = 0;
		if (LevelsMissionManager.instance.currentMission == 0) {
			mStar = Game.maxEndlessLaps;
		} else if (LevelsMissionManager.instance.currentMission == 1) {
			mStar = Game.maxPursuitLaps;
		} else {
			mStar = Game.maxLapsStage3;
		}
		UpdateTotalStarsLabel (mStar);
	}
		
	// Update is called once per frame
	void Update () {

		// After game over or death by water the arrow is hidden and no speed is computed.
		if (Game.gameState == GameState.GameOver || Game.deathByWater) {
			if (arrowRect.gameObject.activeSelf) {
				arrowRect.gameObject.SetActive (false);
			}
			return;
		}

		// 2.23694 converts metres per second to miles per hour; a velMag of 10 rounds to 22 and
		// the label shows "44".
		float speed = Mathf.Round(vp.velMag * 2.23694f);
		// The label is rewritten only when the rounded speed changes; lastSpeedValue starts at -1
		// so the first frame always writes.
		if (lastSpeedValue != (int)speed) {
			lastSpeedValue = (int)speed;
			speedLabel.text = (speed * 2f).ToString();
		}

		// The scorer gets the rounded speed, not the doubled value on the label.
		ScoreVelrinorManager.instance.ComputeCarSpeed (speed);

	}

	public void OnBackButtonPressed()
	{
		gameObject.SetActive (false);
	}

	public void ButtonRestart()
	{
		ScreenHandlerGameplay.instance.EnableLoadingSceen ();
		SceneManager.LoadScene ("Gameplay");//restart
		AudioManager.instance.buttonClickSound.Play ();
	}

	public void ButtonPauseGame()
	{
		GameManager.instance.PauseGame ();
		AudioManager.instance.buttonClickSound.Play ();
	}
	public void ButtonRestart11()
	{
		SceneManager.LoadScene ("Gameplay");//restart
		AudioManager.instance.buttonClickSound.Play ();
	}
	/// <summary>
	/// Used only by SpeedSliderValue as full scale: 50 mph gives 0.5.
	/// </summary>
	private float maxSpeed = 100f;
	private int lastSpeedValue = -1;

	internal void UpdateAnimatedText(int mCash)
	{
		animatedMoneyLabel.text = "+ $" + mCash;
		animatedMoneyLabel.gameObject.SetActive (true);
		animatedMoneyTween.gameObject.SetActive (true);
		animatedMoneyTween.PlayForward ();
	}

	internal void UpdateNearMissCashValue (int mCash)
	{
		nearMissMoneyLabel.text = "+ $" + mCash;
		// The text is updated even when the HUD is hidden, but the popup only plays while it is
		// active.
		if (gameObject.activeSelf) {
			AnimateNearMissCashValue();		
		}
	}
	void AnimateNearMissCashValue()
	{
		nearMissMoneyLabel.gameObject.SetActive (true);
		nearMissMoneyTween.gameObject.SetActive (true);
		nearMissMoneyTween.PlayForward ();
	}

	internal void AnimateBonusMoneyStubb(int mCash)
	{
		animatedMoneyLabel.gameObject.SetActive (true);
		// Negative faderState starts a fresh popup and stores its amount. States 0 and 1 add the
		// new cash to the stored amount, which keeps the running total. State 1 also restarts the
		// fade.
		if (animatedMoneyFader.faderState < 0) {
			animatedMoneyTween.gameObject.SetActive (true);
			animatedMoneyTween.PlayForward ();
			bufferCash = 0;
			// First bonus of 50 shows "+ $50"; a second bonus of 30 in state 0 shows "+ $80".
			animatedMoneyLabel.text = "+ $" + mCash;
			bufferCash = mCash;
		} else if( animatedMoneyFader.faderState == 1) {
			animatedMoneyFader.StartFading ();
			mCash = mCash + bufferCash;
			bufferCash = mCash;
			animatedMoneyLabel.text = "+ $" + mCash;
		}
		else if(animatedMoneyFader.faderState == 0)
		{
			mCash = mCash + bufferCash;
			bufferCash = mCash;
			animatedMoneyLabel.text = "+ $" + mCash;
		}
	}
	internal void UpdateCashLabel(int mCash)
	{
		moneyLabel.text = mCash.ToString ();
	}
	internal void UpdateTotalStarsLabel(int stars)
	{
		gameStarsLabel.text = stars.ToString ();
	}
	internal void UpdateCheckPointLabel(int chkPointCount)
	{
		if (stubIntelMessage && !stubIntelMessage.gameObject.activeSelf) {
			stubIntelMessage.gameObject.SetActive (true);
		}
		// A count of 3 reads "x3".
		checkpointLabel.text = string.Format ("x{0}", chkPointCount);
		AnimateDropMadeText ();
		AnimateTimerGlow ();	
	}
	void AnimateTimerGlow()
	{
	}
	void AnimateDropMadeText()
	{
		dropMadeFader.gameObject.SetActive (true);
		dropMadeFader.gameObject.GetComponent<UITweenPosition> ().PlayForward ();
	}


	/// <summary>
	/// Writes the message and font size into the first Text child of the notification tween, then
	/// plays it.
	/// </summary>
	internal void DisplayNotificationUI(string message = "",int _fontSize = 22)
	{
		carUnlockTween.gameObject.SetActive (true);
		carUnlockTween.transform.GetComponentInChildren<Text> ().text = message;
		carUnlockTween.transform.GetComponentInChildren<Text> ().fontSize = _fontSize;
		carUnlockTween.PlayForward ();
	}


	private float SpeedSliderValue
	{
		get { return vp.velMag * 2.23694f / maxSpeed; }
	}

	private string SpeedString
	{
		get { return (vp.velMag * 2.23694f).ToString("0"); }
	}
		
	/// <summary>
	/// Ads are hidden while the HUD is shown and allowed again when it is hidden.
	/// </summary>
	void OnEnable ()
	{
		AdsDemo.visibilityChangeAd(false);
	}

	void OnDisable ()
	{
		AdsDemo.visibilityChangeAd(true);
	}
	internal void DisableDropMadeText()
	{
	}

	void OnDestroy()
	{
		instance = null;
	}

	internal void ActivateControlsHUD()
	{
		controlRivet.SetActive (true);
		// Without touch input the touch layouts stay hidden, and outside car mode control3 is
		// shown.
		if (!CrossPlatformInputManager.IsWindows10UserInteractionModeTouch) {
			if (Game.isCarMode) {
				control1.SetActive (false);
				control2.SetActive (false);
			} else {
				control3.SetActive (true);

				control1.SetActive (false);
				control2.SetActive (false);
			}
		} else {
			// A useAccelerometer of 1 selects control1, any other value control2; a
			// isControlInverted of -1 swaps the Left and Right groups across the screen.
			if (Game.useAccelerometer == 1) {
				control1.SetActive (true);
				control2.SetActive (false);
				if (Game.isControlInverted == -1) {
					control1.transform.Find ("Left").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-290f, 0f);
					control1.transform.Find ("Right").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (290f, 21f);
				} else {
					control1.transform.Find ("Left").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (290f, 0f);
					control1.transform.Find ("Right").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-290f, 21f);
				}
			} else {
				control1.SetActive (false);
				control2.SetActive (true);
				if (Game.isControlInverted == -1) {
					control2.transform.Find ("Left").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-267f, -21f);
					control2.transform.Find ("Right").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (267f, 37f);
				} else {
					control2.transform.Find ("Left").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (267f, -21f);
					control2.transform.Find ("Right").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-267f, 37f);
				}
			}
			// Outside car mode control3 replaces both touch layouts set above.
			if (Game.isCarMode) {
			} else {

				control3.SetActive (true);

				control1.SetActive (false);
				control2.SetActive (false);
			}
		}
	}

	void AnimateAccelButton()
	{
		if (Game.useAccelerometer == 1) {
			// Punches the accelerator of whichever layout matches the accelerometer setting.
			iTween.PunchScale (control1.transform.Find ("Right/Accel").gameObject, Vector3.one * 0.2f, 0.5f);	
		} else {
			iTween.PunchScale (control2.transform.Find ("Right/Accel").gameObject, Vector3.one * 0.2f, 0.5f);	
		}
	}

	public void CheckAndRestartAnimation()
	{
		// While no checkpoint is reached the button pulses every 0.3 s after 0.8 s; the IsInvoking
		// check keeps it from being scheduled twice, and the first checkpoint cancels it.
		if (ScoreVelrinorManager.instance.chkPointCount == 0) {
			if (!IsInvoking ("AnimateAccelButton")) {
				InvokeRepeating ("AnimateAccelButton", 0.8f, 0.3f);
			}
		} else if (IsInvoking ("AnimateAccelButton")) {
			CancelInvoke ("AnimateAccelButton");
		}	
	}

	public void SetScalePressed(Transform btnTransform)
	{
		// Pressed buttons shrink to 80 percent and SetScaleUnpressed restores full size.
		btnTransform.localScale = Vector3.one * 0.8f;
	}
	public void SetScaleUnpressed(Transform btnTransform)
	{
		btnTransform.localScale = Vector3.one;
	}

	public void BtnShootMissile()
	{
		HelicopterMovement.instance._chopperAI.ShootBombs ();
	}
}
