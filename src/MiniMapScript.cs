/*
 * Projects world positions into the minimap's 2D space around the followed car; LateUpdate
 * refreshes a basis from the car's axes, which markers then use through the static instance.
 */
using UnityEngine;

public class MiniMapScript : MonoBehaviour {

	static public MiniMapScript instance;
	public bool lockMapRotation =false;
	public Transform target;
	public float zoom = 5f;
	private Vector2 xRotation = Vector2.right;
	private Vector2 yRotation = Vector2.up;
	public bool clampCircular = true;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		target = HeroCarProperty.instance.transform;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		if(lockMapRotation)
			return;

		// While locked, the basis keeps its last values, initially right and up.
		xRotation = new Vector2(target.right.x,-target.right.z);
		yRotation = new Vector2(-target.forward.x,target.forward.z);
	}

	public Vector2 GetTransformPoint(Vector3 mPosition)
	{
		Vector3 diff = mPosition - target.position;
		// With the car facing world +z the basis is (1,0) and (0,1), so an object 2 units ahead
		// becomes (0,2), then (0,10) at zoom 5.
		Vector2 target2DDiff = diff.x * xRotation;

		target2DDiff += diff.z * yRotation;

		target2DDiff *= zoom;

		return target2DDiff;
	}

	public Vector2 ClampInBounds(Vector2 point)
	{
		Rect bounds = GetComponent<RectTransform>().rect;

		if(!clampCircular)
		{
			point = Vector2.Max(point,bounds.min);
			point = Vector2.Min(point,bounds.max);

			return point;
		}

		// Circular mode ignores the rect size and caps the distance from centre at 64.
		Vector2 newPoint = Vector2.ClampMagnitude(point, 64f);

		return newPoint;
	}

	public Vector3 GetTransformRotation(Vector3 mRotation)
	{
		if(lockMapRotation)
			return new Vector3(0,0, mRotation.y );

		return new Vector3(0,0,target.eulerAngles.y - mRotation.y);
	}

	void OnDestroy()
	{
		instance = null;
	}
}
