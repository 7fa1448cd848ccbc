using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level-editor menu: its header button opens and closes it; open, it shows its
/// ObstacleButtonCreator buttons beside the header or, as the location selector, the worlds.
/// Display is true on the frame an entry is chosen, which is then in Obst or WorldType.
/// </summary>
public class DropDownMenu
{
	private static readonly WorldTypes[] _worlds = {
		WorldTypes.FireHell, WorldTypes.TechnoHell, WorldTypes.Jungle, WorldTypes.Wurm,
		WorldTypes.FireHellBoss, WorldTypes.TehnoHellBoss, WorldTypes.JungleHellBoss };

	public List<ObstacleButtonCreator> Buttons = new List<ObstacleButtonCreator>();
	public string name;
	public WorldTypes WorldType;
	public bool WorldTypeSwither;
	public ObstacleButtonCreator Obst;

	private bool _isOpen;

	public bool Display(Rect rect)
	{
		if (GUI.Button(rect, WorldTypeSwither ? name + ": " + WorldType : name))
			_isOpen = !_isOpen;
		if (!_isOpen)
			return false;
		bool chosen = false;
		// The entries' rects start at (10, 10), so the group sets them right of the header.
		GUI.BeginGroup(new Rect(rect.x + rect.width, rect.y - 10, 400, 2000));
		if (WorldTypeSwither)
		{
			for (int i = 0; i < _worlds.Length; i++)
			{
				if (GUI.Button(new Rect(10, 10 + 30 * i, 130, 20), _worlds[i].ToString()))
				{
					WorldType = _worlds[i];
					_isOpen = false;
					chosen = true;
				}
			}
		}
		else
		{
			foreach (ObstacleButtonCreator button in Buttons)
			{
				if (button.Dispaly())
				{
					Obst = button;
					chosen = true;
				}
			}
		}
		GUI.EndGroup();
		return chosen;
	}
}
