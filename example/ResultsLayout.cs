// The results part of the Gameplay layout: the leaderboard screen with its stats panel, the game
// over screen, the review dialog, the share screen and the achievements earned in the run.
using UnityEngine;
using static Layout;

public static class ResultsLayout
{
	/// <summary>
	/// Builds the results screens under the gameplay canvas and hands them to the screen handler.
	/// </summary>
	public static void Build(GameObject canvas, ScreenHandlerGameplay handler)
	{
	}
}
