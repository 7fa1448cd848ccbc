using System.Collections;
using UnityEngine;

/// <summary>
/// The character: lives, energy and the bottle, the fall from the cage, damage from obstacles and
/// the score as the distance fallen. Its rigidbodies are simulated only while it falls, is enabled
/// and its PhysicalController is on; otherwise they are held still.
/// </summary>
public class CharacterController_ : MonoBehaviour
{
	private const int _POWER_COST = 50;
	private const float _SLOW_TIME_SCALE = 0.5f;
	private const float _SLOW_GAME_SECONDS = 1.5f;
	private const int _HEART_LIFES = 25;
	private const int _BOTTLE_LIFES_PER_LEVEL = 20;

	public CharacterTypes CharacterType;
	public int BaseLifes = 100;
	public int BaseEnergy = 100;
	public Rigidbody ControllRigidbody;
	public Rigidbody _rigb;
	public Rigidbody ConstrainsRigidbody;
	public GameObject Empty;
	public PhysicalController PhysicalController;
	public Renderer Hat;
	public Renderer[] FeaturePlaced;

	[HideInInspector] public int MaxLifes;
	[HideInInspector] public int CurrentLifes;
	[HideInInspector] public int MaxEnergy;
	[HideInInspector] public int CurrentEnergy;
	[HideInInspector] public BonusObject CurrentBonus;
	[HideInInspector] public bool isControlled = true;
	[HideInInspector] public bool isControlledByPlayer = true;
	[HideInInspector] public Vector3 _forceVec;
	[HideInInspector] public float CurrentHeight;
	[HideInInspector] public int armor = -1;

	private bool _isFalling;
	private bool _isDead;
	private bool _isSlowed;
	private bool _bottleUsed;
	private float _startY;

	public Vector3 Position
	{
		get { return ControllRigidbody.position; }
	}

	void Start()
	{
		Data d = HyperConnector.PLC.PlayerInfo.CharactersData.Find(x => x.Char == CharacterType);
		if (d != null)
		{
			d.HealthFromInc();
			d.EnergyFromInc();
		}
		SetHealth();
		SetEnergy();
		CharacterPhysicsParams p = HyperConnector.PLC.PlayerInfo.CharacterParams;
		if (p != null)
		{
			ControllRigidbody.mass = p.Mass;
			ControllRigidbody.drag = p.Drag;
		}
	}

	void OnEnable()
	{
		RefreshPhysics();
	}

	void OnDisable()
	{
		RefreshPhysics();
	}

	/// <summary>
	/// Simulates the rigidbodies only while the character falls and both controllers are on.
	/// </summary>
	public void RefreshPhysics()
	{
		bool simulated = _isFalling && enabled && gameObject.activeInHierarchy && PhysicalController.enabled;
		foreach (Rigidbody r in GetComponentsInChildren<Rigidbody>(true))
		{
			r.isKinematic = !simulated;
		}
	}

	void Update()
	{
		if (!_isFalling || _isDead)
			return;
		int score = (int)(_startY - Position.y);
		PlayerData info = HyperConnector.PLC.PlayerInfo;
		if (score > info.current_level_score)
		{
			int fallen = score - info.current_level_score;
			CurrentHeight += fallen;
			info.current_level_score = score;
			HyperConnector.EV.FallDistance_I(fallen);
			HyperConnector.GUI.DisplayScore();
		}
		HyperConnector.GUI.DisplayLifes((float)CurrentLifes / MaxLifes);
		HyperConnector.GUI.DisplayEnergy((float)CurrentEnergy / MaxEnergy);
	}

	/// <summary>
	/// Leaves the cage and starts the run with full lives and energy and an unused bottle.
	/// </summary>
	public void StartCharacterFall()
	{
		transform.parent = null;
		_isFalling = true;
		_isDead = false;
		_bottleUsed = false;
		isControlled = true;
		isControlledByPlayer = true;
		RefreshPhysics();
		SetHealth();
		SetEnergy();
		_startY = Position.y;
		CurrentHeight = 0;
		HyperConnector.PLC.PlayerInfo.current_level_score = 0;
		HyperConnector.GUI.DisplayScore();
		HyperConnector.GUI.SubstrateBottle(HyperConnector.PLC.PlayerInfo.BottleLevel > 0);
		HyperConnector.GUI.SetSlowButton(CurrentEnergy >= _POWER_COST);
		HyperConnector.GFC.Score.Init(_startY);
	}

