/*
 * Stops the parent AI car when this sensor box, placed ahead of the car, enters a "CarStop"
 * trigger. It disables AI and input and applies full brakes. On leaving, the stop object is
 * destroyed and FollowAI is re-enabled three seconds later.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class OtherCarDetection : MonoBehaviour
{
	VehicleParent vp;
	FollowAI parentFollowAI;
	BasicInput basicInput;

	void Awake ()
	{
		// The sensor sits 5 units ahead of the car and 0.2 up.
		transform.localPosition = new Vector3(0, 0.2f, 5);
		vp = transform.parent.GetComponent<VehicleParent>();
		parentFollowAI = transform.parent.GetComponent<FollowAI>();
		basicInput = transform.parent.GetComponent<BasicInput>();
	}

	// Use this for initialization
	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

	void OnTriggerEnter(Collider mCollider){
		if(mCollider.gameObject.CompareTag("CarStop")) {
			parentFollowAI.enabled = false;
			basicInput.enabled = false;
			vp.SetAccel(0);
			vp.SetBrake(1);
			vp.SetSteer(0);
			vp.SetEbrake(1);
		}

	}

	void OnTriggerExit(Collider mCollider){
		if (mCollider.gameObject.CompareTag("CarStop")) {
			Destroy(mCollider.gameObject);
			Invoke("EnableInputComponents", 3f);
		}			
	}

	void EnableInputComponents(){
		parentFollowAI.enabled = true;
		basicInput.enabled = false;
	}
}
