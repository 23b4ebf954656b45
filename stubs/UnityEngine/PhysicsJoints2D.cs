// Stand-in for the Unity engine (UnityEngine) physics: 2D joints and their motor and suspension
// settings only hold their values; nothing drives the bodies. Bodies joined by a joint do not
// touch each other in Physics2D.Simulate (Unity's enableCollision off).
namespace UnityEngine
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponent<Rigidbody2D>(); }
        }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }

    public class FixedJoint2D : AnchoredJoint2D
    {
    }

    public class SpringJoint2D : AnchoredJoint2D
    {
        public float distance { get; set; } = 1f;
        public float frequency { get; set; } = 1f;
        public bool autoConfigureDistance { get; set; } = true;
    }

    public class WheelJoint2D : AnchoredJoint2D
    {
        public bool useMotor { get; set; }
        public JointMotor2D motor { get; set; }
        public JointSuspension2D suspension { get; set; } = new JointSuspension2D { frequency = 2f };
    }

    public class TargetJoint2D : Joint2D
    {
        public Vector2 target { get; set; }
        public float frequency { get; set; } = 5f;
    }

    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    public struct JointSuspension2D
    {
        public float frequency { get; set; }
    }
}
