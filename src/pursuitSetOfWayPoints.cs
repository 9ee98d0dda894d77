/*
 * Holds an inspector-filled array of VehicleWaypoint options.
 */
using UnityEngine;

public class pursuitSetOfWayPoints : MonoBehaviour {
    public VehicleWaypoint[] pointOptions;

    public pursuitSetOfWayPoints() {


    }

    void Start () {
	
	}
}
