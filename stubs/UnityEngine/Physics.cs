// Stand-in for the Unity engine's physics and camera: the least that lets the scripts run.
// Bodies move by their velocity; a Rigidbody2D falls and comes to rest on the top of a solid
// BoxCollider2D below it. Trigger contacts are not detected: the host delivers them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force, Acceleration, Impulse, VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, maxAngularVelocity = 7;

        static Vector3 Change(Vector3 f, ForceMode mode, float mass)
        {
            return mode == ForceMode.Force ? f / mass * Time.fixedDeltaTime
                : mode == ForceMode.Acceleration ? f * Time.fixedDeltaTime
                : mode == ForceMode.Impulse ? f / mass : f;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += Change(force, mode, mass);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // Torque is divided by mass here and then turned to world space; Unity instead scales
            // torque by the body's inertia tensor, so turning speeds differ from the engine's.
            angularVelocity += Change(transform.rotation * torque, mode, mass);
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, gravityScale = 1;
        internal BoxCollider2D ground;

        /// <summary>
        /// There is no ForceMode2D argument, so only the Force mode is possible; Unity's
        /// Rigidbody2D.AddForce also takes a mode, which defaults to Force.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            velocity += force * (Time.fixedDeltaTime / mass);
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }

    public abstract class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center
        {
            get { return (Vector2)transform.position + offset; }
        }

        internal abstract float Distance(Vector2 p);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal float Top
        {
            get { return Center.y + size.y / 2; }
        }

        internal bool Spans(float x)
        {
            return Math.Abs(x - Center.x) <= size.x / 2;
        }

        internal override float Distance(Vector2 p)
        {
            var d = new Vector2(Math.Max(Math.Abs(p.x - Center.x) - size.x / 2, 0), Math.Max(Math.Abs(p.y - Center.y) - size.y / 2, 0));
            return d.magnitude;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Distance(Vector2 p)
        {
            return Math.Max((p - Center).magnitude - radius, 0);
        }
    }

    public class Collision2D
    {
        public Vector2 relativeVelocity;
        public Collider2D collider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Engine.All().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c); }
        }

        // A plain mapping: the screen point is the world x and y.
        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward);
        }
    }

    public static class Physics
    {
        internal static IEnumerable<T> All<T>()
        {
            return Engine.All().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());
        }

        /// <summary>
        /// Only position moves here: there is no gravity, collision or rotation, and
        /// angularVelocity is never applied, whereas Unity applies gravity to a Rigidbody by
        /// default.
        /// </summary>
        internal static void Simulate()
        {
            foreach (var rb in All<Rigidbody>())
            {
                rb.transform.position += rb.velocity * Time.deltaTime;
            }
        }

        /// <summary>
        /// Ray direction is ignored: a hit is any box in front of the origin along +z whose x and y
        /// span contains the origin, with rotation and scale ignored; Unity casts along the ray
        /// against real collider shapes.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (var box in All<BoxCollider>())
            {
                var c = box.transform.position + box.center;
                var d = c.z - box.size.z / 2 - ray.origin.z;
                if (Math.Abs(ray.origin.x - c.x) <= box.size.x / 2 && Math.Abs(ray.origin.y - c.y) <= box.size.y / 2 && d >= 0 && d < hit.distance)
                {
                    hit = new RaycastHit { collider = box, distance = d, point = ray.origin + ray.direction * d };
                }
            }
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Physics.All<Collider2D>().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Distance(point) <= radius);
        }

        /// <summary>
        /// The only contact here is landing on the top of a non-trigger box below; there are no
        /// side or ceiling hits and no circle contacts, and OnCollisionEnter2D is sent only on
        /// landing, unlike Unity's full 2D solver.
        /// </summary>
        internal static void Simulate()
        {
            float dt = Time.deltaTime;
            foreach (var rb in Physics.All<Rigidbody2D>().ToList())
            {
                var own = rb.GetComponents<BoxCollider2D>().FirstOrDefault(c => !c.isTrigger);
                float foot = own ? own.offset.y - own.size.y / 2 : 0;
                var pos = rb.transform.position;
                if (!(rb.ground && rb.ground.gameObject.activeInHierarchy && rb.ground.Spans(pos.x) && rb.velocity.y <= 0))
                {
                    rb.ground = null;
                    rb.velocity.y -= 9.81f * rb.gravityScale * dt;
                }
                else
                {
                    rb.velocity.y = 0;
                }
                var next = pos + (Vector3)(rb.velocity * dt);
                var land = rb.velocity.y >= 0 ? null : Physics.All<BoxCollider2D>()
                    .Where(b => b != own && !b.isTrigger && b.Spans(next.x) && b.Top <= pos.y + foot + 1e-4f && b.Top >= next.y + foot)
                    .OrderByDescending(b => b.Top).FirstOrDefault();
                if (land)
                {
                    next.y = land.Top - foot;
                    var speed = -rb.velocity.y;
                    rb.velocity.y = 0;
                    rb.ground = land;
                    rb.transform.position = next;
                    rb.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { relativeVelocity = new Vector2(0, speed), collider = land });
                }
                rb.transform.position = next;
            }
        }
    }
}
