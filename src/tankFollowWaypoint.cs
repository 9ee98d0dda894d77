/*
 * Guides a dynamicTankMovementScript along a chain of VehicleWaypoint objects. Each frame it
 * passes the current point's position and scaled speed to the car. A missing point sets
 * targetSpeed to 0, which makes the car's FixedUpdate do nothing. While the car reports stopCar,
 * this component does nothing.
 */
using UnityEngine;

public class tankFollowWaypoint : MonoBehaviour {
	public VehicleWaypoint currentTargetPoint;
	public dynamicTankMovementScript car;

    private Transform myTransform;

    public Transform[] wheels;
    private float fakeRotation;

    public float deltaRotation = 5;

    void Start () {

		car = GetComponent<dynamicTankMovementScript>();
        myTransform = transform;

        car.targetSpeed = car.maxSpeed;
    }

	void Update () {

        if (car.stopCar) {
            return;
        }

        if (currentTargetPoint == null) {
            car.targetSpeed = 0;
            return;
        }

        float sqrDistance = (currentTargetPoint.transform.position - myTransform.position).sqrMagnitude;

        car.targetPointChase = currentTargetPoint.transform.position;

        // Waypoint speed is multiplied by 25 when the current mission is 14, and by 20 otherwise.
        if (LevelsMissionManager.instance && LevelsMissionManager.instance.currentMission == 14) {
            car.targetSpeed = currentTargetPoint.speed * 25;
        } else {
            car.targetSpeed = currentTargetPoint.speed * 20;
        }


        // The comparison uses squared distance, so the point is reached within twice its radius; a
        // radius of 5 advances the car at 10 units.
        if (sqrDistance < currentTargetPoint.radius * currentTargetPoint.radius * 4) {
			currentTargetPoint = currentTargetPoint.nextPoint;
            if (currentTargetPoint == null) {
                car.targetSpeed = 0;
                return;
            }
        }
    }



    Quaternion GetRotation() {
        Vector3 pos = currentTargetPoint.transform.position - myTransform.position;
        pos.y = 0;
        return Quaternion.LookRotation(pos);
    }

    Quaternion WheelRotation(Transform mWheel) {
        Vector3 pos = currentTargetPoint.transform.position - mWheel.position;
        pos.y = 0;
        // Facing is computed on the horizontal plane only.
        return Quaternion.LookRotation(pos, GlobalControl.worldUpDir);
    }
}
