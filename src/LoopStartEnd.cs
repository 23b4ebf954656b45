/*
 * Hands a Car-tagged object into and out of a loop. The front trigger acts on entry when the car
 * moves right and isn't being dragged: it turns off the car's own wheel control, enables the
 * loop's first collider and records the car on the loop. The rear trigger, on exit, disables the
 * second collider and restores control.
 */
using UnityEngine;

public class LoopStartEnd : MonoBehaviour
{
	public LoopScript loop;
	public bool isRearTrigger;

	void OnTriggerExit2D(Collider2D c)
	{
		if (!c.gameObject.tag.Equals ("Car"))
			return;
		
		if (isRearTrigger && loop.secondPC.enabled) {
			loop.secondPC.enabled = false;

			CarWheel cw = c.gameObject.GetComponent<CarWheel> ();
			cw.enabled = true;
			cw.accelerate = false;

			loop.insideLoop = false;
		}
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if (!c.gameObject.tag.Equals("Car"))
			return;

		if (!isRearTrigger && !loop.firstPC.enabled) {
			Rigidbody2D rb = c.gameObject.GetComponent<Rigidbody2D> ();
			CarWheel cw = c.gameObject.GetComponent<CarWheel> ();
			if (Mathf.Sign (rb.velocity.x) > 0 && !cw.IsDragging ()) {
				cw.StopDragCar ();
				cw.frontWheel.useMotor = false;
				cw.rearWheel.useMotor = false;

				cw.HideSmoke ();
				cw.accelerate = true;
				cw.breaks = false;

				cw.enabled = false;
				loop.insideLoop = true;

				loop.firstPC.enabled = true;
				loop.secondPC.enabled = false;

				rb.MoveRotation (0);

				// An entry speed below 5 gets a one-off impulse of (50, -100).
				if (rb.velocity.x < 5f)
					rb.AddForce (new Vector2 (50f, -100f), ForceMode2D.Impulse);

				loop.car = c.transform;
			} 
		}
	}
}
