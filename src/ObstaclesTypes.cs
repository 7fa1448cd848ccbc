/// <summary>
/// Materials of breakable walls, which pick their sound.
/// </summary>
public enum ObstaclesTypes
{
    iron, wood, jungle
}
