/*
 * Aims a tank at the hero car and fires bombs. The tank aims at a predicted point: the hero's
 * position plus its velocity times a lead time. Newton's method solves the launch angle that sends
 * a shell at speed v through that point. The turret turns toward it and the gun pitches to that
 * angle. While the turret already faces the target, a frame counter runs down and a bomb is
 * launched when it hits zero, provided a raycast on the mask finds nothing in the way.
 */
using UnityEngine;

public class tankBlastAim : MonoBehaviour
{
	public GameObject tankCap, tankGun, target;
	public GameObject bombPrefab;
	public float tankFireDistance = 200;
	public bool considerVehicleVelocity = true;
	public GameObject AimPointer;

	public LayerMask mask;
	private RaycastHit rayHit;
	
	private Vector3 position = Vector3.zero, tankCaptransformposition = Vector3.zero, tankCapeulerangles = Vector3.zero, tankGuneulerangles = Vector3.zero;
	void Start()
	{
		tankShootSource = GetComponent<AudioSource> ();
		position = transform.position;
		tankCaptransformposition = tankCap.transform.position;
		if (!target) target = HeroCarProperty.instance.gameObject;
	}
	public bool isHomeScreen;
	public bool isDynamicTank;
	public int coolOfCounter= 120;
	public AudioSource tankShootSource;
	
	
	void Update()
	{
		if( !Game.isCarMode )
		{
			return;
		}
		
		if( !isHomeScreen )
		{
			if( Game.gameState != GameState.Running || Game.deathByWater )
			{
				return;
			}
		}

		if( GameManager.instance && !GameManager.instance.AllowEnemyActivity() )
		{
			return;
		}

		if (isDynamicTank) position = transform.position;
		if (isHomeScreen && coolOfCounter == 60)
		{
			target.transform.Rotate(0, Random.Range(0,30), 0);
			target.transform.position = new Vector3 (target.transform.position.x,Random.Range(-20,20), target.transform.position.z);

		}

		float leadTime = 5.0f;
		// Integer car index divided by 16.0f: index 8 gives 5 - 1 = 4 seconds of lead, index 16
		// gives 3.
		leadTime = 5.0f-2*(Game.currentCarIndex/16.0f);
		
		Vector3 travelerPos = HeroCarProperty.instance.position + 
			( !considerVehicleVelocity ? Vector3.zero : HeroCarProperty.instance.vp.rb.velocity * leadTime);
		
		float targetDist;
		targetDist = ( travelerPos - position ).magnitude;

		float targetDistHero;
		targetDistHero = ( HeroCarProperty.instance.position - position ).magnitude;
		
		// Holds fire when both the hero and its predicted point are out of range, or when the hero
		// is within 10 units.
		if( ( targetDistHero > tankFireDistance && targetDist > tankFireDistance ) || targetDistHero < 10.0f )
		{
			return;
		}
		
		
		float v = 100f;
		if (isHomeScreen) v = 1700f;
		
		float g = 0.5f;
		float theta = 0;
		
		if (isDynamicTank) tankCaptransformposition = tankCap.transform.position;
		
		Vector3 dir = travelerPos - tankCaptransformposition;
		dir /= dir.magnitude;
		
		Vector3 direction = travelerPos - tankCaptransformposition;
		float height = direction.y; 
		direction.y = 0;
		float range = direction.magnitude;
		
		theta = calculateTheta(range, height, v);

		direction = Vector3.Normalize( direction );
		
		// Brings theta into -360 to 360, then into -180 to 180; a value above 90, such as 120, is
		// then folded to 60.
		for( ; theta > 360f;	theta -= 360f );
		for( ; theta < -360f;	theta += 360f );
		
		if( theta > 180f )
		{
			theta -= 360f;
		}
		else if ( theta < - 180f )
		{
			theta += 360f;
		}
		
		if( theta > 90f )
		{
			theta = 180f - theta;
		}
		else if( theta < -90f )
		{
			theta = 180f - theta;
		}
		
		// Negated because a positive Euler x rotation in Unity pitches the forward axis downward.
		theta *= -1f;
		
		Vector3 capRotation = tankCap.transform.eulerAngles;
		Vector3 capForward = new Vector3( Mathf.Sin( capRotation.y * Mathf.Deg2Rad ), 0, Mathf.Cos ( capRotation.y * Mathf.Deg2Rad ) );
		capForward /= capForward.magnitude;
		
		// Uses the cap's yaw from before this frame's LookAt, so firing needs the turret already
		// within about 8 degrees of the target, facing either way.
		float canFire = Vector3.Dot ( direction, capForward );

		if( canFire >= 0.99f || canFire <= -0.99f ) // Canshoot
		{

			Vector3 lookPoint = travelerPos;
			lookPoint.y = tankCap.transform.position.y;
			tankCap.transform.LookAt( lookPoint );
			
			Vector3 gunRotation = tankGun.transform.eulerAngles;
			
			if( direction.magnitude != 0 )
			{
				tankGun.transform.eulerAngles = new Vector3( theta, gunRotation.y, gunRotation.z );
			}
			else
			{
				tankGun.transform.eulerAngles = new Vector3( 0, gunRotation.y, gunRotation.z );
			}
			
			dir = new Vector3( dir.x, dir.y, dir.z);
			
			// Post-decrement: starting from 120, a shot comes after 121 aligned frames. The reset
			// to 120 below also happens when the raycast blocks the shot.
			if( coolOfCounter-- == 0 )
			{
				var heading = travelerPos - tankCap.transform.position;
				var distance = heading.magnitude;
				var rayDirection = heading / distance; 
				Ray ray = new Ray( tankCap.transform.position, rayDirection );
				
				// The ray is cast from the turret toward the target, using the mask, and any hit
				// prevents the shot.
				if (!Physics.Raycast( ray, out rayHit, distance, mask ) )
				{
					GameObject bomb = Instantiate( bombPrefab,tankCap.transform.position, Quaternion.LookRotation( dir )) as GameObject;
					
					Rigidbody bombBody = bomb.GetComponent<Rigidbody>();
					
					ChopperBomb cb = bomb.GetComponent<ChopperBomb>();

					    if (isHomeScreen)
					    {
						    bomb.transform.localScale = new Vector3(20.0f, 20.0f, 20.0f);
					    }
					
					    // The bomb gets horizontal speed v and vertical speed v times the tangent
					    // of the elevation.
					    direction.y = Mathf.Tan(theta * Mathf.Deg2Rad) * -1;
					    bombBody.velocity = (direction ) * v;
					
					    // The predicted point is marked with AimPointer, and the bomb receives
					    // that Transform.
					    AimPointer.transform.position = new Vector3(travelerPos.x, travelerPos.y, travelerPos.z);

					    cb.tankerAimPointerTransform = AimPointer.transform;
						    
					    if (tankShootSource && Game.musicOn == 1 )
					    {
					        tankShootSource.Play();
					    }
				}
				coolOfCounter = 120;
			}
		}
		else
		{
			Vector3 lookPoint = travelerPos;
			lookPoint.y = tankCap.transform.position.y;
			tankCap.transform.LookAt( lookPoint );
			if( direction.magnitude != 0 )
			{
				tankGun.transform.eulerAngles = new Vector3( theta, tankGun.transform.eulerAngles.y, tankGun.transform.eulerAngles.z);
			}
			else
			{
				tankGun.transform.eulerAngles = new Vector3( 0, tankGun.transform.eulerAngles.y, tankGun.transform.eulerAngles.z);
			}
		}
	}

