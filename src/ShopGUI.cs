/*
 * A GUIElement_ subclass that holds the shop's currently selected Item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopGUI : GUIElement_
{
	public Item CurrentItem;
}
