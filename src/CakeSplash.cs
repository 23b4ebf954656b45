/*
 * When a Car-tagged collider enters, it plays a splash on the side the car is moving toward. It
 * also restarts the cake animation and plays "Cake" on the hero's animator.
 */
using UnityEngine;

public class CakeSplash : MonoBehaviour {
  public ParticleSystem splashRight, splashLeft;
  public Animator heroAnimator;
  Animator cakeAnimator;

  void Awake(){
    cakeAnimator = GetComponent<Animator> ();
  }

  #region Events
  void OnTriggerEnter2D(Collider2D c)
  {
    if(c.tag != "Car") return;
    Rigidbody2D r = c.transform.GetComponent<Rigidbody2D> ();
    // Negative x velocity means the car moves left; zero counts as right.
    if (r.velocity.x < 0) {
      splashLeft.Play();
    } else {
      splashRight.Play();
    }
    cakeAnimator.enabled = true;
    cakeAnimator.Play("Tort",0,0);
    // If no animator is assigned, it is taken from the first car's CarWheel and reused for every
    // later car.
    if (!heroAnimator) heroAnimator = c.GetComponent<CarWheel> ().heroAnimation.heroAnimator;
    heroAnimator.Play ("Cake",0,0);
  }

  void OnDisable()
  {
    // OnTriggerEnter2D re-enables the Animator, so the cake stays still until it is hit again.
    cakeAnimator.enabled = false;
  }
    #endregion
}
