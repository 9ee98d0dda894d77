using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's analytics events. The first copy is kept across scene loads, as AudioManager
/// is, so the Gameplay scene's calls reach it; a later copy destroys itself.
/// </summary>
public class AnalyticsDemo : MonoBehaviour
{
	public static AnalyticsDemo instance;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this.transform.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	public void CheckpointAnalytic(int checkpointCount)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["checkpoints"] = checkpointCount;
		Analytics.CustomEvent("Checkpoint_Reached", data);
	}

	/// <summary>
	/// mode is "CHASE" or "PURSUIT"; the event is "Leaderboard_CHASE" or "Leaderboard_PURSUIT".
	/// </summary>
	public void LeaderboardAnalytic(string mode, int score)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["score"] = score;
		Analytics.CustomEvent("Leaderboard_" + mode, data);
	}

	//=============// events named by the caller, e.g. "Mission_Failed", "Game_Start", "Remove_Ads" //=============
	public void MissionOverAnalytic(string eventName)
	{
		Analytics.CustomEvent(eventName, new Dictionary<string, object>());
	}

	public void MissionsAnalytic(string eventName)
	{
		Analytics.CustomEvent(eventName, new Dictionary<string, object>());
	}

	public void SendAnalyticsResult(string eventName)
	{
		Analytics.CustomEvent(eventName, new Dictionary<string, object>());
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
