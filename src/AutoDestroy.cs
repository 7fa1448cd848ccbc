/*
 * Destroys its game object after TimeToDestroy seconds, plus the attached particle system's
 * duration when one exists.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroy : MonoBehaviour
{
    public float TimeToDestroy = 1f;

    IEnumerator Start()
    {
        if(GetComponent<ParticleSystem>() != null)
        {
            TimeToDestroy += GetComponent<ParticleSystem>().duration;
        }

        yield return new WaitForSeconds(TimeToDestroy);

        Destroy(gameObject);
    }
}
