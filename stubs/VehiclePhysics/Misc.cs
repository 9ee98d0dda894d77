// Stand-ins for the rest of the vehicle-physics package that src names: Wheel, Suspension and
// FollowAI (empty components), GlobalControl.worldUpDir (up) and F.PowNatural (integer power).
using UnityEngine;

public class Wheel : MonoBehaviour { }

public class Suspension : MonoBehaviour { }

public class FollowAI : MonoBehaviour { }

public static class GlobalControl
{
    public static Vector3 worldUpDir = Vector3.up;
}

public static class F
{
    public static float PowNatural(float baseNum, int exponent) { return (float)System.Math.Pow(baseNum, exponent); }
}
