/*
 * Drives a rigidbody vehicle toward targetPointChase at targetSpeed on each physics step;
 * tankFollowWaypoint sets both values. FixedUpdate does nothing while playOnStart is false or
 * targetSpeed is zero. It freezes the body and puts it to sleep when the hero car is more than 200
 * units away horizontally. Otherwise it ramps the speed, writes horizontal velocity and yaws
 * toward the target. OnCollisionEnter loads hitCounter, which starts a countdown of physics steps
 * where the car backs up instead of steering. While STOP_ACCELERATION is set, the car instead
 * spins in the direction chosen at the last collision.
 */
using UnityEngine;

public class dynamicTankMovementScript : MonoBehaviour {
    [Header ("Body Transform")]
	public Transform carBody;

    [Header("Speed Variables")] public float maxSpeed = 15.0f;
    public float accleration = 1.0f;
    public float rotSpeed = 100.0f;
    public float deacclerationFactor = 0.85f;
    public float currentSpeed;
    public float targetSpeed;
    private float startHealth;

    [Header ("Health")]
	public float healthCar = 5;

    [Header ("Wheel")]
    public GameObject[] wheel;
    private float reducedTorque;
    private float reducedTorqueFactor = 2;			// torqueFactor for reduction
    private float torqueMagnitude = 1;

    private float steerAxisValue;
    public float steer;
    private Transform myTransform;
    private Quaternion targetRotation;
    public Rigidbody rb;
    public bool collisionHappened;

    public bool playOnStart = true;

    public Vector3 targetPointChase = new Vector3(0, 0, 0);

    /// <summary>
    /// The value is compared with a squared distance, so the cut-off is 200 units (200 × 200 =
    /// 40000).
    /// </summary>
    public static int distanceFromHeroCarToStop = 40000;

    public bool chaseTurnDirectionClockWise;

    public bool STOP_ACCELERATION;
    public int startCounter;

    /// <summary>
    /// Static, so the count is shared by every instance: successive cars get hitPosition 0, 1, 2,
    /// 3, 0, and so on.
    /// </summary>
    public static int side;

    void Awake() {
        
    }

    void Start() {
        myTransform = transform;

        targetRotation = Quaternion.identity;
        reducedTorque = 1;

        rb = gameObject.GetComponent<Rigidbody>();

        targetSpeed = maxSpeed;

        hitPosition = side % 4;
        side++;

        startHealth = healthCar;

        // The integer Random.Range excludes its upper bound, so the result is 0 to 19.
        counterFixedUpadte = UnityEngine.Random.Range(0, 20);
    }

    void Update() {

    }

