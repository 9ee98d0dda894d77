/*
 * Feeds a car's FakeCarControlScriptVelocityBased with the current waypoint's position and speed
 * every frame. It advances along the nextPoint chain as the car gets close, and sets a zero target
 * speed once the chain ends.
 */
using UnityEngine;

public class FollowWaypoint : MonoBehaviour {

	//put your target point in this variable
	public VehicleWaypoint currentTargetPoint;
	public  FakeCarControlScriptVelocityBased  car;
	private Transform myTransform;
	public Transform[] wheels;

	private float fakeRotation;
	public float deltaRotation = 5;

	// Use this for initialization
	void Start () {

		car 				= GetComponent <FakeCarControlScriptVelocityBased>();
		myTransform 		= transform;

		// Start with full speed until Update reads the first waypoint.
		car.targetSpeed		= car.maxSpeed;
	}

	// Update is called once per frame
	void Update () 
	{
		if(car.stopCar)
			return;
		
		if(currentTargetPoint == null)
		{
			car.targetSpeed			=	0;
			
			return;
		}
		
		var distanceSqrd			=		(currentTargetPoint.transform.position - car.rb.position).sqrMagnitude;
		
		car.targetPointChase	=		currentTargetPoint.position;
		
		// Waypoint speed is scaled by 25 in mission 14 and by 20 otherwise. For example, a speed
		// of 0.5 gives 10.
		if(LevelsMissionManager.instance && LevelsMissionManager.instance.currentMission == 14){
			car.targetSpeed 		=	currentTargetPoint.speed * 25;
		}
		else{
		car.targetSpeed 		=	currentTargetPoint.speed * 20;
	}
		
		// Squared distance is compared with 4·radius², so the car switches within twice the
		// radius. A radius of 3 switches inside 6 units.
		if(distanceSqrd < currentTargetPoint.radius * currentTargetPoint.radius * 4 )
		{
			currentTargetPoint = currentTargetPoint.nextPoint;
			
			if(currentTargetPoint == null)
			{
				
				car.targetSpeed		=	0;
				
				return;
			}
			
			
		}
	}
	
	Quaternion 		GetRotation()
	{
		var direction = currentTargetPoint.transform.position - myTransform.position ;
		direction.y = 0;
		
		var quaternion 	= 	Quaternion.LookRotation (direction);
		
		return quaternion;
	}
	
	Quaternion 	WheelRotation(Transform mWheel)
	{
		var direction =  (currentTargetPoint.transform.position -  mWheel.position);
		direction.y = 0;
		
		var quaternion 	= 	Quaternion.LookRotation (direction, GlobalControl.worldUpDir);
		return quaternion;
	}
	
}
