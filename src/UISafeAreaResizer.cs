/*
 * Keeps UI panels inside the screen's safe area by setting their anchors to the safe area in
 * normalized screen coordinates. It applies them again whenever Screen.safeArea changes.
 */
using UnityEngine;

public class UISafeAreaResizer : MonoBehaviour
{
    public RectTransform[] panels;

    Rect _lastSafeArea = new Rect(0, 0, 0, 0);

    void ApplySafeArea(Rect area)
    {
        Vector2 anchorMin = area.position;
        Vector2 anchorMax = area.position + area.size;
        // For example, a 1000 by 2000 screen with a safe area at (0, 100) sized 1000 by 1800 gives
        // anchors from (0, 0.05) to (1, 0.95).
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;

        ApplyAnchorsToPanels(anchorMin, anchorMax);

        _lastSafeArea = area;
    }

    void ApplyAnchorsToPanels(Vector2 anchorMin, Vector2 anchorMax)
    {
        int panelsCount = panels.Length;

        for (int i = 0; i < panelsCount; i++)
        {
            panels[i].anchorMin = anchorMin;
            panels[i].anchorMax = anchorMax;
        }
    }

    void Update()
    {
        if (panels == null)
            return;

        Rect safeArea = Screen.safeArea;
        if (Screen.safeArea != _lastSafeArea)
        {
            ApplySafeArea(safeArea);
        }
    }
}
