// Stand-in for the Unity engine's physics (Collider, BoxCollider, Physics.Raycast, collisions): boxes
// along the world axes at their object's world position; only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            for (int axis = 0; axis < 3; axis++)
            {
                // Boxes here stay on the world axes and ignore the object's rotation and scale,
                // and there is no center offset, whereas a Unity BoxCollider turns and scales with
                // its object. Boxes that only touch face to face count as apart.
                if (Math.Abs(a[axis] - b[axis]) >= (size[axis] + other.size[axis]) / 2)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class Collision
    {
        /// <summary>The other object.</summary>
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Boxes() => GameObject.all.Select(g => g.GetComponent<BoxCollider>()).Where(b => b != null).ToList();

        /// <summary>The nearest box the ray meets within maxDistance; a box the ray starts in or on is passed over.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            foreach (BoxCollider box in Boxes())
            {
                Vector3 centre = box.transform.position;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float low = centre[axis] - box.size[axis] / 2, high = centre[axis] + box.size[axis] / 2;
                    if (direction[axis] == 0)
                    {
                        if (origin[axis] <= low || origin[axis] >= high)
                        {
                            far = float.NegativeInfinity;
                        }
                        continue;
                    }
                    // Hit distances are in multiples of direction's length, because the direction
                    // is not normalized as Unity does, so they are world units only for a unit
                    // direction.
                    float t1 = (low - origin[axis]) / direction[axis], t2 = (high - origin[axis]) / direction[axis];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near > 1e-4f && near <= maxDistance && (hitInfo.transform == null || near < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { transform = box.transform, distance = near };
                }
            }
            return hitInfo.transform != null;
        }

        /// <summary>Sends OnCollisionEnter to both objects of each pair of boxes that has begun to overlap.</summary>
        internal static void SendCollisions()
        {
            List<BoxCollider> boxes = Boxes();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // Any two boxes get OnCollisionEnter here, while Unity sends it only where a
                    // Rigidbody takes part.
                    if (boxes[i].Overlaps(boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach ((BoxCollider a, BoxCollider b) in now.Where(pair => !touching.Contains(pair)).ToList())
            {
                Frames.SendAll(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                Frames.SendAll(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
            }
            touching = now;
        }
    }
}
