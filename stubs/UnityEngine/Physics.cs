// Stand-in for the Unity engine: the camera's rays and box colliders, with raycasts and trigger messages.
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine {
    public class Camera : Component {
        public float fieldOfView = 60;

        // a perspective ray from the camera's pose through the screen point (pixels, origin at the bottom left)
        public Ray ScreenPointToRay(Vector3 position) {
            float tan = System.MathF.Tan(fieldOfView / 2 * Mathf.Deg2Rad);
            Vector3 direction = new Vector3((position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (position.y / Screen.height * 2 - 1) * tan, 1);
            // The ray starts at the camera's position, unlike Unity, which starts it on the near
            // clipping plane.
            return new Ray(transform.position, transform.rotation * direction);
        }
    }

    public struct Ray {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) {
            this.origin = origin;
            this.direction = N.Vector3.Normalize(direction);
        }
    }

    public struct RaycastHit {
        public Collider collider;
        public Vector3 point;
    }

    public class Collider : Component {
        public bool isTrigger;
    }

    public class BoxCollider : Collider {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 worldCenter => transform.position + transform.rotation * center;
    }

    public static class Physics {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> colliders => Engine.objects.SelectMany(o => o.components.OfType<BoxCollider>()).ToList();

        // the nearest box that the ray enters ahead of its origin
        public static bool Raycast(Ray ray, out RaycastHit hit) {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach(BoxCollider box in colliders) {
                Quaternion inverse = Quaternion.Inverse(box.transform.rotation);
                N.Vector3 origin = inverse * (ray.origin - box.worldCenter), direction = inverse * ray.direction, half = box.size * 0.5f;
                float enter = float.MinValue, leave = float.MaxValue;
                for(int axis = 0; axis < 3; axis++) {
                    if(System.MathF.Abs(direction[axis]) < 1e-9f) {
                        if(System.MathF.Abs(origin[axis]) > half[axis]) leave = float.MinValue;
                        continue;
                    }
                    float t1 = (-half[axis] - origin[axis]) / direction[axis], t2 = (half[axis] - origin[axis]) / direction[axis];
                    enter = System.MathF.Max(enter, System.MathF.Min(t1, t2));
                    leave = System.MathF.Min(leave, System.MathF.Max(t1, t2));
                }
                if(enter <= leave && enter > 0 && enter < nearest) {
                    nearest = enter;
                    hit.collider = box;
                    hit.point = ray.origin + ray.direction * enter;
                }
            }
            return hit.collider != null;
        }

        // OnTriggerEnter to the scripts of both objects when a box starts to overlap a trigger box
        internal static void triggers() {
            List<BoxCollider> boxes = colliders;
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for(int i = 0; i < boxes.Count; i++) {
                for(int j = i + 1; j < boxes.Count; j++) {
                    if((boxes[i].isTrigger || boxes[j].isTrigger) && overlap(boxes[i], boxes[j])) {
                        now.Add((boxes[i], boxes[j]));
                        if(!touching.Contains((boxes[i], boxes[j]))) {
                            // Sent though neither object has a Rigidbody, unlike Unity, where
                            // trigger messages need a Rigidbody on one of the two.
                            Engine.send(boxes[i].gameObject, "OnTriggerEnter", boxes[j]);
                            Engine.send(boxes[j].gameObject, "OnTriggerEnter", boxes[i]);
                        }
                    }
                }
            }
            touching = now;
        }

        // separating axis test of two boxes, taken with their rotation
        static bool overlap(BoxCollider a, BoxCollider b) {
            N.Vector3[] axesA = axes(a), axesB = axes(b);
            List<N.Vector3> tests = axesA.Concat(axesB).ToList();
            foreach(N.Vector3 u in axesA) {
                foreach(N.Vector3 v in axesB) {
                    N.Vector3 cross = N.Vector3.Cross(u, v);
                    if(cross.LengthSquared() > 1e-6f) tests.Add(cross);
                }
            }
            N.Vector3 between = b.worldCenter - a.worldCenter;
            return tests.All(axis => System.MathF.Abs(N.Vector3.Dot(between, axis)) <= reach(a, axesA, axis) + reach(b, axesB, axis));
        }
        static N.Vector3[] axes(BoxCollider box) {
            Quaternion rotation = box.transform.rotation;
            return new N.Vector3[] { rotation * new Vector3(1, 0, 0), rotation * new Vector3(0, 1, 0), rotation * new Vector3(0, 0, 1) };
        }
        static float reach(BoxCollider box, N.Vector3[] boxAxes, N.Vector3 axis) {
            N.Vector3 half = box.size * 0.5f;
            return Enumerable.Range(0, 3).Sum(i => half[i] * System.MathF.Abs(N.Vector3.Dot(boxAxes[i], axis)));
        }

        internal static void reset() {
            touching.Clear();
        }
    }
}
