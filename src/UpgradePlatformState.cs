/// <summary>
/// Two states, Empty or NotEmpty, for whether an upgrade platform holds something.
/// </summary>
public enum UpgradePlatformState
{
    Empty,
    NotEmpty
}
