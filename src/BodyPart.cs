using UnityEngine;

/// <summary>
/// Tells obstacles which part of the character a collider is.
/// </summary>
public class BodyPart : MonoBehaviour
{
	public BodyParts Part;
}
