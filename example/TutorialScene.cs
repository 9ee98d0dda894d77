// The tutorial mission's layout: LevelProperty with tutorialLevel set, GameTutorial and its
// TutorialProperty trigger blocks.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Layout;
using Object = UnityEngine.Object;

public static class TutorialScene
{
	/// <summary>
	/// The mission scene's name; MapProperty.missions holds it at index 3.
	/// </summary>
	public const string Name = "Tutorial";

	public static void Register(Dictionary<string, Action> layouts)
	{
		layouts[Name] = Build;
	}

	/// <summary>
	/// A mission scene as the others (GameplayScene.Mission), made the level-2 tutorial: three
	/// trigger blocks named by their step along the road ahead, under GameTutorial; the destination
	/// has the marker that the checkpoint step blinks.
	/// </summary>
	static void Build()
	{
		GameplayScene.Mission(3);
		LevelProperty level = Object.FindObjectOfType<LevelProperty>();
		level.tutorialLevel = true;
		Go("Marker", level.destinationTarget.gameObject);
		GameTutorial tutorial = Go<GameTutorial>("Tutorial");
		tutorial.TUTORIAL_LEVEL = 2;
		for (int i = 1; i <= 3; i++)
		{
			GameObject block = Go(i.ToString(), tutorial.gameObject);
			block.transform.position = new Vector3(0, 0, 30 * i);
			block.AddComponent<BoxCollider>().isTrigger = true;
			block.AddComponent<TutorialProperty>();
		}
	}
}
