/*
 * Singleton upgrade department that caches the scene's UpgradePlatforms at Awake and finds one by
 * upgradeType.
 */
using UnityEngine;

public class UpgradeDepartment : DepartmentBase
{
    private UpgradePlatform[] _upgradePlatforms;

    public static UpgradeDepartment instance;

    private void Awake()
    {
        instance = this;

        FindUpgradesPlatforms();
    }

    public override void PrepareCar()
    {
        // Enables the collider on the object tagged "Car", the tag that DragableUpgrade's raycast
        // looks for.
        var carObject = GameObject.FindGameObjectWithTag("Car");
        carObject.GetComponent<PolygonCollider2D>().enabled = true;
    }

    public UpgradePlatform GetUpgradesPlatform(string upgradeType)
    {
        for (int i = 0, length = _upgradePlatforms.Length; i < length; i++) {
            if (_upgradePlatforms[i].upgradeType.Equals(upgradeType)) {
                return _upgradePlatforms[i];
            }
        }
        // Null when no platform has that type, which leaves the caller's platform unset.
        return null;
    }

    private void FindUpgradesPlatforms()
    {
        _upgradePlatforms = FindObjectsOfType<UpgradePlatform>();
    }
}
