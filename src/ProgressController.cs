/*
 * Drives a slider from how far the character has fallen since the level began. The start height is
 * captured when the game menu is shown, and the total distance is its gap to the level's low
 * point.
 */
using UnityEngine;

public class ProgressController : MonoBehaviour {
	
	//Общая дистанция локации
	private float _commonDistance = 0;
	//Точка начала 
	private float _pointIfStartLevel = 0;
	
	
	
	public UnityEngine.UI.Slider Progress;
	// Use this for initialization
	void Start () 
	{
		HyperConnector.EV.MenuChangeRecieve += CalculateDistance;
	}
	
	private void CalculateDistance(Menu m)
	{
		if(m == HyperConnector.MC.GameMenu)
		{
			if(_pointIfStartLevel == 0)
				_pointIfStartLevel = HyperConnector.PLC.CharacterController_.ControllRigidbody.position.y;
			_commonDistance = Mathf.Abs(HyperConnector.ENV.LowPointOfLevel - _pointIfStartLevel);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Gives a percentage. For example, starting at 0 with a low point of -200, y = -50 gives
		// 25.
		Progress.value = Mathf.Abs((HyperConnector.PLC.CharacterController_.ControllRigidbody.position.y - _pointIfStartLevel)/_commonDistance * 100);
	}
}
