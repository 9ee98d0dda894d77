/*
 * Drives an enemy helicopter through a cycle: it approaches the player's car, chases it, drops
 * bombs along a pattern of ground markers, flies away and then returns. FixedUpdate runs a state
 * machine on cState and writes followSpeed, distance, height, direction and targetPosition into
 * the HelicopterMovement on the same object, which does the actual moving. When a chase ends, the
 * Load methods choose a pattern, a marker count and a number of attack rounds from the checkpoint
 * count and a random roll, and LoadAimPoint builds local offsets in circlePosition. Each step
 * those offsets are raycast onto the ground to place pooled marker objects, and bombs are fired at
 * the markers in order. In ManualAttack, ShootBombs fires at the first marker on demand.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChopperAI : MonoBehaviour
{
	/// <summary>
	/// Current phase. HelicopterMovement reads it to decide whether to recompute its own target and
	/// rotation, and sets it to ManualAttack outside car mode.
	/// </summary>
	public ChopperState cState;

	/// <summary>
	/// Pattern ids compared with attackType; the Random.Range call in Chase relies on them being
	/// the consecutive values 1 to 4.
	/// </summary>
	const int STRAIGHT_PATTERN_ATTACK = 1;
	const int ALTERNATE_PATTERN_ATTACK = 2;
	const int BOX_PATTERN_ATTACK = 3;
	const int STRAIGHT_ROTATION_ATTACK = 4;

	float chaseStartTime;
	float startAttackTime;
	float startPointerDistance;

	float coolDownStartTime;

	int fireCount;


	public GameObject bombPrefab;

	public Transform fireTransform;
	public Transform pointerTransform;

	Ray ray;
	RaycastHit rayHit;

	float xRotOffset;

	Vector3 nozzleStartRot;

	/// <summary>
	/// Pooled copies of pointerTransform, one per possible bomb in an attack; marker i shows where
	/// bomb i will land.
	/// </summary>
	public GameObject[] circles;

	/// <summary>
	/// Number of markers and bombs in the current attack, from LoadAttacksInOneFire (1 to 6).
	/// </summary>
	int attackOneRound;

	/// <summary>
	/// Attacks completed since the last departure; compared with maxShootsInOneRound.
	/// </summary>
	int chopperShootCount;

	/// <summary>
	/// Local-space aim offsets relative to this helicopter, refilled by LoadAimPoint at the start
	/// of each attack.
	/// </summary>
	public Vector3[] circlePosition;

	int attackType;

	public LayerMask mask;
	public Transform groundPoint;

	public float maxOffset = 12f;
	public float chaseDuration = 3f;
	[Tooltip("The delay in seconds to start an attack")]
	public float attackDelay = 3f;
	public float pointerDistance = 15f;
	public float coolDownDelay = 7f;
	int maxFireDelay = 200;
	[Tooltip("The reload time in seconds to fire a missile")]
	public float ammoReloadTime = 0.1f;
	public int maxFireCount = 7;
	int maxShootsInOneRound = 3;
	public float interAimGap = 8;
	public float alternatePatternGapAngle = 45;

	Transform thisTransform;

	float zDistSmooth;

	bool playAnimation;

	HelicopterMovement _copterObj;

	bool isStarted;

	public enum ChopperState
	{
		Idle,
		ReachTarget,
		Chase,
		LeaveTarget,
		Attack,
		ManualAttack
	}

	void Start()
	{
		thisTransform = transform;
		_copterObj = GetComponent<HelicopterMovement>();
		// The pool size is fixed here, so changing maxFireCount after Start does not change the
		// number of markers.
		circles = new GameObject[maxFireCount];
		circlePosition = new Vector3[circles.Length];
		for (int i = 0; i < circles.Length; i++)
		{
			Transform t = Instantiate(pointerTransform);
			t.transform.parent = thisTransform;
			circles[i] = t.gameObject;
			t.localScale = Vector3.one * 3;
			circles[i].gameObject.SetActive(false);
		}

		cState = ChopperState.ReachTarget;
		_copterObj.followSpeed = 6;

		pointerTransform.gameObject.SetActive(false);
		nozzleStartRot = fireTransform.localRotation.eulerAngles;
		nozzleStartRot = new Vector3(15, 0, 0);
		fireTransform.localRotation = Quaternion.Euler(nozzleStartRot);

		// Cars whose maxGearRatio is at most 1.5 get markers placed 40 units ahead instead of the
		// inspector distance.
		VelriNorCarSettings.VelriNorCarSetting currentCarObj = Game.GetCurrentCarObject(Game.currentCarIndex);
		if (currentCarObj.maxGearRatio <= 1.5f)
		{
			pointerDistance = 40;
		}

		// Kept so the attack can ease pointerDistance back after shrinking it for a slow car.
		startPointerDistance = pointerDistance;

		playAnimation = false;
	}

	public void FixedUpdate()
	{
		if (Game.gameState != GameState.Running)
		{
			return;
		}

		if (GameManager.instance && GameManager.instance.AllowEnemyActivity() == false)
		{
			return;
		}

		if (_copterObj && _copterObj.target)
		{
			Vector3 diff = _copterObj.target.position - thisTransform.position;
			diff.y = 0;
			// This rotation aims the nozzle from fireTransform at groundPoint and is applied in
			// Attack and ManualAttack.
			Vector3 direction = groundPoint.position - fireTransform.position;
			Quaternion rotation = Quaternion.LookRotation(direction.normalized);
			if (cState == ChopperState.ReachTarget)
			{
				_copterObj.speedSlowFactor = 0.3f;
				_copterObj.distance = 0;
				float sqrdist = Vector3.SqrMagnitude(diff);
				// 200 is a squared distance, about 14 units on the ground plane. 250 * 250 means
				// 250 units, where the HUD warning plays once; the flag resets when the helicopter
				// returns.
				if (sqrdist < 200)
				{
					cState = ChopperState.Chase;
					_copterObj.speedSlowFactor = 1f;
					chaseStartTime = Time.time;
				}
				else if (sqrdist < 250 * 250)
				{
					if (HudScreen.instance && !playAnimation)
					{
						HudScreen.instance.copsActivatedText.Play();
						playAnimation = true;
					}
				}

				fireTransform.localRotation = Quaternion.Euler(15, 0, 0);
			}
			else if (cState == ChopperState.Chase)
			{
				_copterObj.distance = 0;
				// After chaseDuration the attack is set up. For example, chaseDuration 3 and
				// attackDelay 3 make the markers appear 3 s into the chase and the first bomb drop
				// 3 s after that.
				if (Time.time > chaseStartTime + chaseDuration)
				{
					cState = ChopperState.Attack;
					xRotOffset = 0;
					startAttackTime = Time.time + attackDelay;

					attackType = Random.Range(STRAIGHT_PATTERN_ATTACK, STRAIGHT_ROTATION_ATTACK + 1);
					// LoadAttacksInOneFire overwrites attackType below checkpoint 12: below 6 it
					// forces the straight pattern, and from 6 to 11 it picks one of the first
					// three patterns.
					attackOneRound = LoadAttacksInOneFire();
					maxShootsInOneRound = LoadMaxChopperShoots();

					// mirrorConstant flips the sideways steps of the pattern to the left or the
					// right for the whole attack.
					int mirrorConstant = (Random.value > 0.5f) ? 1 : -1;

					// Aim points must be built in index order because LoadAimPoint reads
					// circlePosition[i - 1].
					for (int i = 0; i < attackOneRound; i++)
					{
						circlePosition[i] = LoadAimPoint(i, attackOneRound, mirrorConstant);
					}
				}

				thisTransform.forward = Vector3.MoveTowards(thisTransform.forward, _copterObj.target.forward, 0.3f);

				float bombHitDist = Vector3.SqrMagnitude(diff);
				if (bombHitDist < 25 && _copterObj.followSpeed < 3.5f)
				{
					_copterObj.followSpeed = 5f;
				}
			}
			else if (cState == ChopperState.Attack)
			{
				// zDistSmooth eases the follow distance toward 1 by 2.5% per step; it is reset to
				// 0 only when the helicopter leaves.
				zDistSmooth = Mathf.Lerp(zDistSmooth, 1, 0.025f);
				_copterObj.distance = zDistSmooth;
				_copterObj.followSpeed = 4.2f;
				fireTransform.rotation = rotation;
				// Against a slow car (speed under 15), the markers are pulled in toward 2 units
				// ahead at 0.4 per step; otherwise they move back toward the start distance.
				if (HeroCarProperty.instance && HeroCarProperty.instance.heroCarSpeed < 15)
				{
					pointerDistance = Mathf.MoveTowards(pointerDistance, 2f, 0.4f);
				}
				else
				{
					pointerDistance = Mathf.MoveTowards(pointerDistance, startPointerDistance, 0.4f);
				}

				thisTransform.forward = Vector3.MoveTowards(thisTransform.forward, new Vector3(_copterObj.target.forward.x, 0, _copterObj.target.forward.z), 0.4f);

				for (int i = 0; i < attackOneRound; i++)
				{
					Vector3 dir = (groundPoint.transform.position - fireTransform.position);
					// Each ray starts at a local aim offset moved into world space and runs
					// parallel to the nozzle-to-groundPoint line, so the pattern lands as a
					// shifted copy around groundPoint. A marker whose ray misses keeps its last
					// position.
					ray = new Ray(thisTransform.TransformPoint(circlePosition[i]), dir.normalized);
					if (Physics.Raycast(ray, out rayHit, 500, mask))
					{

						circles[i].transform.position = rayHit.point + new Vector3(0, 0.15f, 0);

						if (!circles[i].gameObject.activeSelf)
						{
							circles[i].SetActive(true);
						}
					}
				}

				// Once the delay has passed, one bomb fires per ammoReloadTime, in marker order,
				// and the fired marker grows to scale 5.
				if (Time.time > startAttackTime)
				{
					circles[fireCount].transform.localScale = Vector3.one * 5;
					// Fire
					DropBombs(Vector3.Normalize((circles[fireCount].transform.position - fireTransform.position)));
					fireCount++;
					startAttackTime = Time.time + ammoReloadTime;

				}
				else
				{
					// lerpVal falls from 1 to 0 over the delay, so the markers shrink from scale 6
					// to 1. For example, attackDelay 3 with 1.5 s left gives 0.5 and scale 3.5.
					float lerpVal = (startAttackTime - Time.time) / attackDelay;
					for (int i = 0; i < attackOneRound; i++)
					{
						circles[i].transform.localScale = Vector3.one + Vector3.one * lerpVal * 5;
					}
				}

				// Firing a full set ends the attack: the helicopter either chases and attacks
				// again, or leaves once chopperShootCount reaches maxShootsInOneRound.
				if (fireCount >= attackOneRound)
				{
					fireCount = 0;
					chopperShootCount++;

					if (chopperShootCount < maxShootsInOneRound)
					{
						cState = ChopperState.Chase;
						_copterObj.speedSlowFactor = 1f;
						chaseStartTime = Time.time;


						for (int i = 0; i < circles.Length; i++)
						{
							if (circles[i].gameObject.activeSelf)
							{
								circles[i].SetActive(false);
							}
						}
						// Returning here skips the rest of FixedUpdate, so groundPoint is not
						// moved this step.
						return;
					}
					else
					{
						cState = ChopperState.LeaveTarget;
						chaseStartTime = Time.time;
						_copterObj.followSpeed = 3;
						zDistSmooth = 0;
						xRotOffset = 0;
						chopperShootCount = 0;

						for (int i = 0; i < circles.Length; i++)
						{
							if (circles[i].gameObject.activeSelf)
							{
								circles[i].SetActive(false);
							}
						}
						_copterObj.height = 100;
						_copterObj.distance = 1000;

						// The exit point is 1000 units ahead of and 100 above the car, with its
						// height set to 35. HelicopterMovement stops recomputing targetPosition in
						// LeaveTarget, so the helicopter drifts toward this fixed point at a very
						// low follow speed.
						_copterObj.targetPosition = _copterObj.target.TransformPoint(0, 100, 1000);
						_copterObj.targetPosition.y = 35;
						_copterObj.followSpeed = 0.1f;

						coolDownStartTime = Time.time;
						// coolDownDelay is replaced on each departure with the checkpoint-based
						// comeback time.
						coolDownDelay = LoadComebackTime();
					}
				}
			}
			else if (cState == ChopperState.LeaveTarget)
			{
				// In LeaveTarget, HelicopterMovement uses this direction for its rotation.
				_copterObj.direction = _copterObj.targetPosition - thisTransform.position;
				if (Time.time > coolDownDelay + coolDownStartTime)
				{
					cState = ChopperState.ReachTarget;
					// On return the helicopter is teleported 550 units ahead of and 40 above the
					// car, and ReachTarget restarts.
					thisTransform.position = _copterObj.target.TransformPoint(0, 40, 550);
					_copterObj.followSpeed = 6;
					playAnimation = false;
					fireTransform.rotation = Quaternion.Euler(12, 0, 0);
					_copterObj.height = 5;
				}
			}
			else if (cState == ChopperState.ManualAttack)
			{
				_copterObj.followSpeed = 4.2f;
				fireTransform.rotation = rotation;
				pointerDistance = Mathf.MoveTowards(pointerDistance, startPointerDistance, 0.4f);

				// Manual mode places only marker 0, which is the marker ShootBombs fires at.
				for (int i = 0; i < 1; i++)
				{
					Vector3 dir = (groundPoint.transform.position - fireTransform.position);
					ray = new Ray(thisTransform.TransformPoint(circlePosition[i]), dir.normalized);
					if (Physics.Raycast(ray, out rayHit, 500, mask))
					{

						circles[i].transform.position = rayHit.point + new Vector3(0, 0.15f, 0);

						if (!circles[i].gameObject.activeSelf)
						{
							circles[i].SetActive(true);
						}
					}
				}

				// Forcing this type makes the sweep below move groundPoint from side to side in
				// manual mode as well.
				attackType = STRAIGHT_ROTATION_ATTACK;

			}

			// A water death sends the helicopter away immediately; the cooldown uses whatever
			// coolDownDelay was left from the last setup.
			if (Game.deathByWater && cState != ChopperState.LeaveTarget)
			{
				cState = ChopperState.LeaveTarget;
				chaseStartTime = Time.time;
				coolDownStartTime = Time.time;
				_copterObj.height = 500;
				_copterObj.distance = 500;
			}


			if ((cState == ChopperState.Attack || cState == ChopperState.ManualAttack) && attackType == STRAIGHT_ROTATION_ATTACK)
			{

				if (Game.isCarMode)
				{
					xRotOffset += 0.6f;

					// PingPong with maxOffset 12 gives offsets from -6 to 6. At 0.6 per step, one
					// side-to-side pass takes 20 fixed steps; outside car mode the step is 1.2 (10
					// steps) and the forward distance is divided by 1.5.
					float offset = Mathf.PingPong(xRotOffset, maxOffset) - maxOffset / 2;
					groundPoint.position = _copterObj.target.TransformPoint(offset, 0, pointerDistance);
				}
				else
				{
					xRotOffset += 1.2f;

					float offset = Mathf.PingPong(xRotOffset, maxOffset) - maxOffset / 2;
					groundPoint.position = _copterObj.target.TransformPoint(offset, 0, pointerDistance / 1.5f);
				}


			}
			else
			{
				groundPoint.position = _copterObj.target.TransformPoint(0, 0, pointerDistance);
			}

		}
	}

	/// <summary>
	/// Spawns the bomb at the nozzle facing missileDirection and sets its Rigidbody velocity to 100
	/// units per second along that direction, so the prefab needs a Rigidbody.
	/// </summary>
	void DropBombs(Vector3 missileDirection)
	{
		GameObject bullet = Instantiate(bombPrefab, fireTransform.position, Quaternion.LookRotation(missileDirection)) as GameObject;
		Rigidbody bullet_rb = bullet.GetComponent<Rigidbody>();
		bullet_rb.velocity = missileDirection * 100f;

	}
	/// <summary>
	/// Manual fire entry point; isStarted makes it ignore presses while a previous shot's coroutine
	/// is still running.
	/// </summary>
	public void ShootBombs()
	{
		if (!isStarted)
		{
			StartCoroutine(CreateBombsDelayed());
		}
	}
	/// <summary>
	/// Disables the HUD fire button and fires one bomb at marker 0, then waits one frame and one
	/// second before enabling the button again.
	/// </summary>
	IEnumerator CreateBombsDelayed()
	{
		isStarted = true;

		HudScreen.instance.fireButton.interactable = false;
		for (int i = 0; i < 1; i++)
		{
			DropBombs(Vector3.Normalize((circles[i].transform.position - fireTransform.position)));
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(1);
		HudScreen.instance.fireButton.interactable = true;
		isStarted = false;
	}


	/// <summary>
	/// Returns aim offset i in local space by stepping interAimGap from offset i - 1, so calls must
	/// run for i = 0, 1, 2 and so on in order; offset 0 is always zero.
	/// </summary>
	Vector3 LoadAimPoint(int i, int attacksCount, int mirrorConstant)
	{
		Vector3 newPosition = Vector3.zero;

		// Dividing by the z scale keeps the gap at interAimGap world units after TransformPoint,
		// when the scale is uniform.
		float forwardScale = 1.0f / transform.localScale.z;

		int attackType = this.attackType;

		if (attackType == STRAIGHT_PATTERN_ATTACK)
		{
			newPosition.z = forwardScale * interAimGap * i;
		}
		else if (attackType == ALTERNATE_PATTERN_ATTACK)
		{
			if (i > 0)
			{
				Vector3 prePos = circlePosition[i - 1];

				// Steps alternate between -45 and +45 degrees off forward with the default gap
				// angle. With a gap of 8, i = 1 adds about (-5.66 * mirror, 0, 5.66) and i = 2
				// adds (5.66 * mirror, 0, 5.66), which gives a zigzag.
				float alternateOperation = (i % 2 == 0) ? 1 : -1;

				float finalAngle = alternatePatternGapAngle * Mathf.Deg2Rad * alternateOperation;

				newPosition.z = (interAimGap * forwardScale) * Mathf.Cos(finalAngle);
				newPosition.x = (interAimGap * forwardScale) * Mathf.Sin(finalAngle) * mirrorConstant;

				newPosition += prePos;

			}
		}
		else if (attackType == BOX_PATTERN_ATTACK)
		{
			if (i > 0)
			{
				Vector3 prePos = circlePosition[i - 1];

				// PingPong of (i - 1) * 90 over 180 gives 0, 90, 180, 90, 0 and so on. The steps
				// therefore go sideways, forward, back the other way, then forward again, tracing
				// a snake.
				float finalAngle = Mathf.PingPong((i - 1) * 90, 180);

				float deg2rad = finalAngle * Mathf.Deg2Rad;

				newPosition.x = interAimGap * forwardScale * Mathf.Cos(deg2rad) * mirrorConstant;
				newPosition.z = interAimGap * forwardScale * Mathf.Sin(deg2rad);

				newPosition += prePos;
			}
		}
		else if (attackType == STRAIGHT_ROTATION_ATTACK)
		{

			if (i > 0)
			{
				Vector3 prePos = circlePosition[i - 1];

				float finalAngle = Mathf.PingPong((i - 1) * 90, 180);
				float deg2rad = finalAngle * Mathf.Deg2Rad;

				newPosition.x = interAimGap * forwardScale * Mathf.Cos(deg2rad) * mirrorConstant;
				newPosition.z = interAimGap * forwardScale * Mathf.Sin(deg2rad);

				newPosition += prePos;
			}
		}

		return newPosition;

	}


	/// <summary>
	/// Maps the checkpoint count to bombs per attack: below 3 it gives one, below 6 two, below 12
	/// three, below 15 four, below 24 five, and six otherwise.
	/// </summary>
	int LoadAttacksInOneFire()
	{
		int multiAttacksInOneFire = 0;

		int ChkPointNum = ScoreVelrinorManager.instance.chkPointCount;

		if (ChkPointNum < 3)
		{
			multiAttacksInOneFire = 1;
			attackType = STRAIGHT_PATTERN_ATTACK;
		}
		else if (ChkPointNum < 6)
		{
			multiAttacksInOneFire = 2;
			attackType = STRAIGHT_PATTERN_ATTACK;
		}
		else if (ChkPointNum < 12)
		{
			multiAttacksInOneFire = 3;

			attackType = Random.Range(STRAIGHT_PATTERN_ATTACK, BOX_PATTERN_ATTACK + 1);

		}
		else if (ChkPointNum < 15)
		{
			multiAttacksInOneFire = 4;
		}
		else if (ChkPointNum < 24)
		{
			multiAttacksInOneFire = 5;
		}
		else
		{
			multiAttacksInOneFire = 6;
		}

		return multiAttacksInOneFire;
	}

	/// <summary>
	/// Seconds the helicopter stays away, falling from 15 below checkpoint 3 to 9 from checkpoint
	/// 13 onward.
	/// </summary>
	int LoadComebackTime()
	{
		int comebackTime = 0;
		int ChkPointNum = ScoreVelrinorManager.instance.chkPointCount;

		if (ChkPointNum < 3)
		{
			comebackTime = 15;
		}
		else if (ChkPointNum < 5)
		{
			comebackTime = 14;
		}
		else if (ChkPointNum < 6)
		{
			comebackTime = 13;
		}
		else if (ChkPointNum < 11)
		{
			comebackTime = 12;
		}
		else if (ChkPointNum < 12)
		{
			comebackTime = 11;
		}
		else if (ChkPointNum < 13)
		{
			comebackTime = 10;
		}
		else
		{
			comebackTime = 9;
		}

		return comebackTime;
	}


	/// <summary>
	/// Picks how many attacks happen before the helicopter leaves (1, 3, 5 or 7) from a roll of 1
	/// to 100 inclusive, with bands that shift toward more attacks as checkpoints rise. For
	/// example, below checkpoint 2, rolls up to 97 give 1, and rolls 98, 99 and 100 give 3, 5 and
	/// 7.
	/// </summary>
	int LoadMaxChopperShoots()
	{
		int chopperShoots = 0;
		int ChkPointNum = ScoreVelrinorManager.instance.chkPointCount;

		int randVal = Random.Range(1, 101);

		if (ChkPointNum < 2)
		{
			if (randVal <= 97)
			{
				chopperShoots = 1;
			}
			else if (randVal == 98)
			{
				chopperShoots = 3;
			}
			else if (randVal == 99)
			{
				chopperShoots = 5;
			}
			else
			{
				chopperShoots = 7;
			}
		}
		else if (ChkPointNum < 3)
		{
			if (randVal <= 90)
			{
				chopperShoots = 1;
			}
			else if (randVal <= 98)
			{
				chopperShoots = 3;
			}
			else if (randVal == 99)
			{
				chopperShoots = 5;
			}
			else
			{
				chopperShoots = 7;
			}
		}
		else if (ChkPointNum < 4)
		{
			if (randVal <= 85)
			{
				chopperShoots = 1;
			}
			else if (randVal <= 98)
			{
				chopperShoots = 3;
			}
			else if (randVal == 99)
			{
				chopperShoots = 5;
			}
			else
			{
				chopperShoots = 7;
			}
		}
		else if (ChkPointNum < 6)
		{
			if (randVal <= 80)
			{
				chopperShoots = 1;
			}
			else if (randVal <= 95)
			{
				chopperShoots = 3;
			}
			else if (randVal <= 99)
			{
				chopperShoots = 5;
			}
			else
			{
				chopperShoots = 7;
			}
		}
		else if (ChkPointNum < 7)
		{
			if (randVal <= 75)
			{
				chopperShoots = 1;
			}
			else if (randVal <= 95)
			{
				chopperShoots = 3;
			}
			else if (randVal <= 99)
			{
				chopperShoots = 5;
			}
			else
			{
				chopperShoots = 7;
			}
		}
		else if (ChkPointNum < 9)
		{
			if (randVal <= 50)
			{
				chopperShoots = 1;
			}
			else if (randVal <= 95)
			{
				chopperShoots = 3;
			}
			else if (randVal <= 99)
			{
				chopperShoots = 5;
			}
			else
			{
				chopperShoots = 7;
			}
		}
		else if (ChkPointNum < 10)
		{
			if (randVal <= 50)
			{
				chopperShoots = 1;
			}
			else if (randVal <= 98)
			{
				chopperShoots = 3;
			}
			else if (randVal <= 99)
			{
				chopperShoots = 5;
			}
			else
			{
				chopperShoots = 7;
			}
		}
		else if (ChkPointNum < 13)
		{
			if (randVal <= 40)
			{
				chopperShoots = 1;
			}
			else if (randVal <= 89)
			{
				chopperShoots = 3;
			}
			else if (randVal <= 99)
			{
				chopperShoots = 5;
			}
			else
			{
				chopperShoots = 7;
			}
		}
		else if (ChkPointNum < 17)
		{
			if (randVal <= 30)
			{
				chopperShoots = 1;
			}
			else if (randVal <= 84)
			{
				chopperShoots = 3;
			}
			else if (randVal <= 99)
			{
				chopperShoots = 5;
			}
			else
			{
				chopperShoots = 7;
			}
		}
		else if (ChkPointNum < 25)
		{
			if (randVal <= 25)
			{
				chopperShoots = 1;
			}
			else if (randVal <= 75)
			{
				chopperShoots = 3;
			}
			else if (randVal <= 99)
			{
				chopperShoots = 5;
			}
			else
			{
				chopperShoots = 7;
			}
		}
		else
		{
			if (randVal <= 20)
			{
				chopperShoots = 1;
			}
			else if (randVal <= 70)
			{
				chopperShoots = 3;
			}
			else if (randVal <= 94)
			{
				chopperShoots = 5;
			}
			else
			{
				chopperShoots = 7;
			}
		}

		return chopperShoots;
	}
}
