// Stand-in for the game engine: runs the frames (Start, FixedUpdate, trigger messages, Update),
// box triggers, ray casts, time and input that a host program feeds. Not the engine itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> overlaps = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static void Reset()
        {
            objects.Clear();
            overlaps.Clear();
            Input.Reset();
            Time.time = 0;
        }

        public static void Step()
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            // FixedUpdate runs exactly once per step here, whereas Unity runs it zero or more
            // times per frame, depending on how much time has passed.
            Each("FixedUpdate");
            Triggers();
            Each("Update");
            Input.NextFrame();
            Time.time += Time.deltaTime;
        }

        internal static void Send(MonoBehaviour behaviour, string methodName, object value = null)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList())
                .Where(b => b.enabled && b.gameObject.activeInHierarchy);
        }

        static void Each(string methodName)
        {
            foreach (MonoBehaviour behaviour in Live().Where(b => b.started))
            {
                Send(behaviour, methodName);
            }
        }

        static void Triggers()
        {
            List<BoxCollider2D> boxes = Boxes().ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && Overlap(boxes[i], boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach (var pair in overlaps.Except(now).ToList())
            {
                Tell(pair, "OnTriggerExit2D");
            }
            foreach (var pair in now)
            {
                Tell(pair, overlaps.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            overlaps = now;
        }

        static void Tell((BoxCollider2D, BoxCollider2D) pair, string methodName)
        {
            foreach ((BoxCollider2D to, BoxCollider2D other) in new[] { pair, (pair.Item2, pair.Item1) })
            {
                foreach (MonoBehaviour behaviour in Live().Where(b => b.started && b.gameObject == to.gameObject))
                {
                    Send(behaviour, methodName, other);
                }
            }
        }

        internal static IEnumerable<BoxCollider2D> Boxes()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled);
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 ca = Centre(a), cb = Centre(b);
            return Math.Abs(ca.x - cb.x) < (a.size.x + b.size.x) / 2 && Math.Abs(ca.y - cb.y) < (a.size.y + b.size.y) / 2;
        }

        internal static Vector2 Centre(BoxCollider2D box)
        {
            Vector3 position = box.transform.position;
            return new Vector2(position.x + box.offset.x, position.y + box.offset.y);
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float dx = direction.x / length * Math.Sign(distance), dy = direction.y / length * Math.Sign(distance);
            RaycastHit2D nearest = new RaycastHit2D();
            // Trigger colliders are skipped here, while Unity's raycasts also hit triggers when
            // Physics2D.queriesHitTriggers is true, which is its default. The returned hit fills
            // only collider and distance.
            foreach (BoxCollider2D box in Engine.Boxes().Where(c => !c.isTrigger))
            {
                Vector2 centre = Engine.Centre(box);
                float near = 0, far = Math.Abs(distance);
                if (Slab(origin.x, dx, centre.x, box.size.x / 2, ref near, ref far)
                    && Slab(origin.y, dy, centre.y, box.size.y / 2, ref near, ref far)
                    && (nearest.collider == null || near < nearest.distance))
                {
                    nearest.collider = box;
                    nearest.distance = near;
                }
            }
            return nearest;
        }

        static bool Slab(float origin, float dir, float centre, float half, ref float near, ref float far)
        {
            if (dir == 0)
            {
                return Math.Abs(origin - centre) <= half;
            }
            float t1 = (centre - half - origin) / dir, t2 = (centre + half - origin) / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // This stub gives a fixed 0.02, while Unity gives the measured length of the last
            // frame.
            get { return 0.02f; }
        }

        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }

        public static float time { get; internal set; }
    }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetButton(string buttonName, bool down)
        {
            if (down)
            {
                held.Add(buttonName);
            }
            else
            {
                held.Remove(buttonName);
            }
        }

        public static float GetAxis(string axisName)
        {
            // Returns the raw value at once, while Unity smooths keyboard axes toward their target
            // over a few frames.
            return GetAxisRaw(axisName);
        }

        public static float GetAxisRaw(string axisName)
        {
            return axes.GetValueOrDefault(axisName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return held.Contains(buttonName) && !heldBefore.Contains(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return !held.Contains(buttonName) && heldBefore.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetButtonDown(key.ToString());
        }

        internal static void NextFrame()
        {
            heldBefore = new HashSet<string>(held);
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            heldBefore.Clear();
        }
    }
}
