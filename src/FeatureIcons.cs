/*
 * Pairs a character type with its set of icon sprites, editable in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class FeatureIcons
{
    public CharacterTypes Type;

    public Sprite[] Icons;
}
