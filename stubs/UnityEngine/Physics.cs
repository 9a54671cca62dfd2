// Stand-in for the Unity engine: colliders, bodies, trigger events, overlaps and raycasts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Each shape is an axis-aligned core (Half: its half size) grown by Radius.
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal virtual Vector3 Half { get { return Vector3.zero; } }
        internal virtual float Radius { get { return 0; } }

        // Distance from this shape to a box core at c with half size h.
        internal float Gap(Vector3 c, Vector3 h)
        {
            Vector3 d = transform.position + center - c, e = Half + h;
            var gap = new Vector3(Mathf.Max(0, Mathf.Abs(d.x) - e.x), Mathf.Max(0, Mathf.Abs(d.y) - e.y), Mathf.Max(0, Mathf.Abs(d.z) - e.z));
            return gap.magnitude - Radius;
        }

        // The Rigidbody or CharacterController that this collider belongs to.
        internal Component Body { get { return this as CharacterController ?? (Component)GetComponentInParent<Rigidbody>() ?? GetComponentInParent<CharacterController>(); } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Half { get { return size / 2; } }
    }

    // Upright capsule; walls do not block it.
    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 Half { get { return new Vector3(0, Mathf.Max(0, height / 2 - radius), 0); } }
        internal override float Radius { get { return radius; } }

        /// <summary>
        /// Motion is applied with no collision test and nothing is returned, unlike Unity's Move,
        /// which stops or slides against colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion) { transform.position += motion; }

        public bool SimpleMove(Vector3 speed)
        {
            // This stub adds no gravity and always returns true, while Unity's SimpleMove applies
            // gravity itself and returns whether the character is grounded.
            Move(new Vector3(speed.x, 0, speed.z) * Time.deltaTime);
            return true;
        }
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // There is no mass, so Impulse acts as VelocityChange and Force acts as Acceleration;
            // Unity divides Force and Impulse by the body's mass.
            velocity += mode == ForceMode.VelocityChange || mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static bool[,] ignored = new bool[32, 32];
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        static List<Collider> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && !c.gameObject.dying && (layerMask & 1 << c.gameObject.layer) != 0).ToList();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            return Colliders(layerMask).Where(c => c.Gap(position, Vector3.zero) < radius).ToArray();
        }

        // Marches along the ray by each shape's distance until it touches.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                float t = 0;
                for (int i = 0; i < 100 && t <= maxDistance; i++)
                {
                    float d = c.Gap(ray.GetPoint(t), Vector3.zero);
                    if (d < 1e-3f)
                    {
                        hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(t), distance = t });
                        break;
                    }
                    t += d;
                }
            }
            return hits.ToArray();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.useGravity)
                {
                    body.velocity += gravity * dt;
                }
                body.transform.position += body.velocity * dt;
                body.transform.rotation = Quaternion.Euler(body.angularVelocity * dt * Mathf.Rad2Deg) * body.transform.rotation;
            }
            var now = new HashSet<(Collider, Collider)>();
            List<Collider> all = Colliders(-1);
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Component bodyA = a.Body, bodyB = b.Body;
                    if ((a.isTrigger || b.isTrigger) && (bodyA != null || bodyB != null) && bodyA != bodyB
                        && !ignored[a.gameObject.layer, b.gameObject.layer] && a.Gap(b.transform.position + b.center, b.Half) < b.Radius)
                    {
                        now.Add((a, b));
                    }
                }
            }
            // Only entries are reported; Unity also sends OnTriggerStay and OnTriggerExit.
            List<(Collider, Collider)> entered = now.Where(p => !touching.Contains(p)).ToList();
            touching = now;
            foreach ((Collider a, Collider b) in entered)
            {
                if (!a.gameObject.dying && !b.gameObject.dying)
                {
                    Enter(a, b);
                    Enter(b, a);
                }
            }
        }

        // The collider's object and its body's object hear of it.
        static void Enter(Collider c, Collider other)
        {
            Engine.SendAll(c.gameObject, "OnTriggerEnter", other);
            Component body = c.Body;
            if (body != null && body.gameObject != c.gameObject)
            {
                Engine.SendAll(body.gameObject, "OnTriggerEnter", other);
            }
        }
    }
}
