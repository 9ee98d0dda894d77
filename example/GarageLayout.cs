// The garage's part of the MainMenu layout, and the garage's car models under "Garage Cars/N" + name.
using UnityEngine;
using UnityEngine.UI;
using static Layout;

public static class GarageLayout
{
	/// <summary>
	/// Builds the garage screen under the menu's canvas and returns it (ScreenHandlerMainMenu.garageScreen),
	/// and the podium (GarageManager) as a root of its own. The screen is built active, so its
	/// scripts wake with the scene, and ScreenHandlerMainMenu's Start hides it; the podium starts
	/// after that Start (it is made after the screen handler), so the saved car is loaded into the
	/// car settings, and its paint and wheels into GameVariables, even when the garage is not opened.
	/// </summary>
	public static GameObject Build(GameObject canvas)
	{
		GarageScreenScript garage = Ui<GarageScreenScript>("Garage", canvas);
		GameObject go = garage.gameObject;
		go.AddComponent<GarageCarProperty>();

		GarageManager showroom = Go<GarageManager>("Showroom");
		showroom.carPod = Go("Podium", showroom.gameObject).transform;
		showroom.carShadow = Go("Shadow", showroom.gameObject);
		GaragePodiumRotator rotator = Go<GaragePodiumRotator>("Camera", showroom.gameObject);
		rotator.gameObject.AddComponent<Camera>();
		rotator.target = showroom.carPod;
		rotator.autoRotateOn = true;

		garage.moneyText = Label("Money", go);
		garage.starText = Label("Stars", go);
		garage.carNameText = Label("CarName", go);
		garage.healthText = Label("Health", go);
		garage.gearText = Label("Gear", go);
		garage.unlockText = Label("Unlock", go);
		garage.pickupHealthText = Label("PickupHealth", go);
		garage.pickupTimeText = Label("PickupTime", go);
		Label("UpgradePrice", go, Game.minUpgradeCash.ToString());
		Label("PaintPrice", go, GameVariables.paintPrice.ToString());
		Label("WheelPrice", go, GameVariables.wheelPrice.ToString());

		Btn("Left", go, showroom.LeftButton);
		Btn("Right", go, showroom.RightButton);
		garage.lockButton = Btn("Lock", go, garage.BtnLock, false).gameObject;
		garage.selectButton = Btn("Select", go, garage.BtnSelectCar).gameObject;
		Btn("Store", go, garage.BtnStore);
		Btn("Back", go, garage.BtnBack);
		garage.upgradeButtons = new[]
		{
			Btn("UpgradeHealth", go, garage.BtnUpgradeHealth),
			Btn("UpgradeGear", go, garage.BtnUpgradeGear),
			Btn("UpgradePickupHealth", go, garage.BtnUpgradePickupHealth),
			Btn("UpgradePickupTime", go, garage.BtnUpgradePickupTime)
		};

		// Five paints and ten wheels, as Game.unlockedCarString's lock flags.
		ButtonLockHandlerPaint paints = Ui<ButtonLockHandlerPaint>("Paints", go);
		paints.lockSprite = new GameObject[5];
		paints.paintImages = new Image[5];
		for (int i = 0; i < 5; i++)
		{
			Button paint = Btn<int>("Paint" + i, paints.gameObject, garage.BtnPaint, i);
			paints.paintImages[i] = paint.gameObject.AddComponent<Image>();
			paints.lockSprite[i] = Ui<Image>("Lock", paint.gameObject).gameObject;
		}
		ButtonLockHandlerAlloys wheels = Ui<ButtonLockHandlerAlloys>("Rims", go);
		garage.rimsHolder = wheels.transform;
		garage.alloyText = Label("AlloyText", go, "Alloys").gameObject;
		wheels.lockSprite = new GameObject[10];
		for (int i = 0; i < 10; i++)
			wheels.lockSprite[i] = Ui<Image>("Lock", Btn<int>("Wheel" + i, wheels.gameObject, garage.BtnWheel, i).gameObject).gameObject;

		garage.messagePopup = Ui<GarageFrameProperty>("Message", go, false);
		garage.messagePopup.economomyValue = Label("Text", garage.messagePopup.gameObject);
		Btn("OK", garage.messagePopup.gameObject, garage.messagePopup.DeactivateObject);
		return go;
	}

	/// <summary>
	/// A blank model for each car: a painted body "Car_Body" and four wheels sharing one rims
	/// material, except where GarageManager says a car has none (sequence 15 to 17 no wheels, 17
	/// no body).
	/// </summary>
	public static void RegisterCars()
	{
		for (int i = 0; i < GameVariables.carSequence.Length; i++)
		{
			int sequence = GameVariables.carSequenceIndex[i];
			GameObject car = Go("N" + GameVariables.carSequence[i]);
			if (sequence != 17)
				Go<MeshRenderer>("Car_Body", car).sharedMaterial = new Material();
			if (sequence < 15)
			{
				Material rims = new Material();
				foreach (string wheel in new[] { "Wheel_FL", "Wheel_FR", "Wheel_RL", "Wheel_RR" })
					Go<MeshRenderer>(wheel, car).sharedMaterial = rims;
			}
			Scenes.Prefab("Garage Cars/N" + GameVariables.carSequence[i], car);
		}
	}
}
