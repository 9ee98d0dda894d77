/*
 * Keeps an object resting on the ground. Each frame while the game runs, it casts a ray along its
 * own negative up axis and moves to 0.15 above the hit, keeping its x and z; setting stopRaycast
 * freezes it in place.
 */
using UnityEngine;

public class GroundPoint : MonoBehaviour
{
	Ray ray;
	RaycastHit rayHit;

	public LayerMask mask;
	public bool stopRaycast;
	Vector3 newPosition;

	// Use this for initialization
	void Start()
	{
		gameObject.name = GetType().ToString();
		transform.localScale = Vector3.one;
	}

	// Update is called once per frame
	void Update()
	{
		if (stopRaycast) { return; }
		if (Game.gameState != GameState.Running)
		{
			return;
		}
		ray = new Ray(transform.position, transform.up * -1);
		if (Physics.Raycast(ray, out rayHit, 500, mask))
		{
			newPosition = rayHit.point + new Vector3(0, 0.15f, 0);

			newPosition.x = transform.position.x;
			newPosition.z = transform.position.z;

			transform.position = newPosition;
		}
	}
}
