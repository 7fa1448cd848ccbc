/*
 * Pickup that fires once when a collider tagged "Player" or "Head" enters. It removes its own
 * collider, runs the subclass effect in DoGoods, then shrinks itself and its parent's sprites
 * away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Goods : MonoBehaviour
{
	private bool enable_col = true;

	private void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player" || col.tag == "Head")
		{
			// The flag blocks repeat triggers, because Unity's Destroy takes effect only at the
			// end of the frame.
			if (enable_col)
			{
				Destroy(gameObject.GetComponent<Collider>());

				if (!gameObject.GetComponent<Collider>())
                    Debug.Log("no collider");

                // With the character controller disabled, the effect is skipped but the pickup
                // still vanishes.
                if (HyperConnector.PLC.CharacterController_.enabled)
                    DoGoods();

                enable_col = false;

				StartCoroutine(ScaleCorutine());
			}
		}
	}

	protected virtual void DoGoods()
	{
	}

	private IEnumerator ScaleCorutine()
	{
		foreach (SpriteRenderer r in transform.parent.GetComponentsInChildren<SpriteRenderer>())
			iTween.ScaleTo(r.gameObject, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.3f, "easetype", iTween.EaseType.linear));

		// This loses 0.1 per frame, so a scale of 1 takes about ten frames and the loop ends once
		// x is at or below zero.
		while (transform.localScale.x > 0)
		{
			transform.localScale = new Vector3(transform.localScale.x - 0.1f, transform.localScale.y - 0.1f, transform.localScale.z - 0.1f);
			yield return new WaitForEndOfFrame();
		}
	}
}