    void FixedUpdate () {

        if (!playOnStart) {
            return;
        }

        if (targetSpeed == 0) {
            return;
        }

        currentSpeed = rb.velocity.magnitude;

        Vector3 vectorTo = HeroCarProperty.instance.position - rb.position;
        vectorTo.y = 0;

        // When out of range, stopCar is raised for tankFollowWaypoint and motion is zeroed. An
        // already sleeping body returns early, so it is not woken again.
        if (vectorTo.sqrMagnitude > distanceFromHeroCarToStop) {
            stopCar = true;

            if (rb.IsSleeping()) {
                return;
            }

            if (currentSpeed != 0) {
                rb.velocity = new Vector3(0, 0, 0);
            }

            if (rb.angularVelocity.sqrMagnitude != 0) {
                rb.angularVelocity = new Vector3 (0, 0, 0);
            }
            rb.Sleep();

            return;
        }

        stopCar = false;

        Vector3 bodyEuler = rb.rotation.eulerAngles;


        // Pitch or roll beyond 5 degrees either way is flattened to keep the body upright.
        // eulerAngles are 0..360, so a small negative tilt reads above 355.
        if ((bodyEuler.x > 5 && bodyEuler.x < 355) || (bodyEuler.z > 5 && bodyEuler.z < 355)) {
            bodyEuler.x = 0;
            bodyEuler.z = 0;

            transform.eulerAngles = bodyEuler;
        }

        currentSpeed = rb.velocity.magnitude;

        float prevSpeed = currentSpeed;

        // The effective target is targetSpeed, or a third of it while STOP_ACCELERATION is set.
        // For example, a targetSpeed of 15 becomes 5.
        if (currentSpeed != (STOP_ACCELERATION ? targetSpeed / 3.0f : targetSpeed)) {

            if ((STOP_ACCELERATION ? targetSpeed / 3.0f : targetSpeed) > currentSpeed) {
                // accleration carries over between steps. Speeding up raises it by 0.005 and
                // clamps it to 0.5 to 5, so a car at 2 with accleration 1 goes to 3.005. The
                // result is capped at the target.
                accleration += 0.005f;

                if (accleration < 0.5f) {
                    accleration = 0.5f;
                } else if (accleration > 5f) {
                    accleration = 5;
                }

                currentSpeed += accleration;
                if (currentSpeed > (STOP_ACCELERATION ? targetSpeed / 3.0f : targetSpeed)) {
                    currentSpeed = (STOP_ACCELERATION ? targetSpeed / 3.0f : targetSpeed);
                }
            } else if ((STOP_ACCELERATION ? targetSpeed / 3.0f : targetSpeed) < currentSpeed) {
                // Slowing down clamps accleration to −1 to 0. A positive leftover therefore drops
                // to 0 on the first step, and the decrease then grows by 0.0015 each step. The
                // speed never falls below the target.
                accleration += -0.0015f;

                if (accleration > 0) {
                    accleration = 0;
                } else if (accleration < -1f) {
                    accleration = -1;
                }

                currentSpeed += accleration;
                if (currentSpeed < (STOP_ACCELERATION ? targetSpeed / 3.0f : targetSpeed)) {
                    currentSpeed = (STOP_ACCELERATION ? targetSpeed / 3.0f : targetSpeed);
                }
            }
        }
        

        // Forward is flattened and normalised, so the speed drives only horizontal motion.
        Vector3 forwardDirection = transform.forward;
        forwardDirection.y = 0;
        forwardDirection = forwardDirection / forwardDirection.magnitude;


        // A positive hitCounter means post-collision recovery, which replaces normal driving until
        // it counts down.
        if (hitCounter <= 0) {

            // Velocity is rewritten only when the speed was not already at the target. Upward y
            // velocity is dropped, but falling is kept.
            if (prevSpeed != (STOP_ACCELERATION ? targetSpeed / 3.0f : targetSpeed)) {
                rb.velocity = new Vector3(forwardDirection.x * currentSpeed, rb.velocity.y > 0 ? 0 : rb.velocity.y, forwardDirection.z * currentSpeed);
            }

            if (!STOP_ACCELERATION) {

                Vector3 vectorTarget = targetPointChase - rb.position;
                vectorTarget.y = 0;
                vectorTarget = vectorTarget / vectorTarget.magnitude;
                if (startCounter <= 0) {

                    // Steering is applied only if either component of the direction differs by
                    // more than 0.00001; otherwise yaw is stopped.
                    if (vectorTarget.x > forwardDirection.x + 0.00001f || vectorTarget.x < forwardDirection.x - 0.00001f ||
                        vectorTarget.z > forwardDirection.z + 0.00001f || vectorTarget.z < forwardDirection.z - 0.00001f) {

                        // With both vectors of unit length, the yaw rate is the sine of the angle
                        // between them. For example, forward (0,0,1) and target (1,0,0) give
                        // cross.y = −1, so the yaw is +1 rad/s, turning right.
                        float sidewayForce = Vector3.Cross(vectorTarget, forwardDirection).y;

                        rb.angularVelocity = new Vector3(0, sidewayForce * -1, 0);
                    } else {

                        Vector3 angularVelocity = rb.angularVelocity;
                        angularVelocity.Set(0, 0, 0);
                        rb.angularVelocity = angularVelocity;

                        startCounter = 0;
                    }
                } else {
                    // After a STOP_ACCELERATION phase, steering waits until this countdown from 20
                    // reaches zero.
                    startCounter--;
                    if (startCounter <= 0) {
                        startCounter = 0;
                    }
                }
                
            } else {
                startCounter = 20;

                if (!chaseTurnDirectionClockWise) {
                    // The spin rate is 6 × 0.5 = 3 rad/s when nearly stopped; otherwise it is 6 ×
                    // (speed/maxSpeed + 0.1), which is 6.6 at full speed.
                    rb.angularVelocity = new Vector3(0, 6f * (prevSpeed < 0.5f ? 0.5f : (currentSpeed / maxSpeed + 0.1f)), 0); // looks nice if turns at least something when front brakes
                }else {
                    rb.angularVelocity = new Vector3(0, -6f * (prevSpeed < 0.5f ? 0.5f : (currentSpeed / maxSpeed + 0.1f)), 0);
                }

            }

            hitCounter = 0;

        }else {
            hitCounter--;

            if (prevSpeed <= 0.5f && targetSpeed != 0) {
                // When stalled during recovery, the car reverses at 10 units/s.
                rb.velocity = new Vector3(forwardDirection.x * -10, rb.velocity.y > 0 ? 0 : rb.velocity.y, forwardDirection.z *-10);
            }

            if (targetSpeed < 0) {
                rb.velocity = new Vector3(forwardDirection.x * currentSpeed, rb.velocity.y > 0 ? 0 : rb.velocity.y, forwardDirection.z * currentSpeed);
            }

            // Only yaw is kept, so collisions cannot tip the body.
            rb.angularVelocity = new Vector3(0, rb.angularVelocity.y, 0);
        }
    }


