using UnityEngine;

/// <summary>
/// The three outfits of one character: their prices and materials, set in the inspector. The last
/// material is Lil's hat for her first outfit.
/// </summary>
[System.Serializable]
public class Feature
{
	public CharacterTypes Char;
	public int[] Cost = new int[3];
	public Material[] FeatureRepresentation;
}
