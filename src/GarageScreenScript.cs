using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Garage panel: the selected car's health, gear ratio and unlock state, the money and star labels,
/// the upgrade buttons' availability and the lock button of a locked car, and the handlers of the
/// garage's buttons (paints, wheels, upgrades, lock, select, store, back). It sits on the root of
/// ScreenHandlerMainMenu.garageScreen; the static instance is set in Awake and cleared on destroy.
/// The car worked on is the one on GarageManager's podium.
/// </summary>
public class GarageScreenScript : MonoBehaviour
{
	public static GarageScreenScript instance;
	public Transform rimsHolder;
	public GameObject alloyText;
	public GameObject lockButton;
	/// <summary>
	/// Shown in the lock button's place while the car is unlocked.
	/// </summary>
	public GameObject selectButton;

	public Text moneyText;
	public Text starText;
	public Text carNameText;
	public Text healthText;
	public Text gearText;
	public Text unlockText;
	public Text pickupHealthText;
	public Text pickupTimeText;
	/// <summary>
	/// 0 health, 1 gear ratio, 2 health pickup, 3 time pickup; each step costs Game.minUpgradeCash.
	/// </summary>
	public Button[] upgradeButtons;
	/// <summary>
	/// Says why a tap was refused, or how many stars a locked car needs.
	/// </summary>
	public GarageFrameProperty messagePopup;

	/// <summary>
	/// The car chosen when the garage opened; back returns to it, so a car only browsed to is not
	/// kept as Game.currentCarIndex.
	/// </summary>
	int chosenCarIndex;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The results screens send the player here with Game.currentCarIndex on the car just unlocked
	/// (carUnlockedByCheckpoint) or the one to upgrade (isGarageTutorial); GarageManager opens the
	/// podium on it, and the flags are spent.
	/// </summary>
	void OnEnable()
	{
		chosenCarIndex = Game.currentCarIndex;
		Game.isGarageTutorial = false;
		Game.carUnlockedByCheckpoint = false;
		RefreshMoneyText();
		RefreshStarLabel();
		RefreshPickupLabels();
		CheckUpgradesAvailiblity(0);
	}

	int ShownCar
	{
		get { return GarageManager.instance ? GarageManager.instance.currentCarIndex : Game.currentCarIndex; }
	}

	/// <summary>
	/// Called by GarageManager.LoadCarProperties after GarageCarProperty has loaded the car, whose
	/// stored health and gear ratio then sit in the car settings.
	/// </summary>
	public void RefreshCarProperties(int carIndex)
	{
		VelriNorCarSettings.VelriNorCarSetting car = Game.GetCurrentCarObject(carIndex);

		if (carNameText)
			carNameText.text = car.carName;
		if (healthText)
			healthText.text = car.currentHealth.ToString();
		if (gearText)
			gearText.text = car.currentGearRatio.ToString("0.0");

		// Same rule as GarageCarProperty.LoadCarData: a locked car opens once the stars reach a
		// positive starToUnlock; the others stay locked until bought.
		bool unlocked = Game.LoadCarData(carIndex)[0] == 'u' || (car.starToUnlock > 0 && Game.totalStars >= car.starToUnlock);
		if (unlockText)
		{
			if (unlocked)
				unlockText.text = "Unlocked";
			else if (car.starToUnlock > 0)
				unlockText.text = string.Format("{0} stars to unlock", car.starToUnlock);
			else
				unlockText.text = "Locked";
		}

		CheckUpgradesAvailiblity(0);
	}

	public void RefreshMoneyText()
	{
		if (moneyText)
			moneyText.text = Game.totalMoney.ToString();
	}

	public void RefreshStarLabel()
	{
		if (starText)
			starText.text = Game.totalStars.ToString();
	}

	/// <summary>
	/// What the health and time pickups give: health in tenths, as their message shows it.
	/// </summary>
	void RefreshPickupLabels()
	{
		if (pickupHealthText)
			pickupHealthText.text = string.Format("+{0}%", Game.upgradeHealthCount * 10);
		if (pickupTimeText)
			pickupTimeText.text = string.Format("+{0}s", Game.upgradeTimeCount);
	}

