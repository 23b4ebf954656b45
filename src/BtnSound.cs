/*
 * Plays an optional click sound through SoundsPlayer when the object is clicked; with no clip
 * assigned, the click is silent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnSound : MonoBehaviour, IPointerClickHandler
{
    public AudioClip clickSound;

	public void OnPointerClick(PointerEventData eventData)
    {
        if (clickSound != null)
        {
            SoundsPlayer.instance.PlaySoundOneShot(clickSound);
        }
    }
}
