// Stand-in for the Unity engine's API: the engine's frame loop, which the host drives a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float fixedDeltaTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(double at, int frame, Action action)> scheduled = new List<(double, int, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double time;
        static double fixedTime;
        static int frame;
        static GameObject pressed;

        // The object under the cursor: the stand-in for the engine's pick.
        public static GameObject pointed;

        // Forgets every object, routine and input, for a new level.
        public static void Reset()
        {
            objects.Clear();
            scheduled.Clear();
            time = fixedTime = frame = 0;
            pressed = pointed = null;
            Input.Reset();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        public static void Frame(float deltaTime)
        {
            frame++;
            time += deltaTime;
            // Only Start is sent before the first update; this loop never sends Awake or OnEnable,
            // which Unity calls before Start.
            foreach (var behaviour in Active<Behaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            Time.deltaTime = fixedDeltaTime;
            while (fixedTime + fixedDeltaTime <= time + 1e-6)
            {
                fixedTime += fixedDeltaTime;
                SendAll("FixedUpdate");
                foreach (var body in Active<Rigidbody>())
                {
                    body.transform.position = body.transform.position + body.velocity * fixedDeltaTime;
                }
                var colliders = Active<Collider>();
                for (int i = 0; i < colliders.Count; i++)
                {
                    for (int j = i + 1; j < colliders.Count; j++)
                    {
                        Collider a = colliders[i], b = colliders[j];
                        // Only OnTriggerStay is sent, for any pair where one box is a trigger;
                        // Unity also sends OnTriggerEnter and OnTriggerExit on the first and last
                        // overlapping step.
                        if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && a.Overlaps(b))
                        {
                            SendTo(a.gameObject, "OnTriggerStay", b);
                            SendTo(b.gameObject, "OnTriggerStay", a);
                        }
                    }
                }
            }
            Time.deltaTime = deltaTime;
            if (Input.GetMouseButtonDown(0) && pointed != null && pointed.activeInHierarchy)
            {
                pressed = pointed;
                SendTo(pressed, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                if (pointed == pressed)
                {
                    SendTo(pressed, "OnMouseUpAsButton");
                }
                pressed = null;
            }
            SendAll("Update");
            Predicate<(double at, int frame, Action action)> due = s => s.at <= time + 1e-6 && s.frame < frame;
            var ready = scheduled.FindAll(due);
            scheduled.RemoveAll(due);
            foreach (var s in ready)
            {
                s.action();
            }
            Input.EndFrame();
        }

        // Runs a routine to its next yield, and schedules the rest for when the yield says.
        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Schedule((routine.Current as WaitForSeconds)?.seconds ?? 0, () => Step(routine));
            }
        }

        internal static void Schedule(float delay, Action action)
        {
            scheduled.Add((time + delay, frame, action));
        }

        internal static List<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToList();

        // Calls the named method, private too, when the behaviour's class has it.
        internal static void Send(Behaviour behaviour, string name, params object[] args)
        {
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void SendAll(string name)
        {
            foreach (var behaviour in Active<Behaviour>().Where(b => b.started))
            {
                Send(behaviour, name);
            }
        }

        static void SendTo(GameObject target, string name, params object[] args)
        {
            foreach (var behaviour in target.GetComponents<Behaviour>())
            {
                Send(behaviour, name, args);
            }
        }
    }
}
