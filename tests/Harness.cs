// Test helper: a fresh engine and game state for each test, as a new launch would have.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Reign;
using Reign.Plugin;
using UnityEngine;

static class Harness
{
	static Dictionary<FieldInfo, object> initial;

	/// <summary>
	/// Puts every static field of the game and the stand-ins back to the value it had before the
	/// first test, then resets the engine: PlayerPrefs in memory and empty, no objects, time 0.
	/// </summary>
	public static void Fresh()
	{
		if (initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			foreach (Assembly assembly in new[] { typeof(Game).Assembly, typeof(Engine).Assembly, typeof(Player).Assembly })
				foreach (Type type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral)
							initial[f] = Copy(f.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> field in initial)
		{
			if (!field.Key.IsInitOnly)
				field.Key.SetValue(null, Copy(field.Value));
			else if (field.Value is ICollection && !(field.Value is Array))
				field.Key.FieldType.GetMethod("Clear", Type.EmptyTypes).Invoke(field.Key.GetValue(null), null);
		}
		Engine.Reset();
	}

	static object Copy(object value)
	{
		if (value is Array array)
			return array.Clone();
		if (value is ICollection && value.GetType().IsGenericType)
			return Activator.CreateInstance(value.GetType(), value);
		return value;
	}
}

/// <summary>
/// A launch of the example on fresh state: its commands as a user types them, and what it printed.
/// </summary>
class Session
{
	readonly StringWriter output = new StringWriter();
	public readonly Player player;

	public Session(params string[] args)
	{
		Harness.Fresh();
		player = new Player(output);
		player.Start(args);
	}

	/// <summary>
	/// Runs the commands and returns what they printed.
	/// </summary>
	public string Do(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands)
			player.Do(command);
		return output.ToString().Substring(from);
	}

	public string Show(string path)
	{
		return Player.Show(path);
	}

	public string Output
	{
		get { return output.ToString(); }
	}
}

/// <summary>
/// A store that takes the payment for every purchase and restores the given item, if any; tests
/// put it in place of the billing stand-in, which never pays.
/// </summary>
class PayingStore : IInAppPurchasePlugin
{
	readonly string restored;

	public PayingStore(string restored = null)
	{
		this.restored = restored;
	}

	public void Buy(string inAppID, Action<string, string, bool> purchasedCallback) { purchasedCallback(inAppID, "receipt", true); }
	public void Restore(Action<string, bool> restoreCallback) { if (restored != null) restoreCallback(restored, true); }
	public void GetProductInfo(Action<InAppPurchaseInfo[], bool> callback) { callback(new InAppPurchaseInfo[0], true); }
	public void AwardInterruptedPurchases(Action<string, bool> callback) { }
}
