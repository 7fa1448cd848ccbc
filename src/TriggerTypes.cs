/// <summary>
/// The tutorial steps; DriceAcc is the drive step for tilt steering.
/// </summary>
public enum TriggerTypes
{
    Drive, Time, Crystal, DriceAcc
}
