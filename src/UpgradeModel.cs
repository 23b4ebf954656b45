using System;

/// <summary>
/// One upgrade on a saved car. A struct: CarView.RemoveUpgrade takes a null key as "not found".
/// </summary>
[Serializable]
public struct UpgradeModel
{
    public string key;
    public string type;
    public CustomVector3 position;
}
