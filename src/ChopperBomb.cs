/*
 * Controls a dropped bomb or missile: it flies until its first collision with anything not tagged
 * Missile, then explodes in place, damages the player's car by distance and briefly shakes the
 * camera. OnCollisionEnter performs the explosion, applies a close-range hit and sets isExploded;
 * after that, Update checks the damage rings each frame and starts the trailing fire effect. When
 * isChopperMissile is false, an aim pointer follows the bomb until it explodes and is then hidden.
 */
using UnityEngine;
using System;

public class ChopperBomb : MonoBehaviour
{
	public GameObject bombMesh;
	public ParticleSystem[] bombFireParticle;
	public ParticleSystem fireParticle;
	public ParticleSystem fireParticle2;
	ParticleSystem ps;
	bool isExploded;
	Rigidbody rb;
	/// <summary>
	/// Squared radii compared with the car's distance and paired by index with actualDamage; the
	/// last entry is the outer radius drawn as a gizmo.
	/// </summary>
	public float[] damageDistances;
	public float[] actualDamage;
	/// <summary>
	/// One flag per ring, so each ring damages the car at most once.
	/// </summary>
	public bool[] isDamageDone;
	public float bombEffectTime = 120;
	bool isFirePlaying;
	float fireStartTime;
	public float shakeRadius = 7;
	bool shakeCamera;
	float cameraCounter;
	public Rigidbody bombRB;
	public GameObject tankerAimPointer;
	public Transform tankerAimPointerTransform;
	public AudioSource bombSource;
	public bool isChopperMissile = true;
	Camera mainCamera;

	void Awake()
	{
		// One explosion effect is chosen at random for each bomb.
		ps = bombFireParticle[UnityEngine.Random.Range(0, bombFireParticle.Length)];
		rb = GetComponent<Rigidbody>();

		mainCamera = Camera.main;

	}

	// Use this for initialization
	void Start()
	{
		isDamageDone = new bool[damageDistances.Length];
	}

	// Update is called once per frame
	void Update()
	{
		if (isExploded)
		{
			if (!isChopperMissile && tankerAimPointer != null)
			{
				tankerAimPointer.SetActive(false);
			}

			if (HeroCarProperty.instance)
			{
				Vector3 distFromCar = transform.position - HeroCarProperty.instance.position;
				// The vertical separation is doubled before squaring, so height counts four times
				// as much; a car 2 units below the bomb adds 16 to the squared distance.
				distFromCar.y = (transform.position.y - HeroCarProperty.instance.position.y) * 2;
				float sqrDist = Vector3.SqrMagnitude(distFromCar);
				for (int i = 0; i < damageDistances.Length; i++)
				{
					// For example, with rings {4, 16}, a car at squared distance 9 takes only the
					// second ring's damage.
					if (sqrDist < damageDistances[i] && isDamageDone[i] == false)
					{
						isDamageDone[i] = true;
						if (StagesLoader.godModeStatic == false)
						{
							DamageReceiver.instance.DamageCar(actualDamage[i]);
						}
					}
				}
			}


			if (shakeCamera)
			{
				Vector3 localEulerAngle = mainCamera.transform.localRotation.eulerAngles;
				cameraCounter += 1.2f;
				// The yaw ping-pongs between 0 and 3.2 degrees until the fire effect starts.
				mainCamera.transform.localRotation = Quaternion.Euler(localEulerAngle.x, Mathf.PingPong(cameraCounter, 3.2f), localEulerAngle.z); ;

			}

			// 0.3 s after impact the fire effect plays once, the camera yaw is reset and the
			// shaking stops.
			if (!isFirePlaying && (Time.time > fireStartTime + 0.3f))
			{
				fireParticle.gameObject.SetActive(true);
				fireParticle.loop = false;
				fireParticle.Play();
				isFirePlaying = true;
				if (shakeCamera)
				{
					Vector3 localEulerAngle = mainCamera.transform.localRotation.eulerAngles;
					mainCamera.transform.localRotation = Quaternion.Euler(localEulerAngle.x, 0, localEulerAngle.z); ;
				}
				shakeCamera = false;
			}
		}
		else
		{
			if (!isChopperMissile)
			{
				tankerAimPointer.transform.position = tankerAimPointerTransform.position;
				tankerAimPointer.transform.rotation = tankerAimPointerTransform.rotation;
			}
		}


		// Bombs that fall out of the world are removed.
		if (transform.position.y < -100)
		{
			Destroy(gameObject);
		}
	}

	void OnCollisionEnter(Collision mCollision)
	{
		// Bombs hitting other missiles pass on without exploding; a bomb explodes once.
		if (mCollision.gameObject.CompareTag("Missile") || isExploded) return;
		rb.velocity = Vector3.zero;
		// The bomb is placed 1 unit along the hit object's up axis from the contact point and
		// aligned to the contact normal.
		rb.position = mCollision.contacts[0].point + Vector3.Normalize(mCollision.contacts[0].otherCollider.transform.up) * 1;
		rb.transform.up = mCollision.contacts[0].normal;
		if (!mCollision.contacts[0].otherCollider.CompareTag("Ground"))
		{
			// A hit on anything not tagged Ground delays the chosen explosion effect by 30
			// seconds.
			ps.startDelay = 30;
		}
		rb.velocity = Vector3.zero;
		bombRB.useGravity = false;
		bombRB.isKinematic = true;
		bombMesh.gameObject.SetActive(false);
		ps.gameObject.SetActive(true);
		ps.Play();


		// With the default of 120, the Rigidbody is removed after 90 s and the whole object after
		// 120 s.
		Destroy(gameObject, bombEffectTime);
		Destroy(rb, bombEffectTime * 0.75f);
		isExploded = true;

		fireStartTime = Time.time;

		transform.rotation = Quaternion.identity;
		transform.position -= Vector3.up * 0.25f;

		if (HeroCarProperty.instance)
		{
			Vector3 distFromCar = transform.position - HeroCarProperty.instance.transform.position;
			distFromCar.y = 0;
			float sqrDist = Vector3.SqrMagnitude(distFromCar);
			// A car within shakeRadius on the ground plane is pushed away from the bomb by an
			// impulse, shaken, and damaged by the last actualDamage entry, on top of any ring
			// damage applied later in Update.
			if (sqrDist < shakeRadius * shakeRadius)
			{
				DamageReceiver.instance.carRigidBody.AddForce(distFromCar.normalized * -5, ForceMode.Impulse);
				shakeCamera = true;
				if (StagesLoader.godModeStatic == false)
				{
					DamageReceiver.instance.DamageCar(actualDamage[actualDamage.Length - 1]);
				}
			}


		}

		if (bombSource && Game.musicOn != -1 && bombSource.enabled)
		{
			bombSource.Play();
		}
	}



	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, Mathf.Sqrt(damageDistances[damageDistances.Length - 1]));


	}
}
