using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop button with two looks: active (on sale, can be pushed) or pushed (bought).
/// </summary>
public class ButtonActive : MonoBehaviour
{
	public Sprite ActiveSprite;
	public Sprite PushedSprite;
	[HideInInspector]
	public bool IsActive = true;

	public void SetButtonActivePush(bool isActive)
	{
		IsActive = isActive;
		GetComponent<Image>().sprite = isActive ? ActiveSprite : PushedSprite;
		SetInteractible(isActive);
	}

	public void SetInteractible(bool value)
	{
		GetComponent<UnityEngine.UI.Button>().interactable = value;
	}
}
