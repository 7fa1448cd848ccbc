/*
 * Serializable settings for building one parallax layer, from movement and spacing values to the
 * sprites, prefabs and texture it uses.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ParallaxLayerPrefab
{
    public bool Rotation;

    public float Speed;

    public float PartsOverlapSize;

    public float TranspositionTriggerOffsetY;

    public string SpriteLayerName;

    public List<Sprite> ParallaxLayerSprites;

    public List<GameObject> MusicGroup;

    public Texture2D ParallaxSideTexture;
}
