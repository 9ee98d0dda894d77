/*
 * Caches the parent's VehicleParent and, on leaving a trigger, schedules DeactivateManualTurning
 * one second later unless one is already pending.
 */
using UnityEngine;

public class PoliceCarRotationHandler : MonoBehaviour {

    #region cached variables
    VehicleParent vp;
    #endregion

    #region MonoBehaviour CallBacks
    void Start () {
        vp = transform.parent.GetComponent<VehicleParent> ();
    }

    void OnTriggerEnter (Collider mCollider) {
    }

    void OnTriggerStay (Collider mCollider) {

    }


    void OnTriggerExit (Collider mCollider) {
        if (!IsInvoking ("DeactivateManualTurning")) {
            Invoke ("DeactivateManualTurning", 1f);
        }

    }

    void DeactivateManualTurning () {
        
    }
    #endregion

}
