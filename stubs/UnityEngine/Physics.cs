// Stand-in for the Unity engine: plain physics (gravity, velocity, box overlaps as triggers and collisions).
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

        /// <summary>
        /// Bodies are moved only by gravity, drag and their own velocity, and overlapping bodies
        /// are never pushed apart. Each new overlap gets only an enter message. Unity's solver
        /// resolves contacts and also sends stay and exit messages.
        /// </summary>
        internal static void Step()
        {
            var live = Engine.Active().ToList();
            foreach (var body in live.OfType<Rigidbody>()) body.Integrate();

            var colliders = live.OfType<Collider>().Where(c => c.enabled).Cast<Component>().ToList();
            var colliders2D = live.OfType<Collider2D>().Where(c => c.enabled).Cast<Component>().ToList();
            var overlapping = new HashSet<(int, int)>();
            Pairs(colliders, overlapping);
            Pairs(colliders2D, overlapping);
            touching.IntersectWith(overlapping);
        }

        static void Pairs(List<Component> list, HashSet<(int, int)> overlapping)
        {
            var bodies = list.Select(c => c.GetComponentInParent<Rigidbody>()).ToArray();
            var bounds = list.Select(Bounds).ToArray();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                {
                    Component a = list[i], b = list[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    if (!Overlap(bounds[i], bounds[j], a is Collider2D)) continue;
                    var key = (a.id, b.id);
                    overlapping.Add(key);
                    if (touching.Add(key)) Enter(a, b);
                }
        }

        internal static Bounds Bounds(Component c) => c is Collider c3 ? c3.bounds : ((Collider2D)c).bounds;

        static bool Overlap(Bounds a, Bounds b, bool flat) =>
            Math.Abs(a.center.x - b.center.x) <= a.extents.x + b.extents.x &&
            Math.Abs(a.center.y - b.center.y) <= a.extents.y + b.extents.y &&
            (flat || Math.Abs(a.center.z - b.center.z) <= a.extents.z + b.extents.z);

        static void Enter(Component a, Component b)
        {
            bool trigger = a is Collider ca ? ca.isTrigger || ((Collider)b).isTrigger : ((Collider2D)a).isTrigger || ((Collider2D)b).isTrigger;
            // A 2D pair in which neither collider is a trigger gets no message at all here. Unity
            // would send OnCollisionEnter2D.
            if (a is Collider2D && !trigger) return;
            string message = a is Collider2D ? "OnTriggerEnter2D" : trigger ? "OnTriggerEnter" : "OnCollisionEnter";
            object forA = trigger ? b : new Collision(b, Normal(Bounds(b), Bounds(a)));
            object forB = trigger ? a : new Collision(a, Normal(Bounds(a), Bounds(b)));
            if (a && b) a.SendMessage(message, forA);
            if (a && b) b.SendMessage(message, forB);
        }

        // The contact normal points from the other collider towards this one, along the axis of least overlap.
        static Vector3 Normal(Bounds from, Bounds to)
        {
            Vector3 d = to.center - from.center, e = from.extents + to.extents;
            float px = e.x - Math.Abs(d.x), py = e.y - Math.Abs(d.y), pz = e.z - Math.Abs(d.z);
            if (px <= py && px <= pz) return new Vector3(Math.Sign(d.x) >= 0 ? 1 : -1, 0, 0);
            if (py <= pz) return new Vector3(0, Math.Sign(d.y) >= 0 ? 1 : -1, 0);
            return new Vector3(0, 0, Math.Sign(d.z) >= 0 ? 1 : -1);
        }

        // A mouse press reaches the nearest collider under the pointer, as the camera sees it.
        internal static void MouseDown(Camera cam, Vector3 viewport)
        {
            Vector3 origin = cam.transform.position;
            Vector3 dir = (cam.ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, 1)) - origin).normalized;
            Component best = null;
            float bestT = float.MaxValue;
            // Disabled colliders are tested here as well. Unity's mouse events ignore colliders
            // that are disabled.
            foreach (var c in Engine.Active().Where(c => c is Collider || c is Collider2D))
            {
                Bounds b = Bounds(c);
                float tMin = 0, tMax = float.MaxValue;
                bool hit = true;
                for (int axis = 0; axis < 3 && hit; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
                    float lo = (axis == 0 ? b.min.x : axis == 1 ? b.min.y : b.min.z) - 0.005f;
                    float hi = (axis == 0 ? b.max.x : axis == 1 ? b.max.y : b.max.z) + 0.005f;
                    if (Math.Abs(d) < 1e-8f) { hit = o >= lo && o <= hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    tMin = Math.Max(tMin, Math.Min(t1, t2));
                    tMax = Math.Min(tMax, Math.Max(t1, t2));
                    hit = tMin <= tMax;
                }
                if (hit && tMin < bestT) { bestT = tMin; best = c; }
            }
            if (best != null) best.SendMessage("OnMouseDown");
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        public bool useGravity = true;

        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * Time.deltaTime / mass; }
        public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque * Time.deltaTime / mass; }

        internal void Integrate()
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * Time.deltaTime;
            velocity *= Math.Max(0f, 1f - drag * Time.deltaTime);
            transform.position += velocity * Time.deltaTime;
            if (angularVelocity != Vector3.zero) transform.Rotate(angularVelocity * Mathf.Rad2Deg * Time.deltaTime, Space.World);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Abs(transform.lossyScale));
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(transform.lossyScale, size)));
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Collider.Abs(transform.lossyScale));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Collider.Abs(Vector3.Scale(transform.lossyScale, new Vector3(size.x, size.y, 0)));
                return new Bounds(transform.TransformPoint(offset), s);
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public Collision(Component other, Vector3 normal)
        {
            gameObject = other.gameObject;
            contacts = new[] { new ContactPoint { normal = normal } };
        }

        public GameObject gameObject { get; }
        public ContactPoint[] contacts { get; }
    }
}
