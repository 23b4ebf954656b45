using UnityEngine;

/// <summary>
/// Plays this object's clips through the shared SoundsPlayer; PlaySound picks one of them at
/// random.
/// </summary>
public class Sound : MonoBehaviour
{
    public AudioClip[] clips;

    public void PlaySound()
    {
        if (clips.Length > 0)
            PlaySoundClip(Random.Range(0, clips.Length));
    }

    public void PlaySoundClip(int index)
    {
        // An index past the configured clips plays nothing.
        if (index < clips.Length)
            SoundsPlayer.instance.PlaySoundOneShot(clips[index]);
    }
}
