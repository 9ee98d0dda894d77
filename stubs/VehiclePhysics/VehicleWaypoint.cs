// Stand-in for the vehicle-physics package's VehicleWaypoint: holds its link to the next point, its
// radius and speed, plus this project's path-finding additions (surroundingPoints, hCost, gCost,
// sorted, parentPoint, childPoint, position).
using UnityEngine;

public class VehicleWaypoint : MonoBehaviour
{
    public VehicleWaypoint nextPoint;
    public float radius = 10f;
    public float speed = 1f;

    public VehicleWaypoint[] surroundingPoints;
    public float hCost, gCost;
    public bool sorted;
    public VehicleWaypoint parentPoint, childPoint;

    public Vector3 position { get { return transform.position; } }
}
