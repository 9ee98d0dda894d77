/*
 * Keeps a horizontal target position for this object. SetOffset sets the target to the current x
 * plus the offset and raises moveHouse, while SetPositionX shifts the object at once and resets
 * the target to where it now stands.
 */
using UnityEngine;

public class MoveAreaHouse : MonoBehaviour {
	
	public float OffsetX = 0;

	private Vector3 targetPosition;
	

	public bool			moveHouse = false;

	// Use this for initialization
	void Start () {
		targetPosition = transform.position;

		Debug.Log ("MoveAreaHouse" + gameObject.name);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SetOffset( float mValue )
	{
		OffsetX = mValue;
		
		// The offset is applied from the current position, not the previous target: at x 10, an
		// offset of -65 gives a target of -55.
		targetPosition = transform.position;
		targetPosition.x += OffsetX;
		moveHouse = true;
		
	}
	
	public void SetPositionX( float setValueX )
	{
		Vector3 currBuildingPos = transform.position;
		currBuildingPos.x += setValueX;
		transform.position = currBuildingPos;
		
		targetPosition = transform.position;
	}
}
