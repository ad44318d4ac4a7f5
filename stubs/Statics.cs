// A stand-in for the Unity engine, not the engine: time, input, logging, physics queries, layers
// and the attributes that the scripts in src/ use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }
    }

    // Buttons: Interact, Attack, Block, Heal; axes: Horizontal and Vertical, each with a key for
    // +1 and one named "-Horizontal" or "-Vertical" for -1.
    public static class Input
    {
        private static HashSet<string> held = new HashSet<string>();
        private static HashSet<string> heldLastFrame = new HashSet<string>();

        // Stand-in's own, for the host: a key is held from this call until it is released.
        public static void setHeld(string button, bool isHeld)
        {
            if (isHeld)
            {
                held.Add(button);
            }
            else
            {
                held.Remove(button);
            }
        }

        internal static void endFrame()
        {
            heldLastFrame = new HashSet<string>(held);
        }

        internal static void reset()
        {
            held.Clear();
            heldLastFrame.Clear();
        }

        public static bool anyKey
        {
            get { return held.Count > 0; }
        }

        public static bool GetButton(string buttonName)
        {
            return held.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return held.Contains(buttonName) && !heldLastFrame.Contains(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return !held.Contains(buttonName) && heldLastFrame.Contains(buttonName);
        }

        public static float GetAxisRaw(string axisName)
        {
            return (GetButton(axisName) ? 1 : 0) - (GetButton("-" + axisName) ? 1 : 0);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Physics
    {
        // True when the sphere reaches the box of a live collider on one of the mask's layers.
        public static bool CheckSphere(Vector3 position, float radius, LayerMask layerMask)
        {
            return Engine.liveColliders().Any(c => (layerMask.value & (1 << c.gameObject.layer)) != 0 && c.reaches(position, radius));
        }
    }

    public struct LayerMask
    {
        public int value;
        private static Dictionary<string, int> layers = new Dictionary<string, int>();

        // Stand-in's own, for the host: the layer names of the project settings.
        public static void setLayerName(int layer, string layerName)
        {
            layers[layerName] = layer;
        }

        public static int NameToLayer(string layerName)
        {
            return layers.GetValueOrDefault(layerName, -1);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
