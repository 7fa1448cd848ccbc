// Stand-in for the Unity engine (UnityEngine): plain physics. Non-kinematic rigidbodies move by
// their velocity, with gravity when useGravity; colliders have world bounds from their transform;
// each overlapping pair with a rigidbody on one side sends OnTriggerEnter/Exit when either is a
// trigger, else OnCollisionEnter/Stay/Exit, to both sides. Raycasts test collider bounds. No solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>Radians per second, in world space.</summary>
        public Vector3 angularVelocity;
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        private bool _isKinematic;
        private Vector3 _force, _impulse, _torque, _angularImpulse;

        public bool isKinematic
        {
            get { return _isKinematic; }
            set
            {
                if (value && !_isKinematic) { velocity = angularVelocity = Vector3.zero; _force = _impulse = _torque = _angularImpulse = Vector3.zero; }
                _isKinematic = value;
            }
        }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: _force += force / mass; break;
                case ForceMode.Acceleration: _force += force; break;
                case ForceMode.Impulse: _impulse += force / mass; break;
                case ForceMode.VelocityChange: _impulse += force; break;
            }
        }

        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            // Force mode divides torque by mass in this stub, unlike Unity, which divides it by
            // the body's inertia tensor, so turning rates differ from Unity's for the same torque.
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) _torque += mode == ForceMode.Force ? torque / mass : torque;
            else _angularImpulse += mode == ForceMode.Impulse ? torque / mass : torque;
        }

        public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.rotation * torque); }

        public void AddRelativeTorque(float x, float y, float z) { AddRelativeTorque(new Vector3(x, y, z)); }

        /// <summary>
        /// Sets the position at once in this stub, unlike Unity, which moves the body during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }

        internal void Integrate(float dt, Vector3 startPosition, Quaternion startRotation)
        {
            if (useGravity) velocity += Physics.gravity * dt;
            velocity += _force * dt + _impulse;
            angularVelocity += _torque * dt + _angularImpulse;
            _force = _impulse = _torque = _angularImpulse = Vector3.zero;
            velocity *= Mathf.Clamp01(1 - drag * dt);
            angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
            angularVelocity = Vector3.ClampMagnitude(angularVelocity, maxAngularVelocity);
            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0;
            transform.position = startPosition + velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * startRotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        /// <summary>World bounds of the collider's local box.</summary>
        public Bounds bounds { get { return Physics.WorldBox(transform, LocalBounds()); } }

        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.one); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds LocalBounds() { return new Bounds(center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        /// <summary>
        /// A sphere is treated as its enclosing cube, so contacts and raycasts also hit near the
        /// cube's corners, unlike Unity, which tests the true sphere.
        /// </summary>
        internal override Bounds LocalBounds() { return new Bounds(center, Vector3.one * radius * 2); }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override Bounds LocalBounds() { return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero); }
    }

    /// <summary>
    /// Joints in this stub only hold the connected body and constrain nothing, unlike Unity, whose
    /// joints keep the two bodies connected.
    /// </summary>
    public class Joint : Component
    {
        public Rigidbody connectedBody;
    }

    public class HingeJoint : Joint { }

    public class CharacterJoint : Joint { }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        private static Dictionary<(Collider, Collider), bool> _contacts = new Dictionary<(Collider, Collider), bool>();

        internal static void Reset() { _contacts = new Dictionary<(Collider, Collider), bool>(); }

        internal static Bounds WorldBox(Transform t, Bounds local)
        {
            Vector3 lo = local.min, hi = local.max;
            Bounds b = new Bounds(t.TransformPoint(lo), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
            return b;
        }

        private static Collider[] Colliders()
        {
            return Engine.LiveObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToArray();
        }

        internal static void Step(float dt)
        {
            Rigidbody[] bodies = Engine.LiveObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<Rigidbody>()).Where(r => !r.isKinematic).ToArray();
            Vector3[] positions = bodies.Select(r => r.transform.position).ToArray();
            Quaternion[] rotations = bodies.Select(r => r.transform.rotation).ToArray();
            for (int i = 0; i < bodies.Length; i++) bodies[i].Integrate(dt, positions[i], rotations[i]);
            DetectContacts();
        }

        private static void DetectContacts()
        {
            Collider[] all = Colliders();
            Bounds[] boxes = all.Select(c => c.bounds).ToArray();
            Rigidbody[] rbs = all.Select(c => c.attachedRigidbody).ToArray();
            Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < all.Length; i++)
            {
                if (rbs[i] == null) continue;
                for (int j = 0; j < all.Length; j++)
                {
                    if (i == j || (rbs[j] != null && j < i) || rbs[i] == rbs[j]) continue;
                    bool trigger = all[i].isTrigger || all[j].isTrigger;
                    if (!trigger && rbs[i].isKinematic && (rbs[j] == null || rbs[j].isKinematic)) continue;
                    if (!boxes[i].Intersects(boxes[j])) continue;
                    now[(all[i], all[j])] = trigger;
                }
            }
            Dictionary<(Collider, Collider), bool> before = _contacts;
            _contacts = now;
            // OnTriggerStay is never sent in this stub, unlike Unity, which sends it each physics
            // step while a trigger pair overlaps.
            foreach (var pair in now)
            {
                bool had = before.ContainsKey(pair.Key);
                if (pair.Value) { if (!had) Notify(pair.Key, "OnTriggerEnter", true); }
                else Notify(pair.Key, had ? "OnCollisionStay" : "OnCollisionEnter", false);
            }
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key) && !pair.Key.Item1._destroyed && !pair.Key.Item2._destroyed
                    && pair.Key.Item1.enabled && pair.Key.Item2.enabled)
                    Notify(pair.Key, pair.Value ? "OnTriggerExit" : "OnCollisionExit", pair.Value);
        }

        private static void Notify((Collider, Collider) pair, string message, bool trigger)
        {
            Send(pair.Item1, pair.Item2, message, trigger);
            Send(pair.Item2, pair.Item1, message, trigger);
        }

        private static void Send(Collider self, Collider other, string message, bool trigger)
        {
            if (self._destroyed || other._destroyed) return;
            object arg = other;
            if (!trigger)
            {
                Rigidbody a = self.attachedRigidbody, b = other.attachedRigidbody;
                arg = new Collision { collider = other, relativeVelocity = (b != null ? b.velocity : Vector3.zero) - (a != null ? a.velocity : Vector3.zero) };
            }
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go._components.ToArray())
                    if (c is MonoBehaviour mb && mb._awoken && mb.EnabledRaw && !mb._destroyed && go.activeInHierarchy)
                        Messages.Send(mb, message, arg);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            // The default mask of -1 includes the Ignore Raycast layer, unlike Unity, whose
            // default raycast layers leave it out.
            return Raycast(origin, direction, out hit, float.PositiveInfinity, -1);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            return Raycast(origin, direction, out hit, maxDistance, -1);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default(RaycastHit);
            Vector3 d = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                // Starting tmin at 0 makes a ray that starts inside a box hit it at distance 0,
                // unlike Unity, which does not report colliders the ray starts inside.
                float tmin = 0, tmax = maxDistance;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float lo = axis == 0 ? b.min.x : axis == 1 ? b.min.y : b.min.z;
                    float hi = axis == 0 ? b.max.x : axis == 1 ? b.max.y : b.max.z;
                    if (Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    tmin = Math.Max(tmin, Math.Min(t1, t2));
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                    miss = tmin > tmax;
                }
                if (!miss && tmin < best)
                {
                    best = tmin;
                    hit = new RaycastHit { collider = c, distance = tmin, point = origin + d * tmin };
                }
            }
            return hit.collider != null;
        }
    }
}
