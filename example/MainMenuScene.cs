// The layouts of the Loading and MainMenu scenes.
using UnityEngine;
using static Layout;

public static class MainMenuScene
{
	public static void Loading()
	{
	}

	public static void Build()
	{
	}
}
