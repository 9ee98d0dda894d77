/*
 * Runs the store screen. Awake and Start set how many offer pages exist and where the sliding
 * frame starts. The arrow buttons shift a target x in 180-unit steps, and Update eases the frame
 * toward that target every frame. Purchase buttons pass fixed items to IAPDemo.buyItem. The video
 * button tries a Chartboost rewarded video first, then Unity Ads, and otherwise shows a popup;
 * both static ad callbacks grant 500 coins, save, and refresh the labels through the store object
 * held by ScreenHandlerMainMenu.
 */
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class StoreScreenScript : MonoBehaviour
{
	public static StoreScreenScript instance;
	public Text moneyLabel;
	public Text starLabel;
	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject removeads;
	public GarageFrameProperty noVideoAdsPopUp;
	public RectTransform frameTransform;
	/// <summary>
	/// Page index, kept between 0 and maxFrameOffset by the arrow handlers, which also hide the
	/// arrow at either end.
	/// </summary>
	private int currentIndex = 0;
	/// <summary>
	/// Position that Update eases the frame toward. Only x is ever changed, so y and z stay 0.
	/// </summary>
	private Vector3 target;
	public RectTransform starPackFrame;
	public RectTransform removeAdsFrame;
	public UITweenPosition frame;
	/// <summary>
	/// Highest page index. Awake replaces this initializer with 7, or with 6 when the remove-ads
	/// frame is hidden.
	/// </summary>
	private int maxFrameOffset = 4;

	private void Awake ()
	{
		StoreScreenScript.instance = this;
		this.maxFrameOffset = 7;

		// With ads already removed, the remove-ads offer is hidden and the star pack frame takes
		// its place. The target moves 440 left, and the frame is snapped there at once so it does
		// not slide in.
		if (Game.adsRemoved == 1) {
			this.starPackFrame.anchoredPosition =
                new Vector3 (-360, 0, 0);
			this.removeAdsFrame.gameObject.SetActive (false);
			this.MoveFrame (-440);
			this.maxFrameOffset = 6;
			this.frameTransform.localPosition = 
				new Vector3 (this.target.x, this.frameTransform.localPosition.y, 0);
		}
	}

	private void Start ()
	{
		// At index 0, target.x is replaced with the frame's current anchored x, which overrides
		// any offset MoveFrame added in Awake.
		if (this.currentIndex == 0) {
			this.MoveFrame (0);
			this.leftButton.gameObject.SetActive (false);
			this.target.x = this.frameTransform.anchoredPosition.x;
		} else if (this.currentIndex == 1) {
			this.MoveFrame (-180);
		} else {
			this.MoveFrame (-720);
			this.rightButton.gameObject.SetActive (false);
		}

		this.moneyLabel.text = Game.totalMoney.ToString ();
		this.starLabel.text = Game.totalStars.ToString ();

		// Caches a rewarded video early so that hasRewardedVideo can report one ready when the
		// video button is pressed.
		Chartboost.cacheRewardedVideo (CBLocation.HomeScreen);
}

    void OnEnable()
    {
        this.moneyLabel.text = Game.totalMoney.ToString();
        this.starLabel.text = Game.totalStars.ToString();

        if (frame)
            frame.PlayForwardDelayed();

        // Puts UI selection on the remove-ads button so keyboard or controller navigation has a
        // starting point.
        EventSystem.current.SetSelectedGameObject(removeads);
    }

    void OnDisable()
    {
    }

	private void Update ()
	{
		// Unity's overloaded comparison also treats a destroyed transform as null.
		if (this.frameTransform == null) {
			return;
		}
		// Each frame covers deltaTime*10 of the remaining distance, so at 60 fps that is about
		// 17%, giving an ease-out. Lerp clamps t, so slow frames land exactly on target.
		this.frameTransform.localPosition = Vector3.Lerp (this.frameTransform.localPosition, this.target, Time.deltaTime * 10f);
	}

	public void OnBackButtonPressed ()
	{
		// Any other lastScreen value only plays the click sound and leaves the store open.
		if (Game.lastScreen == GameScreens.Menu) {
			ScreenHandlerMainMenu.instance.EnableMainMenuScreen ();
			base.gameObject.SetActive (false);
		} else if (Game.lastScreen == GameScreens.Garage) {
			base.gameObject.SetActive (false);
			Game.currentScreen = GameScreens.Garage;
			// After returning to the garage, lastScreen becomes Menu; the StageSelect branch sets
			// it to Garage.
			Game.lastScreen = GameScreens.Menu;
			GarageScreenScript.instance.RefreshMoneyText ();
			GarageScreenScript.instance.CheckUpgradesAvailiblity(0);
		} else if (Game.lastScreen == GameScreens.StageSelect) {
			ScreenHandlerMainMenu.instance.EnableLevelSelectionScreen ();
			base.gameObject.SetActive (false);
			Game.lastScreen = GameScreens.Garage;
		}
		AudioManager.instance.buttonClickSound.Play ();
	}

	public void ButtonRemoveAds ()
	{
		IAPDemo.buyItem (IAPDemo.item9);
		AudioManager.instance.buttonClickSound.Play ();
		if (AnalyticsDemo.instance != null) {
			AnalyticsDemo.instance.SendAnalyticsResult ("Remove_Ads");
		}
	}

	public void ButtonWatchVideoAd ()
	{
		if (Chartboost.hasRewardedVideo (CBLocation.HomeScreen)) {
			// The handler is subscribed just before the video shows and removes itself after
			// paying out, so each subscription pays once.
			Chartboost.didCompleteRewardedVideo -= HandledidCompleteRewardedVideo;
			Chartboost.didCompleteRewardedVideo += HandledidCompleteRewardedVideo;
			Chartboost.showRewardedVideo(CBLocation.HomeScreen);
		}
		else if (VelrinorUnityAds.isReady (VelrinorUnityAds.ZoneRewardString)) {
			ShowOptions options = new ShowOptions ();
			options.resultCallback = HandleShowResult;
			VelrinorUnityAds.ShowAds (VelrinorUnityAds.ZoneRewardString, options);
		}
		else {
			this.noVideoAdsPopUp.gameObject.SetActive (true);
		}
	
		// The sound and analytics run whichever branch was taken, including the no-ads popup.
		AudioManager.instance.buttonClickSound.Play ();
		if (AnalyticsDemo.instance != null) {
			AnalyticsDemo.instance.SendAnalyticsResult ("Watch_Video_Ad");
		}
	}

	/// <summary>
	/// Static so it can serve as a callback. The labels are reached through ScreenHandlerMainMenu's
	/// storeScreen, and the refresh is skipped when that handler is gone.
	/// </summary>
	public static void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			Game.totalMoney += 500;
			Game.SaveMoneyInGame ();
			Game.videoAdsCount++;
			Game.SaveVideoAdsCount ();
			if (ScreenHandlerMainMenu.instance != null) {
				ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript> ().RefreshMoneyText ();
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

	/// <summary>
	/// Chartboost counterpart with the same reward; both arguments are ignored.
	/// </summary>
	public static void HandledidCompleteRewardedVideo (CBLocation arg1, int arg2)
	{
		Game.totalMoney += 500;
		Game.SaveMoneyInGame ();
		Game.videoAdsCount++;
		Game.SaveVideoAdsCount ();
		if (ScreenHandlerMainMenu.instance != null) {
			ScreenHandlerMainMenu.instance.storeScreen.GetComponent<StoreScreenScript> ().RefreshMoneyText ();
		}
		Chartboost.didCompleteRewardedVideo -= HandledidCompleteRewardedVideo;
	}

	public void ButtonMoneyPack1 ()
	{
		AudioManager.instance.buttonClickSound.Play ();
		IAPDemo.buyItem (IAPDemo.item1);
	}

	public void ButtonMoneyPack2 ()
	{
		AudioManager.instance.buttonClickSound.Play ();
		IAPDemo.buyItem (IAPDemo.item2);
	}

	public void ButtonMoneyPack3 ()
	{
		AudioManager.instance.buttonClickSound.Play ();
		IAPDemo.buyItem (IAPDemo.item3);
	}

	public void ButtonMoneyPack4 ()
	{
		AudioManager.instance.buttonClickSound.Play ();
		IAPDemo.buyItem (IAPDemo.item4);
	}

	public void ButtonMoneyPack5 ()
	{
		AudioManager.instance.buttonClickSound.Play ();
		IAPDemo.buyItem (IAPDemo.item5);
	}

	public void ButtonStar1 ()
	{
		AudioManager.instance.buttonClickSound.Play ();
		IAPDemo.buyItem (IAPDemo.item10);
	}

	public void ButtonStar2 ()
	{
		AudioManager.instance.buttonClickSound.Play ();
		IAPDemo.buyItem (IAPDemo.item11);
	}

	public void ButtonStar3 ()
	{
		AudioManager.instance.buttonClickSound.Play ();
		IAPDemo.buyItem (IAPDemo.item12);
	}

	private void RefreshMoneyText ()
	{
		this.moneyLabel.text = Game.totalMoney.ToString ();
		this.starLabel.text = Game.totalStars.ToString ();
	}

	public void BtnRightPressed ()
	{
		// For example, with a maximum of 7, seven presses from index 0 move target.x 1260 units
		// left and hide the right arrow.
		if (currentIndex < maxFrameOffset) {
			this.currentIndex++;
			this.leftButton.gameObject.SetActive (true);
			this.MoveFrame (-180);

			if (this.currentIndex == maxFrameOffset) {
				this.rightButton.gameObject.SetActive (false);
			}
			AudioManager.instance.buttonClickSound.Play ();
		}
	}

	public void BtnLeftPressed ()
	{
		if (this.currentIndex > 0) {
			this.currentIndex--;
			this.rightButton.gameObject.SetActive (true);
			this.MoveFrame (180);
			if (this.currentIndex == 0) {
				this.leftButton.gameObject.SetActive (false);
			}
			AudioManager.instance.buttonClickSound.Play ();
		}
	}

	private void MoveFrame (float mOffSet)
	{
        
		// Offsets add to the current target, so callers pass steps, not absolute positions.
		this.target.x += mOffSet;
	}

	public void BtnRestore ()
	{
		AudioManager.instance.buttonClickSound.Play ();
		IAPDemo.restoreClicked ();
	}

	void OnDestroy ()
	{
		// Clears the static reference so that other code sees null after destruction.
		StoreScreenScript.instance = null;
	}
}