	/// <summary>
	/// Newton iteration from 0 radians, at most 100 steps. It stops once the residual lies within
	/// ±0.5 or the derivative is zero, and returns degrees.
	/// </summary>
	float calculateTheta(float x, float y, float v)
	{
		float theta = 0.0f;
		int counter = 100;
		while(counter-- > 0){
			float residual = firstFunction(x, y, v, theta);
			float derivative = secondFunction(x, y, v, theta);
			if(residual < 0.5f && residual > -0.5f) break;
			if(derivative == 0) break;
			
			theta -= residual/derivative;
		}
		return theta * Mathf.Rad2Deg;
	}

	float firstFunction(float x, float y, float v, float angle)
	{
		float cosAngle = Mathf.Cos(angle);
		float sinAngle = Mathf.Sin(angle);
		// Trajectory equation y = x tanθ - g x² / (2 v² cos²θ), multiplied through by 2 v² cos²θ.
		// Its value is zero when a shell launched at angle θ passes through (x, y); -gravity.y
		// supplies a positive g.
		return Physics.gravity.y * -1 * x * x + 2 * y * v * v * cosAngle * cosAngle - 2 * x * v * v * cosAngle * sinAngle;
	}

	float secondFunction(float x, float y,float v,  float angle)
	{
		float cos2Angle = Mathf.Cos(2*angle);
		float sin2Angle = Mathf.Sin(2*angle);
		// Derivative of the trajectory equation with respect to the angle, using cos² and sin·cos
		// rewritten with double angles.
		return -2 * y * v * v * sin2Angle - 2 * x * v * v * cos2Angle;
	}
	
}
