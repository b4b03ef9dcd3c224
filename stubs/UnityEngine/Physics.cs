// Stand-in for the Unity engine's API: box colliders without rotation, rigidbodies that move by their
// velocity (no gravity, no collisions), the character controller and line casts by layer mask.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return System.MathF.Abs(a.x - b.x) * 2 < size.x + other.size.x
                && System.MathF.Abs(a.y - b.y) * 2 < size.y + other.size.y
                && System.MathF.Abs(a.z - b.z) * 2 < size.z + other.size.z;
        }

        // Whether the segment from start to end crosses the box (the slab test).
        internal bool Crosses(Vector3 start, Vector3 end)
        {
            Vector3 centre = transform.position;
            float[] from = { start.x, start.y, start.z }, to = { end.x, end.y, end.z };
            float[] middle = { centre.x, centre.y, centre.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            float enter = 0, leave = 1;
            for (int i = 0; i < 3; i++)
            {
                float lo = middle[i] - half[i] - from[i], hi = middle[i] + half[i] - from[i], d = to[i] - from[i];
                if (d == 0)
                {
                    if (lo > 0 || hi < 0)
                    {
                        return false;
                    }
                    continue;
                }
                float t0 = System.MathF.Min(lo / d, hi / d), t1 = System.MathF.Max(lo / d, hi / d);
                enter = System.MathF.Max(enter, t0);
                leave = System.MathF.Min(leave, t1);
                if (enter > leave)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Adds the whole motion and returns nothing; Unity's Move stops at colliders in the way
        /// and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
        }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
        public Vector3 velocity;
    }

    public static class Physics
    {
        /// <summary>
        /// A segment that starts inside a box counts as crossing it here, while Unity's line casts
        /// miss colliders they start inside.
        /// </summary>
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            foreach (var collider in EngineLoop.Active<Collider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && collider.Crosses(start, end))
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Material
    {
        public string name;

        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }
}
