// A stand-in for the Unity engine: box colliders, raycasts, rigidbodies, triggers, collisions,
// the layer table and a straight-walking NavMeshAgent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool On = true;
        public bool enabled { get { return On; } set { On = value; Engine.Version++; } }
        public bool isTrigger;
        internal virtual Vector3 Center => Vector3.zero;
        internal virtual Vector3 Size => Vector3.one;

        /// <summary>
        /// The world box around the collider's 8 transformed corners.
        /// </summary>
        internal (Vector3 Min, Vector3 Max) Bounds()
        {
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = Center + Vector3.Scale(Size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = transform.TransformPoint(corner);
                for (int a = 0; a < 3; a++)
                {
                    min[a] = Math.Min(min[a], p[a]);
                    max[a] = Math.Max(max[a], p[a]);
                }
            }
            return (min, max);
        }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center => center;
        internal override Vector3 Size => size;
    }

    /// <summary>
    /// Counts as its bounding box: the engine's default capsule, 1 wide and 2 high.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        internal override Vector3 Size => new Vector3(1, 2, 1);
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force / mass;
        }
        public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class LayerMask
    {
        /// <summary>
        /// The project's layer table, which the host fills.
        /// </summary>
        public static readonly string[] Names = new string[32];
        public static int NameToLayer(string name) => Array.IndexOf(Names, name);
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> Contacts = new HashSet<(Collider, Collider)>(), Touching = new HashSet<(Collider, Collider)>();
        static int Cached_Version = -1;
        static List<(Collider C, Vector3 Min, Vector3 Max)> Cached;

        internal static void Reset()
        {
            Contacts.Clear();
            Touching.Clear();
            Cached_Version = -1;
        }

        static List<(Collider C, Vector3 Min, Vector3 Max)> World()
        {
            if (Cached_Version != Engine.Version)
            {
                Cached = Engine.Live_Components<Collider>().Where(c => c.enabled).Select(c =>
                {
                    var b = c.Bounds();
                    return (c, b.Min, b.Max);
                }).ToList();
                Cached_Version = Engine.Version;
            }
            return Cached;
        }

        static bool Overlap(Vector3 a0, Vector3 a1, Vector3 b0, Vector3 b1) =>
            a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;

        /// <summary>
        /// Searches every layer (~0), unlike Unity, whose default mask leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, ~0);

        /// <summary>
        /// The nearest hit within the distance among colliders in the mask; a ray that starts
        /// inside a collider does not hit it.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            // Each collider is tested as the axis-aligned world box around its corners, so a
            // rotated collider can be hit in the empty corners of that box, unlike Unity, which
            // tests the collider's real shape.
            foreach (var (c, min, max) in World())
            {
                if (((layerMask >> c.gameObject.layer) & 1) == 0) continue;
                float enter = float.MinValue, leave = float.MaxValue;
                int axis = -1;
                bool miss = false;
                for (int a = 0; a < 3 && !miss; a++)
                {
                    if (Math.Abs(d[a]) < 1e-8f)
                    {
                        miss = origin[a] <= min[a] || origin[a] >= max[a];
                        continue;
                    }
                    float t0 = (min[a] - origin[a]) / d[a], t1 = (max[a] - origin[a]) / d[a];
                    if (t0 > t1) (t0, t1) = (t1, t0);
                    if (t0 > enter)
                    {
                        enter = t0;
                        axis = a;
                    }
                    leave = Math.Min(leave, t1);
                }
                if (miss || axis < 0 || enter > leave || enter < 0 || enter > best) continue;
                best = enter;
                Vector3 normal = Vector3.zero;
                normal[axis] = d[axis] > 0 ? -1 : 1;
                hit = new RaycastHit { point = origin + d * enter, normal = normal, collider = c };
            }
            return hit.collider != null;
        }

        /// <summary>
        /// Moves bodies by their velocity one axis at a time, undoing a move into a solid collider,
        /// then sends trigger and collision messages for new contacts; then moves the agents.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            var touched = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody r in Engine.Live_Components<Rigidbody>().ToList())
            {
                if (r.isKinematic || r.Gone) continue;
                if (r.useGravity) r.velocity = r.velocity + new Vector3(0, -9.81f * dt, 0);
                List<Collider> own = r.gameObject.Components.OfType<Collider>().Where(c => c.enabled && !c.isTrigger && !c.Gone).ToList();
                // A blocked axis only has its move undone and its velocity set to zero, with no
                // friction or turning from the contact, as Unity's physics would apply.
                for (int a = 0; a < 3; a++)
                {
                    if (r.velocity[a] == 0) continue;
                    var before = own.Select(c => c.Bounds()).ToList();
                    Vector3 from = r.transform.position, to = from;
                    to[a] += r.velocity[a] * dt;
                    r.transform.position = to;
                    var after = own.Select(c => c.Bounds()).ToList();
                    bool blocked = false;
                    foreach (var (o, min, max) in World())
                    {
                        if (o.isTrigger || o.attachedRigidbody == r) continue;
                        for (int i = 0; i < own.Count; i++)
                        {
                            // A body may move out of a collider it overlaps, but not sink further into it.
                            if (Overlap(after[i].Min, after[i].Max, min, max) && (!Overlap(before[i].Min, before[i].Max, min, max) || (a == 1 && r.velocity.y < 0)))
                            {
                                blocked = true;
                                touched.Add((own[i], o));
                            }
                        }
                    }
                    if (blocked)
                    {
                        r.transform.position = from;
                        Vector3 v = r.velocity;
                        v[a] = 0;
                        r.velocity = v;
                    }
                }
            }
            // Only new contacts are reported: a pair that stops touching is dropped with no
            // OnCollisionExit or OnTriggerExit, and no Stay message is sent either, unlike Unity.
            foreach (var (c, o) in touched.Except(Contacts).ToList())
            {
                Engine.Send_All(c.gameObject, "OnCollisionEnter", new Collision { collider = o }, false);
                Engine.Send_All(o.gameObject, "OnCollisionEnter", new Collision { collider = c }, false);
            }
            Contacts.Clear();
            Contacts.UnionWith(touched);
            var world = World();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var (t, t0, t1) in world.Where(w => w.C.isTrigger).ToList())
            {
                foreach (var (o, o0, o1) in world)
                {
                    if (o.gameObject == t.gameObject || (o.isTrigger && now.Contains((o, t)))) continue;
                    if (!Overlap(t0, t1, o0, o1) || (t.attachedRigidbody == null && o.attachedRigidbody == null)) continue;
                    now.Add((t, o));
                    if (Touching.Contains((t, o)) || Touching.Contains((o, t))) continue;
                    Engine.Send_All(t.gameObject, "OnTriggerEnter", o, false);
                    Engine.Send_All(o.gameObject, "OnTriggerEnter", t, false);
                }
            }
            Touching.Clear();
            Touching.UnionWith(now);
            foreach (AI.NavMeshAgent n in Engine.Live_Components<AI.NavMeshAgent>().ToList())
            {
                if (n.enabled) n.Walk(dt);
            }
        }
    }

}

namespace UnityEngine.AI
{
    /// <summary>
    /// Walks straight to its destination at speed on the flat, facing where it goes.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? Destination;
        public bool SetDestination(Vector3 target)
        {
            Destination = target;
            return true;
        }
        internal void Walk(float dt)
        {
            if (Destination == null) return;
            Vector3 to = new Vector3(Destination.Value.x, transform.position.y, Destination.Value.z);
            Vector3 way = to - transform.position;
            if (way.magnitude < 1e-4f) return;
            transform.rotation = Quaternion.LookRotation(way);
            transform.position = Vector3.MoveTowards(transform.position, to, speed * dt);
        }
    }
}
