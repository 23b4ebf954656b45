/// <summary>
/// Tells a car's front wheel apart from its rear wheel.
/// </summary>
public enum WheelPosition
{
    Front,
    Rear
}
