// The garage's part of the MainMenu layout, and the garage's car models under "Garage Cars/N" + name.
using UnityEngine;
using static Layout;

public static class GarageLayout
{
	/// <summary>
	/// Builds the garage screen under the menu's canvas and returns it (ScreenHandlerMainMenu.garageScreen).
	/// </summary>
	public static GameObject Build(GameObject canvas)
	{
		GarageScreenScript garage = Ui<GarageScreenScript>("Garage", canvas, false);
		return garage.gameObject;
	}

	public static void RegisterCars()
	{
	}
}
