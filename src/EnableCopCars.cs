/*
 * Holds a group of police cars that stay idle from Start until StartChase activates them all and
 * has the chase manager reveal their blips.
 */
using UnityEngine;

public class EnableCopCars : MonoBehaviour {

	public PoliceCarController[] policeCars;

	void Start () 
	{
		for(int i=0; i<policeCars.Length; i++)
		{
			policeCars[i].playOnStart = false;
		}
	}
	public void StartChase()
	{
		for(int i=0; i<policeCars.Length; i++)
		{
			policeCars[i].playOnStart = true;
		}
		if(ChaseLevelManager.instance != null)
		{
			ChaseLevelManager.instance.activateNextBlips(policeCars);
		}
	}
}
