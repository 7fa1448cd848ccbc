/*
 * On release, uses the Item on this slot or its children with SlotNumber, or logs that the slot is
 * empty.
 */
using UnityEngine;

public class InventoryButton : Button {

	public int SlotNumber;

	protected override void PushUpCall()
	{
		Item item = GetComponentInChildren<Item>();
		if(item != null)
		{
			item.Use(SlotNumber);
		}
		else
		{
			Debug.Log("Slot " + name + " is Empty");
		}
	}
}
