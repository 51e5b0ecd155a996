// Stand-in for Unity's 2D physics (namespace UnityEngine), without a solver: bodies move by their
// velocity and gravity each fixed step; casts and overlaps test the active colliders' boxes and
// circles (axis-aligned); overlapping colliders get the enter/stay/exit callbacks. No collision
// response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse,
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static,
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7,
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        /// <summary>
        /// Step never reads angularDrag, so spin never slows here. Unity damps angular velocity by
        /// this value each physics step.
        /// </summary>
        public float angularDrag = 0.05f;
        public bool simulated = true;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic || mass <= 0f)
            {
                return;
            }
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }

        public void AddTorque(float torque)
        {
            AddTorque(torque, ForceMode2D.Force);
        }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (bodyType == RigidbodyType2D.Dynamic && mass > 0f)
            {
                // Torque is divided by mass here. Unity divides by the body's rotational inertia,
                // which depends on its colliders as well as its mass.
                angularVelocity += mode == ForceMode2D.Impulse ? torque / mass : torque / mass * Time.fixedDeltaTime;
            }
        }

        /// <summary>
        /// The body is placed at once. Unity's MovePosition moves it during the next physics step
        /// instead.
        /// </summary>
        public void MovePosition(Vector2 position)
        {
            this.position = position;
        }

        /// <summary>
        /// contactFilter is ignored, so every overlapping collider of another body counts. Unity
        /// applies the filter's layer, depth and trigger settings.
        /// </summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            int n = 0;
            foreach (Collider2D mine in gameObject.GetComponentsInChildren<Collider2D>())
            {
                foreach (Collider2D other in Physics2D.Active())
                {
                    if (n < results.Length && other.attachedRigidbody != this && mine.Overlaps(other) && !results.Take(n).Contains(other))
                    {
                        results[n++] = other;
                    }
                }
            }
            return n;
        }

        internal void Step(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static)
            {
                return;
            }
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += Physics2D.gravity * gravityScale * dt;
                velocity *= 1f / (1f + dt * drag);
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                velocity.x = 0f;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                velocity.y = 0f;
            }
            transform.position += (Vector3)(velocity * dt);
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) == 0 && angularVelocity != 0f)
            {
                transform.Rotate(0f, 0f, angularVelocity * dt);
            }
        }
    }

    public struct ContactFilter2D
    {
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        public Rigidbody2D attachedRigidbody
        {
            get { return gameObject.GetComponentInParent<Rigidbody2D>(); }
        }

        /// <summary>The collider's axis-aligned box in world space.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(Center, Vector3.zero); }
        }

        internal Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }

        internal bool Overlaps(Collider2D other)
        {
            if (this is CircleCollider2D a && other is CircleCollider2D b)
            {
                return (a.Center - b.Center).magnitude < a.WorldRadius + b.WorldRadius;
            }
            if (this is CircleCollider2D c)
            {
                return other.CircleHits(c.Center, c.WorldRadius);
            }
            if (other is CircleCollider2D d)
            {
                return CircleHits(d.Center, d.WorldRadius);
            }
            Bounds x = bounds;
            Bounds y = other.bounds;
            return x.min.x < y.max.x && x.max.x > y.min.x && x.min.y < y.max.y && x.max.y > y.min.y;
        }

        bool CircleHits(Vector2 center, float radius)
        {
            Bounds box = bounds;
            Vector2 nearest = new Vector2(Mathf.Clamp(center.x, box.min.x, box.max.x), Mathf.Clamp(center.y, box.min.y, box.max.y));
            return (nearest - center).magnitude < radius;
        }

        /// <summary>Where a ray from origin along unit dir first meets the collider, grown by half a box.</summary>
        internal bool Cast(Vector2 origin, Vector2 dir, float distance, Vector2 grow, out float t, out Vector2 normal)
        {
            Bounds b = bounds;
            Vector2 min = (Vector2)b.min - grow;
            Vector2 max = (Vector2)b.max + grow;
            normal = -dir;
            if (this is CircleCollider2D circle && grow == Vector2.zero)
            {
                Vector2 m = origin - circle.Center;
                float r = circle.WorldRadius;
                float c = Vector2.Dot(m, m) - r * r;
                if (c <= 0f)
                {
                    t = 0f;
                    return true;
                }
                float bb = Vector2.Dot(m, dir);
                float disc = bb * bb - c;
                t = -bb - Mathf.Sqrt(Mathf.Max(disc, 0f));
                if (bb > 0f || disc < 0f || t > distance)
                {
                    return false;
                }
                normal = (origin + dir * t - circle.Center).normalized;
                return true;
            }
            float tmin = 0f;
            float tmax = distance;
            for (int i = 0; i < 2; i++)
            {
                float o = origin[i];
                float d = dir[i];
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < min[i] || o > max[i])
                    {
                        t = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o) / d;
                float t2 = (max[i] - o) / d;
                if (t1 > t2)
                {
                    float s = t1;
                    t1 = t2;
                    t2 = s;
                }
                if (t1 > tmin)
                {
                    tmin = t1;
                    normal = i == 0 ? new Vector2(-Mathf.Sign(d), 0f) : new Vector2(0f, -Mathf.Sign(d));
                }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax)
                {
                    t = 0f;
                    return false;
                }
            }
            t = tmin;
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        public bool autoTiling;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(Center, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }
    }

    /// <summary>
    /// The capsule is handled as its full box, corners included, in overlaps and casts. Unity
    /// rounds the capsule's ends.
    /// </summary>
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(Center, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }

        public override Bounds bounds
        {
            get { return new Bounds(Center, new Vector3(WorldRadius * 2f, WorldRadius * 2f, 0f)); }
        }
    }

    /// <summary>
    /// Overlaps and casts use only the bounding box of the points. Unity tests against the polygon
    /// itself.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        public override Bounds bounds
        {
            get
            {
                if (points.Length == 0)
                {
                    return base.bounds;
                }
                Vector3 s = transform.lossyScale;
                float minX = points.Min(p => p.x * s.x), maxX = points.Max(p => p.x * s.x);
                float minY = points.Min(p => p.y * s.y), maxY = points.Max(p => p.y * s.y);
                return new Bounds(Center + new Vector2((minX + maxX) / 2f, (minY + maxY) / 2f), new Vector3(maxX - minX, maxY - minY, 0f));
            }
        }
    }

    public class CompositeCollider2D : Collider2D
    {
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
        public float bounciness;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 anchor;
        public Vector2 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
        public bool enableCollision;
    }

    public class DistanceJoint2D : Joint2D
    {
        public float distance = 1f;
        public bool autoConfigureDistance = true;
        public bool maxDistanceOnly;
    }

    public class SpringJoint2D : Joint2D
    {
        public float distance = 1f;
        public float frequency = 1f;
        public float dampingRatio;
        public bool autoConfigureDistance = true;
    }

    public class SurfaceEffector2D : Behaviour
    {
        public float speed;
        public float speedVariation;
        public float forceScale = 0.1f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public float fraction;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public Rigidbody2D rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;
        public Rigidbody2D rigidbody;
        public Vector2 relativeVelocity;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public const int DefaultRaycastLayers = -5;
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static List<Collider2D> Active()
        {
            return Engine.AllComponents<Collider2D>().Where(c => c.enabled).ToList();
        }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D body in Engine.AllComponents<Rigidbody2D>())
            {
                body.Step(dt);
            }
            List<Collider2D> all = Active();
            Resolve(all);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i];
                    Collider2D b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody;
                    Rigidbody2D rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || !a.Overlaps(b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                }
            }
            foreach ((Collider2D a, Collider2D b) pair in now)
            {
                Send(pair.a, pair.b, contacts.Contains(pair) ? "Stay2D" : "Enter2D");
            }
            foreach ((Collider2D a, Collider2D b) pair in contacts.ToArray())
            {
                if (!now.Contains(pair) && pair.a != null && pair.b != null)
                {
                    Send(pair.a, pair.b, "Exit2D");
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        /// <summary>The one collision response: a dynamic body's solid collider that sinks into a
        /// static solid collider is pushed back out along the shallower axis and stops moving into it.</summary>
        static void Resolve(List<Collider2D> all)
        {
            foreach (Collider2D a in all)
            {
                Rigidbody2D body = a.attachedRigidbody;
                if (a.isTrigger || body == null || body.bodyType != RigidbodyType2D.Dynamic || !body.simulated)
                {
                    continue;
                }
                foreach (Collider2D b in all)
                {
                    if (b.isTrigger || b.attachedRigidbody != null || !a.Overlaps(b))
                    {
                        continue;
                    }
                    Bounds x = a.bounds;
                    Bounds y = b.bounds;
                    Vector2[] pushes = { new Vector2(0f, y.max.y - x.min.y), new Vector2(0f, y.min.y - x.max.y), new Vector2(y.max.x - x.min.x, 0f), new Vector2(y.min.x - x.max.x, 0f) };
                    Vector2 push = pushes.OrderBy(p => p.magnitude).First();
                    body.transform.position += (Vector3)push;
                    if (Vector2.Dot(body.velocity, push) < 0f)
                    {
                        body.velocity = push.x == 0f ? new Vector2(body.velocity.x, 0f) : new Vector2(0f, body.velocity.y);
                    }
                }
            }
        }

        static void Send(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Deliver(a, b, trigger, phase);
            if (a != null && b != null)
            {
                Deliver(b, a, trigger, phase);
            }
        }

        static void Deliver(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            object arg = trigger ? (object)other : new Collision2D
            {
                collider = other,
                otherCollider = self,
                rigidbody = other.attachedRigidbody,
                relativeVelocity = (other.attachedRigidbody != null ? other.attachedRigidbody.velocity : Vector2.zero) - (body != null ? body.velocity : Vector2.zero),
            };
            foreach (GameObject go in targets)
            {
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    if (mb.enabled && go.activeInHierarchy)
                    {
                        Engine.Call(mb, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
                    }
                }
            }
        }

        static bool InMask(Collider2D c, int layerMask)
        {
            return (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        static RaycastHit2D[] Cast(Vector2 origin, Vector2 direction, float distance, int layerMask, Vector2 grow)
        {
            Vector2 dir = direction.normalized;
            if (float.IsInfinity(distance))
            {
                distance = 1e6f;
            }
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Active())
            {
                if (InMask(c, layerMask) && c.Cast(origin, dir, distance, grow, out float t, out Vector2 normal))
                {
                    hits.Add(new RaycastHit2D { collider = c, distance = t, point = origin + dir * t, normal = normal, fraction = distance > 0 ? t / distance : 0f });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return Raycast(origin, direction, distance, DefaultRaycastLayers);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, direction, distance, layerMask, Vector2.zero).FirstOrDefault();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, direction, distance, layerMask, Vector2.zero);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
        {
            return Linecast(start, end, DefaultRaycastLayers);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            return LinecastAll(start, end, layerMask).FirstOrDefault();
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask)
        {
            return Cast(start, end - start, (end - start).magnitude, layerMask, Vector2.zero);
        }

        public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            // angle is ignored, so the cast box stays axis-aligned. Unity rotates the cast box by
            // angle degrees.
            RaycastHit2D[] hits = Cast(origin, direction, direction == Vector2.zero ? 0f : distance, layerMask, size / 2f);
            int n = Math.Min(hits.Length, results.Length);
            Array.Copy(hits, results, n);
            return n;
        }
    }
}
