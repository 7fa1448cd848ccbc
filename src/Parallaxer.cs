/*
 * Shifts this object opposite to the main camera's movement each frame, scaled by SpeedMultiplayer
 * along its own local axes: a camera step of +2 on x with 0.5 moves it by -1.
 */
using UnityEngine;

public class Parallaxer : MonoBehaviour
{
    public float SpeedMultiplayer = 0.5f;


    private Vector3 _prevCameraPos;

    private Vector3 _deltaCameraPos;

    private float _deltaCameraPosY;

    private float _deltaCameraPosX;

    private Transform _mainCameraTransform;

    void Start()
    {
        _mainCameraTransform = Camera.main.transform;

        _prevCameraPos = _mainCameraTransform.position;
    }

    void Update()
    {

        _deltaCameraPos = _mainCameraTransform.position - _prevCameraPos;

        _prevCameraPos = _mainCameraTransform.position;

        transform.Translate(-_deltaCameraPos * SpeedMultiplayer);
    }
}
