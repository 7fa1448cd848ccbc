using UnityEngine;

/// <summary>
/// An obstacle that emits its particles every Interval seconds while enabled; ObjectDisabler
/// switches it off screen.
/// </summary>
public class EmmitterObstacle : Obstacle
{
	public float Interval = 2;

	private float _time;

	void Update()
	{
		_time += Time.deltaTime;
		if (_time >= Interval)
		{
			_time = 0;
			GetComponent<ParticleSystem>().Play();
		}
	}
}
