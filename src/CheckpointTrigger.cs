/*
 * Moves one trigger volume through a level's checkpoints and reacts when an object tagged
 * GateTrigger enters it, according to the chosen CheckpointProperty. Onepoint completes the level
 * at once. Progressive and PointsThenPursuit step through checkPointArray and start the chases
 * attached to its points. Endless scores, adds time and jumps to a random waypoint in a distance
 * band that widens with the checkpoint count. Most passes start SlowTimeScale, and Update eases
 * the camera toward its targets; EndlessPursuit ignores entries and skips the camera easing.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SphereCollider))]
public class CheckpointTrigger : MonoBehaviour
{
	public enum CheckpointProperty
	{
		Onepoint, Progressive, Endless, PointsThenPursuit, EndlessPursuit
	}
	
	public CheckpointProperty type;
	public Transform flagPoints;
	public Transform[] checkPointArray;
	int currentPointIndex;
	Camera mainCamera;
	private float targetFOV = 60.0f;
	/// <summary>
	/// Integer copy of type, taken in Start; later changes to type are not seen.
	/// </summary>
	public int typeInt;
	Transform mParticle;
	public Transform starTransform;
	public Transform fuelTransform;
	/// <summary>
	/// Waypoint picked by the previous Endless move, so the next pick can avoid repeating it.
	/// </summary>
	Transform lastPoint;

	void Start () 
	{
		typeInt = ((int)type);
		
		// Both array-walking modes start on the first point, so checkPointArray must be non-empty
		// for them.
		if(typeInt != (int)CheckpointProperty.Progressive)
		{
			flagPoints = null;
		}
		else// Progressive
		{
			currentPointIndex = 0;
			transform.position = checkPointArray[currentPointIndex].position;
		}
		if(typeInt == (int)CheckpointProperty.PointsThenPursuit)
		{
			currentPointIndex = 0;
			transform.position = checkPointArray[currentPointIndex].position;
		}
		
		GetComponent<Collider>().isTrigger = true;
		mParticle = transform.GetChild(0);
		CheckStarActivation();
		mainCamera = Camera.main;
	}

	/// <summary>
	/// Shows the star or the fuel pickup, not both; with no score manager nothing changes.
	/// </summary>
	void CheckStarActivation ()
	{
		if(ScoreVelrinorManager.instance)
		{
			starTransform.transform.gameObject.SetActive(ScoreVelrinorManager.instance.showStar);
			fuelTransform.transform.gameObject.SetActive(!ScoreVelrinorManager.instance.showStar);
		}
	}


	float targetYAxis = 0.0f;
	void Update()
	{
		if( Game.gameState == GameState.Running )
		{
			if(typeInt != (int)CheckpointProperty.EndlessPursuit)
			{
				// A lerp factor of 5*deltaTime closes about a twelfth of the remaining gap per
				// frame at 60 fps.
				mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, targetFOV, 5.0f * Time.deltaTime); 
				mainCamera.transform.localPosition = Vector3.Lerp(mainCamera.transform.localPosition, new Vector3(0.0f,targetYAxis,0.0f), 5.0f * Time.deltaTime); 
			}
		}
		if( Game.gameState == GameState.Running )
		{
			if(starTransform != null && starTransform.transform.gameObject.activeSelf == true)
			{
				starTransform.Rotate(Vector3.up*200*Time.deltaTime);
			}

			if(fuelTransform != null && fuelTransform.transform.gameObject.activeSelf == true)
			{
				fuelTransform.Rotate(Vector3.up*250*Time.deltaTime);
			}
		}
		else if( Game.gameState == GameState.GameOver )
		{
			if(starTransform != null && starTransform.transform.gameObject.activeSelf == true)
			{
				starTransform.localPosition = Vector3.Lerp(starTransform.localPosition, Vector3.up*3.0f,Time.deltaTime*0.5f);
				starTransform.Rotate(Vector3.up*200 *Time.deltaTime);
			}
		}
	}
	void OnDrawGizmos()
	{
		if(typeInt == (int)CheckpointProperty.EndlessPursuit)
		{
			Gizmos.color = new Color(1f, 0.6f, 0);
		}
		Gizmos.DrawWireCube(transform.position, transform.localScale);
	}
	
	void OnTriggerEnter(Collider mCollider)
	{
		if(Game.gameState == GameState.GameOver)
		{
			return;
		}

		if(typeInt == (int)CheckpointProperty.EndlessPursuit)
		{
			return;
		}

		if(mCollider.gameObject.CompareTag("GateTrigger"))
		{
			if(typeInt == (int)CheckpointProperty.Onepoint)
			{
				GameTimer.instance.LevelCompleted();
				mParticle.gameObject.SetActive(false);
			}
			else if(typeInt == (int)CheckpointProperty.Progressive)
			{
				if (currentPointIndex < checkPointArray.Length)
				{
					EnableCopCars tempEnable = checkPointArray[currentPointIndex].GetComponent<EnableCopCars>();
					if(tempEnable != null)
					{
						tempEnable.StartChase();
					}
				}
				
				currentPointIndex++;
				// Slow motion plays only on intermediate points; after the last point the level
				// completes and the method returns before it would index past the array.
				if(currentPointIndex != checkPointArray.Length)
				{
					StartCoroutine(SlowTimeScale());
				}
				if(currentPointIndex == checkPointArray.Length)
				{
					GameTimer.instance.LevelCompleted();
					mParticle.gameObject.SetActive(false);
					return;
				}
				
				transform.position = checkPointArray[currentPointIndex].position;
			}
			else if(typeInt == (int)CheckpointProperty.Endless)
			{
				StartCoroutine(SlowTimeScale());
				ScoreVelrinorManager.instance.AddCheckpoint();
				GameTimer.instance.AddExtraTime();
				CheckStarActivation();
				// Distances are measured from the root of the entering object.
				MoveToRandomWaypoint(mCollider.transform.root.position);
			}
			else 
			{
				// A chase on the newly reached point starts unless that point is the last one; the
				// last point's chase starts on the next entry instead.
				if(currentPointIndex < checkPointArray.Length - 1)
				{
					currentPointIndex += 1;
					transform.position = checkPointArray[currentPointIndex].position;
					
					EnableCopCars tempEnable = checkPointArray[currentPointIndex].GetComponent<EnableCopCars>();
					if ((tempEnable != null) && (currentPointIndex != checkPointArray.Length -1))
					{
						tempEnable.StartChase();
					}
					
					StartCoroutine(SlowTimeScale());
				}
				else if(currentPointIndex == checkPointArray.Length - 1)
				{
					// Final point: the first car of its chase becomes the destination target, with
					// a blip and a pointer, and the trigger disables itself.
					EnableCopCars cpmTriggerScript = checkPointArray[currentPointIndex].GetComponent<EnableCopCars>();
					if(cpmTriggerScript != null)
					{
						cpmTriggerScript.StartChase();
					}
					LevelProperty.instance.destinationTarget = cpmTriggerScript.policeCars[0].transform;
					LevelProperty.instance.CreateFinalDestinationBlip();
					DestinationPointer.instance.target = LevelProperty.instance.destinationTarget;
					gameObject.SetActive(false);
				}
			}
			if(AudioManager.instance)
			{
				AudioManager.instance.checkpointSound.Play();
			}
			
		}
	}

	/// <summary>
	/// Keeps waypoints strictly inside the StartRange to EndRange band and falls back to one random
	/// waypoint if none qualify. If the pick equals lastPoint, it removes it and redraws once from
	/// the rest. Example: at 5 checkpoints the band is 200 to 250, so a waypoint 230 away qualifies
	/// but one 260 away does not.
	/// </summary>
	void MoveToRandomWaypoint(Vector3 carPos)
	{
		float rangeStart = StartRange;
		float rangeEnd = EndRange;
		System.Collections.ArrayList points = new System.Collections.ArrayList();
		for (int i = 0; i < AllWayPoints.instance.allWP.Length; i++)
		{
			Vector3 tempWP = AllWayPoints.instance.allWP[i].transform.position;
			float dist = Vector3.Distance(carPos, tempWP);
			
			if (dist > rangeStart && dist < rangeEnd)
			{
				points.Add(AllWayPoints.instance.allWP[i].transform);
			}
		}
		if (points.Count <= 0) 
		{
			int randomIndex = UnityEngine.Random.Range(0, AllWayPoints.instance.allWP.Length);
			points.Add(AllWayPoints.instance.allWP[randomIndex].transform);
		}
		int pickIndex = UnityEngine.Random.Range(0, points.Count);
		Transform pickedPoint = points[pickIndex] as Transform;
		if(pickedPoint == lastPoint && points.Count > 1)
		{
			points.Remove(points[pickIndex]);
			pickIndex = UnityEngine.Random.Range(0, points.Count);
			pickedPoint = points[pickIndex] as Transform;
		}
		transform.position = pickedPoint.position;
		lastPoint = pickedPoint;
		points = null;
	}
	/// <summary>
	/// Steps up as chkPointCount passes 3, 7, 9 and 14; EndRange uses the same thresholds.
	/// </summary>
	float StartRange
	{
		get
		{
			if(ScoreVelrinorManager.instance.chkPointCount > 14)
			{
				return 375;
			}
			else if(ScoreVelrinorManager.instance.chkPointCount > 9)
			{
				return 275;
			}
			else if(ScoreVelrinorManager.instance.chkPointCount > 7)
			{
				return 225;
			}
			else if(ScoreVelrinorManager.instance.chkPointCount > 3)
			{
				return 200;
			}
			return 125;
		}
	}
	float EndRange
	{
		get
		{
			if(ScoreVelrinorManager.instance.chkPointCount > 14)
			{
				return 600;
			}
			else if(ScoreVelrinorManager.instance.chkPointCount > 9)
			{
				return 500;
			}
			else if(ScoreVelrinorManager.instance.chkPointCount > 7)
			{
				return 300;
			}
			else if(ScoreVelrinorManager.instance.chkPointCount > 3)
			{
				return 250;
			}
			return 200;
		}
	}
	/// <summary>
	/// Halves the time scale for 0.25 s while the camera dips and narrows, then restores it and
	/// targets FOV 65. WaitForSeconds counts scaled time, so at half scale the real pause is twice
	/// as long.
	/// </summary>
	IEnumerator SlowTimeScale()
	{
		targetYAxis = -2.0f;
		targetFOV = 55.0f;
		Time.timeScale = Game.timeScaleInGame/2f;
		yield return new WaitForSeconds(0.25f);
		Time.timeScale = Game.timeScaleInGame;
		targetFOV = 65.0f;
		targetYAxis = 0.0f;
	}
}
