/*
 * Sets isPlayerInsideJaws when a collider whose BodyPart is marked as the body enters this
 * trigger; nothing here ever clears the flag.
 */
using UnityEngine;

public class WurmCatchDetector : MonoBehaviour
{
    public WurmObstacle WurmScript;

    [HideInInspector]
    public bool isPlayerInsideJaws;

    void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<BodyPart>() != null)
        {
            if (col.GetComponent<BodyPart>().Part == BodyParts.Body)
            {
                isPlayerInsideJaws = true;

                if (WurmScript.IsPlayerCatched == false && WurmScript.IsAttacking == false)
                {
                }
            }
        }
    }

}
