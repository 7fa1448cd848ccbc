using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the owned shards of the boss crystal on its shop button.
/// </summary>
public class BossCrystalShardController : MonoBehaviour
{
	public Image[] Shards;

	void Start()
	{
		HyperConnector.EV.ShardReciever += ShowShard;
		HyperConnector.BC.SetCrystalShards();
	}

	void OnDestroy()
	{
		HyperConnector.EV.ShardReciever -= ShowShard;
	}

	private void ShowShard(int number, bool isOwned)
	{
		Shards[number].enabled = isOwned;
	}
}
