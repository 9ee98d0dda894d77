/*
 * Once started, flashes a red and a blue light alternately every 0.1 s with no end, and plays the
 * siren once at the start if sound is on.
 */
using UnityEngine;
using System.Collections;

public class LightBlink : MonoBehaviour
{

	public GameObject redLight;
	public GameObject blueLight;
	public AudioSource sirenSound;
	// Use this for initialization
	void Start ()
	{
	}

	public void StartBlinking()
	{
		// The coroutine starts only on an active object; calling this twice runs two loops at
		// once.
		if(this.gameObject.activeSelf)
		{StartCoroutine (BlinkLights ());}
	}

	IEnumerator BlinkLights ()
	{
		if(sirenSound)
		{
			bool soundOff = Game.musicOn != 1;
			if(!soundOff)
			{
				sirenSound.Play ();
			}
		}
		while (true)
		{
			redLight.SetActive (true);
			blueLight.SetActive (false);
			yield return new WaitForSeconds (0.1f);
			redLight.SetActive (false);
			blueLight.SetActive (true);
			yield return new WaitForSeconds (0.1f);
		}
	}
}
