/*
 * In the City scene, calls Animator.Play on layer 0 every delay seconds, enabling the Animator
 * first if needed. The first play comes one delay after Start, and other scenes never play it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UpgradeAnimation : MonoBehaviour {
    private float lastPlay;
    private string sceneName;
    public float delay = 10f;

	void Start () {
        sceneName = SceneManager.GetActiveScene().name;
        lastPlay = Time.time;
    }
	
	void Update () {
        if (sceneName != "City") return;

        if (Time.time < lastPlay + delay) return;

        if (!GetComponent<Animator>().enabled)
            EnableAnimation();
        GetComponent<Animator>().Play(0, 0);
        lastPlay = Time.time;
	}

    void EnableAnimation() {
        GetComponent<Animator>().enabled = true;
    }

}
