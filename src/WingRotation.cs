/*
 * Spins the helicopter's main and tail rotors by a fixed angle on each rendered frame.
 */
using UnityEngine;

public class WingRotation : MonoBehaviour
{
	float deltaAngle;
	public Transform headMotor;
	public Transform tailMotor;

	public float motorHeadSpeed = 40;
	public float tailMotorSpeed = 50;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		RotateMotorWings();
	}

	void RotateMotorWings()
	{
		deltaAngle++;
		// deltaAngle counts frames and wraps at 360. With integer speeds such as 40, the wrap
		// lands on the same rotor angle, because 360 * 40 degrees is a whole number of turns.
		if (deltaAngle > 360)
		{
			deltaAngle -= 360;
		}
		else if (deltaAngle < -360)
		{
			deltaAngle += 360;
		}

		headMotor.transform.localRotation = Quaternion.Euler(0, deltaAngle * motorHeadSpeed, 0);
		tailMotor.transform.localRotation = Quaternion.Euler(-1 * deltaAngle * tailMotorSpeed, 0, 0);
	}
}
