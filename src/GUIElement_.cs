/*
 * Slides a GUI object horizontally on or off screen, either at once or by an iTween move at speed
 * 60. The shift is half the object's renderer width plus the camera half width plus 3, or 50 with
 * no renderer, so the object fully leaves view. For example, width 4 with half width 8.89 gives
 * 13.89.
 */
using UnityEngine;

public class GUIElement_ : MonoBehaviour {

	[HideInInspector]
	public  bool isDisplayed;
	
	private float _hideOffset = 3.0f;
	private float _hideSpeed = 60;
	
	public void Display(bool isDisplay , bool isImmediately)
	{
		isDisplayed = isDisplay;
	
		GameObject obj = gameObject;
		float delta;
		
		float horizontalOffesetX; //смещение по горизонтали
		
		if(obj.GetComponent<Renderer>() != null)
			horizontalOffesetX = obj.GetComponent<Renderer>().bounds.size.x / 2 + HyperConnector.GUI.GUICameraHalfWidth + _hideOffset;
		else
			horizontalOffesetX = 50;
		
		// Objects at or right of centre move left to show and right to hide; objects left of
		// centre do the reverse. Each call shifts again, whatever isDisplayed already was.
		if(obj.transform.position.x >= -0.00005f)
		{
			if(isDisplay)
				delta = -horizontalOffesetX;
			else
				delta = horizontalOffesetX;
		}
		else
		{
			if(isDisplay) 
				delta = horizontalOffesetX;
			else 
				delta = -horizontalOffesetX;
		}
		
		if(isImmediately)
		{
			obj.transform.position = new Vector3(obj.transform.position.x + delta , obj.transform.position.y , obj.transform.position.z);
			OnDisplayEnd();
			return;
		}
		
		
		iTween.MoveTo(obj , iTween.Hash(
									"x"			, obj.transform.position.x + delta,
									"speed"		, _hideSpeed,
									"easetype"	, iTween.EaseType.linear,
									"oncomplete", "OnDisplayEnd",
									"oncompletetarget" , gameObject));
		
	}
	
	private void OnDisplayEnd()
	{
	}
}
