using UnityEngine;

public class SmoothFollowCam : MonoBehaviour
{

    public Transform target;
    public float distance = 3.0f;
    public float height = 3.0f;
    public float damping = 5.0f;
    public bool smoothRotation = true;
    public float rotationDamping = 10.0f;

    // Update is called once per frame
    void Update()
    {
        // Early out if we don't have a target
        if (!target) return;

        // Calculate the wanted position behind the target
        Vector3 wantedPosition = target.TransformPoint(0, height, -distance);
        // Lerp by deltaTime * damping closes a fixed fraction of the gap each frame, giving a
        // trailing follow.
        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);

        if (smoothRotation)
        {
            // Uses the target's up so the camera rolls with the target instead of staying
            // world-level.
            Quaternion wantedRotation = Quaternion.LookRotation(target.position - transform.position, target.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
        }
        else transform.LookAt(target, target.up);
    }
}
