// The scene list of the build, as the Unity player has it: each scene's layout by name, the loader
// that the engine stand-in calls for every SceneManager load, and the assets for Resources.Load.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public const string First = "Loading";
	static readonly Dictionary<string, Action> layouts = new Dictionary<string, Action>();

	public static void Register()
	{
		layouts.Clear();
		layouts["Loading"] = MainMenuScene.Loading;
		layouts["MainMenu"] = MainMenuScene.Build;
		GameplayScene.Register(layouts);
		Engine.Build(() =>
		{
			GarageLayout.RegisterCars();
			GameplayScene.RegisterCars();
		});
		Engine.SceneLoader = Load;
	}

	/// <summary>
	/// Builds the named scene; then every reference its layout left empty gets a blank placeholder.
	/// </summary>
	static void Load(string name)
	{
		Action build;
		if (!layouts.TryGetValue(name, out build))
		{
			Debug.LogError("Scene '" + name + "' is not in the build");
			return;
		}
		HashSet<GameObject> before = new HashSet<GameObject>(Engine.Roots);
		build();
		foreach (GameObject root in new List<GameObject>(Engine.Roots))
		{
			if (!before.Contains(root))
				Layout.Fill(root);
		}
	}

	/// <summary>
	/// Registers a prefab under its Resources path, with blank placeholders for what it leaves empty.
	/// </summary>
	public static void Prefab(string path, GameObject prefab)
	{
		Layout.Fill(prefab, true);
		Resources.Register(path, prefab);
	}
}
