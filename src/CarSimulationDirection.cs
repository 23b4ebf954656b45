/// <summary>
/// Two-valued choice, Front or Back, for a car simulation's direction.
/// </summary>
public enum CarSimulationDirection
{
    Front,
    Back
}
