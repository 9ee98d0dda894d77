/*
 * Drives a car by writing Rigidbody velocity directly rather than by applying forces. FixedUpdate
 * ramps currentSpeed toward targetSpeed and sends the car along its forward axis. Pursuit cars
 * also turn toward targetPointChase through angular velocity. hitCounter, stopAccelerationCounter
 * and startCounter count physics steps that suspend normal driving after hits or stalls. Update
 * toggles the lights, spins the wheel meshes and recovers cars that fell off the map.
 * OnCollisionEnter picks a turn direction and damages pursuit cars, which either end the game or
 * raise resetCar.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoliceCarController : MonoBehaviour
{

    [Header("Speed Variables")]
    public float maxSpeed = 15.0f;
    /// <summary>
    /// A per-physics-step change added to currentSpeed. FixedUpdate clamps it to 0.08–0.8 when
    /// speeding up and to between 0 and −0.5 (−5 with heroCarNearBy) when slowing.
    /// </summary>
    public float accleration = 1f;
    public float rotSpeed = 100.0f;
    public float deacclerationFactor = 0.85f;

    [Header("Body Transform")]
    public Transform carBody;
    public CheckpointTrigger ckPtTriggerPursuit;

    [Header("Health")]
    public float healthPursuitCar = 5f;

    public float currentSpeed;
    public float targetSpeed;

    public bool pursuitCar;
    /// <summary>
    /// A countdown in physics steps; while it is positive, non-pursuit cars spin in place as under
    /// STOP_ACCELERATION.
    /// </summary>
    public int heroCarAvoidBump = 0;

    float reducedTorqueFactor = 2f;
    float torqueMagnitude = 1f;
    float startHealth;

    public Slider healthSlider;
    [Header("Wheel")]
    public GameObject[] wheel;
    public bool carExploded;
    float reducedTorque;
    float steerAxisValue;
    public ParticleSystem explosionPursuitCar;

    public float steer;

    public bool playOnStart = true;
    /// <summary>
    /// The world point pursuit cars steer toward; only its x and z affect steering.
    /// </summary>
    public Vector3 targetPointChase = new Vector3(0f, 0f, 0f);

    Transform myTransform;
    Quaternion targetRotation;
    public Rigidbody rb;

    public bool collisionHappened;

    public bool chaseTurnDirectionClockWise;
    public bool STOP_ACCELERATION = false;
    public int startCounter = 0;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Pursuit cars get a 30% higher top speed, e.g. 15 becomes 19.5.
        maxSpeed *= !pursuitCar ? 1f : 1.3f;
        myTransform = transform;
        targetRotation = Quaternion.identity;
        reducedTorque = 1f;
        rb = gameObject.GetComponent<Rigidbody>();
        targetSpeed = maxSpeed;
        // The static side counter gives cars hitPosition 0–3 in start order, so the fifth car
        // started gets 0 again.
        hitPosition = side % 4;
        side++;
        startHealth = healthPursuitCar;
        stopAccelerationCounter = 0;
    }

    public static int side = 0;
    public int hitCounter = 0;
    public int hitPosition;
    public bool heroCarNearBy = false;
    public int pursuitCarSpeedIncreaseCounter = 0;
    public Transform target;
    public bool resetCar;

    public GameObject lightsOn;

    public int	stopAccelerationCounter=0;

    // Update is called once per frame
    void Update()
    {

        if (Game.gameState != GameState.Running)
        {
            return;
        }
        if (lightsOn)
        {
            // && binds tighter than ||, so the lights turn on when slowing below max speed with
            // non-positive acceleration, or in the stop or hit state.
            if (currentSpeed < maxSpeed && accleration <= 0 || STOP_ACCELERATION || hitCounter > 0)
            {
                if (!lightsOn.activeSelf)
                {
                    lightsOn.SetActive(true);
                }
            }
        }
        if (lightsOn)
        {
            // Lights go off only when accelerating or at max speed and neither the stop nor the
            // hit state is active.
            if (accleration > 0 || currentSpeed >= maxSpeed)
            {
                if (!STOP_ACCELERATION && hitCounter <= 0)
                {
                    if (lightsOn.activeSelf)
                    {
                        lightsOn.SetActive(false);
                    }
                }
            }
        }
        if (!playOnStart)
        {
            return;
        }
        // Wheel spin per frame scales with the speed ratio, e.g. 15 degrees at half of max speed.
        float mSpeed = 30f * currentSpeed / maxSpeed;
        float mSteer = steer * 50f;

        for (int i = 0; i < wheel.Length; i++)
        {
            if (wheel[i] == null)
            {
                // A null wheel returns from the whole Update, which also skips the fall recovery
                // below.
                return;
            }
            // rotation.x is a quaternion component between −1 and 1, not an angle; the loops then
            // wrap the sum into 0–360.
            float tempMSpeed = mSpeed + wheel[i].transform.rotation.x;
            while (tempMSpeed > 360f)
            {
                tempMSpeed = tempMSpeed - 360;
            }
            while (tempMSpeed < 0f)
            {
                tempMSpeed = tempMSpeed + 360;
            }
            if (i > 1)
            {
                mSteer = 0;
            }
            wheel[i].transform.Rotate(Vector3.right, tempMSpeed);
        }

        // Recovers a fallen car: it is placed at height 5 and stopped, and hitCounter 3 pauses
        // normal driving for three physics steps.
        if (transform.position.y <= -100)
        {
            transform.position = new Vector3(transform.position.x, 5f, transform.position.z);
            targetSpeed = 0;
            hitCounter = 3;
            rb.velocity = new Vector3(0f, 0f, 0f);
        }

    }

    void FixedUpdate()
    {
        if (Game.gameState != GameState.Running)
        {
            return;
        }
        // STOP_ACCELERATION clears on the step this countdown reaches 0.
        if (stopAccelerationCounter > 0)
        {
            stopAccelerationCounter--;
            if (stopAccelerationCounter == 0)
            {
                STOP_ACCELERATION = false;
            }
        }

        // An exploded pursuit car with no checkpoint trigger brakes to a stop; the slowing clamp
        // below limits how negative acceleration gets.
        if (pursuitCar && carExploded && ckPtTriggerPursuit == null)
        {
            targetSpeed = 0;
            accleration -= 5f;
        }

        if (!playOnStart)
        {
            return;
        }
        if (heroCarAvoidBump > 0)
        {
            heroCarAvoidBump--;
        }
        float mAccF;
        // While stopped or avoiding, non-pursuit cars yaw at 1800·mAccF degrees per second, e.g.
        // 7.2 degrees per 0.02 s step at the 0.2 minimum.
        if (STOP_ACCELERATION || heroCarAvoidBump > 0)
        {

            if (!pursuitCar)
            {
                mAccF = (currentSpeed / maxSpeed) + 0.01f;
                if (mAccF < 0.2f)
                {
                    mAccF = 0.2f;
                }

                if (!chaseTurnDirectionClockWise)
                {
                    transform.Rotate(0, 180f * Time.fixedDeltaTime * 10f * mAccF, 0f);
                }
                else
                {
                    transform.Rotate(0, -180f * Time.fixedDeltaTime * 10f * mAccF, 0f);
                }
            }
        }

        // Resampled from the real velocity, including vertical motion, so collisions and gravity
        // feed back into the ramp.
        currentSpeed = rb.velocity.magnitude;

        float carFactorSpeed = 1f;

        // For pursuit cars the squared distance to target stays as the speed multiplier.
        // Non-pursuit cars use 2.1 beyond 200 units and 1 otherwise.
        if (target)
        {
            Vector3 pos = target.position - transform.position;
            carFactorSpeed = pos.sqrMagnitude;
        }

        if (!pursuitCar)
        {
            if (carFactorSpeed > 200 * 200)
            {
                carFactorSpeed = 2.1f;
            }
            else
            {
                carFactorSpeed = 1f;
            }
        }

        
        // Switching from speeding up to slowing first clamps acceleration to 0, so braking always
        // starts gently and deepens by 0.001 (or 0.01 near the hero) per step.
        if (currentSpeed != targetSpeed)
        {
            if (targetSpeed * carFactorSpeed > currentSpeed)
            {
                accleration = accleration + 0.003f;
                if (accleration < 0.08f)
                {
                    accleration = 0.08f;
                }
                else if (accleration > 0.8f)
                {
                    accleration = 0.8f;
                }
            }
            else if (targetSpeed * carFactorSpeed < currentSpeed)
            {
                accleration = accleration - 0.001f * (!heroCarNearBy ? 1 : 10);
                if (accleration > 0)
                {
                    accleration = 0;
                }
                else if (accleration < (-0.5f * (!heroCarNearBy ? 1 : 10)))
                {
                    accleration = (-0.5f * (!heroCarNearBy ? 1 : 10));
                }
            }
            currentSpeed += accleration;
        }

        if (hitCounter <= 0)
        {
            if (currentSpeed != targetSpeed * carFactorSpeed)
            {
                if (!pursuitCar)
                {
                    rb.angularVelocity = new Vector3(0f, 0f, 0f);
                }
                // The forward x and z are not re-normalised after dropping y, so on slopes
                // horizontal speed is slightly lower. Upward velocity is zeroed to stop bouncing,
                // while falling is kept.
                rb.velocity = new Vector3(transform.forward.normalized.x * currentSpeed, rb.velocity.y > 0 ? 0 : rb.velocity.y, transform.forward.normalized.z * currentSpeed);
            }
            if (pursuitCar)
            {
                if (!STOP_ACCELERATION)
                {
                    Vector3 toChasePoint = targetPointChase - myTransform.position;
                    toChasePoint.y = 0;
                    Vector3 flatForward = transform.forward;
                    flatForward.y = 0;
                    // startCounter suspends steering for a few steps after a stop spin, which sets
                    // it to 8.
                    if (startCounter <= 0)
                    {
                        if (toChasePoint.normalized != flatForward.normalized)
                        {
                            // The cross product's y is the sine of the angle between the two
                            // directions. For example, forward +z with the target toward +x gives
                            // −1, so angular y is +10 and the car yaws toward +x.
                            rb.angularVelocity = new Vector3(0f, (Vector3.Cross(toChasePoint.normalized, flatForward.normalized).y) * -10f, 0);
                        }
                        else
                        {
                            Vector3 angularV = rb.angularVelocity;
                            angularV.Set(0f, 0f, 0f);
                            rb.angularVelocity = angularV;
                            startCounter = 0;
                        }
                    }
                    else
                    {
                        startCounter--;
                        if (startCounter <= 0)
                        {
                            startCounter = 0;
                        }
                    }

                    // A stall while a speed is requested triggers an 8-step spin in the chosen
                    // direction.
                    if (targetSpeed != 0 && currentSpeed <= 0.5f)
                    {
                        if (!chaseTurnDirectionClockWise)
                        {
                            rb.angularVelocity = new Vector3(0f, -3f, 0f);
                        }
                        else
                        {
                            rb.angularVelocity = new Vector3(0f, 3f, 0f);
                        }
                        stopAccelerationCounter = 8;
                        STOP_ACCELERATION = true;
                    }
                
                }
                else
                {
                    startCounter = 8;
                    if (!chaseTurnDirectionClockWise)
                    {
                        // Spin rate scales with speed, e.g. 6 rad/s at half of max speed, and uses
                        // 8 rad/s when speed is exactly 0.
                        rb.angularVelocity = new Vector3(0f, 10f * (currentSpeed != 0 ? currentSpeed / maxSpeed + 0.1f : 0.8f), 0f);
                    }
                    else
                    {
                        rb.angularVelocity = new Vector3(0f, -10f * (currentSpeed != 0 ? currentSpeed / maxSpeed + 0.1f : 0.8f), 0f);
                    }
                }
            }

            // Clamps any negative value back to 0.
            hitCounter = 0;
            if (pursuitCar)
            {
                if (pursuitCarSpeedIncreaseCounter <= 0)
                {
                    pursuitCarSpeedIncreaseCounter = 0;
                }
                else
                {
                    pursuitCarSpeedIncreaseCounter--;
                }
            }
        }
        else
        {
            // During hit recovery velocity is left to physics, except that a stalled pursuit car
            // backs up at 10 units/s and a negative targetSpeed drives along forward at
            // currentSpeed.
            hitCounter--;

            if (pursuitCar && currentSpeed <= 0.5f && targetSpeed != 0)
            {
                rb.velocity = new Vector3(transform.forward.normalized.x * -10f, rb.velocity.y > 0 ? 0 : rb.velocity.y, transform.forward.normalized.z * -10f);
            }
            if (targetSpeed < 0)
            {
                rb.velocity = new Vector3(transform.forward.normalized.x * currentSpeed, rb.velocity.y > 0 ? 0 : rb.velocity.y, transform.forward.normalized.z * currentSpeed);
            }
        }
    }
    
    void OnCollisionEnter(Collision mCollision)
    {
        // Ground-type objects matched by tag or name are ignored so driving contact does not count
        // as a hit.
        if (mCollision.gameObject.CompareTag("Destination") || mCollision.gameObject.CompareTag("Ground") ||
            mCollision.gameObject.gameObject.name.Equals("Terrain") || 
            mCollision.gameObject.gameObject.name.Equals("Quad 2") || mCollision.gameObject.gameObject.name.StartsWith ("road") ||
            mCollision.gameObject.gameObject.name.StartsWith ("Road"))
        {
            return;
        }
        if (mCollision.contacts[0].thisCollider.name.Equals("frontCollider"))
        {
            // Mathf.Sign returns 1 for 0, so a zero cross product selects the counter-clockwise
            // turn.
            chaseTurnDirectionClockWise = Mathf.Sign(Vector3.Cross(mCollision.contacts[0].normal, targetPointChase - base.transform.position).y) != 1f;
        }
        
        hitCounter = 8;
        if (mCollision.gameObject.CompareTag("Player") || mCollision.gameObject.CompareTag("HeroCar"))
        {
            Rigidbody otherBody = mCollision.gameObject.GetComponent<Rigidbody>();
            // The else branch also runs for a non-pursuit car when the other object has no
            // Rigidbody.
            if (otherBody && !pursuitCar)
            {

                Vector3 contactNormal = mCollision.contacts[0].normal;
                contactNormal.y = 0;
                hitCounter = 8;
                accleration = 0f;
                rb.velocity = new Vector3(0f,0f,0f);
            }
            else
            {
                healthPursuitCar--;
                hitCounter = 0;
                // A hit keeps the pursuit car driving at 1.5× max speed, and the boost counter is
                // set to 40 steps.
                pursuitCarSpeedIncreaseCounter = 40;
                targetSpeed = maxSpeed * 1.5f;
                if (healthPursuitCar <= 0)
                {
                    if (ckPtTriggerPursuit == null)
                    {
                        healthPursuitCar = 0;
                        if (explosionPursuitCar == null)
                        {
                            invokeGameOver();
                        }
                        // carExploded ensures the explosion, sound and delayed call happen once.
                        // Invoke finds the method by its string name, so renaming it silently
                        // breaks the call.
                        if (explosionPursuitCar != null && !carExploded)
                        {
                            AudioManager.instance.explodeSound.Play();
                            explosionPursuitCar.Play();
                            carExploded = true;
                            Invoke("invokeGameOver", 0.5f);
                            Game.achFive++;
                        }
                    }
                    else
                    {
                        if (explosionPursuitCar != null && !carExploded)
                        {
                            AudioManager.instance.explodeSound.Play();
                            explosionPursuitCar.Play();
                            carExploded = true;
                            Invoke("invokeResetCar", 0.5f);
                            Game.achFive++;
                        }
                        if (explosionPursuitCar == null)
                        {
                            invokeResetCar();
                        }
                    }
                }
                if (healthSlider)
                {
                    healthSlider.value = CurrentHealthRatio;
                }
            }
        }
        if (mCollision.gameObject.CompareTag("Police"))
        {
            // Both operands are this car's forward, so the cross product is zero, Sign gives 1,
            // and the direction is always set to counter-clockwise.
            chaseTurnDirectionClockWise = Mathf.Sign(Vector3.Cross(base.transform.forward, base.gameObject.transform.forward).y) <= 0;
            hitCounter = 2;
            if (mCollision.contacts[0].thisCollider.name.Equals("frontCollider"))
            {
                rb.velocity = rb.angularVelocity = new Vector3(0f, 0f, 0f);
                hitCounter = 8;
            }
        }

    }

    /// <summary>
    /// The flag stays set until whatever polls resetCar clears it; the checkpoint count rises only
    /// if a score manager exists.
    /// </summary>
    void invokeResetCar()
    {
        resetCar = true;
        if (ScoreVelrinorManager.instance != null)
            ScoreVelrinorManager.instance.chkPointCount++;
    }

    void invokeGameOver()
    {
        GameManager.instance.GameOver(false);
    }

    void OnCollisionExit(Collision mCollision)
    {
        if (mCollision.gameObject.CompareTag("Destination") || mCollision.gameObject.CompareTag("Ground") ||
            mCollision.gameObject.gameObject.name.Equals("Terrain")
            || mCollision.gameObject.gameObject.name.Equals("Quad 2") || mCollision.gameObject.gameObject.name.StartsWith ("road") ||
            mCollision.gameObject.gameObject.name.StartsWith ("Road"))
        {
            return;
        }

        if (Game.gameState == GameState.GameOver)
        {
            return;
        }

        // Leaving a CarStop object restores full torque.
        if (mCollision.gameObject.CompareTag("CarStop"))
        {
            reducedTorque = 1f;
        }
    }

    //Wheel steer update
    internal void UpdateAxisSteer(int target)
    {
        // Moves at 5 units per second, e.g. from 0 to 1 in 0.2 s.
        steerAxisValue = Mathf.MoveTowards(steerAxisValue, target, 5f * Time.deltaTime);
    }

    internal void ResetSteer()
    {
        steerAxisValue = 0f;
    }

    internal void SetTorque(float mReducedTorque)
    {
        reducedTorque = mReducedTorque;
    }

    internal void RestartCar()
    {
        SetTorque(1f);
    }

    public float CurrentHealthRatio
    {
        get
        {
            // For example, 3/5 = 0.6. Before Start runs, startHealth is 0, so the result is
            // Infinity or NaN.
            return healthPursuitCar / startHealth;
        }
    }

    void DeactivateSlider()
    {
    }
}
