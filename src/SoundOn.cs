/*
 * Plays the object's AudioSource, if it has one, half a second after the object starts.
 */
using UnityEngine;
using System.Collections;

public class SoundOn : MonoBehaviour {

    void Start()
    {
        StartCoroutine(EnableSound());
    }

    IEnumerator EnableSound()
    {
        AudioSource obstacleSource = gameObject.GetComponent<AudioSource>();
        yield return new WaitForSeconds(0.5f);
        if (obstacleSource != null)
        {
            obstacleSource.Play();
        }

    }
}
