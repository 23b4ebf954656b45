/*
 * Plays the "Balloon" animation when an object tagged Car or FireCrane enters the balloon's
 * trigger, or when a left click lands on any collider whose name contains "Balloon".
 */
using UnityEngine;

public class BalloonExplode : MonoBehaviour {
  private Camera _mainCamera;
  
  void Start()
  {
    _mainCamera = Camera.main;
  }

  private void OnTriggerEnter2D(Collider2D c)
  {
    if (c.gameObject.tag.Equals ("Car") || c.gameObject.tag.Equals("FireCrane")) {
      GetComponent<Animator> ().Play ("Balloon");
    }
  }
  private void DestroyBalloon()
  {
    Destroy (gameObject);
  }
    #region Click option
  Vector3 GetMousePoint()
  {
    // Intersects the cursor ray with the z = 0 plane facing +Z, giving the cursor's world position
    // at depth zero.
    Ray mouseRay = _mainCamera.ScreenPointToRay(Input.mousePosition);
    Plane dragPlane = new Plane(Vector3.forward, new Vector3(0,0,0));
    float rayDistance;
    dragPlane.Raycast(mouseRay, out rayDistance);
    return mouseRay.GetPoint(rayDistance);
  }
  
  void BalloonTap()
  {
    //recast for alll objects
    RaycastHit2D hit = Physics2D.Raycast(GetMousePoint(), Camera.main.ScreenPointToRay(Input.mousePosition).direction);
    
    // Every balloon with this script raycasts on each click, so the Animator played is the one on
    // the collider hit, not necessarily this balloon's.
    if (hit.collider != null && hit.collider.name.Contains("Balloon"))
    {
      hit.collider.GetComponent<Animator>().Play("Balloon");
    }
  }
  
  void Update()
  {
    if(Input.GetMouseButtonDown(0))
      BalloonTap();
  }
      #endregion
}
