// A stand-in of the engine's 2D physics: bodies that move, axis-aligned boxes that meet, and the
// trigger and collision messages; no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        Vector2? askedPosition;
        Quaternion? askedRotation;

        public Vector2 velocity { get; set; }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        /// <summary>
        /// Moves the body there at the next physics step.
        /// </summary>
        public void MovePosition(Vector2 target) => askedPosition = target;

        /// <summary>
        /// Turns the body to that rotation at the next physics step.
        /// </summary>
        public void MoveRotation(Quaternion target) => askedRotation = target;

        /// <summary>
        /// Takes the asked position and rotation, else moves by velocity.
        /// </summary>
        internal void Step(float dt)
        {
            position = askedPosition ?? position + velocity * dt;
            if (askedRotation.HasValue)
            {
                transform.rotation = askedRotation.Value;
            }
            askedPosition = null;
            askedRotation = null;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>
    /// An axis-aligned box around the object's position plus offset; rotation is ignored.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    /// <summary>
    /// The other side of a solid contact.
    /// </summary>
    public class Collision2D
    {
        readonly Collider2D other;

        internal Collision2D(Collider2D other)
        {
            this.other = other;
        }

        public GameObject gameObject => other.gameObject;
        public Transform transform => other.transform;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static Dictionary<(int, int), (Collider2D, Collider2D)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        /// <summary>
        /// The two colliders never meet from now on.
        /// </summary>
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) => ignored.Add(Key(collider1, collider2));

        internal static void Reset()
        {
            ignored.Clear();
            contacts.Clear();
        }

        /// <summary>
        /// Moves the bodies, then sends Enter and Stay for overlaps and Exit for those that ended.
        /// </summary>
        internal static void Step(float dt)
        {
            var live = Host.Live();
            foreach (var body in live.OfType<Rigidbody2D>())
            {
                body.Step(dt);
            }
            var colliders = live.OfType<BoxCollider2D>().Where(c => c.enabled).Select(c => (collider: c, body: c.GetComponentInParent<Rigidbody2D>())).ToList();
            var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            foreach (var a in colliders.Where(c => c.body != null))
            {
                foreach (var b in colliders.Where(b => b.body != a.body && (b.body == null || b.collider.id > a.collider.id)))
                {
                    var key = Key(a.collider, b.collider);
                    if (!ignored.Contains(key) && Overlap(a.collider, b.collider))
                    {
                        now[key] = (a.collider, b.collider);
                    }
                }
            }
            foreach (var (key, (a, b)) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                string message = !contacts.ContainsKey(key) ? (trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D") : (trigger ? "OnTriggerStay2D" : null);
                if (message != null)
                {
                    Host.SendAll(a.gameObject, message, trigger ? b : new Collision2D(b));
                    Host.SendAll(b.gameObject, message, trigger ? a : new Collision2D(a));
                }
            }
            foreach (var (key, (a, b)) in contacts.Where(c => !now.ContainsKey(c.Key)))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    SendExit(a, b);
                    SendExit(b, a);
                }
            }
            contacts = now;
        }

        static void SendExit(Collider2D to, Collider2D other)
        {
            if (to && to.gameObject.activeInHierarchy)
            {
                Host.SendAll(to.gameObject, "OnTriggerExit2D", other);
            }
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 d = (Vector2)a.transform.position + a.offset - ((Vector2)b.transform.position + b.offset);
            return Mathf.Abs(d.x) < (a.size.x + b.size.x) / 2 && Mathf.Abs(d.y) < (a.size.y + b.size.y) / 2;
        }

        static (int, int) Key(Collider2D a, Collider2D b) => a.id < b.id ? (a.id, b.id) : (b.id, a.id);
    }
}
