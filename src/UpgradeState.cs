/// <summary>
/// Attached comes first: upgrades that CarView.LoadCar puts on the car keep the default.
/// </summary>
public enum UpgradeState
{
    Attached,
    OnPlatform,
    Dragging,
    FlyingUp,
    Falling
}
