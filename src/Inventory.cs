using System;
using System.Collections.Generic;

/// <summary>
/// The items the player has bought, up to Size; the viewer follows its events.
/// </summary>
[Serializable]
public class Inventory
{
	public int Size = 3;
	public List<Item> Items = new List<Item>();

	public event Action<Item> AddItemEvent;
	public event Action<Item, int> RemoveItemEvent;

	public bool isFull
	{
		get { return Items.Count >= Size; }
	}

	public void Add(Item item)
	{
		Items.Add(item);
		if (AddItemEvent != null)
			AddItemEvent(item);
	}

	/// <summary>
	/// item is the copy shown in the slot; one bought item of its kind leaves the inventory.
	/// </summary>
	public void Remove(Item item, int slot)
	{
		Items.Remove(Items.Find(x => item.name.StartsWith(x.name)));
		if (RemoveItemEvent != null)
			RemoveItemEvent(item, slot);
	}
}
