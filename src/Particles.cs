/*
 * Outside the City scene, turns off this object's particle effect. A direct child named Particle
 * System is deactivated. Otherwise the Particle System under the GameObject child is deactivated
 * and that child's Animator is disabled as well.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Particles : MonoBehaviour {

	void Start () {
		string scene = SceneManager.GetActiveScene().name;
		if (scene != "City") {
			disableParticleSystem ();
		}
	}

	private void disableParticleSystem() {
		Transform goTransform = transform.Find ("Particle System");
		if (!goTransform) {
			goTransform = transform.Find ("GameObject");
			goTransform.gameObject.GetComponent<Animator> ().enabled = false;
			goTransform.Find ("Particle System").gameObject.SetActive (false);
		} else 
		{
			goTransform.gameObject.SetActive (false);
		}
	}
}
