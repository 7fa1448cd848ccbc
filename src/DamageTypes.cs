/// <summary>
/// How an obstacle hurts the character, which picks its sound.
/// </summary>
public enum DamageTypes
{
    Acid, Lava, Cut, Saw, Stab, Electric, Crush
}
