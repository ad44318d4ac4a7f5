// A stand-in for the Unity engine, not the engine: the scene and the frame loop. The public
// members here are the stand-in's own, for the host alone; the scripts never call them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        // Every object of the running scene, parents before their children.
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        private static List<(Object target, float time)> destroys = new List<(Object, float)>();
        private static List<Contact> contacts = new List<Contact>();
        private static float fixedTimeLeft;

        private class Contact
        {
            public Collider a;
            public Collider b;
            public bool touching;
            public bool ended;
        }

        // Empties the scene, so the host can build a new one.
        public static void reset()
        {
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            contacts.Clear();
            fixedTimeLeft = 0;
            Time.time = 0;
            Input.reset();
        }

        // Takes an object and its children out of the running scene, to be copied by Instantiate.
        public static void makePrefab(GameObject prefab)
        {
            objects.Remove(prefab);
            prefab.inScene = false;
            foreach (Transform child in prefab.transform.children)
            {
                makePrefab(child.gameObject);
            }
        }

        // Begins a contact; the next fixed step reports it, while both colliders are live.
        public static void beginContact(Collider a, Collider b)
        {
            contacts.Add(new Contact { a = a, b = b });
        }

        public static void endContact(Collider a, Collider b)
        {
            foreach (Contact contact in contacts.Where(c => (c.a == a && c.b == b) || (c.a == b && c.b == a)))
            {
                contact.ended = true;
            }
        }

        // One frame: Awake and Start for what has not had them, the fixed steps that passed with
        // their trigger messages, Update, the coroutines, then the destroys that are due.
        public static void frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Awake waits for the next frame here, for objects built or instantiated since the
            // last one, while Unity calls Awake on an active object as soon as it is created or
            // instantiated.
            foreach (MonoBehaviour behaviour in behaviours(false).Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in behaviours(true).Where(b => !b.started))
            {
                behaviour.started = true;
                call(behaviour, "Start");
            }
            fixedTimeLeft += deltaTime;
            while (fixedTimeLeft > Time.fixedDeltaTime - 1e-4f)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                fixedStep();
            }
            foreach (MonoBehaviour behaviour in behaviours(true).Where(b => b.started))
            {
                call(behaviour, "Update");
            }
            foreach (var (owner, routine) in coroutines.ToList())
            {
                if (!running(owner, false) || !routine.MoveNext())
                {
                    coroutines.Remove((owner, routine));
                }
            }
            Input.endFrame();
            foreach (var due in destroys.Where(d => d.time <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(due);
                remove(due.target);
            }
        }

        private static void fixedStep()
        {
            foreach (MonoBehaviour behaviour in behaviours(true).Where(b => b.started))
            {
                call(behaviour, "FixedUpdate");
            }
            foreach (Rigidbody body in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                body.transform.position = body.transform.position + body.velocity * Time.fixedDeltaTime;
            }
            foreach (Contact contact in contacts.ToList())
            {
                bool live = isLive(contact.a) && isLive(contact.b);
                string message = null;
                if (contact.ended)
                {
                    message = contact.touching ? "OnTriggerExit" : null;
                }
                else if (live)
                {
                    message = contact.touching ? "OnTriggerStay" : "OnTriggerEnter";
                }
                if (message != null)
                {
                    send(contact.a, message, contact.b);
                    send(contact.b, message, contact.a);
                }
                contact.touching = live && !contact.ended;
                if (contact.ended || contact.a == null || contact.b == null)
                {
                    contacts.Remove(contact);
                }
            }
        }

        internal static IEnumerable<Collider> liveColliders()
        {
            return objects.SelectMany(o => o.components.OfType<Collider>()).Where(isLive).ToList();
        }

        private static bool isLive(Collider collider)
        {
            return collider != null && collider.enabled && collider.gameObject.activeInHierarchy && collider.gameObject.inScene;
        }

        private static void send(Collider to, string message, Collider other)
        {
            if (to == null)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                // Only enabled behaviours are sent trigger messages here, while Unity sends
                // OnTriggerEnter, OnTriggerStay and OnTriggerExit to disabled behaviours as well.
                if (running(behaviour, true))
                {
                    call(behaviour, message, other);
                }
            }
        }

        // Only enabled (or, for Awake, any) behaviours of active objects in the scene run.
        private static bool running(MonoBehaviour behaviour, bool mustBeEnabled)
        {
            return behaviour != null && (behaviour.enabled || !mustBeEnabled) && behaviour.gameObject.activeInHierarchy
                && behaviour.gameObject.inScene;
        }

        // A snapshot; each is checked again just before it is called, since earlier calls in the
        // same frame may switch it off.
        private static IEnumerable<MonoBehaviour> behaviours(bool mustBeEnabled)
        {
            List<MonoBehaviour> all = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            return all.Where(b => running(b, mustBeEnabled));
        }

        private static void call(MonoBehaviour behaviour, string method, params object[] arguments)
        {
            System.Reflection.MethodInfo info = behaviour.GetType().GetMethod(method,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (info != null && info.GetParameters().Length == arguments.Length)
            {
                try
                {
                    info.Invoke(behaviour, arguments);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    // As in the engine, a script's exception is logged and the frame goes on.
                    System.Console.Error.WriteLine(e.InnerException);
                }
            }
        }

        internal static void destroy(Object target, float delay)
        {
            if (target != null)
            {
                destroys.Add((target, Time.time + delay));
            }
        }

        private static void remove(Object target)
        {
            if (target is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else if (target is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList())
                {
                    remove(child.gameObject);
                }
                gameObject.transform.parent = null;
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
                objects.Remove(gameObject);
            }
        }

        internal static GameObject instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = copy(original, null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        // A new object with copies of the original's components and children. References between
        // them are copied as they are.
        private static GameObject copy(GameObject original, Transform parent)
        {
            GameObject clone = new GameObject(original.name);
            clone.tag = original.tag;
            clone.layer = original.layer;
            clone.SetActive(original.activeSelf);
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            clone.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                // A field of this copy that points at another object of the copied hierarchy still
                // points at the original's object here, while Unity's Instantiate points such
                // references at the clone's matching objects.
                Component copied = (Component)component.copy();
                copied.gameObject = clone;
                copied.afterCopy();
                clone.components.Add(copied);
            }
            foreach (Transform child in original.transform.children)
            {
                copy(child.gameObject, clone.transform);
            }
            return clone;
        }
    }
}
