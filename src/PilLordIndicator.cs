/*
 * Slides this indicator between its starting position and a point closer to the world origin, and
 * starts its animator. Init records the start and moves in. Face_Back returns to the start, which
 * ForcedClose also triggers when the settings menu closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PilLordIndicator : MonoBehaviour
{
    public Sprite PitLordIcon;
    public Sprite PitLordDefeated;
    public Animator Anim;
    public WorldTypes Type;
    [HideInInspector]
    public Vector3 start_face_position;
    public Pill Pill;
    public bool IsCount = true;

    public void Init()
    {
        start_face_position = gameObject.transform.position;
        // start - 0.65 * start is 0.35 of the start vector: (10, 4, 0) becomes (3.5, 1.4, 0),
        // reached linearly over 1 s.
        iTween.MoveTo(gameObject, iTween.Hash("position", start_face_position - .65f * start_face_position, "time", 1f, "easetype", iTween.EaseType.linear));
        gameObject.SetActive(true);
    }

    public void Face_Back()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", start_face_position, "time", 1f, "easetype", iTween.EaseType.linear));
    }

    IEnumerator Face_move_back()
    {
        yield return new WaitForSeconds(5f);

        iTween.MoveTo(gameObject, iTween.Hash("position", start_face_position, "time", 1f, "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// Only closing HyperConnector.MC.SettingsMenu sends the indicator back; other menus are
    /// ignored.
    /// </summary>
    public void ForcedClose(Menu m)
    {
        if (m == HyperConnector.MC.SettingsMenu)
        {
            Face_Back();
        }
    }

    public void PlayAnimation()
    {
        Debug.Log("Animation Play");
        Anim.enabled = true;
        // The animator is enabled before the state is set so that the "state" value of 1 drives
        // its transitions.
        Anim.SetInteger("state", 1);
        Debug.Log(Anim.GetInteger("state"));
    }
}
