// Stand-in for the vehicle-physics package's CameraControl: after each frame places the camera
// behind its target at the given distance and height and looks at the target. Until a target is
// set it takes the vehicle that the player drives (the one with BasicInput).
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public Transform target;
    public float distance = 10f;
    public float height = 5f;

    void LateUpdate()
    {
        if (!target && FindObjectOfType<BasicInput>()) target = FindObjectOfType<BasicInput>().transform;
        if (!target) return;
        transform.position = target.position - target.forward * distance + Vector3.up * height;
        transform.LookAt(target);
    }
}
