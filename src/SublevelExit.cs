/*
 * When the player's Body part touches this exit, it moves the camera and character to the
 * SublevelEnter found under the main obstacles and reactivates the environment. It then stops
 * every character rigidbody and destroys the sublevel.
 */
using UnityEngine;
using System.Collections;

public class SublevelExit : MonoBehaviour 
{
	private void OnTriggerEnter(Collider col)
	{
        if (col.gameObject.GetComponent<BodyPart>() != null)
        {
            if (col.gameObject.GetComponent<BodyPart>().Part == BodyParts.Body)
            {
			
			    StartCoroutine(ExitSublevelCorutine());
			
			    // The collider is disabled right after the coroutine starts, so the exit runs
			    // once.
			    GetComponent<Collider>().enabled = false;
            }
        }
	}

	private IEnumerator ExitSublevelCorutine()
	{
        SublevelEnter w = HyperConnector.ENV.ObstaclesTransform.GetComponentInChildren<SublevelEnter>();
        HyperConnector.SND.PlaySound("tube", 0, true);
        
		if (w != null)
		{
            yield return new WaitForEndOfFrame();
            Vector3 enter_pos = w.EnterPoint.position;
            Transform c_t = Camera.main.transform;
            c_t.parent = HyperConnector.ENV.EnviromentTransform;
            // The camera is parented to the environment and placed 14.18 units back on z from its
            // origin.
            c_t.transform.localPosition = new Vector3(0, 0, -14.18f);
            HyperConnector.PLC.CharacterController_.MoveCharacter(enter_pos);
		    HyperConnector.ENV.ActiveEnviroment(true);
            foreach (Rigidbody r in HyperConnector.PLC.CharacterController_.GetComponentsInChildren<Rigidbody>())
            {
                r.velocity = Vector3.zero;
            }
            // Destroy failures are caught and logged, and Sublevel is cleared only when both
            // Destroy calls return without throwing.
            try
            {
                Destroy(HyperConnector.ENV.Sublevel.ObstaclesTransform);
                Destroy(HyperConnector.ENV.Sublevel.gameObject);
                HyperConnector.ENV.Sublevel = null;
            }
            catch
            {
                Debug.Log("Cant'destroy Sublevel");
            }
		}
		else
		{
			Debug.LogWarning("No sublevel exit on main enviroment!");
		}        
	}
}
