using UnityEngine;

/// <summary>
/// Lets the level editor move a placed object: a click on it picks it up and records an undo step,
/// the next click puts it down there, and Delete removes the picked object from the level.
/// </summary>
public class Draggbale : MonoBehaviour
{
	[HideInInspector]
	public LevelCreator LC;

	private bool _isDragged;

	void Update()
	{
		if (LC == null || !LC.IsCreatorActive)
			return;
		if (_isDragged && Input.GetKeyDown(KeyCode.Delete))
		{
			LC.RemoveObstacle(gameObject);
			return;
		}
		if (!Input.GetMouseButtonDown(0) || LC.OnGui || LC.GetComponent<WallsDraw>().isDraw)
			return;
		Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if (_isDragged)
		{
			transform.position = new Vector3(point.x, point.y, transform.position.z);
			_isDragged = false;
			return;
		}
		RaycastHit hit;
		if (Physics.Raycast(point, Vector3.forward, out hit) && hit.collider.GetComponentInParent<Draggbale>() == this)
		{
			LC.AddCancel(gameObject);
			_isDragged = true;
		}
	}
}
