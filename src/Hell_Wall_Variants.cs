/// <summary>
/// Shapes of the custom walls built from vertices.
/// </summary>
public enum Hell_Wall_Variants
{
    Polygon
}
