/*
 * Sets the horizontal layout spacing once, on Awake, from the main camera's aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageListSpacing : MonoBehaviour
{
	public float tall;
	public float middle;
	public float wide;

	void Awake()
	{
		SetUpSpacing();
	}

	public void SetUpSpacing()
	{
		float cameraAspect = Camera.main.aspect;
		// An aspect below 1.5 uses tall, 1.5 up to 1.85 uses middle, and 1.85 or more uses wide; a
		// 16:9 screen, about 1.78, gets middle.
		if (cameraAspect < 1.5f)
		{
			GetComponent<HorizontalLayoutGroup>().spacing = tall;
		}
		else if (cameraAspect >= 1.5f && cameraAspect < 1.85f)
		{
			GetComponent<HorizontalLayoutGroup>().spacing = middle;
		}
		else if (cameraAspect >= 1.85f)
		{
			GetComponent<HorizontalLayoutGroup>().spacing = wide;
		}
	}
}
