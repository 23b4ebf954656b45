/*
 * Tints a group of UI elements together, switching each one between its own normal and pressed
 * colours.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ColoredItem
{
	public Image image;
	public RawImage rawImage;
	public Text text;

	public Color normalColor = new Color(1f,1f,1f);
	/// <summary>
	/// The pressed default is a mid grey of about 0.59 on each channel.
	/// </summary>
	public Color pressedColor = new Color(150/255f,150/255f,150/255f);

	public void SetColor(Color color)
	{
		// Each target is optional; null ones are skipped, so an item may tint any subset of image,
		// raw image and text.
		if(image != null) image.color = color;

		if(rawImage != null) rawImage.color = color;

		if(text != null) text.color = color;
	}
}

public class ButtonColor : MonoBehaviour 
{

	public ColoredItem[] coloredItems;

	public void RestoreColor()
	{
		for(int i = 0; i < coloredItems.Length; i++)
		{
			coloredItems[i].SetColor(coloredItems[i].normalColor);
		}
	}
	
	public void heightlightedColor()
	{
		for(int i = 0; i < coloredItems.Length; i++)
		{
			coloredItems[i].SetColor(coloredItems[i].pressedColor);
		}
	}
}
