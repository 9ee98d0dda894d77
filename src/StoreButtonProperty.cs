using UnityEngine;

/// <summary>
/// Store buttons are placeholders, so this carries no behaviour yet.
/// </summary>
public class StoreButtonProperty : MonoBehaviour
{


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
