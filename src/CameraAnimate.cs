/*
 * Flies the main camera between menu views. SetState records the camera's current position and the
 * time, and picks a state. Each Update then picks the target for that state and moves the camera
 * there: along a one-second arc, or in a straight line at moveSpeed for the garage. It also slides
 * the viewport's left edge toward a per-state value and aims at targetObject. After a SetState,
 * once the camera's x comes within 0.1 of the target's, the static CamAnimationFinished event
 * fires once with the state number.
 */
using UnityEngine;

public class CameraAnimate : MonoBehaviour 
{
	public static CameraAnimate instance;
	
	private Vector3 targetPos;
	private Quaternion targetRot;

	public delegate void OnCameraAnimationFinish(int animID);
	public static event OnCameraAnimationFinish CamAnimationFinished;
	
	public int camAnimState = 0;		// 0 = main menu state, 1 = stageSelect, 2 = garage

	
	void Awake()
	{
		instance = this;
	}

	private float targetAlpha;

	public Transform targetObject;
	public Transform levelTarget;
	public Transform garageTarget;
	public Transform startTarget;
	
	public float rotSpeed = 2f;
	public float moveSpeed = 30.0f;

	private bool	animationStarted = false;
	private float   startTime = 0.0f;
	
	private float targetRectX;
	private float currentRectX;

	public float garageViewPort = 0.25f;
	public float mainMenuViewPort = 0.1f;
	
	private Vector3 center;

	private Vector3 initPos;
	
	void Start()
	{
		// Starting point for the first arc; SetState overwrites it with the camera's actual
		// position.
		initPos = new Vector3 (3, 2, -50);
	}
	
	void Update()
	{

		if( camAnimState == 0 )
		{
			targetPos = startTarget.transform.position; 
			targetRectX = mainMenuViewPort;
		}
		else if( camAnimState == 1 )
		{
			targetPos = startTarget.transform.position;
			targetRectX = 0f;
		}
		else if( camAnimState == 2 )
		{
			targetPos = garageTarget.position;
			targetRectX = garageViewPort;
		}
		
		// Example: initPos (3,2,-50) and target (3,2,-30) give midpoint (3,2,-40), shifted to
		// (2,1,-41). Without the shift the two relative vectors would be exact opposites, which
		// leaves the plane of the Slerp arc undetermined.
		center = ( initPos + targetPos ) * 0.5f;
		
		// Shift the center by one unit on each axis.
		center -= Vector3.one;
		
		// interpolate over the arc relative to center.
		Vector3 riseRelCenter = initPos - center;
		Vector3 setRelCenter  = targetPos - center;
		
		// The fraction of the animation that has happened so far is
		// equal to the elapsed time divided by the desired time for
		// the total journey.
		float fracComplete = ( Time.time - startTime ) / 1f;
			
			// Vector3.Slerp clamps its fraction to 1, so after one second the camera holds at the
			// target; before any SetState, startTime is 0 and the camera starts there.
			if( camAnimState != 2 )
			{
				transform.position = Vector3.Slerp( riseRelCenter, setRelCenter, fracComplete );
				transform.position += center;
			}
			else
			{
					transform.position = Vector3.MoveTowards( transform.position, targetPos, Time.deltaTime * moveSpeed );
			}
		
		// Moves 0.5 viewport units per second, so 0.1 to 0.25 takes 0.3 s.
		currentRectX = Mathf.MoveTowards( currentRectX, targetRectX, Time.deltaTime * 0.5f );
		
		transform.LookAt( targetObject );
		
		Camera.main.rect = new Rect( currentRectX, 0, 1, 1 );
		
		if( transform.position.x >= targetPos.x - 0.1f && animationStarted )
		{
			if( CamAnimationFinished != null )
				CamAnimationFinished( camAnimState );
			
			animationStarted = false;
		}
		
	}

	
	internal void	 ResetCamera()
	{
		enabled = true;
		
		GaragePodiumRotator garagePodRotator = gameObject.GetComponent<GaragePodiumRotator>();
		
		garagePodRotator.enabled = false;
	}

	
	void AdjustAspectRatio () {
		
		float screenAspect = Camera.main.aspect;
		
		if (screenAspect > 1.7f) {
			Camera.main.fieldOfView = 35;
		}
		else if( screenAspect >= 1.6f ) {
			Camera.main.fieldOfView = 39;
		}
		else if (screenAspect >= 1.3f) {
			Camera.main.fieldOfView = 46;
		}
		else {
			Camera.main.fieldOfView = 41;
		}
		
	}
	

	internal void SetState(int mState)
	{
		camAnimState = mState;
		
		animationStarted = true;
		
		initPos = transform.position;
		startTime = Time.time;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
}
