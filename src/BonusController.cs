using UnityEngine;

/// <summary>
/// The bonus-form prefabs, stopping and resuming play and time, and the boss crystal's shards,
/// which are kept in PlayerInfo.Profile[0].BossCrystalShard.
/// </summary>
public class BonusController : MonoBehaviour
{
	public GameObject CagePrefab;
	public GameObject BubblePrefab;
	public GameObject ArmorPrefab;
	public GameObject FireballPrefab;

	void Start()
	{
		// The loaded physics files become the prefabs' values, which PlayerData.Serialize saves.
		PlayerData info = HyperConnector.PLC.PlayerInfo;
		SetParams(CagePrefab, info.CageBonusParams);
		SetParams(BubblePrefab, info.BubbleBonusParams);
		SetParams(ArmorPrefab, info.ArmorBonusParams);
	}

	private void SetParams(GameObject prefab, CharacterPhysicsParams loaded)
	{
		if (loaded != null)
			prefab.GetComponent<BonusObject>().PhysicsParams = loaded;
	}

	/// <summary>
	/// Holds the character still until ReturnGameplay.
	/// </summary>
	public void StopGameplay()
	{
		HyperConnector.PLC.CharacterController_.enabled = false;
	}

	public void ReturnGameplay()
	{
		HyperConnector.PLC.CharacterController_.enabled = true;
	}

	public void TimePause()
	{
		Time.timeScale = 0;
	}

	public void TimePlay()
	{
		Time.timeScale = 1;
	}

	/// <summary>
	/// True when that shard is already owned, so the caller draws another.
	/// </summary>
	public bool RandomCrystalShard(int number)
	{
		return HyperConnector.PLC.PlayerInfo.Profile[0].BossCrystalShard[number];
	}

	public bool CrystalComplete()
	{
		return System.Array.TrueForAll(HyperConnector.PLC.PlayerInfo.Profile[0].BossCrystalShard, shard => shard);
	}

	/// <summary>
	/// Tells every shard display which shards are owned.
	/// </summary>
	public void SetCrystalShards()
	{
		bool[] shards = HyperConnector.PLC.PlayerInfo.Profile[0].BossCrystalShard;
		for (int i = 0; i < shards.Length; i++)
		{
			HyperConnector.EV.ShardReciever_I(i, shards[i]);
		}
		if (CrystalComplete())
			HyperConnector.EV.FullShardReciever_I(shards.Length);
	}
}
