/*
 * Drives a traffic car by writing its Rigidbody velocity and angular velocity directly each
 * physics step, toward the speed and point that a waypoint follower sets in targetSpeed and
 * targetPointChase. STOP_ACCELERATION, set by a front trigger, cuts the effective target to a
 * third and makes the car spin in place in the direction held by chaseTurnDirectionClockWise. A
 * collision while braking starts hitCounter, during which the car reverses instead of steering.
 * Cars far from the hero car are frozen and put to sleep.
 */
using UnityEngine;

public class FakeCarControlScriptVelocityBased : MonoBehaviour
{

	//"Body Transform of the car, used to align body with wheel direction. Optional."
	[Header("Body Transform")]
	public	Transform 	carBody;

	[Header("Speed Variables")]
	//"Maximum fwd and revers speed of the car"
	public	float 		maxSpeed 					= 15;
	//"Maximum speed in forward direction of current movement"
	public	float 		accleration 				= 1;
	//"Rotational speed of the car"
	public	float 		rotSpeed 					= 100;
	//"Deacceleration factor of the car at full brake"
	public	float		deacclerationFactor 		= 0.85f;

	[Header("Health")]
	//"The amount of health points the player has. Damaging the player is reduced by this value."
	public	float		healthCar 					= 5f;


	//"Exact speed of the car, calculated and shown for Debugging purpose only"
	public	float 		currentSpeed;
	public  float 		targetSpeed;
	private float 		startHealth;
	
	[Header("Wheel")]
	public	GameObject[] wheel;
	
	//Don't change it!!!
	private float		reducedTorque;
	//Don't change it!!!
	private float		steerAxisValue;

	public 	float 		steer;
	
	private			Transform	myTransform;
	private 		Quaternion 	targetRotation;
	
	public bool		playOnStart 				= true;
	private float 	reducedTorqueFactor 		= 2;
	public Rigidbody rb;
	public bool 	collisionHappened;
	private float 	torqueMagnitude 			= 1;
	
	public bool 	chaseTurnDirectionClockWise;
	
	/// <summary>
	/// While true, the effective target speed is targetSpeed / 3 and the car turns in place instead
	/// of steering toward targetPointChase.
	/// </summary>
	public bool 	STOP_ACCELERATION;
	public int startCounter;

	/// <summary>
	/// Shared by every instance, so each car's Start takes the next value.
	/// </summary>
	public static int side;
	/// <summary>
	/// Physics steps left in the post-collision reverse phase. Any value at or below zero means
	/// normal driving.
	/// </summary>
	public int hitCounter 						= 0;
	public int hitPosition;
	public int counterFixedUpadte;
	
	public GameObject abuseQuad;
	
	public GameObject lightOn, lightOff;
	
	public Vector3 targetPointChase = new Vector3 (0, 0, 0);
	
	public bool stopCar;
	
	public bool lightOnBool = true;
	
	/// <summary>
	/// Compared with a squared horizontal distance, so 100000 corresponds to roughly 316 units.
	/// </summary>
	public static int distanceFromHeroCarToStop = 100000;
	
	
	
	// Use this for initialization
	void Awake ()
	{
	
	}



	void Start ()
	{
		myTransform 		= 		transform;
		targetRotation 		= 		Quaternion.identity;

		reducedTorque 		= 1;
		
		rb					=		gameObject.GetComponent <Rigidbody>();


		targetSpeed			=		maxSpeed;
		
		// Spreads cars over positions 0 to 3 in the order their Start runs, for example the fifth
		// car gets 4 % 4 = 0.
		hitPosition = 		side %	4;
		side++;
		
		if(abuseQuad == null)
		{
			abuseQuad		=	gameObject.transform.Find("Quad").gameObject;
			
		}
		
		startHealth			=	healthCar;
		
		// Integer Random.Range excludes its maximum, giving 0 to 19.
		counterFixedUpadte  =	Random.Range(0, 20);
		
		// FixedUpdate only touches lightOn when lightOnBool is true, so the flag stays false
		// unless the child path lookup finds the brake light.
		if(!lightOn)
		{
			lightOnBool = false;
			Transform trans =	transform.FindChild("Traffic_car02");
			if(trans)
			{
				trans =	trans.transform.FindChild("backlightBoth");
				if(trans){
				lightOn 		= trans.gameObject;
				lightOnBool		= true;
				}
			}
		}

	}
	
	// Update is called once per frame
	void Update ()
	{

		
	}
	
