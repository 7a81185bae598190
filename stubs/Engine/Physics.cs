// Stand-in for UnityEngine.Physics picking: every ray hits the object the host says was tapped (EngineHost.Tapped).
namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        internal GameObject hit;
        public Transform transform { get { return hit.transform; } }
        public Collider collider { get { return hit.GetComponent<Collider>(); } }
    }

    public class Collider : Component { public bool enabled { get; set; } = true; }
    public class BoxCollider : Collider { }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
        /// <summary>
        /// maxDistance is ignored here, unlike Unity, where the ray stops at that distance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            var g = EngineHost.Tapped;
            hitInfo = new RaycastHit { hit = g };
            // Unlike Unity, a hit needs no Collider here: the tapped object only has to be active.
            return g != null && g.activeInHierarchy;
        }
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return Raycast(ray, out var hit) ? new[] { hit } : new RaycastHit[0];
        }
    }
}
