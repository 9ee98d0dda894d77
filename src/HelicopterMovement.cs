/*
 * Moves a helicopter after the player's car with smoothed position and rotation, and ChopperAI on
 * the same object tunes it at runtime. On each fixed step except while leaving, it recomputes a
 * target point at height and distance in the car's local frame, plus a flat heading to the car; in
 * LeaveTarget it keeps the targetPosition and direction that ChopperAI set. Position lerps by 0.02
 * * followSpeed * speedSlowFactor per step, so followSpeed 6 with a factor of 0.3 closes 3.6% of
 * the gap. During Chase and Attack, rotation is left to ChopperAI.
 */
using UnityEngine;

public class HelicopterMovement : MonoBehaviour
{
	public static HelicopterMovement instance;
	public Transform target;
	public float height = 5.0f;
	public float distance = -12.5f;
	public float followSpeed = 5.0f;
	public float rotationSpeed = 10;
	[System.NonSerialized]
	public Vector3 targetPosition;
	[System.NonSerialized]
	public Quaternion targetRotation;
	[System.NonSerialized]
	public Vector3 direction;
	Transform thisTransform;
	[System.NonSerialized]
	public float speedSlowFactor = 1;

	public AudioSource chopperAudiosource;
	public ChopperAI _chopperAI;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
		thisTransform = transform;
		distance = 0;
		followSpeed = 6f;

		_chopperAI = gameObject.GetComponent<ChopperAI>();

		target = HeroCarProperty.instance.gameObject.transform;
		// In car mode with an AI attached, the helicopter starts 550 units ahead of and 40 above
		// the car, matching ChopperAI's return point.
		if (!Game.isCarMode || _chopperAI == null)
		{
			thisTransform.position = target.TransformPoint(0, height, -distance);
		}
		else
		{
			thisTransform.position = target.TransformPoint(0, 40, 550);
		}

		if (chopperAudiosource && Game.musicOn == 1)
		{
			chopperAudiosource.Play();
		}

		// Outside car mode the helicopter is switched to manual attack, kept 12.5 units behind the
		// car, scaled up and then deactivated.
		if (!Game.isCarMode)
		{
			_chopperAI.cState = ChopperAI.ChopperState.ManualAttack;
			distance = -12.5f;
			height = 5;
			transform.localScale = Vector3.one * 1.5f;
			gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void FixedUpdate()
	{
		if (Game.gameState != GameState.Running)
		{
			return;
		}

		if (GameManager.instance && GameManager.instance.AllowEnemyActivity() == false)
		{
			return;
		}

		if (target)
		{

			if (_chopperAI.cState != ChopperAI.ChopperState.LeaveTarget)
			{
				direction = target.position - thisTransform.position;
				direction.y = 0;
				targetPosition = target.TransformPoint(0, height, distance);
			}

			targetRotation = Quaternion.LookRotation(direction, Vector3.up);

			thisTransform.position = Vector3.Lerp(thisTransform.position, targetPosition, 0.02f * followSpeed * speedSlowFactor);

			if (_chopperAI.cState != ChopperAI.ChopperState.Chase && _chopperAI.cState != ChopperAI.ChopperState.Attack)
			{
				thisTransform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 0.005f * rotationSpeed);
			}
		}
	}


	void OnDestroy()
	{
		// Clears the static reference so it does not point at a destroyed helicopter.
		instance = null;
	}
}
