// Stand-in for the Unity engine: input that the start sets, a top-down orthographic camera, box
// colliders with raycasts and trigger messages, and a rigidbody's spin.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only button 0 is tracked, so buttons 1 and 2 always read false here, unlike Unity, which
    /// reports the right and middle buttons.
    /// </summary>
    public enum KeyCode { None, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow, G }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct Touch
    {
        public int fingerId;
    }

    /// <summary>The start sets the mouse and keys, and a test may set touchCount; "down" and "up" hold
    /// for the one frame in which the state changed.</summary>
    public static class Input
    {
        static bool mouse, lastMouse;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get; set; }

        public static void SetMouseButton(bool held) => mouse = held;

        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
                keys.Add(key);
            else
                keys.Remove(key);
        }

        public static bool GetMouseButtonDown(int button) => button == 0 && mouse && !lastMouse;
        public static bool GetMouseButton(int button) => button == 0 && mouse;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouse && lastMouse;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
        public static Touch GetTouch(int index) => new Touch { fingerId = index };

        internal static void EndFrame()
        {
            lastMouse = mouse;
            lastKeys = new HashSet<KeyCode>(keys);
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform => collider?.transform;
    }

    /// <summary>Looks straight down the y axis with an orthographic projection: screen x is world x,
    /// screen y is world z, and a screen point's z is its depth below the camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Engine.objects.Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// The camera's rotation is ignored and the view is always this top-down orthographic one,
        /// unlike Unity, which uses the camera's own orientation and projection.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / HalfWidth * Screen.width / 2f + Screen.width / 2f,
                (p.z - c.z) / orthographicSize * Screen.height / 2f + Screen.height / 2f, c.y - p.y);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x - Screen.width / 2f) / (Screen.width / 2f) * HalfWidth, c.y - s.z,
                c.z + (s.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize);
        }

        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)), Vector3.down);
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual (Vector3 min, Vector3 max) Bounds => (transform.position, transform.position);
    }

    /// <summary>A box around its transform's position; size is in world units (the transform's scale
    /// is not applied).</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box never turns with its transform, unlike Unity's box collider, which rotates with
        /// it.
        /// </summary>
        internal override (Vector3 min, Vector3 max) Bounds =>
            (transform.position + center - size / 2f, transform.position + center + size / 2f);
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;
        internal Vector3 torque;

        /// <summary>
        /// The mode is ignored and the torque is added as given, with no mass and no turn from
        /// local axes, unlike Unity, which applies it in the body's own frame.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => this.torque += torque;
    }

    public static class Physics
    {
        static IEnumerable<Collider> Active() => Engine.objects.Where(go => go.activeInHierarchy)
            .SelectMany(go => go.GetComponents<Collider>()).Where(c => c.enabled);

        /// <summary>The nearest active collider on a layer in the mask that the ray meets within
        /// maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (Collider c in Active())
            {
                // A ray that starts inside a box hits it at distance 0, unlike Unity, which does
                // not report a collider that contains the ray's origin.
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !Intersect(ray, c.Bounds, out float t) || t > maxDistance || t >= best)
                    continue;
                best = t;
                hitInfo = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t };
            }
            return hitInfo.collider != null;
        }

        static bool Intersect(Ray ray, (Vector3 min, Vector3 max) b, out float t)
        {
            float near = 0f, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(d[i]) < 1e-6f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        t = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            t = near;
            return near <= far;
        }

        static bool Overlap(Collider a, Collider b)
        {
            var (amin, amax) = a.Bounds;
            var (bmin, bmax) = b.Bounds;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        /// <summary>Spins rigidbodies, then sends OnTriggerEnter to both objects of each pair of
        /// colliders (one a trigger) that began to overlap.</summary>
        internal static void Step(float dt, HashSet<(Collider, Collider)> touching)
        {
            foreach (Rigidbody rb in Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Rigidbody>()).ToArray())
            {
                rb.angularVelocity += rb.torque * dt;
                rb.torque = Vector3.zero;
                if (rb.angularVelocity.magnitude > rb.maxAngularVelocity)
                    rb.angularVelocity = rb.angularVelocity.normalized * rb.maxAngularVelocity;
            }
            Collider[] all = Active().ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && Overlap(all[i], all[j]))
                        now.Add((all[i], all[j]));
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToArray())
            {
                foreach (MonoBehaviour mb in a.GetComponents<MonoBehaviour>())
                    if (a.gameObject.activeInHierarchy)
                        Engine.Send(mb, "OnTriggerEnter", b);
                foreach (MonoBehaviour mb in b.GetComponents<MonoBehaviour>())
                    if (b.gameObject.activeInHierarchy)
                        Engine.Send(mb, "OnTriggerEnter", a);
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
