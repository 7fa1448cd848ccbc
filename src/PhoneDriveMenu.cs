/*
 * Settings screen that chooses between touch and accelerometer steering. It reads and writes the
 * sensitivity and the mode in HyperConnector.PLC.PlayerInfo, and dims or locks the controls that
 * don't apply to the chosen mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneDriveMenu : Menu
{
    public Slider Sensivity;
    public CanvasRenderer Touch,Acc, textSensivity;

    bool open = false;

	// Use this for initialization
	void Start () {
        Sensivity.value = HyperConnector.PLC.PlayerInfo.AcseleratorSensivity;
        SetWindowActive();
        open = IsOpen;
	}

    public void SensivityChange(float value)
    {
        HyperConnector.PLC.PlayerInfo.AcseleratorSensivity = value;
    }
    public void SetDrive(bool value)
    {
        HyperConnector.PLC.PlayerInfo.UseAcselerator = value;
        SetWindowActive();
    }

    private void SetWindowActive()
    {
        Debug.Log("enable acc is: "+HyperConnector.PLC.PlayerInfo.UseAcselerator);
        if (HyperConnector.PLC.PlayerInfo.UseAcselerator)
        {
            Acc.SetAlpha(1);
            Touch.SetAlpha(0);
            textSensivity.SetAlpha(1);
            Sensivity.interactable = true;
        }
        else
        {
            Acc.SetAlpha(0);
            Touch.SetAlpha(1);
            // In touch mode the sensitivity label stays half visible and the slider is locked.
            textSensivity.SetAlpha(0.5f);
            Sensivity.interactable = false;

        }
    }

    public new void Update()
    {
        // Calls Menu.Update so the CanvasGroup gating still runs, since this method hides it.
        base.Update();
        if (IsOpen != open)
        {
            SetWindowActive();
            open = IsOpen;
        }
    }
}
