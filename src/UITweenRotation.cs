/*
 * Behaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class UITweenRotation : MonoBehaviour 
{
	void Start () 
	{	
	}
	
	void Update () 
	{
		
	}
}
