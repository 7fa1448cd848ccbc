/*
 * Base obstacle holding a Damadge value. Init, run from Start, sets any AudioSource's pitch to 1
 * over the x scale, so a scale of 2 gives a pitch of 0.5.
 */
using UnityEngine;
 
public class Obstacle : WallObject {

    public int Damadge = 0;

	void Start ()
    {
        Init();
	}

    protected virtual void Init()
    {
        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().pitch = 1 / transform.lossyScale.x;
        }
    }

    protected virtual void DoDamadge(Collider col)
    {
        Debug.Log(name + " Do Damadge!");
    }
}
