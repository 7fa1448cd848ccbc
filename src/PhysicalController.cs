using UnityEngine;

/// <summary>
/// Steers the falling character: a pressed steer pushes it sideways with the character's
/// _forceVec, a released one stops the sideways motion, and with tilt steering the device tilt
/// pushes it every physics step. Switching it off holds the character still.
/// </summary>
public class PhysicalController : MonoBehaviour
{
	[HideInInspector]
	public int _countOfWallDetection;

	private CharacterController_ _character;
	private Rigidbody _rigidbody;

	void Awake()
	{
		_character = GetComponentInParent<CharacterController_>();
		_rigidbody = GetComponent<Rigidbody>();
	}

	void OnEnable()
	{
		_character.RefreshPhysics();
	}

	void OnDisable()
	{
		_character.RefreshPhysics();
	}

	private bool CanSteer()
	{
		return enabled && _character.enabled && _character.isControlled && _character.isControlledByPlayer;
	}

	public void Move(Vector3 direction, bool pressed)
	{
		if (!CanSteer())
			return;
		if (pressed)
		{
			_rigidbody.AddForce(direction * _character._forceVec.x);
		}
		else
		{
			_rigidbody.velocity = new Vector3(0, _rigidbody.velocity.y, _rigidbody.velocity.z);
		}
	}

	void FixedUpdate()
	{
		PlayerData info = HyperConnector.PLC.PlayerInfo;
		if (info.UseAcselerator && CanSteer() && info.CharacterParams != null)
		{
			_rigidbody.AddForce(Vector3.right * Input.acceleration.x * info.AcseleratorSensivity * info.CharacterParams.MoveForce);
		}
	}

	void OnCollisionEnter(Collision col)
	{
		if (col.collider.gameObject.layer == LayerMask.NameToLayer("Wall"))
			_countOfWallDetection++;
	}

	void OnCollisionExit(Collision col)
	{
		if (col.collider.gameObject.layer == LayerMask.NameToLayer("Wall"))
			_countOfWallDetection--;
	}
}
