/// <summary>
/// Which part of the character a collider belongs to.
/// </summary>
public enum BodyParts
{
    Body
}
