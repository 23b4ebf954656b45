/*
 * Plays car audio in the City scene only. Start creates four AudioSources and chains timed calls:
 * 2 s later the start-engine clip plays, 1 s after that the engine loops begin, and 1 s later
 * _startedEngine enables the per-step logic. FixedUpdate then reads CarWheel's accelerate and
 * breaks flags. It fires each one-shot once per press and fades the acceleration loop in and out.
 */
using UnityEngine;

public class CarSounds : MonoBehaviour
{
	AudioSource _audioEngineNormal;
	AudioSource _audioEngineAcceleration;
	AudioSource _audioAccelerate;
	AudioSource _audioBreaks;

	public AudioClip startEngine;
	public AudioClip engineNormal;
	public AudioClip engineAcceleration;
	public AudioClip acceleration;
	public AudioClip breaks;

	public float startEngineVol = 1f;
	public float accelrationVol = 1f;
	public float breakVol = 1f;
	public float engineVol = 1f;
	public float engineAccelrationVol = 1f;
	public float timeToVolUpAcceleration = 2f;

	CarWheel _carWheelComponent;
	Rigidbody2D _carRB2D;

	public bool _startedEngine = false;
	/// <summary>
	/// Both flags start true, so no accelerate or brake one-shot plays until the car has once had
	/// neither input and they are reset.
	/// </summary>
	public bool playedAccelerate = true;
	public bool playedBreaks = true;
	GameObject _camera;

	void Awake()
	{
		// Without a ScenesManager the component is kept.
		if (ScenesManager.instance && ScenesManager.instance.currentSceneName != "City")
			Destroy (this);
	}

	void Start ()
	{
		_carWheelComponent = GetComponent<CarWheel>();
		_carRB2D = GetComponent<Rigidbody2D>();

		_audioAccelerate = gameObject.AddComponent<AudioSource>();

		_audioEngineNormal = gameObject.AddComponent<AudioSource>();
		_audioEngineNormal.loop = true; 
		_audioEngineNormal.clip = engineNormal;
		_audioEngineNormal.volume = engineVol;

		_audioEngineAcceleration = gameObject.AddComponent<AudioSource>();
		_audioEngineAcceleration.loop = true; 
		_audioEngineAcceleration.clip = engineAcceleration;
		// The acceleration loop starts silent and is faded in by FixedUpdate.
		_audioEngineAcceleration.volume = 0;

		_audioBreaks = gameObject.AddComponent<AudioSource>();
		_audioBreaks.clip = breaks;
		_audioBreaks.volume = breakVol;

		Invoke("StartEngine", 2f);
	}
	
	void StartEngine()
	{
		_audioAccelerate.volume = startEngineVol;
		_audioAccelerate.PlayOneShot(startEngine);
		
		Invoke("EngineLoop", 1f);
	}

	void EngineLoop()
	{
		_audioEngineNormal.Play();
		_audioEngineAcceleration.Play();
		// _audioAccelerate is shared: it plays the start clip at startEngineVol, then accelerate
		// one-shots at accelrationVol.
		_audioAccelerate.volume = accelrationVol;
		
		Invoke("EngineOn", 1f);
	}

	void EngineOn()
	{
		_startedEngine = true;
	}

	void FixedUpdate()
	{
		if (!_startedEngine) return;
		if(_carWheelComponent == null) return;

		// The played flags let each sound fire once per press. Pressing the other input clears the
		// opposite flag so that sound can fire next.
		if (_carWheelComponent.accelerate && !_audioAccelerate.isPlaying && !playedAccelerate)
		{
			_audioAccelerate.PlayOneShot(acceleration);
			_audioBreaks.Stop();
			playedAccelerate = true;
			playedBreaks = false;
		}

		if (_carWheelComponent.breaks && !_audioBreaks.isPlaying && !playedBreaks) {
			if (_carWheelComponent) 
			{
				// The brake sound is only heard above 20 units/s horizontally, but the flags
				// update either way.
				if(Mathf.Abs(_carRB2D.velocity.x) > 20) _audioBreaks.PlayOneShot (breaks);
			}
			
			_audioAccelerate.Stop ();
			playedBreaks = true;
			playedAccelerate = false;
		}

		if (_carWheelComponent.accelerate)
		{
			// With the default rate 2 and a 0.02 s step, the volume moves 4% of the remaining gap
			// each step.
			_audioEngineAcceleration.volume =  Mathf.Lerp(_audioEngineAcceleration.volume, engineAccelrationVol, Time.deltaTime * timeToVolUpAcceleration);
		}
		else
		{
			_audioEngineAcceleration.volume = Mathf.Lerp(_audioEngineAcceleration.volume, 0, Time.deltaTime * timeToVolUpAcceleration);
		}

		if(!_carWheelComponent.accelerate && !_carWheelComponent.breaks)
		{
			_audioBreaks.Stop();
			_audioAccelerate.Stop();
			playedAccelerate = false;
			playedBreaks = false;
		}
	}
}
