/*
 * Orbits this transform around a target, combining auto rotation, mouse drag and scroll zoom.
 * Update feeds auto rotation into velocityX and handles the R key toggle and the Left Shift speed
 * boost. LateUpdate adds drag input, turns the velocities into yaw and pitch, clamps the pitch,
 * places the transform at the set distance and height from the target and then damps the
 * velocities. WheelContact is a plain data holder for one wheel's contact with the ground.
 */
using UnityEngine;

public class GaragePodiumRotator : MonoBehaviour
{
	public float autoRotateSpeed = 1;
	public float autoRotateSpeedFast = 5;
	float autoRotateValue = 1;
	public Transform target;
	public float distance = 1.5f;
	public float height = 1;

	public bool autoRotateOn;
	public bool autoRotateReverse;
	float originalAutoRotateSpeed;

	public float xSpeed = 1;
	public float ySpeed = 1;

	public float yMinLimit = -20;
	public float yMaxLimit = 80;
	public float xMinLimit = -20;
	public float xMaxLimit = 80;

	public float distanceMin = 1;
	public float distanceMax = 3;

	public float smoothTime = 2f;

	float xAngle;
	float rotationYAxis = 0.0f;
	float rotationXAxis = 0.0f;

	float velocityX = 0.0f;
	float velocityY = 0.0f;
	public float autoTimer = 5;
	bool faster;
	/// <summary>
	/// rkeyActive remembers the R toggle, so releasing Shift returns auto rotation to whatever R
	/// last set.
	/// </summary>
	bool rkeyActive;

	Vector3 startTouchPos;
	Vector3 deltaPos;
	Rect touchArea;

	void Start()
	{
		rkeyActive = autoRotateOn;
		autoRotateValue = 1;
		Vector3 angles = transform.eulerAngles;
		rotationYAxis = angles.y;
		rotationXAxis = angles.x;
		originalAutoRotateSpeed = autoRotateSpeed;
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;

		// Only pointer positions to the right of the first quarter of the screen feed the drag.
		touchArea = new Rect(Screen.width * 0.25f, 0, Screen.width, Screen.height);
	}

	void Update()
	{
		if (autoRotateOn)
		{
			velocityX += autoRotateSpeed * autoRotateValue * Time.deltaTime;
		}

		if (Input.GetKeyUp("r") && !autoRotateOn)
		{
			autoRotateOn = true;
			rkeyActive = true;
		}
		else if (Input.GetKeyUp("r") && autoRotateOn)
		{
			autoRotateOn = false;
			rkeyActive = false;
		}

		// Holding Left Shift forces fast auto rotation; on release the speed resets, and rotation
		// stops unless R had turned it on.
		if (Input.GetKeyDown(KeyCode.LeftShift) && !faster)
		{
			faster = true;
			autoRotateSpeed = autoRotateSpeedFast;
			autoRotateOn = true;
		}
		if (Input.GetKeyUp(KeyCode.LeftShift) && faster)
		{
			faster = false;
			autoRotateSpeed = originalAutoRotateSpeed;
			if(!rkeyActive)
				autoRotateOn = false;
		}

		if (autoRotateReverse)
		{
			autoRotateValue = -1;
		}
		else
		{
			autoRotateValue = 1;
		}
	}

	void LateUpdate()
	{
		// Don't do anything if target is not defined 
		if (target != null)
		{
			if (touchArea.Contains(Input.mousePosition))
			{
				if (Input.GetMouseButtonDown(0))
				{
					startTouchPos = Input.mousePosition;
				}

				if (Input.GetMouseButton(0))
				{
					// The delta is measured from the previous frame because startTouchPos is reset
					// each frame; a 50 px move with xSpeed 1 adds 50*0.1*0.02 = 0.1 degrees to
					// velocityX.
					deltaPos = Input.mousePosition - startTouchPos;
					deltaPos *= 0.1f;

					velocityX += xSpeed * deltaPos.x * 0.02f;
					velocityY += ySpeed * deltaPos.y * 0.02f;

					startTouchPos = Input.mousePosition;
				}

				if (Input.GetMouseButtonUp(0))
				{
					deltaPos = Vector3.zero;
				}
			}

			rotationYAxis += velocityX;
			rotationXAxis -= velocityY;

			// Pitch is clamped between yMinLimit and yMaxLimit, while yaw is left unbounded.
			rotationXAxis = ClampAngle(rotationXAxis, yMinLimit, yMaxLimit);
			Quaternion fromRotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);
			Quaternion toRotation = fromRotation;

			// Each unit of scroll axis changes the distance by 5, kept between distanceMin and
			// distanceMax.
			distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);
			Vector3 negDistance = new Vector3(0.0f, -height, -distance);
			// The offset is rotated by the orbit rotation and added to the target position, so the
			// transform sits distance back along its own view axis and height below it.
			Vector3 position = toRotation * negDistance + target.position;

			transform.rotation = toRotation;
			transform.position = position;

			// Lerping toward zero every frame gives exponential damping, so a drag keeps spinning
			// for a moment after release.
			velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime * smoothTime);
			velocityY = Mathf.Lerp(velocityY, 0, Time.deltaTime * smoothTime);
		}
		else
		{
			Debug.LogWarning("Orbit Camera - No Target Set");
		}
	}
	public static float ClampAngle(float angle, float min, float max)
	{
		// Wraps by one turn only, so -400 becomes -40 before the clamp.
		if (angle < -360)
		{
			angle += 360;
		}
		if (angle > 360)
		{
			angle -= 360;
		}
		return Mathf.Clamp(angle, min, max);
	}

	void OnEnable()
	{
		rotationYAxis = 0.0f;
		rotationXAxis = 0.0f;
		// Rerunning Start reloads the angles from the current rotation and recomputes the touch
		// area.
		Start();
	}

}

/// <summary>
/// Plain data record of one wheel's contact with a surface; it has no behaviour.
/// </summary>
public class WheelContact
{
	public bool	   grounded;
	public Collider col;
	public Vector3   point;
	public Vector3   normal;
	public Vector3   relativeVelocity;
	public float   distance;
	public float   surfaceFriction;
	public int	   surfaceType;
}
