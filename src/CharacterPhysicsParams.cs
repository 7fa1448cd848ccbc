/// <summary>
/// Physics of the falling character or of a bonus form, kept in the Player XML files.
/// </summary>
[System.Serializable]
public class CharacterPhysicsParams
{
	public float Mass = 1;
	public float Drag;
	public float MoveForce;
}
