// Stand-in for the Unity engine (UnityEngine) physics: Physics2D queries along z are point and
// circle overlap tests; Simulate moves the bodies and sends the trigger and collision messages of
// overlapping colliders. No physics engine.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }

        public Rigidbody2D rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        public Transform transform
        {
            get
            {
                Rigidbody2D body = rigidbody;
                if (body != null)
                {
                    return body.transform;
                }
                return collider != null ? collider.transform : null;
            }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public static class Physics2D
    {
        private static Dictionary<Pair, bool> _contacts = new Dictionary<Pair, bool>();
        private static float _lastTime = -1f;

        /// <summary>
        /// The direction is never read, and only colliders that contain the origin count. Unity
        /// casts the ray along the direction and can hit colliders anywhere along it.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D[] hits = Overlap(origin, 0f);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return Overlap(origin, 0f);
        }

        /// <summary>
        /// The direction is ignored here too, so this returns the colliders within the radius of
        /// the origin. Unity sweeps the circle along the direction.
        /// </summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction)
        {
            return Overlap(origin, radius);
        }

        // One fixed step: bodies move by their velocities, then every pair of overlapping enabled
        // colliders on different objects (at least one on a non-static body, not on the same body,
        // not on bodies joined by a joint) gets the Enter/Stay/Exit trigger messages (either one a
        // trigger) or collision messages, sent to each collider's object and to its body's object
        // when that is another one.
        public static bool Simulate(float step)
        {
            if (Time.time < _lastTime)
            {
                _contacts.Clear();
            }
            _lastTime = Time.time;

            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.Step(step);
            }

            HashSet<Pair> joined = new HashSet<Pair>();
            foreach (Joint2D joint in Object.FindObjectsOfType<Joint2D>())
            {
                if (joint.enabled && joint.connectedBody != null)
                {
                    joined.Add(new Pair(joint.attachedRigidbody, joint.connectedBody));
                }
            }

            List<Shape2D> shapes = Shapes();
            Rigidbody2D[] bodies = new Rigidbody2D[shapes.Count];
            for (int i = 0; i < shapes.Count; i++)
            {
                bodies[i] = shapes[i].collider.attachedRigidbody;
            }

            Dictionary<Pair, bool> current = new Dictionary<Pair, bool>();
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Collider2D a = shapes[i].collider;
                    Collider2D b = shapes[j].collider;
                    Rigidbody2D bodyA = bodies[i];
                    Rigidbody2D bodyB = bodies[j];
                    // Any kinematic body passes the moving-body test, so kinematic–kinematic and
                    // kinematic–static pairs get collision messages. By default Unity sends a
                    // kinematic body's collision messages only for contacts with dynamic bodies.
                    if (ReferenceEquals(a.gameObject, b.gameObject)
                        || (bodyA is not null && ReferenceEquals(bodyA, bodyB))
                        || !((bodyA is not null && bodyA.Moves) || (bodyB is not null && bodyB.Moves))
                        || joined.Contains(new Pair(bodyA, bodyB))
                        || !shapes[i].Overlaps(shapes[j]))
                    {
                        continue;
                    }
                    Pair pair = new Pair(a, b);
                    current[pair] = _contacts.TryGetValue(pair, out bool wasTrigger) ? wasTrigger : a.isTrigger || b.isTrigger;
                }
            }

            Dictionary<Pair, bool> previous = _contacts;
            _contacts = current;
            foreach (KeyValuePair<Pair, bool> contact in previous)
            {
                if (!current.ContainsKey(contact.Key))
                {
                    Send(contact.Key, contact.Value ? "OnTriggerExit2D" : "OnCollisionExit2D", contact.Value);
                }
            }
            foreach (KeyValuePair<Pair, bool> contact in current)
            {
                if (!previous.ContainsKey(contact.Key))
                {
                    Send(contact.Key, contact.Value ? "OnTriggerEnter2D" : "OnCollisionEnter2D", contact.Value);
                }
                else
                {
                    Send(contact.Key, contact.Value ? "OnTriggerStay2D" : "OnCollisionStay2D", contact.Value);
                }
            }
            return true;
        }

        private static List<Shape2D> Shapes()
        {
            List<Shape2D> shapes = new List<Shape2D>();
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (collider.enabled)
                {
                    shapes.Add(collider.GetShape());
                }
            }
            return shapes;
        }

        // Hits nearest the camera (lowest z) first.
        private static RaycastHit2D[] Overlap(Vector2 origin, float radius)
        {
            return Shapes().Where(shape => shape.Touches(origin, radius))
                .OrderBy(shape => shape.collider.transform.position.z)
                .Select(shape => new RaycastHit2D { collider = shape.collider, point = shape.ClosestPoint(origin) })
                .ToArray();
        }

        private static void Send(Pair pair, string message, bool trigger)
        {
            Send((Collider2D)pair.first, (Collider2D)pair.second, message, trigger);
            Send((Collider2D)pair.second, (Collider2D)pair.first, message, trigger);
        }

        private static void Send(Collider2D self, Collider2D other, string message, bool trigger)
        {
            if (self == null)
            {
                return;
            }
            object argument = trigger ? other : new Collision2D(other);
            GameObject target = self.gameObject;
            if (target.activeInHierarchy)
            {
                target.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && !ReferenceEquals(body.gameObject, target) && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
        }

        // An unordered pair of objects compared by reference.
        private readonly struct Pair : System.IEquatable<Pair>
        {
            public readonly object first;
            public readonly object second;

            public Pair(object first, object second)
            {
                this.first = first;
                this.second = second;
            }

            public bool Equals(Pair other)
            {
                return (ReferenceEquals(first, other.first) && ReferenceEquals(second, other.second))
                    || (ReferenceEquals(first, other.second) && ReferenceEquals(second, other.first));
            }

            public override bool Equals(object obj)
            {
                return obj is Pair other && Equals(other);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(first) ^ RuntimeHelpers.GetHashCode(second);
            }
        }
    }
}
