/*
 * Keeps the scene's vehicle waypoints and view-block layer mask behind a static instance, and
 * copies the waypoint array into a static field at Start.
 */
using UnityEngine;

public class AllWayPoints : MonoBehaviour {

	public static AllWayPoints instance;
	public VehicleWaypoint[] allWP;
	public static VehicleWaypoint[] allWPStatic;
	public LayerMask viewBlockMask;

	void Awake () 
	{
		instance = this;
	}
	void Start ()
	{
		allWPStatic = new VehicleWaypoint[allWP.Length];
		for(int i=0;i<allWP.Length;i++)
		{
			allWPStatic[i] = allWP[i];
		}
	}
	void OnDestroy ()
	{
		instance = null;
	}
}
