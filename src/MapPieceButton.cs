/*
 * Clickable map piece that tints its mesh while hovered. On click it plays a sound, stores the
 * chosen location and its analytics key in UserPreferences, reports the click, and loads the City
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MapPieceButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
	private static readonly Color PRESSED_BTN_MATERIAL_COLOR = new Color(1f, 0.611f, 0.196f);
	public string locationName = "City";
	public string locationNameAnalytics;
	
	private Material _currentMaterial;
	private Color _startColor;

	void Awake()
	{
		// Reading renderer.material gives this object its own material instance, so tinting does
		// not change other pieces that share it.
		_currentMaterial = GetComponent<MeshRenderer>().material;
		_startColor = _currentMaterial.color;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		_currentMaterial.color = PRESSED_BTN_MATERIAL_COLOR;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		_currentMaterial.color = _startColor;
	}
	
	public void OnPointerClick(PointerEventData eventData)
	{
		GetComponent<Sound>().PlaySound();
        BookStore.UserPreferences.instance.currentGameLocation = locationName;
        BookStore.UserPreferences.instance.currentGameLocationKey = locationNameAnalytics;

		AnalyticsManager.instance.SendEvent("loaction/click", new Dictionary<string, object>()
		{
			{"locationName", locationNameAnalytics},
		});

    	// The scene name is fixed; the chosen location reaches the next scene only through
    	// UserPreferences.
    	ScenesManager.instance.SwitchScene("City", 0f);
	}
}
