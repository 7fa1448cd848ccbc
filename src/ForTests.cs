/*
 * Unity component whose per-frame Update callback has an empty body.
 */
using UnityEngine;

public class ForTests : MonoBehaviour {

    void Update()
    {
    }
}
