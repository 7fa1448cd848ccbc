using UnityEngine;
using System.Collections.Generic;

public class InventoryViewer : GUIElement_ {

	public List<GameObject> Slots = new List<GameObject>(); 
	
	/// <summary>
	/// The first slot that holds no item; a slot that a use emptied is free again.
	/// </summary>
	private int _lastFreeSlotId = 0;
	
	// Use this for initialization
	void Start () {
	
		_lastFreeSlotId = 0;
		HyperConnector.PLC.PlayerInfo.Inventory.AddItemEvent += DisplayItem;
        HyperConnector.PLC.PlayerInfo.Inventory.RemoveItemEvent += RemoveItem;
	}
	
	
	
	/// <summary>
	/// The copy is drawn one sorting order above its slot and parented to it, so it moves with the
	/// inventory panel.
	/// </summary>
	public void DisplayItem(Item i)
	{
		_lastFreeSlotId = Slots.FindIndex(s => s.transform.childCount == 0);
		Debug.Log("ADD ITEM TO SLOT " + _lastFreeSlotId );
		GameObject obj = Instantiate(i.gameObject);
		obj.transform.position = Slots[_lastFreeSlotId].transform.position;
		obj.GetComponent<Renderer>().sortingOrder =  Slots[_lastFreeSlotId].GetComponent<Renderer>().sortingOrder + 1;
		obj.transform.parent = Slots[_lastFreeSlotId].transform;
	}

	public void RemoveItem(Item i , int slot)
	{
        Destroy(i.gameObject);
    }
	
}
