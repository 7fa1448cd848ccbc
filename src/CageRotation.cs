/*
 * Turns the object 30 degrees further about its local Z axis, once, at startup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CageRotation : MonoBehaviour
{
	private IEnumerator Start()
	{
        // The turn waits until the end of the first frame.
        yield return new WaitForEndOfFrame();
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z  + 30);
	}

}
