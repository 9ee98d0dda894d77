using UnityEngine;
using UnityEngine.UI;

public class MouseBtnClick : MonoBehaviour {
	public int houseType = -1;
	public Button.ButtonClickedEvent clickEvent;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Empty handler; clicking the collider has no effect.
	/// </summary>
	void OnMouseUp()
	{	
	}
}
