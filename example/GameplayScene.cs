// The layouts of the Gameplay scene and of the stage and mission scenes that it loads, and the
// player's car prefabs under "Car_prefabs/" + name.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Layout;

public static class GameplayScene
{
	public static void Register(Dictionary<string, Action> layouts)
	{
		TutorialScene.Register(layouts);
	}

	public static void RegisterCars()
	{
	}
}
