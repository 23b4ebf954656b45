/// <summary>
/// Three ways of attaching upgrades: Default, OnlyOne and Balloon.
/// </summary>
public enum UpgradesAttachingBehavior
{
    Default,
    OnlyOne,
    Balloon
}
