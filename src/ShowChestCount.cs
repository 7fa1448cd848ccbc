/*
 * Label that rewrites its Text every frame with the player's card or chest count, chosen by type;
 * any other type leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowChestCount : MonoBehaviour
{
	public BonusTypes type;
	private Text _text;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		switch (type)
		{
			case BonusTypes.Card:
				GetComponent<Text>().text = HyperConnector.PLC.PlayerInfo.CardCount.ToString();
				break;
			case BonusTypes.Chest:
				GetComponent<Text>().text = HyperConnector.PLC.PlayerInfo.ChestCount.ToString();
				break;
		}
	}
}
