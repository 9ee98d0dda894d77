/*
 * A trigger under the hero car. When it touches water, it hides and disables the water object,
 * hides the health bar, marks death by water and calls game over 2.5 seconds later. The other
 * trigger callbacks return early for trigger colliders.
 */
using UnityEngine;

public class HeroCarRotationHandler : MonoBehaviour {
    #region cached variables
    VehicleParent vp;
    #endregion

    #region MonoBehaviour CallBacks
    // Use this for initialization

    void Start () {
        // Expects the parent object to carry the VehicleParent.
        vp = transform.parent.GetComponent<VehicleParent> ();
    }

    void OnTriggerEnter (Collider mCollider) {
        if (mCollider.gameObject.CompareTag ("Water")) {
            mCollider.gameObject.SetActive (false);
            mCollider.enabled = false;
            DamageReceiver.instance.healthBar.gameObject.SetActive (false);
            Invoke ("InvokeGameOver", 2.5f);
            Game.deathByWater = true;
            return;
        }
        if (mCollider.isTrigger) {
            return;
        }
    }

    void OnTriggerStay (Collider mCollider) {
        if (mCollider.isTrigger) {
            return;
        }
    }


    void OnTriggerExit (Collider mCollider) {
        if (mCollider.isTrigger) {
            return;
        }
    }

    void InvokeGameOver () {
        GameManager.instance.GameOver (true);
    }
    #endregion

}
