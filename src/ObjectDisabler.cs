/*
 * Switches a set of rigidbodies, sprite renderers, colliders, particle systems, rotators and
 * emitters on or off. The choice depends on whether the main camera's view rectangle lies inside a
 * region built around DefendingSprite. Start computes that region once from the sprite bounds and
 * the screen size, then sets the initial state. Update recomputes the camera rectangle every frame
 * and passes the result to SetActive, which changes components only when the state flips.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectDisabler : MonoBehaviour
{
    private float _YU, _YD, _XL, _XR;
    private Vector3 vcyu, vcyd, vcxl, vcxr;
    public SpriteRenderer DefendingSprite;
    private bool _isActive;

    public List<Rigidbody> Rigbs = new List<Rigidbody>();
    public List<SpriteRenderer> Rndrs = new List<SpriteRenderer>();
    public List<Collider> Cldrs = new List<Collider>();
    public List<ParticleSystem> Prtclss = new List<ParticleSystem>();
    public List<RotationController> Rctrl = new List<RotationController>();
    public List<EmmitterObstacle> Emtrs = new List<EmmitterObstacle>();

    // Use this for initialization
    private void Start()
    {
        // The padding is Screen.height / 2 / orthographicSize: a 1920-pixel-high screen with size
        // 10 adds 96 to the sprite's top. The region is fixed here, so later sprite or screen
        // changes don't move it.
        vcyu = DefendingSprite.bounds.max + new Vector3(0, Screen.height / 2f / Camera.main.orthographicSize, 0);
        vcyd = DefendingSprite.bounds.min - new Vector3(0, Screen.height / 2f / Camera.main.orthographicSize, 0);
        vcxl = DefendingSprite.bounds.min - new Vector3(Screen.width / 2f / Camera.main.orthographicSize, 0, 0);
        vcxr = DefendingSprite.bounds.max + new Vector3(Screen.width / 2f / Camera.main.orthographicSize, 0, 0);

        _YU = vcyu.y;
        _YD = vcyd.y;
        _XL = vcxl.x;
        _XR = vcxr.x;

        var YU = Camera.main.transform.position.y + Camera.main.orthographicSize;
        var XR = Camera.main.transform.position.x + Camera.main.orthographicSize * Camera.main.aspect;
        var YD = Camera.main.transform.position.y - Camera.main.orthographicSize;
        var XL = Camera.main.transform.position.x - Camera.main.orthographicSize * Camera.main.aspect;

        // Active only when the whole camera view sits strictly inside the padded region; any edge
        // touching or crossing it deactivates.
        if (_YU > YU && _YD < YD && _XL < XL && _XR > XR)
            SetActive(true);
        else
        {
            // _isActive starts false, so it is forced to true first; otherwise SetActive(false)
            // would see no change and leave everything enabled.
            _isActive = true;
            SetActive(false);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        var YU = Camera.main.transform.position.y + Camera.main.orthographicSize;
        var YD = Camera.main.transform.position.y - Camera.main.orthographicSize;
        var XR = Camera.main.transform.position.x + Camera.main.orthographicSize * Camera.main.aspect;
        var XL = Camera.main.transform.position.x - Camera.main.orthographicSize * Camera.main.aspect;

        if (_YU > YU && _YD < YD && _XL < XL && _XR > XR)
            SetActive(true);
        else
            SetActive(false);
    }

    private void SetActive(bool value)
    {
        // The change check keeps the per-frame Update from touching every component each frame. It
        // also means a component altered elsewhere is not reset until the state flips again.
        if (_isActive != value)
        {
            // Inactive bodies become kinematic, so physics stops moving them without removing
            // them.
            foreach (var d in Rigbs)
                d.isKinematic = !value;
            foreach (var s in Rndrs)
                s.enabled = value;
            foreach (var c in Cldrs)
                c.enabled = value;
            // Particle systems are toggled through their whole GameObject rather than a component
            // flag.
            foreach (var p in Prtclss)
                p.gameObject.SetActive(value);
            foreach (var r in Rctrl)
            {
                r.isRotating = value;
                r.enabled = value;
            }
            foreach (var e in Emtrs)
                e.enabled = value;
            _isActive = value;
        }
    }
}
