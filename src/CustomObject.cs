/*
 * Turns a list of local vertices into a textured polygon wall with a matching mesh collider child
 * and a corner quad on each vertex. Init and SetVertexes must both be called before CreateObject.
 * Without SetVertexes, the empty default gives an empty mesh and no corners.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a custom wall from its vertices: the polygon's mesh on this object, a solid collider
/// child with the given name and a corner quad at each vertex. CreateQuad makes the textured
/// quads of the parallax sides too.
/// </summary>
public class CustomObject : MonoBehaviour
{
	private List<Texture2D> _wallTextures;
	private Texture2D _cornerTexture;
	private int _sortingOrder;
	private Vector3[] _vertexes = new Vector3[0];

	public void Init(List<Texture2D> wall_textures, Texture2D corner_texture, int sorting_order)
	{
		_wallTextures = wall_textures;
		_cornerTexture = corner_texture;
		_sortingOrder = sorting_order;
	}

	public void SetVertexes(Vector3[] vertexes)
	{
		_vertexes = vertexes;
	}

	/// <summary>
	/// The polygon is cut into a fan of triangles around its first vertex.
	/// </summary>
	public void CreateObject(Hell_Wall_Variants variant, string object_name, bool is_trigger)
	{
		Mesh mesh = new Mesh();
		mesh.vertices = _vertexes;
		// Triangle i is (0, i+1, i+2). Index 0 is left at its default of zero. With 5 vertices
		// this gives (0,1,2), (0,2,3), (0,3,4); with fewer than 3 vertices there are no triangles.
		int[] triangles = new int[Mathf.Max(0, _vertexes.Length - 2) * 3];
		for (int i = 0; i * 3 < triangles.Length; i++)
		{
			triangles[i * 3 + 1] = i + 1;
			triangles[i * 3 + 2] = i + 2;
		}
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		gameObject.AddComponent<MeshFilter>().mesh = mesh;
		MeshRenderer wall_renderer = gameObject.AddComponent<MeshRenderer>();
		wall_renderer.material = new Material(Shader.Find("Unlit/Texture"));
		// If Init was not called or the list is empty, the wall keeps the material with no
		// texture.
		if (_wallTextures != null && _wallTextures.Count > 0)
			wall_renderer.material.mainTexture = _wallTextures[Random.Range(0, _wallTextures.Count)];
		wall_renderer.sortingOrder = _sortingOrder;

		GameObject collider_object = new GameObject(object_name);
		// Setting the parent without keeping world position gives the child an identity local
		// transform, so the shared mesh lines up with the drawn one.
		collider_object.transform.SetParent(transform, false);
		MeshCollider wall_collider = collider_object.AddComponent<MeshCollider>();
		wall_collider.sharedMesh = mesh;
		wall_collider.isTrigger = is_trigger;

		foreach (Vector3 v in _vertexes)
		{
			// The vertices are local, but CreateQuad sets a world position, so each one is
			// converted first; SetParent then keeps that world position.
			GameObject corner = CreateQuad(transform.TransformPoint(v), 1, 1, _cornerTexture, object_name + " corner");
			corner.transform.SetParent(transform);
		}
	}

	public static GameObject CreateQuad(Vector3 position, float width, float height, Texture2D texture, string quad_name)
	{
		GameObject quad = new GameObject(quad_name);
		Mesh mesh = new Mesh();
		// The quad is centred on its position and lies flat in the XY plane; the UVs stretch the
		// whole texture across it.
		mesh.vertices = new Vector3[] {
			new Vector3(-width / 2, -height / 2, 0), new Vector3(width / 2, -height / 2, 0),
			new Vector3(-width / 2, height / 2, 0), new Vector3(width / 2, height / 2, 0) };
		mesh.triangles = new int[] { 0, 2, 1, 1, 2, 3 };
		mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		quad.AddComponent<MeshFilter>().mesh = mesh;
		MeshRenderer quad_renderer = quad.AddComponent<MeshRenderer>();
		quad_renderer.material = new Material(Shader.Find("Unlit/Transparent"));
		quad_renderer.material.mainTexture = texture;
		quad.transform.position = position;
		return quad;
	}
}
