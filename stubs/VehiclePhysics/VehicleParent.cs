// Stand-in for the vehicle-physics package's VehicleParent (plain, no wheel physics): keeps its
// driving inputs and each FixedUpdate sets its Rigidbody's velocity forward by throttle minus brake
// and turns it by steer. explosionHeroCar, sparks, sparks1, jumpCrash and hitBYCopCounter are this
// project's additions to the class.
using UnityEngine;

public class VehicleParent : MonoBehaviour
{
    public Rigidbody rb;
    public Wheel[] wheels;
    public float topSpeed = 30f;   // units per second at full throttle
    public float steerRate = 90f;  // degrees per second at full steer

    public float accelInput, brakeInput, steerInput, ebrakeInput;

    public ParticleSystem explosionHeroCar, sparks, sparks1;
    public bool jumpCrash;
    public int hitBYCopCounter;

    public float velMag { get { return rb ? rb.velocity.magnitude : 0f; } }

    void Awake() { rb = GetComponent<Rigidbody>(); }

    public void SetAccel(float f) { accelInput = Mathf.Clamp01(f); }
    public void SetBrake(float f) { brakeInput = Mathf.Clamp01(f); }
    public void SetSteer(float f) { steerInput = Mathf.Clamp(f, -1f, 1f); }
    public void SetEbrake(float f) { ebrakeInput = Mathf.Clamp01(f); }

    void FixedUpdate()
    {
        if (!rb) return;
        rb.velocity = transform.forward * (accelInput - brakeInput) * topSpeed;
        transform.Rotate(0f, steerRate * steerInput * Time.fixedDeltaTime, 0f);
    }
}
