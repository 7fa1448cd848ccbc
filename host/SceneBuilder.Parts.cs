/*
 * Small factory helpers that every other SceneBuilder part calls. Go and Ui create bare
 * GameObjects under a parent, and the other helpers add one component on top of them and set its
 * first fields. Sprites, textures and audio clips are created blank at runtime and sized from
 * world units or seconds. Each helper returns the new object or component so the caller can keep
 * wiring it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UiButton = UnityEngine.UI.Button;

/// <summary>
/// Small makers for the scene's objects: plain, UI, sprites, colliders and prefabs.
/// </summary>
public static partial class SceneBuilder
{
    private static GameObject Go(string name, Transform parent, Vector3 localPosition = default(Vector3))
    {
        // SetParent with false keeps the new object's local values. localPosition is set after
        // parenting, so the offset is relative to the parent; with a null parent the object stays
        // at the root and the offset is a world position.
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    private static GameObject Ui(string name, Transform parent)
    {
        // Creating the object with a RectTransform makes its transform a RectTransform, which is
        // why callers can cast it, as MakeSlider does for the handle.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    private static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    private static Image Picture(string name, Transform parent, Sprite sprite = null)
    {
        Image i = Ui(name, parent).AddComponent<Image>();
        i.sprite = sprite;
        return i;
    }

    private static UiButton UiButton(string name, Transform parent, Action onClick)
    {
        GameObject go = Ui(name, parent);
        go.AddComponent<Image>();
        UiButton b = go.AddComponent<UiButton>();
        // A null onClick leaves the button with no listener.
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>The game's own button; with a size it gets a collider for GUIController's taps.</summary>
    private static T GameButton<T>(string name, Transform parent, Action onClick) where T : Button
    {
        GameObject go = Ui(name, parent);
        go.AddComponent<Image>();
        T b = go.AddComponent<T>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    private static Slider MakeSlider(string name, Transform parent, float max, Action<float> onChange)
    {
        Slider s = Ui(name, parent).AddComponent<Slider>();
        s.maxValue = max;
        s.handleRect = (RectTransform)Ui(name + " Handle", s.transform).transform;
        // The lambda adapts the Action<float> to the slider's event; a null onChange adds nothing.
        if (onChange != null) s.onValueChanged.AddListener(v => onChange(v));
        return s;
    }

    private static T MakeMenu<T>(string name, Transform canvas) where T : Menu
    {
        GameObject go = Ui(name, canvas);
        // Animator and CanvasGroup are added first, so both already exist on the object when T is
        // attached.
        go.AddComponent<Animator>();
        go.AddComponent<CanvasGroup>();
        return go.AddComponent<T>();
    }

    /// <summary>A blank sprite of the given size in world units: the art is not shipped.</summary>
    private static Sprite Art(string name, float width, float height)
    {
        // Pixel size is world units times 100, matching the 100 pixels per unit and centered pivot
        // below. For example, Art(n, 7, 2) gives a 700×200 texture shown as 7 by 2 units.
        Texture2D texture = new Texture2D((int)(width * 100), (int)(height * 100)) { name = name };
        return Sprite.Create(texture, new Rect(0, 0, width * 100, height * 100), new Vector2(0.5f, 0.5f), 100);
    }

    private static Texture2D Tex(string name) { return new Texture2D(64, 64) { name = name }; }

    private static SpriteRenderer Draw(GameObject go, float width, float height)
    {
        SpriteRenderer r = go.AddComponent<SpriteRenderer>();
        r.sprite = Art(go.name, width, height);
        return r;
    }

    private static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        BoxCollider c = go.AddComponent<BoxCollider>();
        c.size = size;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// Returns whatever Engine.MakePrefab gives back for the object.
    /// </summary>
    private static GameObject Prefab(GameObject go) { return Engine.MakePrefab(go); }

    private static AudioSource Sound(GameObject go, string clip, float seconds = 0.5f)
    {
        AudioSource s = go.AddComponent<AudioSource>();
        // Creates a mono, non-streamed clip at 44100 Hz holding seconds×44100 samples. The default
        // 0.5 gives 22050 samples, and 60 gives 2,646,000.
        s.clip = AudioClip.Create(clip, (int)(seconds * 44100), 1, 44100, false);
        return s;
    }

    private static List<T> ListOf<T>(params T[] items) { return new List<T>(items); }
}
