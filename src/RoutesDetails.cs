/*
 * Chooses one of the inspector-assigned waypoint arrays as the level's route in Awake and
 * publishes it, together with the choice and a destination waypoint, through static fields. When
 * Game.isCarMode is false, it also puts carStartPosition on a random waypoint of the route. It
 * faces that point toward the next waypoint and moves destinationTarget onto it.
 */
using UnityEngine;

public class RoutesDetails : MonoBehaviour {

	public static VehicleWaypoint[] RoutesDetailWayStatic;
	public VehicleWaypoint[] RoutesDetailWay;
	public VehicleWaypoint[] RoutesDetailWay1;
	public VehicleWaypoint[] RoutesDetailWay2;
	public VehicleWaypoint[] RoutesDetailWay3;
	public VehicleWaypoint[] RoutesDetailWay4;
	public VehicleWaypoint[] RoutesDetailWay5;
	

	public Transform carStartPosition;
	public Transform destinationTarget;
	
	public static VehicleWaypoint destinationWayPoint;

	public static int RouteChosen;
	
	void Awake()
	{
		// Integer Random.Range excludes its upper bound, so RouteChosen is 0 or 1 here.
		RouteChosen = Random.Range( 0, 2 );
		
		switch( RouteChosen )
		{
		case 0:
			RoutesDetailWayStatic = RoutesDetailWay;
			break;
		case 1:
			RoutesDetailWayStatic = RoutesDetailWay1;
			break;
		case 2 :
			RoutesDetailWayStatic = RoutesDetailWay2;
			break;
		case 3 :
			RoutesDetailWayStatic = RoutesDetailWay3;
			break;
		case 4 :
			RoutesDetailWayStatic = RoutesDetailWay4;
			break;
		default :
			RoutesDetailWayStatic = RoutesDetailWay5;
			break;
		}
		
		if( !Game.isCarMode )
		{
			// The chosen array must hold at least one waypoint for this index to be valid.
			int startIndex = Random.Range(0, RoutesDetailWayStatic.Length );
			Vector3 carPos = RoutesDetailWayStatic[startIndex].transform.position;
			carStartPosition.position = carPos;
			// Wraps past the end: with 5 waypoints and startIndex 4, the next waypoint is index 0.
			if( startIndex + 1 < RoutesDetailWayStatic.Length )
			{
				carStartPosition.LookAt( RoutesDetailWayStatic[startIndex+1].transform.position );
				destinationWayPoint = RoutesDetailWayStatic[startIndex+1];
				destinationTarget.position = RoutesDetailWayStatic[startIndex+1].transform.position;
			}
			else
			{
				carStartPosition.LookAt( RoutesDetailWayStatic[0].transform.position );
				destinationWayPoint = RoutesDetailWayStatic[0];
				destinationTarget.position = RoutesDetailWayStatic[0].transform.position;
			}
		}
	}
}
