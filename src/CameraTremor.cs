using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera it sits on for a moment when the character is hurt.
/// </summary>
public class CameraTremor : MonoBehaviour
{
	public float Duration = 0.3f;
	public float Amplitude = 0.2f;

	private bool _isShaking;

	public void StartTremor()
	{
		if (!_isShaking)
			StartCoroutine(TremorCoroutine());
	}

	private IEnumerator TremorCoroutine()
	{
		_isShaking = true;
		Vector3 origin = transform.localPosition;
		for (float t = 0; t < Duration; t += Time.deltaTime)
		{
			transform.localPosition = origin + Random.onUnitSphere * Amplitude;
			yield return null;
		}
		transform.localPosition = origin;
		_isShaking = false;
	}
}
