using System.Collections.Generic;

/// <summary>
/// One level file: its elements in spawn order and the height of its custom walls.
/// </summary>
public class XmlLevel
{
	public int LevelNumber;
	public float Length;
	public List<XmlLevelElement> Obstacles = new List<XmlLevelElement>();
}
