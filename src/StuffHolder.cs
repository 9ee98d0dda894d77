/*
 * Holds inspector references to a main-menu object group and a car position Transform for other
 * scripts to read.
 */
using UnityEngine;

public class StuffHolder : MonoBehaviour {
	public GameObject mainMenuObjects;
	public Transform carPosition;
	

	void Awake()
	{
	}

	// Use this for initialization
	void Start () {
	}
	
	void	OnDestroy()
	{
	}

	#region external
	internal	void	EnableEnvironment()
	{
	}

	internal void EnableCarAndEnvironment()
	{
	}
	
	internal	void 	DisableEnvironment()
	{
	}
	#endregion
}
