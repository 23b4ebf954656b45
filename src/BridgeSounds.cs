/*
 * Plays a birds clip once when a Car-tagged collider enters the bridge trigger. While that car
 * stays inside moving faster than minCarSpeed horizontally, it repeats a column-pass clip. Both
 * AudioSources are created in Awake with clip and volume taken from the inspector fields at that
 * moment.
 */
using UnityEngine;

public class BridgeSounds : MonoBehaviour {
	AudioSource audioSourceBirds;
	AudioSource audioSourceColumnPass;

	public AudioClip birds;
	public AudioClip columnPass;
	public float birdsVol = 0.7f;
	public float columnsVol = 0.8f;
	public float minCarSpeed = 25f;
	public float delay = 0.25f;

	private float lastTime = 0f;
	private Rigidbody2D car;

	void Awake () 
	{
		audioSourceBirds = gameObject.AddComponent<AudioSource>();
		audioSourceBirds.loop = false;
		audioSourceBirds.playOnAwake = false; 
		audioSourceBirds.clip = birds;
		audioSourceBirds.volume = birdsVol;
		
		audioSourceColumnPass = gameObject.AddComponent<AudioSource>();
		audioSourceColumnPass.loop = false;
		audioSourceColumnPass.playOnAwake = false; 
		audioSourceColumnPass.clip = columnPass;
		audioSourceColumnPass.volume = columnsVol;
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if(c.tag != "Car") return;
		audioSourceBirds.Play();
		// Only the first car's Rigidbody2D is cached, and OnTriggerStay2D reads its speed, so
		// Enter must run before Stay.
		if (!car) car = c.transform.GetComponent<Rigidbody2D> ();
	}

	void OnTriggerStay2D(Collider2D c)
	{
		if(c.tag != "Car") return;
		if (Mathf.Abs(car.velocity.x) < minCarSpeed) return;
		
		// With delay 0.25 the column sound plays at most about four times a second.
		if ((Time.time > (lastTime + delay)))
		{
			audioSourceColumnPass.PlayOneShot(columnPass);
			lastTime = Time.time; 
		}
	}
}
