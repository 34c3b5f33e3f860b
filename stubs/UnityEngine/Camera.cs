// Stand-in for Unity's orthographic Camera and 2D box picking: Camera, Ray, RaycastHit, Collider, BoxCollider, Physics.
namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 360;

        public static Camera main
        {
            get
            {
                foreach (var g in Host.objs)
                    if (g.active && !g.destroyed && g.tag == "MainCamera" && g.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }

        float Scale => Screen.height / 2f / orthographicSize;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position; float k = Scale;
            return new Vector3((p.x - c.x) * k + Screen.width / 2f, (p.y - c.y) * k + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position; float k = Scale;
            return new Vector3((s.x - Screen.width / 2f) / k + c.x, (s.y - Screen.height / 2f) / k + c.y, c.z + s.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), new Vector3(0, 0, 1));
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>
        /// Unlike Unity, which casts along the ray against every collider type, this stub ignores
        /// the ray's direction, tests only BoxColliders by x/y overlap with the origin, and returns
        /// the one with the lowest z at or beyond the origin.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            BoxCollider best = null; float bz = 0; Vector3 o = ray.origin;
            foreach (var g in Host.objs)
            {
                if (!g.active || g.destroyed) continue;
                foreach (var c in g.comps)
                {
                    if (!(c is BoxCollider b) || b.destroyed) continue;
                    Vector3 p = b.transform.position;
                    if (Mathf.Abs(o.x - p.x) <= b.size.x / 2 && Mathf.Abs(o.y - p.y) <= b.size.y / 2 && p.z >= o.z && (best is null || p.z < bz))
                    { best = b; bz = p.z; }
                }
            }
            if (best is null) return false;
            hit.collider = best;
            return true;
        }
    }
}
