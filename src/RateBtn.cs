/*
 * A rate button that shows and hides by toggling only its Image, so the object itself stays
 * active. Pressing it opens the rate popup through RateManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateBtn : MonoBehaviour
{
    private Image _btnImage;

    private void Awake()
    {
        _btnImage = GetComponent<Image>();
    }

    public void OnPress()
    {
        RateManager.instance.OnRateBtnPress();
    }

    public void Show()
    {
        _btnImage.enabled = true;
    }

    public void Hide()
    {
        _btnImage.enabled = false;
    }
}
