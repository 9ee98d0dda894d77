// Stand-in for the vehicle-physics package's BasicInput: each frame feeds its VehicleParent from the
// game's driving axes "Accel", "Brake" and "Horizontal" (steer), read from CrossPlatformInputManager's
// virtual axes (TouchControlScript's), falling back to Input.GetAxis while those are 0.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class BasicInput : MonoBehaviour
{
    VehicleParent vp;

    void Awake() { vp = GetComponent<VehicleParent>(); }

    static float Axis(string name)
    {
        float value = CrossPlatformInputManager.GetAxis(name);
        return value != 0f ? value : Input.GetAxis(name);
    }

    void Update()
    {
        if (!vp) return;
        vp.SetAccel(Axis("Accel"));
        vp.SetBrake(Axis("Brake"));
        vp.SetSteer(Axis("Horizontal"));
    }
}
