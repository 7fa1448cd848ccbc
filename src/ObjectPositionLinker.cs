/*
 * Moves this object toward a target transform on each physics step, or each frame when
 * isFollowInFixedUpdate is false, along x, y or both. The target's x can be capped from above and
 * its y held from below before the move, and the followed y sits YPosOffset below the target.
 * BlendoffsetY shrinks that offset to just under zero, so the object gradually lines up with the
 * target's height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPositionLinker : MonoBehaviour
{
    public Transform TargetTransform;

    private Transform _transform;

    public float XMaxShift;

    public float YMaxShift;

    public bool isCameraBoundX;

    public bool isCameraBoundY;

    public bool isFollowY;

    public bool isFollowX;

    public float YPosOffset = 7;

    private Transform _tr;

    public float FollowSpeed = 4;

    public bool isFollowInFixedUpdate = true;

    public bool EnableFollow = true;

    void Start()
    {
        _transform = transform;

        _tr = transform;
    }

    /// <summary>
    /// Every argument is optional; a null target makes Follow do nothing until a target is set.
    /// </summary>
    public void Init(Transform target = null, bool is_follow_x = true, bool is_follow_y = true, float y_pos_offset = 7)
    {
        TargetTransform = target;

        isFollowX = is_follow_x;

        isFollowY = is_follow_y;

        YPosOffset = y_pos_offset;
    }

    void Update()
    {
        if (isFollowInFixedUpdate == true)
        {
            return;
        }

        if(EnableFollow == true) Follow();
    }

    void LateUpdate()
    {

    }

    void FixedUpdate()
    {
        if (isFollowInFixedUpdate == false)
        {
            return;
        }

      if(EnableFollow == true) Follow();
    }

    void Follow()
    {
        _tr = transform;

        if (TargetTransform != null)
        {
            float targetPositionX = TargetTransform.position.x;

            // XMaxShift caps x from above, while YMaxShift below sets a floor for y: a target at y
            // 3 with YMaxShift 5 is read as 5.
            if (targetPositionX > XMaxShift && isCameraBoundX == true)
            {
                targetPositionX = XMaxShift;
            }

            float targetPositionY = TargetTransform.position.y;

            if (targetPositionY < YMaxShift && isCameraBoundY == true)
            {
                targetPositionY = YMaxShift;
            }

            if (isFollowX == true && isFollowY == true)
            {
                // Vector3.Lerp clamps its factor to 0..1, so the default FollowSpeed of 4 jumps
                // straight to the goal on every step. Only values under 1 smooth the move; for
                // example, 0.5 covers half the gap per step.
                _transform.position = Vector3.Lerp(transform.position, new Vector3(targetPositionX, targetPositionY - YPosOffset, _transform.position.z), FollowSpeed);
            }
            else if (isFollowX == true)
            {
                // In x-only mode the object keeps its own y.
                _transform.position = Vector3.Lerp(transform.position, new Vector3(targetPositionX, _transform.position.y, _transform.position.z), FollowSpeed);
            }
            else if (isFollowY == true)
            {
                _transform.position = Vector3.Lerp(transform.position, new Vector3(_transform.position.x, targetPositionY - YPosOffset, _transform.position.z), FollowSpeed);
            }
        }
    }
    // убрать offset у камеры
    public void BlendoffsetY()
    {
        StartCoroutine(BlendOffsetCoroutine());
    }

    /// <summary>
    /// Takes 0.1 off the offset after each frame until it drops below zero, so the default of 7
    /// needs about 71 frames. Calling it again before then starts a second coroutine and doubles
    /// the rate.
    /// </summary>
    IEnumerator BlendOffsetCoroutine()
    {
        while (YPosOffset >= 0)
        {
            yield return new WaitForEndOfFrame();

            YPosOffset -= 0.1f;
        }
    }
}