	/// <summary>
	/// Makes the upgrade buttons from index i on pressable only while the money covers the upgrade
	/// price, Game.minUpgradeCash, and the upgrade is below its limit; health and gear ratio also
	/// need the car unlocked. 0 checks them all.
	/// </summary>
	public void CheckUpgradesAvailiblity(int i)
	{
		if (upgradeButtons == null)
			return;
		VelriNorCarSettings.VelriNorCarSetting car = Game.GetCurrentCarObject(ShownCar);
		bool unlocked = Game.LoadCarData(ShownCar)[0] == 'u';
		bool[] belowLimit =
		{
			unlocked && car.currentHealth < MaxHealth(car),
			unlocked && car.currentGearRatio < car.maxGearRatio,
			Game.upgradeHealthCount < GameVariables.maxUpgradeHealthCount,
			Game.upgradeTimeCount < GameVariables.maxUpgradeTimeCount
		};
		for (int k = i; k < upgradeButtons.Length && k < belowLimit.Length; k++)
		{
			if (upgradeButtons[k])
				upgradeButtons[k].interactable = Game.totalMoney >= Game.minUpgradeCash && belowLimit[k];
		}
	}

	static float MaxHealth(VelriNorCarSettings.VelriNorCarSetting car)
	{
		return car.starthealth + GameVariables.healthUpgradeStep * GameVariables.maxHealthUpgrades;
	}

	public void EnableLockButton()
	{
		if (lockButton)
			lockButton.SetActive(true);
		if (selectButton)
			selectButton.SetActive(false);
	}

	public void DisableLockButton()
	{
		if (lockButton)
			lockButton.SetActive(false);
		if (selectButton)
			selectButton.SetActive(true);
	}

	/// <summary>
	/// Paint button: applies the paint to the car on the podium, saves it and counts it
	/// (achievement 7); a locked paint is first bought for GameVariables.paintPrice.
	/// </summary>
	public void BtnPaint(int paintID)
	{
		GarageCarProperty carData = GarageCarProperty.instance;
		if (carData.paintLockedID == null)
		{
			ShowMessage("Unlock this car first.");
			return;
		}
		// Car 17 of the sequence has no Car_Body, so nothing to paint (see GarageManager).
		if (!GarageManager.instance.lastCar.transform.Find("Car_Body"))
		{
			ShowMessage("This car can't be painted.");
			return;
		}
		if (carData.paintLockedID[paintID] == 1)
		{
			if (!Pay(GameVariables.paintPrice))
				return;
			carData.paintLockedID[paintID] = 0;
		}
		VelriNorCarSettings.VelriNorCarSetting car = Game.GetCurrentCarObject(ShownCar);
		car.currentColor = paintID;
		GarageManager.instance.ChangeCarPaint(car.carColors[paintID]);
		carData.SaveCurrentColorValue(paintID);
		if (ButtonLockHandlerPaint.instance)
			ButtonLockHandlerPaint.instance.RefreshPaintButtons(ShownCar);

		Game.paintAppliedCount++;
		Game.SaveGameSettings();
		Game.checkAndUnlockAcheivements();
		AudioManager.instance.buttonClickSound.Play();
	}

	/// <summary>
	/// Wheel button: fits the wheel (offset wheelID * GameVariables.wheelOffsetStep) to the car on
	/// the podium, saves it and counts it (achievement 8); a locked wheel is first bought for
	/// GameVariables.wheelPrice.
	/// </summary>
	public void BtnWheel(int wheelID)
	{
		GarageCarProperty carData = GarageCarProperty.instance;
		if (carData.wheelsLockedID == null)
		{
			ShowMessage("Unlock this car first.");
			return;
		}
		if (carData.wheelsLockedID[wheelID] == 1)
		{
			if (!Pay(GameVariables.wheelPrice))
				return;
			carData.wheelsLockedID[wheelID] = 0;
		}
		float offset = wheelID * GameVariables.wheelOffsetStep;
		Game.GetCurrentCarObject(ShownCar).alloyWheelOffset = offset;
		GarageManager.instance.ChangeCarTyres(offset);
		carData.SaveCurrentWheelValue(offset);
		if (ButtonLockHandlerAlloys.instance)
			ButtonLockHandlerAlloys.instance.RefreshAlloyButtons(ShownCar);

		Game.wheelsAppliedCount++;
		Game.SaveGameSettings();
		Game.checkAndUnlockAcheivements();
		AudioManager.instance.buttonClickSound.Play();
	}

	/// <summary>
	/// One health step for Game.minUpgradeCash, up to MaxHealth; marks the health as upgraded, so
	/// the results screens stop sending the player here.
	/// </summary>
	public void BtnUpgradeHealth()
	{
		VelriNorCarSettings.VelriNorCarSetting car = Game.GetCurrentCarObject(ShownCar);
		if (car.currentHealth >= MaxHealth(car) || !Pay(Game.minUpgradeCash))
			return;
		car.currentHealth = Mathf.Clamp(car.currentHealth + GameVariables.healthUpgradeStep, car.starthealth, MaxHealth(car));
		GarageCarProperty.instance.SetHealthValue(car.currentHealth);
		Game.isCarHealthUpgraded = 1;
		Game.SaveCarHealthUpgradeFlag();
		RefreshCarProperties(ShownCar);
		AudioManager.instance.buttonClickSound.Play();
	}

