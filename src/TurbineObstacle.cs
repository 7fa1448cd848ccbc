/*
 * Any collider entering the trigger gets an impulse of 5 along the turbine's negative right axis.
 */
using UnityEngine;

public class TurbineObstacle : Obstacle 
{
	private void OnTriggerEnter(Collider col)
	{       
        DoDamadge(col);
	}

    protected override void DoDamadge(Collider col)
    {
        col.GetComponent<Rigidbody>().AddForce(-transform.right * 5f, ForceMode.Impulse);
    }
}
