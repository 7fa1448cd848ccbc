using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Draws custom walls in the level editor: W starts a wall, each click adds a vertex where it
/// falls, and W again builds the wall from three or more vertices. The editor saves, loads and
/// clears the walls in CustomObjects.
/// </summary>
public class WallsDraw : MonoBehaviour
{
	[HideInInspector]
	public LevelCreator LC;
	[HideInInspector]
	public List<GameObject> CustomObjects = new List<GameObject>();
	[HideInInspector]
	public List<Texture2D> WallTextures = new List<Texture2D>();
	[HideInInspector]
	public Texture2D WallConerTexture;
	[HideInInspector]
	public bool isDraw;

	private readonly List<Vector3> _points = new List<Vector3>();

	void Update()
	{
		if (LC == null || !LC.IsCreatorActive)
			return;
		WallTextures = HyperConnector.ENV.CurrentLevelPrefab.WallTextures;
		WallConerTexture = HyperConnector.ENV.CurrentLevelPrefab.WallConerTexture;
		if (Input.GetKeyDown(KeyCode.W))
		{
			if (isDraw && _points.Count >= 3)
				CreateWall();
			isDraw = !isDraw;
			_points.Clear();
		}
		if (isDraw && Input.GetMouseButtonDown(0))
		{
			Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			_points.Add(new Vector3(p.x, p.y, 0));
		}
	}

	/// <summary>
	/// The first vertex becomes the wall's position; the vertices are kept relative to it.
	/// </summary>
	private void CreateWall()
	{
		Vector3 origin = _points[0];
		GameObject wall = new GameObject("CustomWall");
		CustomObject c = wall.AddComponent<CustomObject>();
		c.Init(WallTextures, WallConerTexture, 0);
		c.SetVertexes(_points.Select(p => p - origin).ToArray());
		c.CreateObject(Hell_Wall_Variants.Polygon, "Polygon", false);
		wall.transform.position = origin;
		wall.AddComponent<Draggbale>().LC = LC;
		CustomObjects.Add(wall);
	}
}
