using UnityEngine;

public class FakeCarControlScript : MonoBehaviour {

	//"Body Transform of the car, used to align body with wheel direction. Optional."
	[Header("Body Transform")]
	public	Transform 	carBody;
	
	[Header("Speed Variables")]
	//"Use it to change maximum speed of the car"
	public	float 		speedFactor 				= 15f;
	//"Rotational speed of the car"
	public	float 		rotSpeed 					= 100f;
	//"Deacceleration factor of the car at full brake"
	public	float		deacclerationFactor 		= 0.85f;
	
	//"Exact speed of the car, calculated and shown for Debugging purpose only"
	public	float 		actualSpeed;
	
	//Don't change it!!!
	private float		reducedTorque;
	//Don't change it!!!
	private float		steerAxisValue;
	public bool			playOnStart 				= true;
	private float 		reducedTorqueFactor 		= 2;
	public bool 		collisionHappened;
	private Rigidbody 	rb;
	private float 		torqueMagnitude 			= 1;
// Use this for initialization
	void Awake () 
	{
	
	}
	
	void Start () 
	{
		reducedTorque 		= 1;
		rb					= gameObject.GetComponent <Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () 
	{

		if(!playOnStart)
		{
			return;
		}
		
		if(Game.gameState != GameState.Running)
		{
			return;
		}
		
		// Eases torqueMagnitude toward reducedTorque at a rate of deltaTime*2; at 50 fps it closes
		// about 4% of the gap per frame.
		torqueMagnitude			= Mathf.Lerp (torqueMagnitude, reducedTorque, Time.deltaTime * reducedTorqueFactor);
		
		// With speedFactor 15 and full torque, the car moves 15 units per second.
		actualSpeed 			= speedFactor * torqueMagnitude;
		
	}
	
	private void FixedUpdate()
	{
		if(!playOnStart)
		{
			return;
		}
		if(Game.gameState != GameState.Running)
		{
			return;
		}
	
		
		// The kinematic-style MovePosition push is suspended after a hit so physics can settle the
		// car; driving resumes once its speed is at or below 1.
		if(!collisionHappened)
		{
			rb.MovePosition(transform.position + transform.forward * Time.deltaTime * actualSpeed);
		}
		else
		{
			if(rb.velocity.magnitude <= 1)
			{
				collisionHappened = false;
			}
		}
			
	}
	
	
	private void 	OnCollisionEnter(Collision mCollision)
	{
		// Ground, road and detection objects are ignored, so only real obstacles count as
		// collisions.
		if( mCollision.gameObject.CompareTag("Ground") || 
			(mCollision.gameObject.gameObject).name.Equals ("Terrain") ||
			(mCollision.gameObject.gameObject).name.Equals ("Quad 2")	||
			(mCollision.gameObject.gameObject).name.StartsWith ("road") ||
			(mCollision.gameObject.gameObject).name.StartsWith ("Road") ||
			(mCollision.gameObject.gameObject).name.Equals ("Quad 2")	||
			(mCollision.gameObject.gameObject).name.StartsWith ("road") ||
			(mCollision.gameObject.gameObject).name.StartsWith ("FrontDetection"))
			return;
		
		if(mCollision.gameObject.CompareTag("CarStop"))
		{
			reducedTorque = 0;			
		}
		
		// A car body hit cuts both values at once, so the car stops instantly rather than easing
		// down.
		if(mCollision.collider.gameObject.CompareTag("CarBody"))
		{
			reducedTorque 			= 0;
			torqueMagnitude 		= 0;
		}
		collisionHappened = true;
	}
	
	private void OnCollisionExit(Collision mCollision)
	{
		if(mCollision.gameObject.CompareTag("CarStop"))
		{
			reducedTorque = 1;			
		}
	}
	
	//Don't change and user this function as it changes the values of the private variable steerAxisValue;
	internal void UpdateAxisSteer(int target)
	{
		// Steer moves toward target by at most 5 per second, so going from -1 to 1 takes 0.4
		// seconds.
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
	
	internal void SetTorqueMagnitude(float mtorqueMagnitude)
	{
		torqueMagnitude = mtorqueMagnitude;
	}
	internal void RestartCar()
	{
		SetTorque(1);
	}
	
	/// <summary>
	/// The restart is delayed one second, and IsInvoking prevents stacking several pending
	/// restarts.
	/// </summary>
	internal void CarTriggerExit()
	{
		if(!IsInvoking("RestartCar"))
		{
			Invoke ("RestartCar",1);
		}
		collisionHappened = false;
	}
}
