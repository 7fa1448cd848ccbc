using UnityEngine;

/// <summary>
/// A placed prefab, found by Name, or a custom wall rebuilt from its Vertices.
/// </summary>
public class XmlLevelElement
{
	public string Name;
	public Vector3 Position;
	public Vector3 Rotation;
	public Vector3 Scale = Vector3.one;
	public Vector3 TopPoint;
	public Vector3[] Vertices;
}
