/*
 * In the City scene, plays clip 0 of the Sound component every delay seconds, starting one delay
 * after Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UpgradeSound : MonoBehaviour {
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

        GetComponent<Sound>().PlaySoundClip(0);
        lastPlay = Time.time;
    }
}
