// Stand-in for the Unity engine: 2D physics with axis-aligned boxes (rotation is ignored), layers and queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Simulates a small part of Unity's 2D physics. Step moves bodies each fixed step and sends
    /// collision and trigger messages. The queries test each live collider's world box against a
    /// point, an area or a segment, filtered by layer bit.
    /// </summary>
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }

        internal virtual Vector2 Size => Vector2.zero;

        internal bool Live => enabled && !destroyed && !go.prefab && go.activeInHierarchy;

        // The body that moves this collider: on its object or the nearest parent.
        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal void Box(out Vector2 min, out Vector2 max)
        {
            Vector2 center = transform.TransformPoint(offset);
            Vector3 scale = transform.lossyScale;
            Vector2 half = new Vector2(Math.Abs(Size.x * scale.x) / 2, Math.Abs(Size.y * scale.y) / 2);
            min = center - half;
            max = center + half;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 Size => size;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>
    /// Unity's RaycastHit2D also carries point, normal, distance and fraction. This stub keeps only
    /// the collider.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        static readonly string[] _names = new string[32];

        static LayerMask()
        {
            _names[0] = "Default";
            _names[1] = "TransparentFX";
            _names[2] = "Ignore Raycast";
            _names[4] = "Water";
            _names[5] = "UI";
        }

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        // A name that no layer has yet takes the next free layer from 8, as set in the project's tag manager.
        public static int NameToLayer(string layerName)
        {
            int index = Array.IndexOf(_names, layerName);
            if (index < 0)
            {
                index = Array.FindIndex(_names, 8, n => n == null);
                _names[index] = layerName;
            }
            return index;
        }

        public static string LayerToName(int layer) => _names[layer] ?? "";

        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public static class Physics2D
    {
        /// <summary>
        /// In Unity gravity is a settable Vector2 property, by default (0, -9.81), and each body
        /// scales it by its gravityScale. Here it is a fixed float applied to y only.
        /// </summary>
        public const float gravity = -9.81f;
        const int DefaultRaycastLayers = ~(1 << 2);
        const float Skin = 1e-4f;

        static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> _triggers = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return OverlapArea(point, point, layerMask);
        }

        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
        {
            Vector2 min = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
            Vector2 max = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            foreach (Collider2D collider in Colliders(layerMask))
            {
                collider.Box(out Vector2 cMin, out Vector2 cMax);
                if (min.x <= cMax.x && max.x >= cMin.x && min.y <= cMax.y && max.y >= cMin.y)
                {
                    return collider;
                }
            }
            return null;
        }

        // The nearest collider that the segment from start to end crosses.
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D nearest = new RaycastHit2D();
            float nearestT = float.MaxValue;
            Vector2 d = end - start;
            foreach (Collider2D collider in Colliders(layerMask))
            {
                collider.Box(out Vector2 min, out Vector2 max);
                float enter = 0;
                float exit = 1;
                if (Slab(start.x, d.x, min.x, max.x, ref enter, ref exit) && Slab(start.y, d.y, min.y, max.y, ref enter, ref exit) && enter < nearestT)
                {
                    nearestT = enter;
                    nearest = new RaycastHit2D { collider = collider };
                }
            }
            return nearest;
        }

        static bool Slab(float start, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-9f)
            {
                return start >= min && start <= max;
            }
            float t1 = (min - start) / d;
            float t2 = (max - start) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        static IEnumerable<Collider2D> Colliders(int layerMask = ~0)
        {
            return Host.world.ToList().SelectMany(go => go.GetComponents<Collider2D>()).Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        // One fixed step: bodies move, dynamic ones fall and are pushed out of static solid colliders,
        // then collision and trigger messages go to both objects.
        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Colliders().ToList();
            Dictionary<Collider2D, Rigidbody2D> bodies = colliders.ToDictionary(c => c, c => c.Body);
            List<Collider2D> solids = colliders.Where(c => !c.isTrigger && bodies[c] == null).ToList();
            HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in Host.world.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Rigidbody2D>()).ToList())
            {
                if (!body || body.bodyType == RigidbodyType2D.Static)
                {
                    continue;
                }
                Vector2 velocity = body.velocity;
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    velocity.y += gravity * dt;
                }
                Vector3 position = body.transform.position;
                body.transform.position = position + (Vector3)(velocity * dt);
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    foreach (Collider2D own in body.GetComponents<Collider2D>().Where(c => c.Live && !c.isTrigger))
                    {
                        PushOut(body, own, (Vector2)(position - body.transform.position), solids, ref velocity, contacts);
                    }
                }
                body.velocity = velocity;
            }
            foreach ((Collider2D a, Collider2D b) in contacts.Where(c => !_contacts.Contains(c)))
            {
                Send(a, b, "OnCollisionEnter2D", true);
            }
            _contacts = contacts;

            HashSet<(Collider2D, Collider2D)> triggers = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (bodies[a] != null || bodies[b] != null) && !Related(a, b) && Overlap(a, b, 0))
                    {
                        triggers.Add((a, b));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in triggers)
            {
                Send(a, b, _triggers.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D", false);
            }
            _triggers = triggers;
        }

        // A body is pushed back the way it came in: up onto what it fell on, or back from a wall.
        // One that came in from below, or was already inside (dropping through), passes.
        static void PushOut(Rigidbody2D body, Collider2D own, Vector2 back, List<Collider2D> solids, ref Vector2 velocity, HashSet<(Collider2D, Collider2D)> contacts)
        {
            foreach (Collider2D solid in solids)
            {
                if (!solid.Live || Related(own, solid) || !Overlap(own, solid, Skin))
                {
                    continue;
                }
                own.Box(out Vector2 min, out Vector2 max);
                solid.Box(out Vector2 sMin, out Vector2 sMax);
                Vector3 position = body.transform.position;
                if (min.y + back.y >= sMax.y - 0.01f)
                {
                    position.y += sMax.y - min.y;
                    velocity.y = 0;
                }
                else if (max.x + back.x <= sMin.x + 0.01f)
                {
                    position.x -= max.x - sMin.x;
                    velocity.x = 0;
                }
                else if (min.x + back.x >= sMax.x - 0.01f)
                {
                    position.x += sMax.x - min.x;
                    velocity.x = 0;
                }
                else
                {
                    continue;
                }
                body.transform.position = position;
                contacts.Add((own, solid));
            }
        }

        static bool Overlap(Collider2D a, Collider2D b, float skin)
        {
            a.Box(out Vector2 aMin, out Vector2 aMax);
            b.Box(out Vector2 bMin, out Vector2 bMax);
            return aMin.x < bMax.x - skin && aMax.x > bMin.x + skin && aMin.y < bMax.y - skin && aMax.y > bMin.y + skin;
        }

        // No messages between an object and its own parents.
        static bool Related(Collider2D a, Collider2D b)
        {
            for (Transform t = a.transform; t != null; t = t.parent)
            {
                if (t == b.transform)
                {
                    return true;
                }
            }
            for (Transform t = b.transform; t != null; t = t.parent)
            {
                if (t == a.transform)
                {
                    return true;
                }
            }
            return false;
        }

        static void Send(Collider2D a, Collider2D b, string message, bool collision)
        {
            if (!a.Live || !b.Live)
            {
                return;
            }
            a.gameObject.SendMessage(message, collision ? new Collision2D { gameObject = b.gameObject } : b);
            b.gameObject.SendMessage(message, collision ? new Collision2D { gameObject = a.gameObject } : a);
        }
    }
}
