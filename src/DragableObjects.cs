/*
 * Lets the player drag physics objects tagged "Dragable". A press attaches a TargetJoint2D, each
 * frame steers its target to the touch, and release removes it; the car's wheel interaction is off
 * for the whole drag.
 */
using UnityEngine;

public class DragableObjects : MonoBehaviour
{
    public static DragableObjects instance;

    public bool isDragging;

    private TargetJoint2D _targetJoint2D;

    private bool _canDrag;

    /// <summary>
    /// Projects the first touch from the camera onto the z = 0 plane and returns that world point.
    /// </summary>
    private Vector2 _touchWorldPosition
    {
        get {
            var positionVector = Input.GetTouch(0).position;

            var ray = Camera.main.ScreenPointToRay(positionVector);

            Plane plane = new Plane(Vector3.forward, new Vector3(0, 0, 0));
     
            float distance;
            plane.Raycast(ray, out distance);

            return ray.GetPoint(distance);
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0)) {
            var hit = Physics2D.Raycast(_touchWorldPosition, Vector3.forward);

            if (hit.collider != null && hit.transform.tag.Equals("Dragable")) {

                hit.transform.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;

                _targetJoint2D = hit.transform.gameObject.AddComponent<TargetJoint2D>();
                // A frequency of 2 makes the joint pull the body toward the finger as a soft
                // spring rather than snapping it there.
                _targetJoint2D.frequency = 2;

                hit.transform.position = _touchWorldPosition;

                CarWheel.instance.isInteractive = false;

                _canDrag = true;
                isDragging = true;
            }
        }

        if (Input.GetMouseButtonUp(0)) {
            CarWheel.instance.isInteractive = true;
            _canDrag = false;
            isDragging = false;

            Destroy(_targetJoint2D);
        }

        if (_canDrag) {
            _targetJoint2D.target = _touchWorldPosition;
        }
    }
}
