/*
 * Each time the component is enabled, it starts one of two fades on the sprite. The default fade
 * moves SpriteRenderer.color alpha between 0 and 1 and repeats without end. With FromDarkToLight,
 * a one-shot fade-in sets the renderer's material colour to white, with alpha growing from 0.01 to
 * 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpacityController : MonoBehaviour
{
    public bool FromDarkToLight;
    public float OpacityShift = 0.05f;

    private SpriteRenderer _sprite;

    private void OnEnable()
    {
        _sprite = GetComponent<SpriteRenderer>();
        if (FromDarkToLight)
        {
            StartCoroutine(StartOpacity());
        }
        else
        {
            StartCoroutine(OpacityCorutine());
        }
    }

    private IEnumerator OpacityCorutine()
    {
        var color = _sprite.color;
        if (color.a > 0f)
        {
            while (_sprite.color.a > 0f)
            {
                // The alpha changes by OpacityShift per second: at the default 0.05, a full fade
                // takes about 20 s.
                color.a -= OpacityShift * Time.deltaTime;
                _sprite.color = color;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            while (_sprite.color.a < 1f)
            {
                color.a += OpacityShift * Time.deltaTime;
                _sprite.color = color;
                yield return new WaitForEndOfFrame();
            }
        }
        // Each new pass picks its direction from the current alpha, so the fades alternate down
        // and up.
        StartCoroutine(OpacityCorutine());
    }

    private IEnumerator StartOpacity()
    {
        var opacity = 0.01f;
        while (opacity < 1f)
        {
            // Growth is proportional to the current opacity, so it accelerates. At 0.05 it takes
            // about ln(100)/0.05, roughly 92 s, to go from 0.01 to 1.
            opacity += opacity * Time.deltaTime * OpacityShift;
            _sprite.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, opacity);
            yield return new WaitForEndOfFrame();
        }
    }
}
