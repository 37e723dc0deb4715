// A plain stand-in for the Unity engine's 2D physics: bodies that move by their velocity, fall, stop
// at the faces of solid boxes and slow by friction on them; contact messages; ray and circle queries.
// No joint is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; }
        public float mass { get; set; } = 1f;
        public Vector2 velocity { get; set; }

        /// <summary>Degrees per second.</summary>
        public float angularVelocity { get; set; }

        public RigidbodyConstraints2D constraints { get; set; }

        public void AddForce(Vector2 force) => velocity += force / mass * Engine.frameTime;
        /// <summary>
        /// Torque is divided by mass in this stub, while Unity divides it by the body's rotational
        /// inertia.
        /// </summary>
        public void AddTorque(float torque) => angularVelocity += torque / mass * Engine.frameTime * Mathf.Rad2Deg;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public virtual Bounds bounds => new Bounds { min = transform.position, max = transform.position };

        public Vector2 ClosestPoint(Vector2 position)
        {
            Bounds b = bounds;
            return new Vector2(Math.Clamp(position.x, b.min.x, b.max.x), Math.Clamp(position.y, b.min.y, b.max.y));
        }

        public bool OverlapPoint(Vector2 point) => bounds.Contains(new Vector3(point.x, point.y, bounds.min.z));
    }

    /// <summary>An axis-aligned box, scaled with the transform.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        public Vector2 offset { get; set; }

        public override Bounds bounds
        {
            get
            {
                // The box ignores the transform's rotation and stays axis-aligned in this stub,
                // while Unity's BoxCollider2D turns with its transform.
                Vector3 center = transform.TransformPoint(offset), scale = transform.lossyScale;
                Vector3 half = new Vector3(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2, 0);
                return new Bounds { min = center - half, max = center + half };
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    /// <summary>Keeps what it is given; no joint is simulated.</summary>
    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public Vector2 connectedAnchor { get; set; }
        public bool useMotor { get; set; }
        public JointMotor2D motor { get; set; }
    }

    /// <summary>Keeps what it is given; no joint is simulated.</summary>
    public class FixedJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public Vector2 connectedAnchor { get; set; }
    }

    public static class Physics2D
    {
        const float touch = 1e-3f, inside = 1e-4f, friction = 4f;
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders() => Engine.Active<Collider2D>().Where(c => c.enabled);

        static bool InMask(Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        /// <summary>The nearest collider on the mask's layers along the ray; one holding the origin is at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -1)
        {
            // The default mask of -1 also includes layer 2, which Unity's default,
            // Physics2D.DefaultRaycastLayers, leaves out.
            direction = direction / direction.magnitude;
            var nearest = new RaycastHit2D { distance = float.MaxValue };
            foreach (Collider2D c in Colliders().Where(c => InMask(c, layerMask)))
            {
                Bounds b = c.bounds;
                double enter = 0, exit = distance;
                bool missed = false;
                foreach ((float o, float d, float lo, float hi) in new[] { (origin.x, direction.x, b.min.x, b.max.x), (origin.y, direction.y, b.min.y, b.max.y) })
                {
                    if (Math.Abs(d) < 1e-9)
                        missed |= o < lo || o > hi;
                    else
                    {
                        double t1 = (lo - o) / d, t2 = (hi - o) / d;
                        enter = Math.Max(enter, Math.Min(t1, t2));
                        exit = Math.Min(exit, Math.Max(t1, t2));
                    }
                }
                if (!missed && enter <= exit && enter < nearest.distance)
                    nearest = new RaycastHit2D { collider = c, distance = (float)enter, point = origin + direction * (float)enter };
            }
            return nearest.collider != null ? nearest : new RaycastHit2D();
        }

        /// <summary>The nearest collider on the mask's layers within radius of point.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Colliders().Where(c => InMask(c, layerMask))
                .Select(c => (c, d: Vector2.Distance(point, c.ClosestPoint(point))))
                .Where(p => p.d <= radius).OrderBy(p => p.d).Select(p => p.c).FirstOrDefault();

        static float Overlap(float aMin, float aMax, float bMin, float bMax) => Math.Min(aMax, bMax) - Math.Max(aMin, bMin);

        static bool Overlaps(Bounds a, Bounds b, float by) =>
            Overlap(a.min.x, a.max.x, b.min.x, b.max.x) > by && Overlap(a.min.y, a.max.y, b.min.y, b.max.y) > by;

        static bool Within(Transform t, Transform root) => t != null && (t == root || Within(t.parent, root));

        /// <summary>A dynamic body neither stops at nor touches the colliders of its own object tree.</summary>
        static bool Ignored(Collider2D a, Collider2D b)
        {
            Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            return ra == rb
                || ra != null && ra.bodyType == RigidbodyType2D.Dynamic && Within(b.transform, ra.transform)
                || rb != null && rb.bodyType == RigidbodyType2D.Dynamic && Within(a.transform, rb.transform);
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Engine.Active<Rigidbody2D>().ToList())
            {
                if (body.bodyType == RigidbodyType2D.Static)
                    continue;
                if ((body.constraints & RigidbodyConstraints2D.FreezeRotation) != 0)
                    body.angularVelocity = 0;
                else if (body.angularVelocity != 0)
                    body.transform.rotation = Quaternion.Multiply(Quaternion.AngleAxis(body.angularVelocity * dt, Vector3.forward), body.transform.rotation);
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    body.velocity += gravity * dt;
                    Move(body, 0, dt);
                    Move(body, 1, dt);
                }
                else
                    body.transform.position += (Vector3)(body.velocity * dt);
            }
            Contacts();
        }

        /// <summary>Moves a dynamic body along one axis, stopping it at the face of a solid collider it would enter.</summary>
        static void Move(Rigidbody2D body, int axis, float dt)
        {
            float v = axis == 0 ? body.velocity.x : body.velocity.y;
            if (v == 0)
                return;
            Collider2D[] own = body.GetComponents<Collider2D>().Where(c => c.enabled && !c.isTrigger).ToArray();
            var solids = Colliders().Where(c => !c.isTrigger && own.All(o => !Ignored(o, c)))
                .Where(c => own.All(o => !Overlaps(o.bounds, c.bounds, inside))).ToList();
            Vector3 step = axis == 0 ? new Vector3(v * dt, 0, 0) : new Vector3(0, v * dt, 0);
            body.transform.position += step;
            foreach (Collider2D o in own)
                foreach (Collider2D c in solids)
                {
                    Bounds ob = o.bounds, cb = c.bounds;
                    if (!Overlaps(ob, cb, inside))
                        continue;
                    float back = axis == 0
                        ? (v > 0 ? cb.min.x - ob.max.x : cb.max.x - ob.min.x)
                        : (v > 0 ? cb.min.y - ob.max.y : cb.max.y - ob.min.y);
                    body.transform.position += axis == 0 ? new Vector3(back, 0, 0) : new Vector3(0, back, 0);
                    // A body resting on a surface slows along it by friction.
                    float along = v < 0 ? Math.Sign(body.velocity.x) * Math.Max(0, Math.Abs(body.velocity.x) - friction * dt) : body.velocity.x;
                    // A hit stops all motion along that axis, and a landing slows sideways speed
                    // by a fixed friction of 4 per second squared, while Unity takes friction and
                    // bounce from the colliders' physics materials.
                    body.velocity = axis == 0 ? new Vector2(0, body.velocity.y) : new Vector2(along, 0);
                }
        }

        /// <summary>Trigger enter, stay and exit, and collision enter, for the pairs that overlap or touch.</summary>
        static void Contacts()
        {
            Collider2D[] all = Colliders().ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // In this stub any pair with a kinematic body counts, so kinematic bodies
                    // touching static or kinematic solids get OnCollisionEnter2D, which Unity by
                    // default sends only when a dynamic body is in the pair.
                    bool moving = ra != null && ra.bodyType != RigidbodyType2D.Static || rb != null && rb.bodyType != RigidbodyType2D.Static;
                    if (moving && !Ignored(a, b) && Overlaps(a.bounds, b.bounds, -touch))
                        now.Add((a, b));
                }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (trigger)
                {
                    string message = contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    Engine.Send(a.gameObject, message, b);
                    Engine.Send(b.gameObject, message, a);
                }
                else if (!contacts.Contains((a, b)))
                {
                    // Only collision enter is sent in this stub, while Unity also sends
                    // OnCollisionStay2D and OnCollisionExit2D.
                    Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            foreach ((Collider2D a, Collider2D b) in contacts.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToList())
            {
                Engine.Send(a.gameObject, "OnTriggerExit2D", b);
                Engine.Send(b.gameObject, "OnTriggerExit2D", a);
            }
            contacts = now;
        }

        internal static void Reset() => contacts = new HashSet<(Collider2D, Collider2D)>();
    }
}
