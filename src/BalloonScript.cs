/*
 * Keeps a balloon's "BalloonConnect" child turned toward its "CarConnect" child, with setup that
 * depends on the current scene. In Garage the car connector is made massless, and a balloon whose
 * name contains "B5" gets negative gravity so it floats up. In City the connector's joint is
 * removed, and the connector is made kinematic and pinned every frame to a new "Target" object.
 * Start needs ScenesManager.instance to exist.
 */
using UnityEngine;

public class BalloonScript : MonoBehaviour {
  private Transform carConnect;
  private Transform balloonConnect;
  public float RotationSpeed; // скорость вращения
  private Quaternion _lookRotation;
  private Vector3 _direction;
  private GameObject _target;

  void Start () 
  {
    balloonConnect = transform.Find("BalloonConnect");
    carConnect = transform.Find("CarConnect");
    if (ScenesManager.instance.currentSceneName == "Garage") 
	 {
		  carConnect.GetComponent<Rigidbody2D>().mass = 0;
		 if (gameObject.name.Contains ("B5")) {
			balloonConnect.GetComponent<Rigidbody2D> ().gravityScale = -0.5f;
		 }
	 }
	 if (ScenesManager.instance.currentSceneName == "City") 
	 {
		 _target = new GameObject ("Target");
		 // Target shares the connector's parent and starting position, so copying its position
		 // each frame makes the connector follow the parent instead of the physics joint.
		 _target.transform.parent = carConnect.transform.parent;
		 _target.transform.position = carConnect.transform.position;
		 Destroy (carConnect.GetComponent<FixedJoint2D>());
       carConnect.GetComponent<Rigidbody2D>().isKinematic = true;
    }
  }

  void Update () 
  {
    if (ScenesManager.instance.currentSceneName == "City") 
	 {
		 carConnect.transform.position = _target.transform.position;
	 }
	 
	 _direction = (carConnect.position - balloonConnect.position).normalized;
	 _lookRotation = Quaternion.LookRotation (_direction, new Vector3(0,0,1));
    // Zeroing x and y keeps only the quaternion's Z part, so the balloon tilts within the 2D
    // plane.
    _lookRotation.x = 0;
    _lookRotation.y = 0;
	 // Each frame moves the rotation a fraction deltaTime × RotationSpeed of the way toward the
	 // target, easing it in rather than snapping.
	 balloonConnect.rotation = Quaternion.Slerp (balloonConnect.rotation, _lookRotation, Time.deltaTime * RotationSpeed);
  }
}
