// Stand-in for Unity Standard Assets' CrossPlatformInputManager: real named virtual axes that
// scripts register, update and read; IsWindows10UserInteractionModeTouch is a plain setting.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        // Touch-screen interaction mode; off by default (the example turns it on with --touch).
        public static bool IsWindows10UserInteractionModeTouch { get; set; }

        public static bool AxisExists(string name) { return axes.ContainsKey(name); }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (axes.ContainsKey(axis.name)) Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
            else axes.Add(axis.name, axis);
        }

        public static void UnRegisterVirtualAxis(string name) { axes.Remove(name); }

        public static VirtualAxis VirtualAxisReference(string name)
        {
            VirtualAxis axis;
            return axes.TryGetValue(name, out axis) ? axis : null;
        }

        // Value of the named virtual axis, or 0 when none is registered.
        public static float GetAxis(string name)
        {
            VirtualAxis axis;
            return axes.TryGetValue(name, out axis) ? axis.GetValue : 0f;
        }

        public class VirtualAxis
        {
            public string name { get; private set; }
            float value;

            public VirtualAxis(string name) { this.name = name; }

            public float GetValue { get { return value; } }

            public void Update(float value) { this.value = value; }

            public void Remove() { UnRegisterVirtualAxis(name); }
        }
    }
}
