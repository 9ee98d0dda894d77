/*
 * Drives this transform forward each frame at speedFactor times a torque value eased toward
 * reducedTorque, and yaws it by steerAxis. carBody leans while steering is at full. Touching a
 * "Car"-tagged object or a child of "Pavement" drives the target to 0 quickly; leaving restores 1
 * more slowly.
 */
using UnityEngine;

public class RotationScript : MonoBehaviour
{

    public Transform carBody;
    public float speedFactor = 15, rotSpeed = 100;
    private float torqueMagnitude = 1f, reducedTorque;
    public float deacclerationFactor = 0.85f;
    public bool canRotate;
    private Quaternion targetRotation;
    private float reducedTorqueFactor = 2;
    public float actualSpeed;

    private float steerAxis; // -1 is left , 0 for normal, 1 for right
    public            string steerAxisName = "Horizontal";
    /// <summary>
    /// Set in Awake, so the last instance to wake wins; cleared on destroy.
    /// </summary>
    public static     RotationScript instance;
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        targetRotation = Quaternion.identity;
        reducedTorque = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        // At full steer with rotSpeed 100, the transform turns 100 degrees per second.
        float rotAngle = steerAxis * Time.deltaTime * rotSpeed;
        // The ease rate is deltaTime times reducedTorqueFactor. At 60 fps, factor 8 moves about
        // 13% of the gap per frame after a hit; 1.5 recovers about 2.5% per frame.
        torqueMagnitude = Mathf.Lerp(torqueMagnitude, reducedTorque, Time.deltaTime * reducedTorqueFactor);
        // Example: 15 × 0.85 gives 12.75 units per second while leaning into a full turn.
        actualSpeed = speedFactor * torqueMagnitude;
        transform.Translate(Vector3.forward * Time.deltaTime * actualSpeed);
        transform.Rotate(0, rotAngle, 0);
        if (!canRotate)
        {
            // Leans only at exactly ±1. MoveTowards lands on the target exactly, taking 0.2 s from
            // centre.
            if (steerAxis == 1 || steerAxis == -1)
            {
                // Full right steer gives 30 degrees of yaw and 15 of roll on the body.
                targetRotation = Quaternion.Euler(0f, 30f * steerAxis, steerAxis * 15);
                reducedTorque = deacclerationFactor;
                canRotate = true;
            }
        }
        // Drops the lean and restores full torque as soon as the axis leaves ±1.
        if (canRotate && steerAxis != 1 && steerAxis != -1)
        {
            targetRotation = Quaternion.identity;
            reducedTorque = 1;
            canRotate = false;
        }
        carBody.localRotation = Quaternion.Slerp(carBody.localRotation, targetRotation, Time.deltaTime * 5);
    }

    void OnCollisionEnter(Collision mCollision)
    {
        if (mCollision.transform.CompareTag("Car"))
        {
            reducedTorque = 0f;
            reducedTorqueFactor = 8;
        }
        else if (mCollision.transform.parent && mCollision.transform.parent.name.Equals("Pavement"))
        {
            reducedTorque = 0f;
            reducedTorqueFactor = 8;
        }
    }

    void OnCollisionExit(Collision mCollision)
    {
        if (mCollision.transform.CompareTag("Car"))
        {
            reducedTorque = 1f;
            reducedTorqueFactor = 1.5f;
        }
        else if (mCollision.transform.parent && mCollision.transform.parent.name.Equals("Pavement"))
        {
            reducedTorque = 1f;
            reducedTorqueFactor = 1.5f;
        }
    }

    void OnCollisionStay(Collision mCollision)
    {
        if (mCollision.transform.CompareTag("Car"))
        {
            reducedTorque = 0f;
            reducedTorqueFactor = 8;
        }
        else if (mCollision.transform.parent && mCollision.transform.parent.name.Equals("Pavement"))
        {
            reducedTorque = 0f;
            reducedTorqueFactor = 8;
        }
    }

    /// <param name="target">
    /// -1 left
    /// 0 net
    /// 1 right
    /// </param>
    internal void UpdateAxisSteer(int target)
    {
        // Moves at most 5 units per second, so swinging from -1 to 1 takes 0.4 s.
        steerAxis = Mathf.MoveTowards(steerAxis, target, 5f * Time.deltaTime);
    }

    internal void ResetSteer()
    {
        steerAxis = 0f;
    }
    private void OnDestroy()
    {
        instance = null;
    }
}