	private void FixedUpdate()
	{
		if(!playOnStart)
		{
			return;		
		}
		
		// A zero target, which FollowWaypoint sets when there is no next waypoint, leaves the body
		// entirely to the physics engine.
		if(targetSpeed == 0)
		{
			return;
		}
		currentSpeed		= rb.velocity.magnitude;

		Vector3 distanceBetweenCar			=	HeroCarProperty.instance.transform.position - myTransform.position;
			distanceBetweenCar.y			=	0;
		if(distanceBetweenCar.sqrMagnitude	>	distanceFromHeroCarToStop)
		{
			stopCar	= true;
			
			// Once asleep the car returns here, so the stop-and-sleep work runs only once until
			// something wakes the body.
			if(rb.IsSleeping())
				return;

			if(currentSpeed != 0)
			{
				rb.velocity		=	new Vector3(0, 0, 0);
			}
			
			if(rb.angularVelocity.sqrMagnitude != 0)
			{
				rb.angularVelocity	=	new Vector3(0, 0, 0);
			}
			rb.Sleep();
			return;
		}
		stopCar	= false;
		
		if(lightOnBool)
		{

			// Light on when braking or turning at 0.5 or more, off only below 0.3. Between those
			// rates it keeps its state, which avoids flicker.
			if(	accleration < 0 || STOP_ACCELERATION || rb.angularVelocity.magnitude >= 0.5f)
			{
				if(!lightOn.activeSelf)
				{
					lightOn.SetActive(true);
				}
			}

			if(lightOnBool && accleration >= 0 && !STOP_ACCELERATION && rb.angularVelocity.magnitude < 0.3f)
			{
				if(lightOn.activeSelf)
				{
					lightOn.SetActive(false);
				}
			}
		}
		
		Vector3 localEuler				=	rb.rotation.eulerAngles;
		
		// Euler angles are 0 to 360, so a slight negative tilt reads above 355; any tilt beyond 5
		// degrees either way resets the car upright.
		if(	(localEuler.x > 5 && localEuler.x < 355)	||	(localEuler.z > 5 && localEuler.z < 355))
		{
				
			localEuler.x = 0;
			localEuler.z = 0;
			
			transform.eulerAngles = localEuler;
		}
		
		currentSpeed		= rb.velocity.magnitude;
		var measuredSpeed		= currentSpeed;
		// Speed changes only when the measured speed differs from the effective target, which is a
		// third of targetSpeed while braking.
		if(currentSpeed != 	(STOP_ACCELERATION? targetSpeed / 3 : targetSpeed))
		{	
			if((STOP_ACCELERATION? targetSpeed / 3 : targetSpeed)	>	currentSpeed)
			{
				// Accelerating clamps accleration to 0.5 to 5 and adds it to the speed each step.
				// For example, target 15, measured 10 and accleration 1 give 1.005 and then
				// 11.005, capped at the target.
				accleration			+=	0.005f;
				
				if(accleration	 < 0.5f)
				{
					accleration	= 0.5f;
				}
				else if(accleration > 5)
				{
					accleration = 	5;
				}
				
				currentSpeed		+= 	accleration;
				
				if(currentSpeed > (STOP_ACCELERATION? targetSpeed / 3 : targetSpeed))
				{
					currentSpeed = (STOP_ACCELERATION? targetSpeed / 3 : targetSpeed);
				}
			}
			else if((STOP_ACCELERATION? targetSpeed / 3 : targetSpeed)	<	currentSpeed)
			{
				// Decelerating first pulls a positive accleration to 0, then grows the per-step
				// drop by 0.0015 up to 1. The speed is floored at the target so it never
				// undershoots.
				accleration			-=	0.0015f;
				
				if(accleration	 >	0)
				{
					accleration = 0;
				}
				else if(accleration < -1)
				{
					accleration = -1;
				}
				
				currentSpeed		+= 	accleration;
				
				if(currentSpeed	<	(STOP_ACCELERATION? targetSpeed / 3 : targetSpeed))
				{
					currentSpeed = 	(STOP_ACCELERATION? targetSpeed / 3 : targetSpeed);
				}
			}
		}
		
		Vector3 myForward			=		transform.forward;
		myForward.y					= 		0;
		// Horizontal unit forward, so the written velocity has no pitch component from a tilted
		// body.
		myForward					/= 		myForward.magnitude;
		
		
		if(hitCounter <= 0)
		{
			// Velocity is rewritten only when the speed is more than 0.0001 off the effective
			// target. Upward y is zeroed while falling is kept, so the car stays grounded.
			if(currentSpeed > (STOP_ACCELERATION? targetSpeed / 3 : targetSpeed)	+	0.0001f ||
			   currentSpeed < (STOP_ACCELERATION? targetSpeed / 3 : targetSpeed)	-	0.0001f )
			{
				rb.velocity			=		new Vector3( 	myForward.x * currentSpeed,
				                                             (rb.velocity.y > 0)? 0 : rb.velocity.y, 
				                                             myForward.z * currentSpeed
				                                             );
			}
			
			
			//Rotate
			if(!STOP_ACCELERATION)
			{
				Vector3 destination			=		targetPointChase - rb.position ;
				destination.y				=		0;
				destination					/=		destination.magnitude;
				
				// After a braking episode, startCounter (set to 20) delays steering toward the
				// target for that many steps.
				if(startCounter <= 0)
				{
					if(destination.x > myForward.x + 0.00001f || destination.x < myForward.x - 0.00001f ||
					   destination.z > myForward.z + 0.00001f || destination.z < myForward.z - 0.00001f )
					{
						// The cross product's y is the sine of the heading error. It is clamped to
						// at least 0.1 in magnitude so small errors still turn, and scaled by -6.
						// For example, 0.05 becomes 0.1, giving a yaw of -0.6.
						float angleFactor		=		 Vector3.Cross(destination, myForward).y ;
						
						if(angleFactor > 0)
						{
							if(angleFactor < 0.1f)
							{
								angleFactor = 0.1f;
							}
						}
						else
						{
							if(angleFactor > -0.1f)
							{
								angleFactor = -0.1f;
							}
						}
						rb.angularVelocity 		=	new Vector3(0, angleFactor * -6 ,  0);
						
						
						
					    
					}
					else
					{
						Vector3 angularVelocity	=		rb.angularVelocity;
						angularVelocity.Set (0,0,0);
						rb.angularVelocity		=		angularVelocity;
						
						startCounter			=		0;
						
					}
				}
				else
				{
					startCounter--;
					
					if(startCounter <=  0)
					{
						startCounter = 0;
					}
				}
				
				
				
			}
			else
			{
				startCounter		=		20;
				
				if(!chaseTurnDirectionClockWise)
				{
					// Spin rate is 3 when nearly stopped, otherwise 6*(currentSpeed/maxSpeed+0.1).
					// For example, 5 of 15 gives about 2.6.
					rb.angularVelocity 		=	new Vector3(0, 6 * (measuredSpeed < 0.5f ? 0.5f : currentSpeed / maxSpeed + 0.1f) ,  0);
				}
				else
				{
					rb.angularVelocity 		=	new Vector3(0, -6 * (measuredSpeed < 0.5f ? 0.5f : currentSpeed / maxSpeed + 0.1f)  ,  0);
				}
			}
			
			// Keeps the counter from drifting below zero.
			hitCounter	=	0;
		}
		else
		{
			
			hitCounter--;
			
			//Go bacKWARDS, when collision
			
			if(measuredSpeed <= 0.5f && targetSpeed != 0 )
			{
				// When nearly stopped during the hit phase, the car backs up at 10 units per
				// second.
				rb.velocity			=		new Vector3( 	myForward.x * -10,
				                                             (rb.velocity.y > 0)? 0 : rb.velocity.y, 
				                                             myForward.z * -10
				                                             );
			}
			
			if(targetSpeed	<	0)
			{
				rb.velocity			=		new Vector3( 	myForward.x * currentSpeed,
				                                             (rb.velocity.y > 0)? 0 : rb.velocity.y, 
				                                             myForward.z * currentSpeed
				                                             );
			}
			
			
			// Keeps only the yaw spin, clearing pitch and roll.
			Vector3 hitAngularVelocity		=		rb.angularVelocity;
			hitAngularVelocity.Set (0, rb.angularVelocity.y, 0);
			rb.angularVelocity				=		hitAngularVelocity;
			
		}
	}

