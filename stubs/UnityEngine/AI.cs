// Stand-in for the Unity engine's API: a navmesh agent that walks straight at its destination on the
// floor (x and z), in place of a path on a navmesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        public float speed = 3.5f;
        public float angularSpeed = 120;

        void Update()
        {
            Vector3 from = transform.position;
            float dx = destination.x - from.x, dz = destination.z - from.z;
            float distance = System.MathF.Sqrt(dx * dx + dz * dz), step = speed * Time.deltaTime;
            transform.position = distance <= step
                ? new Vector3(destination.x, from.y, destination.z)
                : new Vector3(from.x + dx / distance * step, from.y, from.z + dz / distance * step);
        }
    }
}
