/*
 * Full-screen loading overlay that shows itself on Start. Showing blocks touches through
 * LockTouches and disables every Canvas found, and Hide re-enables them and unlocks touches.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	public GameObject content;

	public static LoadingScreen instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
        Show();
	}

	public void Show()
	{
        LockTouches.Lock();
		SetActiveAllCanvases(false);
		content.SetActive(true);
    }

    public void Hide()
	{
        LockTouches.Unlock();
		SetActiveAllCanvases(true);
		content.SetActive(false);
    }

	private void SetActiveAllCanvases(bool value)
	{
		// FindObjectsOfType skips inactive objects, so canvases on inactive objects keep their
		// state.
		Canvas[] canvases = FindObjectsOfType<Canvas>();
		foreach (Canvas c in canvases)
		{
			c.enabled = value;
		}
	}
}
