/*
 * Runs the worm capture. When the player touches this obstacle, the player's physical controller
 * is disabled. Chaw, called from WurmTrigger, then builds a sublevel environment 200 units to the
 * left, moves the player to its entry point and re-enables the physical controller two seconds
 * later. The rotation, move and wait coroutines step a transform or a flag over frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WurmObstacle : Obstacle {

    [Range(0.0f, 0.2f)]

    public float AttackSpeed; // speed of attack

    public Transform UpperJaw; // upper jaw GO

    public Transform LowerJaw; // lower jaw GO

    public Transform Neck; // neck GO (in future)

	public GameObject CatchFX; // fx in player position after catch

    [HideInInspector]
    public bool IsAttacking;

    [HideInInspector]
    public bool IsPlayerCatched;

    public LevelPrefab WurmLevelPrefab;

    private void OnTriggerEnter(Collider col)
    {

        // IsAttacking is set inside the coroutine and nothing here resets it, so only the first
        // player touch starts an attack.
        if (col.gameObject.tag == "Player" && IsAttacking == false)
        {
            StartCoroutine(AttackCorutine());
        }
    }
    /// Атака
    IEnumerator AttackCorutine()
    {
        IsAttacking = true;

        yield return new WaitForEndOfFrame();

        Debug.Log("Atack");

        // Zeroes the controller's wall detection count before disabling it; Pause turns the
        // controller back on after a capture.
        HyperConnector.PLC.CharacterController_.PhysicalController._countOfWallDetection = 0;
        HyperConnector.PLC.CharacterController_.PhysicalController.enabled = false;
    }

    // bite
    public void Chaw()
    {
        IsPlayerCatched = true;

        StartCoroutine(ChawCorutine());
    }

    IEnumerator ChawCorutine()
    {

        UpperJaw.GetComponent<Collider>().enabled = true;

        // stop forward movement
        HyperConnector.PLC.CharacterController_.isControlled = false;
        HyperConnector.SND.PlaySound("rake_open");

        //Turn off prev enviroment
        HyperConnector.ENV.ActiveEnviroment(false);

        Debug.Log("WURM CREATE");
        // The sublevel is created 200 units to the left of the worm, and the fallback entry point
        // below uses the same 200-unit shift from the player.
        EnviromentController env = HyperConnector.ENV.CreateNewEnviroment("Wurm Sublevel", new Vector3(transform.position.x - 200, transform.position.y, transform.position.z), false, WurmLevelPrefab);


        yield return new WaitForSeconds(0.2f);
        Vector3 sublevel_enter_pos = HyperConnector.PLC.CharacterController_.Position + Vector3.left * 200;

        SublevelEnter s_e = env.ObstaclesTransform.GetComponentInChildren<SublevelEnter>();

        // If the new environment has a SublevelEnter among its obstacles, that component's
        // EnterPoint replaces the fallback position.
        if (s_e != null)
        {
            sublevel_enter_pos = s_e.GetComponentInChildren<SublevelEnter>().EnterPoint.position;
            Debug.Log("We got Sublevel Enter!");
        }

        yield return new WaitForEndOfFrame();

        // Setting _beginEat on the WurmTrigger of this same GameObject ends that trigger's
        // per-frame tweening toward the mouth. Both running tweens are also stopped, so
        // MoveCharacter is not pulled back.
        GetComponent<WurmTrigger>()._beginEat = true;
        iTween.Stop(HyperConnector.PLC.CharacterController_.ControllRigidbody.gameObject);
        iTween.Stop(HyperConnector.PLC.CharacterController_._rigb.gameObject);
        HyperConnector.PLC.CharacterController_.SetZeroForce();
        HyperConnector.PLC.CharacterController_.MoveCharacter(sublevel_enter_pos);
        HyperConnector.PLC.CharacterController_.SetZeroForce();
        HyperConnector.PLC.CharacterController_.isControlled = true;

        StartCoroutine(Pause());
    }

    IEnumerator Pause()
    {
        yield return new WaitForSeconds(2);

        HyperConnector.PLC.CharacterController_.PhysicalController.enabled = true;
    }

    IEnumerator RotateToCorutine(Transform target, float target_z_angle, float frame_shift)
    {
        // Turns z by frame_shift each frame until the remaining angle reaches zero, so a step that
        // does not divide the angle evenly turns past it: 10 degrees with a step of 3 turns 12
        // over four frames. A zero angle does nothing.
        if (target_z_angle > 0)
        {
            while (target_z_angle > 0)
            {
                target.localEulerAngles = new Vector3(0, 0, target.localEulerAngles.z + frame_shift);

                target_z_angle -= frame_shift;
                yield return new WaitForEndOfFrame();
            }
        }
        else if (target_z_angle < 0)
        {
            while (target_z_angle < 0)
            {
                target.localEulerAngles = new Vector3(0, 0, target.localEulerAngles.z - frame_shift);

                target_z_angle += frame_shift;
                yield return new WaitForEndOfFrame();
            }
        }
    }

    IEnumerator MoveCorutine(Transform target, float distance, float frame_shift)
    {
        // Steps the same way as the rotation coroutine, but moves along the target's right axis in
        // world space, backwards for a negative distance.
        if (distance > 0)
        {
            while (distance > 0)
            {
                target.Translate(target.right * frame_shift, Space.World);

                distance -= frame_shift;
                yield return new WaitForEndOfFrame();
            }
        }
        else if (distance < 0)
        {
            while (distance < 0)
            {
                target.Translate(-target.right * frame_shift, Space.World);

                distance += frame_shift;
                yield return new WaitForEndOfFrame();
            }
        }
    }
   

    IEnumerator Waits()
    {
        yield return new WaitForSeconds(3);

        IsPlayerCatched = false;
    }
    void OnTriggerExit(Collider col)
    {
    }

}
