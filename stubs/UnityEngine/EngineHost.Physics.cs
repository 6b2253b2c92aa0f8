// Part of the Unity stand-in: the host's physics events. Nothing collides by itself; the example and the
// tests deliver collisions and triggers here, and both sides receive their message as Unity would send it.
namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static void Collide(GameObject a, GameObject b, Vector3 point) { DeliverCollision("OnCollisionEnter", a, b, point); }
        public static void CollideStay(GameObject a, GameObject b, Vector3 point) { DeliverCollision("OnCollisionStay", a, b, point); }

        // OnTriggerEnter(Collider) goes to the trigger's side with the other collider, and to the other side with the trigger.
        public static void Trigger(Collider trigger, Collider other) { DeliverTrigger("OnTriggerEnter", trigger, other); }
        public static void TriggerStay(Collider trigger, Collider other) { DeliverTrigger("OnTriggerStay", trigger, other); }
        public static void TriggerExit(Collider trigger, Collider other) { DeliverTrigger("OnTriggerExit", trigger, other); }

        static void DeliverCollision(string message, GameObject a, GameObject b, Vector3 point)
        {
            Collision toA = Describe(b, a, point);
            Collision toB = Describe(a, b, point);
            ToBody(a, Body(a), message, toA);
            ToBody(b, Body(b), message, toB);
        }

        static void DeliverTrigger(string message, Collider trigger, Collider other)
        {
            ToBody(trigger.gameObject, trigger.attachedRigidbody, message, other);
            ToBody(other.gameObject, other.attachedRigidbody, message, trigger);
        }

        static Collider FirstCollider(GameObject go)
        {
            Collider c = go.GetComponent<Collider>();
            return c != null ? c : go.GetComponentInChildren<Collider>();
        }

        static Rigidbody Body(GameObject go)
        {
            Collider c = FirstCollider(go);
            return c != null ? c.attachedRigidbody : go.GetComponentInParent<Rigidbody>();
        }

        // The Collision that side self receives: the other side's collider, object and rigidbody, the contact
        // (with the normal of the other's bounds face at the point, so pointing towards self) and the other's
        // velocity relative to self's.
        static Collision Describe(GameObject other, GameObject self, Vector3 point)
        {
            Collision c = new Collision();
            c.m_GameObject = other;
            c.m_Collider = FirstCollider(other);
            c.m_Rigidbody = Body(other);
            Rigidbody selfBody = Body(self);
            ContactPoint contact = new ContactPoint();
            contact.m_Point = point;
            contact.m_Normal = c.m_Collider != null ? Physics.FaceNormal(c.m_Collider.bounds, point) : Vector3.up;
            c.m_Contacts = new ContactPoint[] { contact };
            c.m_RelativeVelocity = (c.m_Rigidbody != null ? c.m_Rigidbody.velocity : Vector3.zero) - (selfBody != null ? selfBody.velocity : Vector3.zero);
            return c;
        }

        // To the object's components (disabled ones too), and to its rigidbody's object when that is another one.
        static void ToBody(GameObject go, Rigidbody body, string message, object value)
        {
            SendMessage(go, message, value);
            if (body != null && body.gameObject != go) SendMessage(body.gameObject, message, value);
        }
    }
}
