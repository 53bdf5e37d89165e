// Stand-in for Unity Standard Assets' CrossPlatformInputManager: named virtual axes and buttons set by on-screen controls.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();
        static readonly HashSet<string> heldButtons = new HashSet<string>();

        public class VirtualAxis
        {
            public string name { get; private set; }
            public float GetValue { get; private set; }

            public VirtualAxis(string name)
            {
                this.name = name;
            }

            public void Update(float value)
            {
                GetValue = value;
            }

            public void Remove()
            {
                UnRegisterVirtualAxis(name);
            }
        }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            // A name that is already registered makes Dictionary.Add throw here, whereas the
            // Standard Assets manager logs an error and keeps the axis it already has.
            axes.Add(axis.name, axis);
        }

        public static void UnRegisterVirtualAxis(string name)
        {
            axes.Remove(name);
        }

        public static bool AxisExists(string name)
        {
            return axes.ContainsKey(name);
        }

        public static float GetAxis(string name)
        {
            return axes.TryGetValue(name, out var axis) ? axis.GetValue : 0;
        }

        public static void SetButtonDown(string name)
        {
            heldButtons.Add(name);
        }

        public static void SetButtonUp(string name)
        {
            heldButtons.Remove(name);
        }

        public static bool GetButton(string name)
        {
            return heldButtons.Contains(name);
        }
    }
}
