/*
 * Keeps a list of traffic cars paused until an object named FrontDetection enters this trigger
 * volume, then releases them all and destroys itself. Start prepares the trigger and pauses the
 * cars, and OnTriggerEnter releases them.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TrafficTriggerController : MonoBehaviour {
    public FakeCarControlScriptVelocityBased[] trafficCars;

	void Start () {
        gameObject.layer = 14;
        gameObject.name = GetType().ToString();

		// A trigger BoxCollider is added only if none exists, so an existing BoxCollider keeps
		// whatever isTrigger setting it already has.
		if (gameObject.GetComponent<BoxCollider>() == null) {
            gameObject.AddComponent<BoxCollider>();
            gameObject.GetComponent<BoxCollider>().isTrigger = true;
        }

        for (int i = 0; i < trafficCars.Length; i++) {
            if (trafficCars[i] != null) {
                trafficCars[i].playOnStart = false;
            }
        }
	}
	
	
    void OnDrawGizmos () {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(transform.position, transform.localScale);
    }

    private void OnTriggerEnter (Collider mCollider) {
        if (mCollider.gameObject.name.Equals("FrontDetection")) {
            for (int i = 0; i < trafficCars.Length; i++) {
                if (trafficCars[i] != null) {
                    trafficCars[i].playOnStart = true;
                }
            }
            // Destroying the trigger makes the release happen once, so later contacts cannot run
            // it again.
            Destroy(gameObject); // destroy after activation
        }
    }
}
