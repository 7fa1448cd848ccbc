using UnityEngine;

/// <summary>
/// A bonus form of the character (cage, bubble, armor, fireball) with its own physics; it lasts
/// BonusTime seconds.
/// </summary>
public class BonusObject : MonoBehaviour
{
	public BonusTypes BonusType;
	public float BonusTime;
	public CharacterPhysicsParams PhysicsParams = new CharacterPhysicsParams();
}
