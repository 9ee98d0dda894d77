using UnityEngine;
using System.Collections;

public class Realleveltestscript : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		// Waits one second before starting the game, giving other objects time to initialise.
		yield return new WaitForSeconds(1f);
		
		GameManager.instance.StartGame();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
