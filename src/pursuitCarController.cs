/*
 * Drives an AI car through VehicleParent while the game is running. Each physics step compares the
 * Rigidbody speed with targetSpeed and sets full throttle or full brake. A pursuit car also steers
 * toward targetPointChase. Collisions with anything but ground, roads or the destination set
 * hitCounter, which pauses chase steering for a few steps. If a pursuit car stalls, it steers a
 * fixed turn whose side is picked from the last front-collider hit. Update lifts cars that fall
 * below y -100.
 */
using UnityEngine;
using UnityEngine.UI;


public class pursuitCarController : MonoBehaviour {
	
	public VehicleParent vp;

	/// <summary>
	/// Captured in Start from healthPursuitCar, as the denominator of CurrentHealthRatio.
	/// </summary>
	float startHealth ;
	public Slider healthSlider;
	[Header ("Speed Variables")]
	public bool pursuitCar = true;
	public float healthPursuitCar = 5.0f;
	public bool carExploded = false;
	public float steer;
	public bool playOnStart = true;

	private Transform myTransform;
	private Quaternion targetRotation;
	public Rigidbody rb;
	public bool collisionHappened = false;
	
	public bool chaseTurnDirectionClockWise = true;
	public bool STOP_ACCELERATION = false;
	
	public Vector3 targetPointChase = new Vector3(0, 0, 0);
	public int startCounter = 0;

	/// <summary>
	/// Shared by all instances: each car's Start takes the next value, so hitPosition cycles 0, 1,
	/// 2, 3, 0 across cars.
	/// </summary>
	public static int side = 0;
	public int hitCounter = 0;
	public int hitPosition = 0;
	

	public int pursuitCarSpeedIncreaseCounter = 0;

	public Transform target;
	

	public VehicleWaypoint ckPtTriggerPursuit;
	
	public bool resetCar;
	
	public float targetSpeed;
	public float currentSpeed;
	public int stopAccelerationCounter = 0;
	
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
		targetRotation = Quaternion.identity;

		vp = gameObject.GetComponent<VehicleParent>();
		
		rb = gameObject.GetComponent<Rigidbody>();

	
		if( AllWayPoints.allWPStatic != null && AllWayPoints.allWPStatic.Length > 0 )
		{
			ckPtTriggerPursuit = AllWayPoints.allWPStatic[ Random.Range(0, AllWayPoints.allWPStatic.Length)];
		}
		
		hitPosition = side % 4;
		side ++;
		startHealth = healthPursuitCar;
		
