using UnityEngine;

/// <summary>
/// Turns an obstacle about z while isRotating; ObjectDisabler stops it off screen.
/// </summary>
public class RotationController : MonoBehaviour
{
	public float Speed = 90;
	public bool isRotating = true;

	void Update()
	{
		if (isRotating)
			transform.Rotate(0, 0, Speed * Time.deltaTime);
	}
}
