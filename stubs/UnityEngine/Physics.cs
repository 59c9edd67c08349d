// Stand-in for Unity's physics: colliders (Collider, SphereCollider) with
// Physics.OverlapSphere over the live scene's colliders, and a Rigidbody2D that falls under gravity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // Distance from a world point to this collider's surface (0 or less inside). A plain
        // Collider is a point at its object's position.
        internal virtual float DistanceTo(Vector3 point) { return Vector3.Distance(transform.position, point); }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        // Centred on its object; the radius grows with the object's scale.
        internal override float DistanceTo(Vector3 point)
        {
            float worldRadius = (transform.TransformPoint(Vector3.right * radius) - transform.position).magnitude;
            return Vector3.Distance(transform.position, point) - worldRadius;
        }
    }

    public static class Physics
    {
        // The enabled colliders of active scene objects that reach into the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> hits = new List<Collider>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.enabled && collider.gameObject.activeInHierarchy && collider.DistanceTo(position) <= radius)
                {
                    hits.Add(collider);
                }
            }
            return hits.ToArray();
        }
    }

    // Unit mass and inertia, no collisions. A MonoBehaviour here (a Component in Unity) so that the
    // frame loop's FixedUpdate moves it.
    public class Rigidbody2D : MonoBehaviour
    {
        Vector2 _velocity;
        float _angularVelocity;

        public bool isKinematic { get; set; }

        public void AddForce(Vector2 force)
        {
            _velocity = new Vector2(_velocity.x + force.x * Time.deltaTime, _velocity.y + force.y * Time.deltaTime);
        }

        public void AddTorque(float torque) { _angularVelocity += torque * Time.deltaTime * Mathf.Rad2Deg; }

        void FixedUpdate()
        {
            if (isKinematic) return;
            _velocity.y -= 9.81f * Time.deltaTime;
            transform.position += (Vector3)_velocity * Time.deltaTime;
            transform.Rotate(0, 0, _angularVelocity * Time.deltaTime);
        }
    }
}
