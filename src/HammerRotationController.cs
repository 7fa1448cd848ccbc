/*
 * When a collider carrying a BodyPart whose Part is Body enters this trigger, a coroutine runs a
 * one-shot hit sequence, and only if the character controller has no CurrentBonus. It reads the
 * character's speed, zeroes its force, and removes player control unless InBonus is set. It then
 * rotates this object toward TargetRotation and moves the control rigidbody to PointEnter, both
 * over a duration of speed times Koef. Finally it flags the child HammerObstacle as hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HammerRotationController : MonoBehaviour
{
    #region HammerParametrs

    public Vector3 TargetRotation;
    private Vector3 _defRotation;
    public float HitTime;
    public float PauseTime;

    #endregion

    #region Jumper

    public GameObject PointEnter;
    public float Koef;

    #endregion

    #region NotImportant

    /// <summary>
    /// Cleared on the first accepted hit and never set back by this class, so each instance runs
    /// the sequence at most once.
    /// </summary>
    private bool _enableEnter = true;

    #endregion

    private void OnTriggerEnter(Collider col)
    {
        var body_part = col.GetComponent<BodyPart>();
        if (body_part != null)
        {
            Debug.Log("OFFFFFFGGDSGSD");
            if (body_part.Part == BodyParts.Body)
            {
                Debug.Log("!!!!!");
                StartCoroutine(Do());
            }
        }
    }

    private IEnumerator Do()
    {
        if(_enableEnter && HyperConnector.PLC.CharacterController_.CurrentBonus == null)
        {
            _enableEnter = false;
            // The speed is read before SetZeroForce, since zeroing first would leave a magnitude
            // of 0 and a zero duration.
            var force = HyperConnector.PLC.CharacterController_._rigb.GetComponent<Rigidbody>().velocity.magnitude;
            HyperConnector.PLC.CharacterController_.SetZeroForce();

            if (!HyperConnector.PLC.InBonus)
            {
                HyperConnector.PLC.CharacterController_.isControlledByPlayer = false;
            }

            // Duration scales with impact speed: a magnitude of 10 with Koef 0.05 gives 0.5 s, and
            // the move below uses the same value.
            iTween.RotateTo(gameObject, iTween.Hash("rotation", TargetRotation, "easetype", iTween.EaseType.easeInCubic, "time", (force * Koef)));

            HyperConnector.ENV.EnviromentTransform.GetComponent<ObjectPositionLinker>().isFollowInFixedUpdate = false;
            HyperConnector.ENV.EnviromentTransform.GetComponent<ObjectPositionLinker>().FollowSpeed = 0.1f;
            yield return new WaitForEndOfFrame();
            iTween.MoveTo(HyperConnector.PLC.CharacterController_.ControllRigidbody.gameObject, iTween.Hash("position", PointEnter.transform.position, "time", force * Koef, "easetype", iTween.EaseType.linear));
            GetComponentInChildren<HammerObstacle>().isHit = true;
        }
    }
}
