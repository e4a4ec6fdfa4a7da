// Engine stand-in: UnityEngine.Physics, the scene queries. Every enabled collider on an active
// GameObject is its world bounding box; rays use the slab test, sphere casts a ray against boxes
// grown by the radius, overlaps test box against box or sphere. Layer masks and triggers are
// honoured as Unity does. Cast results come nearest first.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        static readonly Vector3 s_DefaultGravity = new Vector3(0f, -9.81f, 0f);
        static Vector3 s_Gravity = s_DefaultGravity;

        static Physics()
        {
            Engine.ResetHooks += () => s_Gravity = s_DefaultGravity;
        }

        public static Vector3 gravity
        {
            get { return s_Gravity; }
            set { s_Gravity = value; }
        }

        // ---- rays (default mask: every layer but Ignore Raycast, i.e. -5) ----

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = -5, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // These hits come sorted nearest first from Cast, unlike Unity, which gives RaycastAll
            // hits in no set order.
            return Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction, false).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = -5, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(Cast(ray.origin, ray.direction, radius, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = -5, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray.origin, ray.direction, radius, maxDistance, layerMask, queryTriggerInteraction, true).ToArray();
        }

        // ---- overlaps (default mask: all layers) ----

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return OverlapSphereList(position, radius, layerMask, queryTriggerInteraction).ToArray();
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = -1, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(OverlapSphereList(position, radius, layerMask, queryTriggerInteraction), results);
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default(Quaternion), int layerMask = -1, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return OverlapBoxList(center, halfExtents, orientation, layerMask, queryTriggerInteraction).ToArray();
        }

        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation = default(Quaternion), int mask = -1, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(OverlapBoxList(center, halfExtents, orientation, mask, queryTriggerInteraction), results);
        }

        // ---- the work ----

        // The colliders a query with this mask and trigger rule sees.
        static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction triggers)
        {
            // UseGlobal counts as Collide, which matches Unity's default for
            // Physics.queriesHitTriggers, but this stub has no setting to change it.
            bool hitTriggers = triggers != QueryTriggerInteraction.Ignore;
            foreach (Collider c in LiveComponents<Collider>.Active())
            {
                if (!c.enabled || (c.isTrigger && !hitTriggers))
                    continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                yield return c;
            }
        }

        // A ray (radius 0) or a swept sphere against every candidate's bounds, nearest first. As in
        // Unity, a ray starting inside a collider does not hit it, and a sphere cast does not hit
        // what the sphere overlaps at its start unless keepStartOverlaps (SphereCastAll: distance 0,
        // point zero, normal against the sweep).
        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction triggers, bool keepStartOverlaps)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < Vector3.kEpsilon * Vector3.kEpsilon)
                return hits;
            Ray ray = new Ray(origin, direction);
            foreach (Collider c in Candidates(layerMask, triggers))
            {
                Bounds b = c.bounds;
                if (radius > 0f)
                    b.Expand(radius * 2f);
                float distance;
                if (!b.IntersectRay(ray, out distance) || distance > maxDistance)
                    continue;
                RaycastHit hit = new RaycastHit();
                hit.m_Collider = c;
                if (b.Contains(origin))
                {
                    if (!keepStartOverlaps)
                        continue;
                    hit.m_Normal = -ray.direction;
                    hits.Add(hit);
                    continue;
                }
                Vector3 at = ray.GetPoint(distance);
                hit.m_Distance = distance;
                // This normal always lies along one world axis, on a face of the possibly grown
                // box. Unity gives the true surface normal, which for a sphere, a capsule or a
                // rotated box is often off-axis.
                hit.m_Normal = EntryNormal(b, at);
                hit.m_Point = radius > 0f ? c.bounds.ClosestPoint(at) : at;
                hits.Add(hit);
            }
            hits.Sort((x, y) => x.m_Distance.CompareTo(y.m_Distance));
            return hits;
        }

        // The outward normal of the box face the point lies on.
        static Vector3 EntryNormal(Bounds b, Vector3 point)
        {
            Vector3 local = point - b.center;
            Vector3 ext = b.extents;
            int axis = 0;
            float best = -1f;
            for (int i = 0; i < 3; i++)
            {
                float closeness = ext[i] > 0f ? Mathf.Abs(local[i]) / ext[i] : 1f;
                if (closeness > best)
                {
                    best = closeness;
                    axis = i;
                }
            }
            Vector3 normal = Vector3.zero;
            normal[axis] = local[axis] >= 0f ? 1f : -1f;
            return normal;
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        static List<Collider> OverlapSphereList(Vector3 position, float radius, int layerMask, QueryTriggerInteraction triggers)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Candidates(layerMask, triggers))
            {
                if (c.bounds.SqrDistance(position) <= radius * radius)
                    result.Add(c);
            }
            return result;
        }

        static List<Collider> OverlapBoxList(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask, QueryTriggerInteraction triggers)
        {
            if (orientation.x == 0f && orientation.y == 0f && orientation.z == 0f && orientation.w == 0f)
                orientation = Quaternion.identity;
            Vector3 ax = orientation * new Vector3(halfExtents.x, 0f, 0f);
            Vector3 ay = orientation * new Vector3(0f, halfExtents.y, 0f);
            Vector3 az = orientation * new Vector3(0f, 0f, halfExtents.z);
            Vector3 extents = new Vector3(
                Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            Bounds box = new Bounds(center, extents * 2f);
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Candidates(layerMask, triggers))
            {
                if (c.bounds.Intersects(box))
                    result.Add(c);
            }
            return result;
        }

        static int Fill(List<Collider> found, Collider[] results)
        {
            int n = Mathf.Min(found.Count, results.Length);
            for (int i = 0; i < n; i++)
                results[i] = found[i];
            return n;
        }
    }
}
