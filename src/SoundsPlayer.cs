/*
 * Singleton wrapper around the AudioSource on the same object, set in Awake. It plays clips as
 * overlapping one-shots, with an optional volume.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class SoundsPlayer : MonoBehaviour {

    private AudioSource _audioSource;
    public static SoundsPlayer instance;
    void Awake()
    {
        instance = this;
        _audioSource = GetComponent<AudioSource>();
    }

    public void PlaySoundOneShot(AudioClip clip)
    {
        _audioSource.PlayOneShot(clip);
    }

    public void PlaySoundOneShot(AudioClip clip, float volume)
    {
        _audioSource.PlayOneShot(clip,volume);
    }

}
