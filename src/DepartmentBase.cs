/*
 * Base for garage departments: ActivateObjects and DeactivateObjects switch every object in the
 * serialized array on or off, while PrepareCar, PopUp and PopIn are empty hooks that subclasses
 * override.
 */
using UnityEngine;

public class DepartmentBase : MonoBehaviour
{
    [SerializeField]
    private GameObject[] departMentObjects;

    public virtual void ActivateObjects()
    {
        // A null array is skipped rather than iterated.
        if (departMentObjects == null)
            return;

        for (int i = 0, length = departMentObjects.Length; i < length; i++) {
            departMentObjects[i].SetActive(true);
        }
    }

    public virtual void DeactivateObjects()
    {
        if (departMentObjects == null)
            return;

        for (int i = 0, length = departMentObjects.Length; i < length; i++) {
            departMentObjects[i].SetActive(false);
        }
    }

    public virtual void PrepareCar()
    {
    }

    public virtual void PopUp() {}

    public virtual void PopIn() {}

    /// <summary>
    /// Searches linearly by exact, case-sensitive GameObject name. The first match wins, and null
    /// comes back when nothing matches or the array is empty.
    /// </summary>
    protected GameObject GetObjectFromPool(string objectName)
    {
        if (departMentObjects.Length == 0) {
            Debug.Log("There are no game objects in departmentObjects!");
            return null;
        }

        for (int i = 0, length = departMentObjects.Length; i < length; i++) {
            if (objectName.Equals(departMentObjects[i].name)) {
                return departMentObjects[i];
            }
        }

        return null;
    }
}