	/// <summary>
	/// One gear ratio step for Game.minUpgradeCash, up to the car's maxGearRatio.
	/// </summary>
	public void BtnUpgradeGear()
	{
		VelriNorCarSettings.VelriNorCarSetting car = Game.GetCurrentCarObject(ShownCar);
		if (car.currentGearRatio >= car.maxGearRatio || !Pay(Game.minUpgradeCash))
			return;
		car.currentGearRatio = Mathf.Clamp(car.currentGearRatio + GameVariables.gearUpgradeStep, car.startGearRatio, car.maxGearRatio);
		GarageCarProperty.instance.SetGearRatioValue(car.currentGearRatio);
		RefreshCarProperties(ShownCar);
		AudioManager.instance.buttonClickSound.Play();
	}

	/// <summary>
	/// The health pickup gives one point more (Game.upgradeHealthCount), for Game.minUpgradeCash.
	/// </summary>
	public void BtnUpgradePickupHealth()
	{
		if (Game.upgradeHealthCount >= GameVariables.maxUpgradeHealthCount || !Pay(Game.minUpgradeCash))
			return;
		Game.upgradeHealthCount++;
		Game.SaveUpgradeValues();
		RefreshPickupLabels();
		CheckUpgradesAvailiblity(0);
		AudioManager.instance.buttonClickSound.Play();
	}

	/// <summary>
	/// The time pickup gives one second more (Game.upgradeTimeCount), for Game.minUpgradeCash.
	/// </summary>
	public void BtnUpgradePickupTime()
	{
		if (Game.upgradeTimeCount >= GameVariables.maxUpgradeTimeCount || !Pay(Game.minUpgradeCash))
			return;
		Game.upgradeTimeCount++;
		Game.SaveUpgradeValues();
		RefreshPickupLabels();
		CheckUpgradesAvailiblity(0);
		AudioManager.instance.buttonClickSound.Play();
	}

	/// <summary>
	/// Lock button of a locked car: the premium cars 14, 15 and 16 are bought (IAPDemo, whose
	/// callback unlocks them); a car waiting for stars says how many more it needs.
	/// </summary>
	public void BtnLock()
	{
		switch (ShownCar)
		{
		case 14:
			IAPDemo.buyItem(IAPDemo.item7);
			break;
		case 15:
			IAPDemo.buyItem(IAPDemo.item8);
			break;
		case 16:
			IAPDemo.buyItem(IAPDemo.item13);
			break;
		default:
			ShowMessage(string.Format("Collect {0} more stars to unlock this car.", Game.GetCurrentCarObject(ShownCar).starToUnlock - Game.totalStars));
			break;
		}
		AudioManager.instance.buttonClickSound.Play();
	}

	/// <summary>
	/// Select button (shown for an unlocked car): the car on the podium becomes the saved
	/// Game.currentCarIndex, and the stage selection follows.
	/// </summary>
	public void BtnSelectCar()
	{
		Game.currentCarIndex = ShownCar;
		Game.SaveCarIndexValue();
		ScreenHandlerMainMenu.instance.EnableLevelSelectionScreen();
		AudioManager.instance.buttonClickSound.Play();
	}

	/// <summary>
	/// The store opens over the garage; its back button returns here.
	/// </summary>
	public void BtnStore()
	{
		ScreenHandlerMainMenu.instance.EnableStoreScreen();
		AudioManager.instance.buttonClickSound.Play();
	}

	/// <summary>
	/// Back to the main menu with the car chosen before, on the podium too.
	/// </summary>
	public void BtnBack()
	{
		if (ShownCar != chosenCarIndex)
		{
			Game.currentCarIndex = chosenCarIndex;
			GarageManager.instance.currentCarIndex = chosenCarIndex;
			GarageManager.instance.GenerateCarOnPodium();
		}
		ScreenHandlerMainMenu.instance.EnableMainMenuScreen();
		AudioManager.instance.buttonClickSound.Play();
	}

	/// <summary>
	/// Takes the price from the money and saves it, and shows what the rest still buys; short cash
	/// refuses with a message.
	/// </summary>
	bool Pay(int price)
	{
		if (Game.totalMoney < price)
		{
			ShowMessage(string.Format("Not enough cash: {0} needed.", price));
			return false;
		}
		Game.totalMoney -= price;
		Game.SaveMoneyInGame();
		RefreshMoneyText();
		CheckUpgradesAvailiblity(0);
		return true;
	}

	void ShowMessage(string text)
	{
		if (messagePopup)
		{
			messagePopup.SetTextValue(text);
			messagePopup.ActivateObject();
		}
	}

	private void OnDestroy()
	{
		instance = null;
	}
}
