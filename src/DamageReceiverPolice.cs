/*
 * On a police car, ignores ground-like objects, matched by tag or by name, and any hit after game
 * over. When it strikes the player, it gives the player's rigidbody an impulse equal to a tenth of
 * the relative speed along the contact normal.
 */
using UnityEngine;

public class DamageReceiverPolice : MonoBehaviour {
    VehicleParent vp;

    void Awake () {
        vp = this.gameObject.GetComponent<VehicleParent> ();
    }

    // Use this for initialization
    void Start () {
	
    }

    #region OnCollisionEnter Method
    void OnCollisionEnter (Collision mCollision) {
        if (mCollision.gameObject.CompareTag ("Ground")
            || mCollision.gameObject.gameObject.name.Equals ("Terrain")
            || mCollision.gameObject.gameObject.name.Equals ("Quad 2")
            || mCollision.gameObject.gameObject.name.StartsWith ("road")
            || mCollision.gameObject.gameObject.name.StartsWith ("Road"))
        {
            return;
        }
        if (Game.gameState == GameState.GameOver) {
            return;
        }
        if (mCollision.gameObject.CompareTag ("Player")) {
            Rigidbody playerBody = mCollision.gameObject.GetComponent<Rigidbody> (); 
            if (playerBody) {
                Vector3 hitPlane = mCollision.contacts[0].normal;
                // Zeroing y keeps the push horizontal; on sloped contacts this also shortens the
                // push.
                hitPlane.y = 0;
                playerBody.AddForce (hitPlane * mCollision.relativeVelocity.magnitude / 10f, ForceMode.Impulse);
            }
        }
    }
    #endregion

}
