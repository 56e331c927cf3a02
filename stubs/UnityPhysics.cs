// Stand-in for Unity's physics (colliders, Rigidbody, CharacterController, triggers, RaycastAll):
// each frame it finds the moving colliders whose centre lies in a trigger box and sends the
// trigger messages; there is no collision response. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;

        /// <summary>On or under a Rigidbody, or a CharacterController; static colliders never
        /// trigger each other.</summary>
        internal bool moving
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    if (t.GetComponent<Rigidbody>() != null)
                    {
                        return true;
                    }
                }
                return this is CharacterController;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>The point in the box's own frame, which keeps its object's rotation and scale.</summary>
        internal Vector3 Local(Vector3 world) => transform.InverseTransformPoint(world) - center;

        internal bool Contains(Vector3 world)
        {
            var p = Local(world);
            return System.Math.Abs(p.x) <= size.x / 2 && System.Math.Abs(p.y) <= size.y / 2 && System.Math.Abs(p.z) <= size.z / 2;
        }

        /// <summary>Whether the ray enters the box ahead of its origin (slab test in the box's frame).</summary>
        internal bool Hit(Ray ray)
        {
            Vector3 o = Local(ray.origin), d = Local(ray.origin + ray.direction) - o;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
                float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float half = (i == 0 ? size.x : i == 1 ? size.y : size.z) / 2;
                if (System.Math.Abs(di) < 1e-9f)
                {
                    if (System.Math.Abs(oi) > half)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-half - oi) / di, t2 = (half - oi) / di;
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            return near <= far && near >= 0;
        }
    }

    public class CharacterController : Collider
    {
        /// <summary>Moves over the ground at that velocity for the frame.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            speed.y = 0;
            transform.position += speed * Time.deltaTime;
            return true;
        }
    }

    public class Rigidbody : Component { }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        static HashSet<(BoxCollider trigger, Collider other)> inside = new HashSet<(BoxCollider, Collider)>();

        static List<Collider> Colliders() => Engine.Active().SelectMany(g => g.components.OfType<Collider>()).ToList();

        public static RaycastHit[] RaycastAll(Ray ray) =>
            Colliders().OfType<BoxCollider>().Where(b => b.Hit(ray)).Select(b => new RaycastHit { collider = b }).ToArray();

        /// <summary>A deactivated object leaves its triggers without OnTriggerExit.</summary>
        internal static void Forget(GameObject go) => inside.RemoveWhere(p => p.trigger.gameObject == go || p.other.gameObject == go);

        internal static void Simulate()
        {
            var colliders = Colliders();
            var now = new HashSet<(BoxCollider, Collider)>();
            foreach (var trigger in colliders.OfType<BoxCollider>().Where(c => c.isTrigger))
            {
                foreach (var other in colliders.Where(c => c != trigger && c.moving))
                {
                    if (trigger.Contains(other.transform.TransformPoint(other.center)))
                    {
                        now.Add((trigger, other));
                    }
                }
            }
            var entered = now.Except(inside).ToList();
            var left = inside.Except(now).ToList();
            inside = now;
            foreach (var (trigger, other) in entered)
            {
                Engine.Send(trigger.gameObject, "OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
                Engine.Send(other.gameObject, "OnTriggerEnter", trigger, SendMessageOptions.DontRequireReceiver);
            }
            foreach (var (trigger, other) in left)
            {
                Engine.Send(trigger.gameObject, "OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
                Engine.Send(other.gameObject, "OnTriggerExit", trigger, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
