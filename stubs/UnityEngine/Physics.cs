// Stand-in for the Unity engine: physics. Bodies, colliders and joints keep what is set; nothing is
// simulated, and a raycast hits nothing. Contacts happen only when the player loop is told of one.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public bool IsSleeping()
        {
            return velocity.sqrMagnitude < 0.0001f;
        }

        public void AddForce(Vector3 pForce)
        {
            velocity += pForce / mass;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class SphereCollider : Collider
    {
    }

    public class Joint : Component
    {
        public float breakForce { get; set; } = float.PositiveInfinity;
    }

    public class CharacterJoint : Joint
    {
    }

    public class Collision
    {
        internal Collision(GameObject pOther, ContactPoint[] pContacts)
        {
            gameObject = pOther;
            contacts = pContacts;
        }

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return (object)gameObject == null ? null : gameObject.transform; } }
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
    }

    public struct ContactPoint
    {
        internal ContactPoint(Vector3 pPoint, Vector3 pNormal)
        {
            point = pPoint;
            normal = pNormal;
        }

        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; }
        public Vector3 normal { get; }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 pOrigin, Vector3 pDirection, float pDistance, int pLayerMask)
        {
            return false;
        }

        public static bool Raycast(Vector3 pOrigin, Vector3 pDirection, out RaycastHit pHitInfo, float pDistance, int pLayerMask)
        {
            pHitInfo = default(RaycastHit);
            return false;
        }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string pLayerName)
        {
            switch (pLayerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                case "Road": return 8;
                default: return -1;
            }
        }
    }
}
