/*
 * Moves this object's RectTransform onto one of the Buttons, the first one at Start, to mark a
 * selection. Any index given to SetPosition must lie within Buttons.
 */
using UnityEngine;

public class SelectQuard : MonoBehaviour {

    public  RectTransform [] Buttons;

	// Use this for initialization
	void Start () {
        transform.GetComponent<RectTransform>().localPosition = Buttons[0].localPosition;
	}
	
	public void SetPosition(int number)
    {
        transform.GetComponent<RectTransform>().localPosition = Buttons[number].localPosition;
    }
}
