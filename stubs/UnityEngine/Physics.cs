// Stand-in for Unity's physics and cameras: plain axis-aligned boxes, enter messages, raycasts, rigidbodies and camera rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
        }
        internal virtual Vector3 Size { get { return Vector3.one; } }
        internal virtual Vector3 Center { get { return Vector3.zero; } }
        /// <summary>
        /// Bounds ignore rotation and scale here, unlike Unity, whose bounds enclose the rotated,
        /// scaled collider in world space.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position + Center, Size); } }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
        internal override Vector3 Size { get { return size; } }
        internal override Vector3 Center { get { return center; } }
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// There is no center offset here, so the sphere's box always sits on the transform, unlike
        /// Unity's SphereCollider, which has a center.
        /// </summary>
        internal override Vector3 Size { get { return Vector3.one * radius * 2; } }
    }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        public Vector3 center;
        internal override Vector3 Size { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
        internal override Vector3 Center { get { return center; } }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2;
        public Vector3 center;
        internal override Vector3 Size { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
        internal override Vector3 Center { get { return center; } }

        /// <summary>Moves and sends OnControllerColliderHit for each solid collider it then touches.</summary>
        public void Move(Vector3 motion)
        {
            // Move shifts the transform by the full motion and only then reports overlaps, unlike
            // Unity, which slides the controller along colliders and stops it at them.
            transform.position += motion;
            foreach (var other in Physics.Colliders().Where(c => c != this && !c.isTrigger && c.gameObject != gameObject && bounds.Intersects(c.bounds)).ToList())
            {
                Engine.SendToObject(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = other });
            }
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>A force changes the velocity by force / mass over one fixed step.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force * Time.fixedDeltaTime / mass;
        }
        /// <summary>
        /// MovePosition sets the position at once here, unlike Unity, which applies it in the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static List<Collider> Colliders()
        {
            return Engine.Active<Collider>().Where(c => c.enabled).ToList();
        }

        internal static void Step()
        {
            foreach (var r in Engine.Active<Rigidbody>().ToList()) r.Step(Time.fixedDeltaTime);
            var cols = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    // Trigger messages go out here even when neither side has a Rigidbody, unlike
                    // Unity, which needs one on at least one of the two colliders.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                        Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
                    }
                    else if (a.attachedRigidbody || b.attachedRigidbody)
                    {
                        Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                        Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = float.PositiveInfinity;
            direction = direction.normalized;
            foreach (var c in Colliders())
            {
                var b = c.bounds;
                // Since tMin starts at 0, a ray that starts inside a box hits it at distance 0
                // here, unlike Unity, whose raycast ignores colliders that contain the ray's
                // origin.
                float tMin = 0, tMax = maxDistance;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
                    float lo = axis == 0 ? b.min.x : axis == 1 ? b.min.y : b.min.z;
                    float hi = axis == 0 ? b.max.x : axis == 1 ? b.max.y : b.max.z;
                    if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    tMin = Math.Max(tMin, Math.Min(t1, t2));
                    tMax = Math.Min(tMax, Math.Max(t1, t2));
                    miss = tMin > tMax;
                }
                if (!miss && tMin < best)
                {
                    best = tMin;
                    hit = new RaycastHit { collider = c, distance = tMin, point = origin + direction * tMin };
                }
            }
            return hit.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main { get { return Engine.Active<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }

        float Tan { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = (2 * position.x / Screen.width - 1) * Tan * Aspect;
            float y = (2 * position.y / Screen.height - 1) * Tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(local.z) < 1e-6f) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            float x = local.x / local.z / (Tan * Aspect), y = local.y / local.z / Tan;
            return new Vector3((x + 1) * Screen.width / 2, (y + 1) * Screen.height / 2, local.z);
        }
    }
}
