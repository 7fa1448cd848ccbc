using UnityEngine;

/// <summary>
/// Puts a mesh renderer on a sprite sorting layer, set right after AddComponent.
/// </summary>
public class SortingLayerController : MonoBehaviour
{
	public string SortingLayerName = "Default";
	public int SortingOrder;

	void Start()
	{
		Renderer r = GetComponent<Renderer>();
		r.sortingLayerName = SortingLayerName;
		r.sortingOrder = SortingOrder;
	}
}