	void OnCollisionEnter(Collision mCollision)
	{
		if(mCollision.contacts.Length	<=0 )
			return;
		
		if (mCollision.gameObject.CompareTag ("Ground") || mCollision.contacts[0].otherCollider.isTrigger) 
			return;
		
		if(hitCounter <= 0)
		{
			// The turn direction comes from the contact normal against the direction to the chase
			// target, and is only chosen when no hit phase is running.
			chaseTurnDirectionClockWise = Mathf.Sign(Vector3.Cross(mCollision.contacts[0].normal, targetPointChase - transform.position).y ) != 1;
		}
		
		if(hitCounter <= 0 && STOP_ACCELERATION)
		{
			// The 50-step reverse phase starts only if the front trigger already had the car
			// braking.
			hitCounter				=	50;
		}

		if(	mCollision.gameObject.CompareTag ("HeroCar") || 
		   mCollision.gameObject.CompareTag ("PursuitCar")	||
		   mCollision.gameObject.CompareTag ("Police")	)
		{
			// A hit from the hero, pursuit or police car costs one health point and ends any
			// reverse phase, so normal driving resumes next step.
			healthCar--;
			hitCounter				=	0;
		}
	}

	//Don't change and user this function as it changes the values of the private variable steerAxisValue;
	internal void UpdateAxisSteer(int target)
	{
		steerAxisValue 	=	Mathf.MoveTowards(steerAxisValue, target, 5 * Time.deltaTime);
	}
	
	//Don't change it!!!
	internal void ResetSteer()
	{
		steerAxisValue = 0;
	}
	
	internal void SetTorque(float mReducedTorque)
	{
		reducedTorque = mReducedTorque;
	}
	
	
	internal void RestartCar()
	{
		SetTorque(1);
	}

	private float CurrentHealthRatio
	{
		get
		{
			// For example, 3 of a starting 5 gives 0.6.
			return healthCar / startHealth;
		}
	}
	
	public void ActivateAbuse()
	{
		if(abuseQuad != null)
		{
			if(!abuseQuad.activeSelf)
			{
				abuseQuad.SetActive (true);
				
				// Repeat calls while the quad is shown don't reschedule the 2-second hide, but the
				// sound plays on every call.
				Invoke ("DeactivateAbuse", 2f);
			}
				
		}
		AudioManager.instance.PlayTrafficSound();
	}
	
	
	public void DeactivateAbuse()
	{
		if(abuseQuad != null)
		{
			abuseQuad.SetActive (false);
				
		}
	}
}
