/*
 * Makes the parent traffic car brake when a solid, non-ground collider enters this trigger, and
 * resume when it leaves. On entry it also chooses which way the car turns around the obstacle.
 * Car-part colliders additionally trigger the car's abuse reaction.
 */
using UnityEngine;

public class AIFrontTrigger : MonoBehaviour {

	private FakeCarControlScriptVelocityBased vp;

	
	private void Awake()
	{
		vp = transform.parent.GetComponent<FakeCarControlScriptVelocityBased>();
		
	}
	
	private void OnTriggerEnter(  Collider mCollider  )
	{
		if(mCollider.gameObject.CompareTag ("Ground") || (mCollider.isTrigger))
		{
			return;
		}
				
		if(mCollider.gameObject.name.Equals("frontcollider") || mCollider.gameObject.name.Equals("rearcollider") || mCollider.gameObject.name.Equals("midcollider"))
		{
			vp.ActivateAbuse();
		}
		
		Vector3 otherVector = mCollider.gameObject.transform.position - vp.transform.position;
		otherVector.y = 0;
		
		Vector3 currentVector = vp.targetPointChase - vp.transform.position;
		currentVector.y = 0;
		
		if(vp.hitCounter <= 0 && !vp.STOP_ACCELERATION)
		{
		// The sign of the cross product's y tells which side of the line to the chase target the
		// obstacle lies on. Mathf.Sign returns 1 for zero, so only a negative y selects clockwise.
		vp.chaseTurnDirectionClockWise = Mathf.Sign(  Vector3.Cross(otherVector.normalized, currentVector.normalized).y ) != 1;
			
		}
		vp.STOP_ACCELERATION = true;
		
	}
	
	private void OnTriggerExit(  Collider mCollider  )
	{
		if(mCollider.gameObject.CompareTag ("Ground") || (mCollider.isTrigger))
		{
			return;
		}
					
		vp.STOP_ACCELERATION = false;
		
	}
}
