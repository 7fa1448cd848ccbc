/*
 * Holds per-world level content set in the Inspector: wall textures, parallax layers, a background
 * sprite, a level path, and the obstacle, bonus and decoration object lists. TextureInScences
 * pairs a name with a material.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureInScences
{
	public string Name;
	public Material Mat;
}

public class LevelPrefab : MonoBehaviour {

	public WorldTypes WorldType;
	public Texture2D WallConerTexture;
	public List<Texture2D> WallTextures = new List<Texture2D>();
	public string PathToLevels = string.Empty;

	public List<ParallaxLayerPrefab> ParallaxLayers = new List<ParallaxLayerPrefab>();
	public Sprite Background;

	public List<GameObject> Obstacles = new List<GameObject>(); 
	public List<GameObject> Bonuses = new List<GameObject>();
	public List<GameObject> Decoration = new List<GameObject>();
}
