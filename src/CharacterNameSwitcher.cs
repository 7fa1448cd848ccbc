using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the name of the character in the cage.
/// </summary>
public class CharacterNameSwitcher : MonoBehaviour
{
	public void SwitchName()
	{
		GetComponent<Text>().text = HyperConnector.PLC.PlayerInfo.CurrentCharacter.ToString();
	}
}