    internal void UpdateAxisSteer(int target) {
        // Each call moves the value by at most 5 × deltaTime, so going from 0 to ±1 takes 0.2
        // seconds of calls.
        steerAxisValue = Mathf.MoveTowards(steerAxisValue, target, 5 * Time.deltaTime);
    }

    internal void ResetSteer() {
        steerAxisValue = 0;
    }

    internal void SetTorque(float mReducedTorque) {
        reducedTorque = mReducedTorque;
    }

    /// <summary>
    /// Restores the full torque factor of 1.
    /// </summary>
    internal void RestartCar() {
        SetTorque(1);
    }

    //-------------------collision area-------------------------
    void OnCollisionEnter(Collision mCollision) {		// checks collision
        // Hits on objects tagged Ground and on trigger colliders are ignored.
        if (mCollision.contacts.Length <= 0) {
            return;
        }

        if (mCollision.gameObject.CompareTag("Ground") || mCollision.contacts[0].otherCollider.isTrigger) {
            return;
        }

        if (hitCounter <= 0) {
            // The turn direction is chosen only when no recovery is running. Mathf.Sign returns 1
            // for zero, so a head-on hit turns counter-clockwise.
            chaseTurnDirectionClockWise = Mathf.Sign(Vector3.Cross(mCollision.contacts[0].normal, targetPointChase - transform.position).y) != 1;
        }
        if (hitCounter <= 0 && STOP_ACCELERATION) {
            hitCounter = 50;
        }

        // Hits on the hero, pursuit or police cars cost 1 health and set hitCounter to 0,
        // overriding the 50 set above, so these cars get no recovery phase.
        if (mCollision.gameObject.CompareTag ("HeroCar") || mCollision.gameObject.CompareTag ("PursuitCar")
            || mCollision.gameObject.CompareTag ("Police")) {
            healthCar -= 1;
            hitCounter = 0;
        }

    }
    //-------------------end of collision area-------------------------


    private float CurrentHealthRatio { get { return healthCar / startHealth; } }

    public int counterFixedUpadte;
    /// <summary>
    /// Set by FixedUpdate and read by tankFollowWaypoint to pause waypoint updates.
    /// </summary>
    public bool stopCar;

    public int hitCounter;
    public int hitPosition;

}
