// Stand-in for the vehicle-physics package's BasicInput: each frame feeds its VehicleParent from the
// "Vertical" axis (accelerate when positive, brake when negative) and the "Horizontal" axis (steer),
// read from CrossPlatformInputManager's virtual axes, falling back to Input.GetAxis while those are 0.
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
        float vertical = Axis("Vertical");
        vp.SetAccel(vertical > 0f ? vertical : 0f);
        vp.SetBrake(vertical < 0f ? -vertical : 0f);
        vp.SetSteer(Axis("Horizontal"));
    }
}
