using UnityEngine;

/// <summary>
/// Something to buy in the shop and use from an inventory slot.
/// </summary>
public class Item : MonoBehaviour
{
	public int Price;

	public virtual void Use(int slot)
	{
		Debug.Log("Use " + name + " from slot " + slot);
		HyperConnector.PLC.PlayerInfo.Inventory.Remove(this, slot);
	}
}
