// Stand-in for the Unity engine, not Unity: sphere colliders, raycasts, a straight-line NavMeshAgent and the frame loop.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
        public Collider collider;
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public static class Physics
    {
        // The nearest collider on the ray within maxDistance and layerMask; colliders holding the origin are not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            Vector3 dir = direction.normalized;
            foreach (Collider c in World.Colliders())
            {
                Vector3 toOrigin = origin - c.transform.position;
                float b = Vector3.Dot(toOrigin, dir), rest = Vector3.Dot(toOrigin, toOrigin) - c.radius * c.radius;
                if ((layerMask & 1 << c.gameObject.layer) == 0 || c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore
                    || rest <= 0 || b * b < rest)
                    continue;
                float distance = -b - System.MathF.Sqrt(b * b - rest);
                if (distance >= 0 && distance <= hitInfo.distance)
                    hitInfo = new RaycastHit { distance = distance, point = origin + dir * distance, collider = c };
            }
            return hitInfo.collider != null;
        }
    }

    public static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly HashSet<MonoBehaviour> _started = new HashSet<MonoBehaviour>();
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        internal static List<Collider> Colliders() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();

        // Loading the scene: the world starts anew.
        public static void Clear()
        {
            Time.time = 0;
            objects.Clear();
            _started.Clear();
            _touching.Clear();
        }

        // One frame: Start then Update, trigger messages, destroyed objects removed, keys released, time moved on.
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours)
                if (_started.Add(b)) Call(b, "Start", null);
            foreach (MonoBehaviour b in behaviours)
                if (b.gameObject.activeInHierarchy) Call(b, "Update", null);

            List<Collider> colliders = Colliders();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], c = colliders[j];
                    if ((a.isTrigger || c.isTrigger) && Root(a.transform) != Root(c.transform)
                        && (a.transform.position - c.transform.position).magnitude < a.radius + c.radius)
                        touching.Add((a, c));
                }
            // Unlike Unity, neither object needs a Rigidbody for these messages, and OnTriggerStay
            // is never sent.
            foreach (var (a, c) in touching.Except(_touching)) Send("OnTriggerEnter", a, c);
            foreach (var (a, c) in _touching.Except(touching)) Send("OnTriggerExit", a, c);

            foreach (GameObject o in objects.Where(o => o.destroyed)) o.transform.parent = null;
            objects.RemoveAll(o => o.destroyed);
            touching.RemoveWhere(p => p.Item1.gameObject.destroyed || p.Item2.gameObject.destroyed);
            _touching = touching;
            Input.pressed.Clear();
            Time.time += deltaTime;
        }

        private static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);

        // Calls the message by name, private or public, on the behaviours of each side's object, as Unity does.
        private static void Send(string message, Collider a, Collider c)
        {
            foreach (var (side, other) in new[] { (a, c), (c, a) })
                foreach (MonoBehaviour b in side.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(b, message, other);
        }

        private static void Call(MonoBehaviour b, string message, Collider other) =>
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(b, other == null ? null : new object[] { other });
    }
}

namespace UnityEngine.AI
{
    // No navmesh or path finding: each frame the agent walks straight toward its destination.
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        private Vector3? _destination;

        public void SetDestination(Vector3 target) => _destination = target;

        void Update()
        {
            if (_destination == null) return;
            Vector3 toGo = _destination.Value - transform.position;
            if (toGo.magnitude <= stoppingDistance) return;
            float step = speed * Time.deltaTime;
            // Moves at full speed from the first frame and never turns, unlike Unity's agent with
            // its acceleration and angular speed.
            transform.position = toGo.magnitude <= step ? _destination.Value : transform.position + toGo.normalized * step;
        }
    }
}
