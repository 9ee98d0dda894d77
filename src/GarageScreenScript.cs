using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Garage panel: the selected car's health, gear ratio and unlock state, the money and star labels,
/// the upgrade buttons' availability and the lock button of a locked car. It sits on the root of
/// ScreenHandlerMainMenu.garageScreen; the static instance is set in Awake and cleared on destroy.
/// </summary>
public class GarageScreenScript : MonoBehaviour
{
	public static GarageScreenScript instance;
	public Transform rimsHolder;
	public GameObject alloyText;
	public GameObject lockButton;

	public Text moneyText;
	public Text starText;
	public Text healthText;
	public Text gearText;
	public Text unlockText;
	/// <summary>
	/// Health and gear ratio upgrades; each costs Game.minUpgradeCash.
	/// </summary>
	public Button[] upgradeButtons;

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		RefreshMoneyText();
		RefreshStarLabel();
	}

	/// <summary>
	/// Called by GarageManager.LoadCarProperties after GarageCarProperty has loaded the car, whose
	/// stored health and gear ratio then sit in the car settings.
	/// </summary>
	public void RefreshCarProperties(int carIndex)
	{
		VelriNorCarSettings.VelriNorCarSetting car = Game.GetCurrentCarObject(carIndex);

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
	/// Makes the upgrade buttons from index i on pressable only while the money covers the upgrade
	/// price, Game.minUpgradeCash; 0 checks them all.
	/// </summary>
	public void CheckUpgradesAvailiblity(int i)
	{
		if (upgradeButtons == null)
			return;
		for (int k = i; k < upgradeButtons.Length; k++)
		{
			if (upgradeButtons[k])
				upgradeButtons[k].interactable = Game.totalMoney >= Game.minUpgradeCash;
		}
	}

	public void EnableLockButton()
	{
		if (lockButton)
			lockButton.SetActive(true);
	}

	public void DisableLockButton()
	{
		if (lockButton)
			lockButton.SetActive(false);
	}

	private void OnDestroy()
	{
		instance = null;
	}
}