		stopAccelerationCounter = 0;
		
	}

    void Update()
    {
		if( Game.gameState != GameState.Running )
		{
			return;
		}
	
    	Vector3 currPos = transform.position;
    	
    	// Recovery from a fall: the car goes to y 5 and stops, and a hitCounter of 3 holds off
    	// chase steering for three physics steps.
    	if( currPos.y <= -100 )
    	{
    		//place at new position
    		
    		transform.position = new Vector3( transform.position.x, 5, transform.position.z );
    		targetSpeed = 0;
    		
    		hitCounter = 3;
    		
    		rb.velocity = new Vector3( 0, 0, 0 );
    	}
    }
    
	
	// Update is called once per frame
	void FixedUpdate () {
		
		if( Game.gameState != GameState.Running )
		{
			return;
		}

		// Retries the waypoint pick for cars whose Start ran before any waypoints existed.
		if( ckPtTriggerPursuit == null && AllWayPoints.allWPStatic != null && AllWayPoints.allWPStatic.Length > 0 )
		{
			ckPtTriggerPursuit = AllWayPoints.allWPStatic[ Random.Range(0, AllWayPoints.allWPStatic.Length)];
		}
		
		// Counts down the 8 steps set by the stall recovery and then clears STOP_ACCELERATION.
		if( stopAccelerationCounter > 0 )
		{
			stopAccelerationCounter --;
			
			if( stopAccelerationCounter == 0 )
			{
				STOP_ACCELERATION = false;
			}
		}
	
		if( pursuitCar == true && carExploded == true && ckPtTriggerPursuit == null )
		{
			targetSpeed = 0;
		}

		if( !playOnStart ) return;
        
        currentSpeed = rb.velocity.magnitude;
        
        float velFactor = 1;
        
        if( target )
        {
        	Vector3 toTarget = target.position - transform.position;
			// velFactor holds the squared distance to the target here and is turned into a
			// multiplier below: a catch-up factor for non-pursuit cars, 1 for pursuit cars.
			velFactor = toTarget.sqrMagnitude;
        }
        
        if( !pursuitCar )
        {
        	// A non-pursuit car more than 200 units from its target aims for 2.1 times targetSpeed
        	// to catch up; pursuit cars use targetSpeed as is.
        	if( velFactor > (200*200) )
        		velFactor = 2.1f;
        	else
        		velFactor = 1.0f;
        }
        else
        	velFactor = 1.0f;
        
       	// Bang-bang control: throttle or brake is always fully on or fully off, and the previous
       	// setting stays when the speeds match.
       	if( currentSpeed != targetSpeed)
       	{
			if( (targetSpeed * velFactor) > currentSpeed)
			{
				vp.SetAccel(1);
				vp.SetBrake(0);
			}
			else if( (targetSpeed * velFactor) < currentSpeed)
			{
				vp.SetAccel(0);
				vp.SetBrake(1);
			}
		}

		if( hitCounter <= 0 )
		{
        	if( currentSpeed != targetSpeed * velFactor && !pursuitCar )
        	{
        		vp.SetSteer(0);
        	}
			
			if( pursuitCar == true )
			{
				if( STOP_ACCELERATION == false )
				{
                Vector3 targetVec = targetPointChase - myTransform.position;
					targetVec.y = 0;
					
					Vector3 currForward = transform.forward;
					currForward.y = 0;
					
					if( startCounter <= 0 )
					{
						if( targetVec.normalized != currForward.normalized )
						{
							// Steer is the negated y of the cross product. A target 90 degrees to
							// the right of forward gives a y of -1, so steer is 1.
							vp.SetSteer( Vector3.Cross( targetVec.normalized, currForward.normalized ).y * -1);
						}
						else
						{
							vp.SetSteer(0f);	
							startCounter = 0;
						}
					}
					else
					{
						startCounter --;
						
						if( startCounter <= 0 )
						{
							startCounter = 0;
						}
					}
					
					
					
					// Stall recovery: the car is under 0.5 while still meant to move, so it turns
					// a fixed 0.3 toward the side chosen in OnCollisionEnter for 8 steps.
					if( targetSpeed != 0 && currentSpeed <= 0.5f )
					{
						if( !chaseTurnDirectionClockWise)
						{
							vp.SetSteer( 0.3f );
						}
						else
						{
							vp.SetSteer( -0.3f );
						}
                        
                        stopAccelerationCounter = 8;
                        STOP_ACCELERATION = true;
					}
				}
				else
				{
					// Keeps startCounter at 8 while STOP_ACCELERATION holds, so chase steering
					// returns only 8 steps after it clears.
					startCounter = 8;
					if( !chaseTurnDirectionClockWise )
					{
						vp.SetSteer( 0.3f );
					}
					else
					{
						vp.SetSteer( -0.3f );
					}	
				}
					
			}
			
			
			
			
			// Clamps a negative count left by the decrement below back to zero.
			hitCounter = 0;
			
			
			if( pursuitCar == true )
			{
				if( pursuitCarSpeedIncreaseCounter <= 0 )
				{
					pursuitCarSpeedIncreaseCounter = 0;
				}
				else
				{
					pursuitCarSpeedIncreaseCounter --;
				}
			}
		}
		else
		{
			// Chase steering stays paused while the count runs down from the 8 set on a collision;
			// only the stall turn may still apply.
			hitCounter --;
			
			if( pursuitCar == true && currentSpeed <= 0.5f && targetSpeed != 0 )
			{
				if( !chaseTurnDirectionClockWise)
				{
					vp.SetSteer( 0.3f );
				}
				else
				{
					vp.SetSteer( -0.3f );
				}
			}
		}

	}
	
	
	void    OnCollisionEnter( Collision mCollision )
	{
		// Contacts with the ground, roads, terrain or the destination are not treated as hits.
		if( mCollision.gameObject.CompareTag( "Destination" ) || mCollision.gameObject.CompareTag( "Ground" ) ||
		    mCollision.gameObject.name.Equals("Terrain") || mCollision.gameObject.name.Equals("Quad 2") ||
		    mCollision.gameObject.name.StartsWith("road") || mCollision.gameObject.name.StartsWith("Road") )
	    {
		    return;
	    }

		if( mCollision.contacts[0].thisCollider.name.Equals("frontCollider") )
		{
			// Mathf.Sign gives 1 for zero or positive values, so a clockwise turn, steering -0.3,
			// is chosen only when the cross product's y is negative.
			chaseTurnDirectionClockWise = Mathf.Sign(Vector3.Cross(mCollision.contacts[0].normal, targetPointChase - transform.position).y) != 1;
		}

		hitCounter = 8;
	}
	
	void    invokeResetCar()
	{
		resetCar = true;
		
		if( ScoreVelrinorManager.instance != null )
		{
			ScoreVelrinorManager.instance.chkPointCount ++;
		}
	}
	
	void	invokeGameOver()
	{
		GameManager.instance.GameOver(false);
	}
	
	void	OnCollisionExit( Collision mCollision)
	{
		if( mCollision.gameObject.CompareTag( "Destination" ) || mCollision.gameObject.CompareTag( "Ground" ) ||
		    mCollision.gameObject.name.Equals("Terrain") || mCollision.gameObject.name.Equals("Quad 2") ||
		    mCollision.gameObject.name.StartsWith("road") || mCollision.gameObject.name.StartsWith("Road") )
	    {
		    return;
	    }

		if( Game.gameState == GameState.GameOver )
			return;
		
	}
	
	public float CurrentHealthRatio
	{
		// Example: 2.5 health left of a starting 5 gives 0.5.
		get { return healthPursuitCar / startHealth; }
	}


	


	
	void	DeactivateSlider()
	{
		
	}
	
}
