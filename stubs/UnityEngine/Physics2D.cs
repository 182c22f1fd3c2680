// Stand-in for the Unity engine (not Unity's code): 2D physics reduced to what the game's scripts need. Every
// collider is an axis-aligned box of `size` around its transform's position plus `offset`; bodies do not move by
// themselves; overlaps send Unity's collision and trigger messages, and a dynamic body is pushed out of the solid
// colliders that have no body, as Unity's solver keeps it out of them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField]
        private RigidbodyType2D m_BodyType;

        public RigidbodyType2D bodyType { get => m_BodyType; set => m_BodyType = value; }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField]
        private bool m_IsTrigger;
        [SerializeField]
        private Vector2 m_Offset;
        [SerializeField]
        private Vector2 m_Size = new Vector2(1, 1);

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }

        /// <summary>Stand-in only for the kinds that have no size in Unity: every collider is this box.</summary>
        public Vector2 size { get => m_Size; set => m_Size = value; }

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Rect Box
        {
            get
            {
                Vector2 centre = (Vector2)transform.position + m_Offset;
                return new Rect(centre.x - m_Size.x / 2, centre.y - m_Size.y / 2, m_Size.x, m_Size.y);
            }
        }
    }

    public sealed class BoxCollider2D : Collider2D { }

    public sealed class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    [Serializable]
    public struct LayerMask
    {
        [SerializeField]
        private int m_Mask;

        private static string[] names;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        /// <summary>Stand-in: the names come from ProjectSettings/TagManager.asset, copied to the build output.</summary>
        private static string[] Names
        {
            get
            {
                if (names == null)
                {
                    var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"));
                    names = lines.SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.TrimStart().StartsWith("-"))
                        .Select(l => l.Trim().Substring(1).Trim()).ToArray();
                }
                return names;
            }
        }

        public static string LayerToName(int layer) => layer >= 0 && layer < Names.Length ? Names[layer] : "";
        public static int NameToLayer(string layerName) => Array.IndexOf(Names, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>Colliders this close count as touching, as in Unity.</summary>
        private const float contactOffset = 0.01f;

        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Stand-in: hits every active collider on the mask whose box holds the origin (the game casts along -Z).</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            ActiveColliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Box.Contains(origin))
                .Select(c => new RaycastHit2D { collider = c, point = origin }).ToArray();

        private static Collider2D[] ActiveColliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();

        /// <summary>
        /// Each frame every active body's colliders are tested against every other active collider: the first
        /// frame of an overlap sends the Enter message, later frames the Stay one, to both sides.
        /// </summary>
        internal static void Simulate()
        {
            var all = ActiveColliders();
            var bodies = all.Select(c => (collider: c, body: c.attachedRigidbody)).Where(p => p.body != null).ToArray();
            var next = new HashSet<(Collider2D, Collider2D)>();
            foreach (var (collider, body) in bodies)
                foreach (var other in all)
                {
                    var otherBody = other.attachedRigidbody;
                    var box = collider.Box;
                    var touching = new Rect(box.x - contactOffset, box.y - contactOffset, box.width + 2 * contactOffset, box.height + 2 * contactOffset);
                    if (otherBody == body || next.Contains((other, collider)) || !collider.isActiveAndEnabled || !other.isActiveAndEnabled || !touching.Overlaps(other.Box))
                        continue;
                    bool first = !contacts.Contains((collider, other)) && !contacts.Contains((other, collider));
                    next.Add((collider, other));
                    Notify(collider, other, first);
                    Notify(other, collider, first);
                    if (body.bodyType == RigidbodyType2D.Dynamic && otherBody == null && !collider.isTrigger && !other.isTrigger && other.isActiveAndEnabled)
                        PushOut(body.transform, collider.Box, other.Box);
                }
            contacts = next;
        }

        /// <summary>Moves the body the shorter way out of the other box, leaving the two touching.</summary>
        private static void PushOut(Transform body, Rect box, Rect other)
        {
            float dx = other.xMax - box.xMin < box.xMax - other.xMin ? Mathf.Max(0, other.xMax - box.xMin) : -Mathf.Max(0, box.xMax - other.xMin);
            float dy = other.yMax - box.yMin < box.yMax - other.yMin ? Mathf.Max(0, other.yMax - box.yMin) : -Mathf.Max(0, box.yMax - other.yMin);
            body.position += Mathf.Abs(dx) < Mathf.Abs(dy) ? new Vector3(dx, 0) : new Vector3(0, dy);
        }

        private static void Notify(Collider2D self, Collider2D other, bool first)
        {
            if (!self.isActiveAndEnabled || !other.isActiveAndEnabled)
                return;
            bool trigger = self.isTrigger || other.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + (first ? "Enter2D" : "Stay2D");
            object argument = trigger ? (object)other : new Collision2D(other);
            Engine.SendToObject(self.gameObject, message, argument);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                Engine.SendToObject(body.gameObject, message, argument);
        }

        internal static void Reset() => contacts.Clear();
    }
}
