using UnityEngine;

public class RaycastScript : MonoBehaviour 
{
	public static RaycastScript instance;
	
	public Vector3 targetPos;

	public float speed = 10.0f;
	
	private Vector3 startPos;
	
	public bool destinationReached = false;

	internal int houseSelected;
	
	public bool canAnimate = false;
		
	// Use this for initialization
	void Awake () 
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		startPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public	void	TargetPosition( Transform mTarget )
	{
		canAnimate = true;
		
		// The target is a point 25 units along the target's local x and 2.5 up, in world space.
		targetPos = mTarget.TransformPoint( 25, 2.5f, 0 );
		
		destinationReached = false;
	}
	
	void	OnDestroy()
	{
		instance = null;
	}
}
