// The tutorial mission's layout: LevelProperty with tutorialLevel set, GameTutorial and its
// TutorialProperty trigger blocks.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Layout;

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

	static void Build()
	{
	}
}
