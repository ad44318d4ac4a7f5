// A stand-in for the Unity engine, not the engine: the built-in components that the scripts in
// src/ use. Nothing is drawn, simulated or played; each keeps plain values that the host and the
// tests read back.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // A box of the given size around its object's position.
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 size = Vector3.one;

        internal bool reaches(Vector3 point, float radius)
        {
            Vector3 c = transform.position;
            float dx = Math.Max(Math.Abs(point.x - c.x) - size.x / 2, 0);
            float dy = Math.Max(Math.Abs(point.y - c.y) - size.y / 2, 0);
            float dz = Math.Max(Math.Abs(point.z - c.z) - size.z / 2, 0);
            return dx * dx + dy * dy + dz * dz <= radius * radius;
        }
    }

    public class CharacterController : Collider
    {
        // Moves by motion, and stops on top of a solid collider that it would sink into.
        public void Move(Vector3 motion)
        {
            Vector3 from = transform.position;
            Vector3 to = from + motion;
            float half = size.y / 2;
            foreach (Collider solid in Engine.liveColliders())
            {
                Vector3 c = solid.transform.position;
                float top = c.y + solid.size.y / 2;
                bool above = Math.Abs(to.x - c.x) < (size.x + solid.size.x) / 2 && Math.Abs(to.z - c.z) < (size.z + solid.size.z) / 2;
                if (solid != this && !solid.isTrigger && above && from.y - half >= top - 1e-4f && to.y - half < top)
                {
                    to.y = top + half;
                }
            }
            transform.position = to;
        }
    }

    // Mass 1 and no gravity; the engine moves it by its velocity each fixed step.
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public Vector3 position
        {
            get { return transform.position; }
        }

        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * Time.fixedDeltaTime;
        }
    }

    // Records the triggers and bools it is given; no animation is played.
    public class Animator : Behaviour
    {
        public List<string> triggers = new List<string>();
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.GetValueOrDefault(name);
        }

        // Stand-in's own, for the host: an animation event, which calls the method of that name
        // on every component of this object, as the animator does when a clip reaches the event.
        // It answers whether any component had such a method.
        public bool fireEvent(string functionName)
        {
            bool found = false;
            foreach (Component component in gameObject.components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                method?.Invoke(component, null);
                found |= method != null;
            }
            return found;
        }

        internal override void afterCopy()
        {
            triggers = new List<string>();
            bools = new Dictionary<string, bool>(bools);
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // Keeps when it was told to sound and what it played once; nothing is heard.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public List<AudioClip> oneShots = new List<AudioClip>();
        private bool playing;
        private float startTime;

        public bool isPlaying
        {
            get { return playing && Time.time >= startTime; }
        }

        // Stand-in's own: the time at which the last Play or PlayDelayed starts to sound.
        public float startedAt
        {
            get { return startTime; }
        }

        public void Play()
        {
            PlayDelayed(0);
        }

        public void PlayDelayed(float delay)
        {
            playing = true;
            startTime = Time.time + delay;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            oneShots.Add(clip);
        }

        internal override void afterCopy()
        {
            oneShots = new List<AudioClip>();
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Sprite : Object
    {
    }

    public class Camera : Behaviour
    {
        // The camera on the active object tagged MainCamera.
        public static Camera main
        {
            get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
        }
    }
}
