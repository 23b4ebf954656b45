// Stand-in for the Unity engine (UnityEngine) physics: a 2D body that moves by its velocity in
// Physics2D.Simulate (no gravity, no contacts solved); forces and torques change its velocities.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    [System.Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public enum CollisionDetectionMode2D
    {
        Discrete = 0,
        Continuous = 1
    }

    public class Rigidbody2D : Component
    {
        private float _mass = 1f;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public Vector2 centerOfMass { get; set; }
        public float drag { get; set; }
        public float gravityScale { get; set; } = 1f;

        public float mass
        {
            get { return _mass; }
            set { _mass = System.Math.Max(value, 0.0001f); }
        }

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        // The body's angle in degrees, -180 to 180, read from and written to its transform.
        public float rotation
        {
            get
            {
                float z = transform.eulerAngles.z;
                return z > 180f ? z - 360f : z;
            }
            set
            {
                Vector3 euler = transform.eulerAngles;
                transform.eulerAngles = new Vector3(euler.x, euler.y, value);
            }
        }

        /// <summary>
        /// This sets the rotation at once through the transform. In Unity, MoveRotation takes
        /// effect during the next physics step.
        /// </summary>
        public void MoveRotation(float angle)
        {
            rotation = angle;
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            float scale = (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f) / _mass;
            velocity = new Vector2(velocity.x + force.x * scale, velocity.y + force.y * scale);
        }

        // The moment of inertia is taken as the mass; angularVelocity is in degrees per second.
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            float scale = (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f) / _mass;
            angularVelocity += torque * scale * (float)(180.0 / System.Math.PI);
        }

        internal bool Moves
        {
            get { return bodyType != RigidbodyType2D.Static; }
        }

        internal void Step(float step)
        {
            if (!Moves)
            {
                return;
            }
            Vector2 v = velocity;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                v.x = 0f;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                v.y = 0f;
            }
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0)
            {
                angularVelocity = 0f;
            }
            if (bodyType == RigidbodyType2D.Dynamic && drag > 0f)
            {
                v = new Vector2(v.x / (1f + drag * step), v.y / (1f + drag * step));
            }
            velocity = v;
            if (v.x != 0f || v.y != 0f)
            {
                Vector3 position = transform.position;
                transform.position = new Vector3(position.x + v.x * step, position.y + v.y * step, position.z);
            }
            if (angularVelocity != 0f)
            {
                rotation += angularVelocity * step;
            }
        }
    }

    [RequireComponent(typeof(Rigidbody2D))]
    public class ConstantForce2D : Behaviour
    {
        public float torque { get; set; }
    }
}
