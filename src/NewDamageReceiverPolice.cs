/*
 * Reacts to collisions of this police car. Ground, terrain and road objects, matched by tag or
 * name, are ignored, and so is everything after game over. Other hits set the controller's
 * hitCounter, and a hit on "frontcollider" picks a turn direction. A Player or HeroCar body gets a
 * horizontal push, while this car is thrown back along the contact normal.
 */
using UnityEngine;
using System;

public class NewDamageReceiverPolice : MonoBehaviour
{

    PoliceCarController vp;

    void Awake()
    {
        vp = gameObject.GetComponent<PoliceCarController>();
    }
    // Use this for initialization
    void Start()
    {

    }

    void OnCollisionEnter(Collision mCollision)
    {

        if (mCollision.gameObject.CompareTag("Ground") || mCollision.gameObject.gameObject.name.Equals("Terrain") || mCollision.gameObject.gameObject.name.Equals("Quad 2") || mCollision.gameObject.gameObject.name.StartsWith("road") || mCollision.gameObject.gameObject.name.StartsWith("Road"))
        {
            return;
        }

        if (Game.gameState == GameState.GameOver)
        {
            return;
        }
        
        if (mCollision.contacts[0].thisCollider.name.Equals("frontcollider"))
        {
            // Mathf.Sign returns 1 for zero, so only a negative y of the cross product gives a
            // clockwise turn.
            vp.chaseTurnDirectionClockWise = Mathf.Sign(Vector3.Cross(mCollision.contacts[0].normal, vp.targetPointChase - vp.transform.position).y) != 1;
        }

        vp.hitCounter = 4;
        
        if (mCollision.gameObject.CompareTag("Player") || mCollision.gameObject.CompareTag("HeroCar"))
        {
            Rigidbody playerBody = mCollision.gameObject.GetComponent<Rigidbody>();
            if (playerBody)
            {
                Vector3 normal = mCollision.contacts[0].normal;
                normal.y = 0;
                // Zeroing y keeps the push horizontal; example: a relative speed of 30 gives an
                // impulse of 0.3 times the normal.
                playerBody.AddForce(normal * mCollision.relativeVelocity.magnitude / 100, ForceMode.Impulse);
                vp.hitCounter = 4;
                vp.rb.velocity = mCollision.contacts[0].normal * -200;
            }
        }
    }
}