	public void SetZeroForce()
	{
		foreach (Rigidbody r in GetComponentsInChildren<Rigidbody>(true))
		{
			r.velocity = Vector3.zero;
			r.angularVelocity = Vector3.zero;
		}
	}

	/// <summary>
	/// A worn outfit (armor 0 to 2) takes 10% to 30% off the damage. At no lives left the run ends.
	/// </summary>
	public void DoDamadgeToCharacter(int damadge, GameObject part, DamageTypes type, GameObject obstacle)
	{
		if (!_isFalling || _isDead)
			return;
		if (CurrentBonus != null)
		{
			CurrentBonus.BonusTime -= damadge;
			return;
		}
		damadge = damadge * (10 - (armor + 1)) / 10;
		CurrentLifes -= damadge;
		HyperConnector.EV.DamadgeRecive_I(damadge);
		if (CurrentLifes <= 0)
		{
			CurrentLifes = 0;
			_isDead = true;
			isControlled = false;
			HyperConnector.GUI.DisplayLifes(0);
			HyperConnector.EV.DeathRecive_I(1);
			HyperConnector.GFC.EndGame(1f, false);
		}
	}

	/// <summary>
	/// Slows time for a while, at the cost of energy.
	/// </summary>
	public void UsePower()
	{
		if (!_isFalling || _isDead || _isSlowed || CurrentEnergy < _POWER_COST)
			return;
		CurrentEnergy -= _POWER_COST;
		HyperConnector.GUI.DisplayEnergy((float)CurrentEnergy / MaxEnergy);
		HyperConnector.GUI.SetSlowButton(false);
		StartCoroutine(SlowTimeCoroutine());
	}

	private IEnumerator SlowTimeCoroutine()
	{
		_isSlowed = true;
		Time.timeScale = _SLOW_TIME_SCALE;
		yield return new WaitForSeconds(_SLOW_GAME_SECONDS);
		Time.timeScale = 1;
		_isSlowed = false;
		HyperConnector.GUI.SetSlowButton(CurrentEnergy >= _POWER_COST);
	}

	/// <summary>
	/// One bottle a run; a higher bottle level heals more.
	/// </summary>
	public void DrinkBottle()
	{
		int level = HyperConnector.PLC.PlayerInfo.BottleLevel;
		if (!_isFalling || _isDead || _bottleUsed || level <= 0)
			return;
		_bottleUsed = true;
		CurrentLifes = Mathf.Min(MaxLifes, CurrentLifes + level * _BOTTLE_LIFES_PER_LEVEL);
		HyperConnector.GUI.SubstrateBottle(false);
		HyperConnector.GUI.DisplayLifes((float)CurrentLifes / MaxLifes);
	}

	public void GetHeart()
	{
		if (_isDead)
			return;
		CurrentLifes = Mathf.Min(MaxLifes, CurrentLifes + _HEART_LIFES);
		HyperConnector.GUI.DisplayLifes((float)CurrentLifes / MaxLifes);
	}

	public void SetHealth()
	{
		MaxLifes = BaseLifes + HyperConnector.PLC.PlayerInfo.HealthIncrement;
		CurrentLifes = MaxLifes;
	}

	public void SetEnergy()
	{
		MaxEnergy = BaseEnergy + HyperConnector.PLC.PlayerInfo.EnergyIncrement;
		CurrentEnergy = MaxEnergy;
	}

	/// <summary>
	/// Moves the whole character so that its control rigidbody stands at position.
	/// </summary>
	public void MoveCharacter(Vector3 position)
	{
		transform.position += position - Position;
	}

	/// <summary>
	/// A touch on the screen stops the sideways steering.
	/// </summary>
	public void DisControll()
	{
		PhysicalController.Move(Vector3.zero, false);
	}

	public void PlayAnimation(string anim_name, GameObject caller)
	{
		GetComponent<Animator>().Play(anim_name);
	}
}
