/*
 * Keeps a static list of open popups, used as a stack, and a static instance, and resets both on
 * Awake. AddPopup pushes a popup, and RemoveLastPopup pops the newest one and ignores an empty
 * list.
 */
using System.Collections.Generic;
using BookStore;
using UnityEngine;

public class PopupsController : MonoBehaviour
{
    public static PopupsController instance;
    [HideInInspector] public static List<BasePopup> activePopups;

    public RatePopup ratePopup;

    private void Awake()
    {
        instance = this;
        activePopups = new List<BasePopup>();
    }

    public void AddPopup(BasePopup popup)
    {
        activePopups.Add(popup);
    }

    public void RemoveLastPopup()
    {
        if (activePopups.Count > 0)
        {
            activePopups.RemoveAt(activePopups.Count - 1);
        }
    }
}
