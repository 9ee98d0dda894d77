/*
 * Trigger logic for a child collider of a pursuitCarController. Any non-ground overlap stops the
 * parent's acceleration, and entering also picks a turn direction, from the two headings for
 * Police objects or from the obstacle and chase-point directions otherwise. Exiting clears the
 * stop flag.
 */
using UnityEngine;

public class NewPoliceCarRotationHandler : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // The controller is read from the direct parent, so this must sit on a child object.
        vp = transform.parent.GetComponent<pursuitCarController>();
    }
    pursuitCarController vp;

    void OnTriggerEnter(Collider mCollider)
    {

        if (mCollider.gameObject.CompareTag("Ground"))
        {
            return;
        }
        if (mCollider.gameObject.CompareTag("Police"))
        {
            // Another police car sets the direction from the two headings.
            vp.chaseTurnDirectionClockWise = Mathf.Sign(Vector3.Cross(vp.transform.forward,this.gameObject.transform.forward).y) < 0;
            vp.hitCounter = 2;
        }
        else
        {
            vp.chaseTurnDirectionClockWise = Mathf.Sign(Vector3.Cross(mCollider.gameObject.transform.position - vp.transform.position, vp.targetPointChase - this.transform.position).y) != 1;
        }
        vp.STOP_ACCELERATION = true;
        // Reset on every enter and stay frame while the overlap lasts.
        vp.stopAccelerationCounter = 0;
    }

    void OnTriggerStay(Collider mCollider)
    {

        if (mCollider.gameObject.CompareTag("Ground"))
        {
            return;
        }
        vp.STOP_ACCELERATION = true;
        vp.stopAccelerationCounter = 0;
    }

    void OnTriggerExit(Collider mCollider)
    {

        if (mCollider.gameObject.CompareTag("Ground"))
        {
            return;
        }

        // Leaving any non-ground collider clears the flag; a still-overlapping collider sets it
        // again in its next OnTriggerStay.
        vp.STOP_ACCELERATION = false;
    }
}
