/*
 * Damages a boss tentacle once per activation: a trigger hit on a tentacle part costs its tentacle
 * one point.
 */
using UnityEngine;

public class BossFlameThrower : MonoBehaviour
{

    private void OnEnable()
    {
        GetComponent<Collider>().enabled = true;
    }

    private void OnTriggerEnter(Collider col)
    {
        TentaclePart tentaclePart = col.gameObject.GetComponent<TentaclePart>();
        if (tentaclePart != null)
        {
            Debug.Log("Do Damadge!");
            tentaclePart.BossTentacle.DoDamadge(1);
            // Turning the collider off stops repeat hits until the object is enabled again.
            GetComponent<Collider>().enabled = false;
        }
    }
}
