/*
 * Handlers for a rate-the-game prompt. RateNow and RateNowStatic play the click sound, open the
 * store page and save the rated flag as 1. RateNever saves the same flag without opening anything.
 * While the prompt is enabled, UI selection moves to nowButton and is restored on disable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RateGameHotfoot : MonoBehaviour {

	public GameObject nowButton;
	public GameObject lastObjectselected;

	public void RateNow()
	{
		AudioManager.instance.buttonClickSound.Play();
		string url = string.Empty;
		url = "https://play.google.com/store/apps/details?id=com.velrinor.speedcar";
		Application.OpenURL( url );
		Game.SaveRatedGame( 1 );
	}

	public static void RateNowStatic()
	{
		AudioManager.instance.buttonClickSound.Play();
		string url = string.Empty;
		url = "https://play.google.com/store/apps/details?id=com.velrinor.speedcar";
		Application.OpenURL( url );
		Game.SaveRatedGame( 1 );
	}

	public static void RateLater()
	{
	}

	public void RateNever()
	{
		Game.SaveRatedGame( 1 );
	}

	void OnEnable()
	{
		// Remembered so OnDisable can hand selection back to whatever held it before the prompt
		// opened.
		lastObjectselected = EventSystem.current.currentSelectedGameObject;
		if( nowButton )
		{
			EventSystem.current.SetSelectedGameObject( nowButton );
		}
	}

	void OnDisable()
	{
		if( lastObjectselected )
		{
			EventSystem.current.SetSelectedGameObject( lastObjectselected );
		}
	}
}
