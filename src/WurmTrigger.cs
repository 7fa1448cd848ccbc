/*
 * Pulls the player into the worm's mouth. The first trigger entry raises the WurmEnter event, ends
 * any running bonus, plays a sound and, half a second later, calls the worm's Chaw. Until Chaw
 * sets _beginEat back to true, Update tweens the player's rigidbodies toward PointEnter2 every
 * frame with player control off. Leaving the trigger re-arms entry after 2.4 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WurmTrigger : MonoBehaviour
{
    public WurmObstacle WurmScript;

    private float _tween_time;

    public GameObject PointEnter2;

    public bool _beginEat = true;

    private void Update()
    {


        if (_beginEat == false)
        {
            HyperConnector.PLC.CharacterController_.isControlled = false;
            HyperConnector.PLC.CharacterController_.SetZeroForce();
            iTween.MoveTo(HyperConnector.PLC.CharacterController_.ControllRigidbody.gameObject, iTween.Hash("position", PointEnter2.transform.position, "time", _tween_time));
            iTween.MoveTo(HyperConnector.PLC.CharacterController_._rigb.gameObject, iTween.Hash("position", PointEnter2.transform.position, "time", _tween_time));
        }


    }

    private bool _enableEnter = true;

    private void OnTriggerEnter(Collider col)
    {
        if (_enableEnter == true)
        {

            HyperConnector.EV.WurmEnter_I();

            // During a bonus, the bonus time is zeroed and the pull takes 2.5 seconds instead of
            // 1.5.
            if (HyperConnector.PLC.InBonus == true)
            {
                HyperConnector.PLC.CharacterController_.CurrentBonus.BonusTime = 0;
                _tween_time = 2.5f;
            }
            else
            {
                _tween_time = 1.5f;
            }

            _enableEnter = false;
            _beginEat = false;

            HyperConnector.SND.PlaySound("tube");

            StartCoroutine(Move());
        }

    }

    public IEnumerator Move()
    {
        yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(0.5f);
        WurmScript.Chaw();
    }

    IEnumerator Waits()
    {
        yield return new WaitForSeconds(2.4f);

        _enableEnter = true;

    }

    private void OnTriggerExit(Collider col)
    {
        StartCoroutine(Waits());
    }

}
