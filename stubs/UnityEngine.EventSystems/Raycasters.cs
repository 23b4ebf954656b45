// Stand-in for the Unity engine's physics raycasters (UnityEngine.EventSystems): on a camera they
// let the EventSystem's touches hit 3D colliders (PhysicsRaycaster) or 2D ones (Physics2DRaycaster).
// They only mark the camera; the host does the raycast.
namespace UnityEngine.EventSystems
{
    public class PhysicsRaycaster : MonoBehaviour
    {
    }

    public class Physics2DRaycaster : PhysicsRaycaster
    {
    }
}
