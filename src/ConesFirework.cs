/*
 * When a Car-tagged collider enters this trigger, plays all four firework particle systems and the
 * cone sound together.
 */
using UnityEngine;

public class ConesFirework : MonoBehaviour {

	public ParticleSystem ConeFirework;

	public ParticleSystem ConeFirework1;

	public ParticleSystem ConeFirework2;

	public ParticleSystem ConeFirework3;

	public AudioSource ConeSound;

	void OnTriggerEnter2D (Collider2D c) {

		if (c.gameObject.tag.Equals("Car")) {
			ConeFirework.Play();
			ConeFirework1.Play();
			ConeFirework2.Play();
			ConeFirework3.Play();
			ConeSound.Play();

		}

	}

}
