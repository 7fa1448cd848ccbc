using UnityEngine;

/// <summary>
/// The game's own button, pressed by GUIController's raycast taps: PushDownAction on the press,
/// PushUpAction on the release, true when released on the same button. A click reaches PushUpCall
/// and onClick while the button is enabled and interactable.
/// </summary>
public class Button : UnityEngine.UI.Button
{
	private const float _PRESSED_SCALE = 0.9f;

	private bool _isPushed;

	public void PushDownAction()
	{
		if (_isPushed)
			return;
		_isPushed = true;
		transform.localScale *= _PRESSED_SCALE;
	}

	public void PushUpAction(bool isClick)
	{
		if (_isPushed)
		{
			_isPushed = false;
			transform.localScale /= _PRESSED_SCALE;
		}
		if (isClick && enabled && interactable)
		{
			PushUpCall();
			onClick.Invoke();
		}
	}

	protected virtual void PushUpCall()
	{
	}
}
