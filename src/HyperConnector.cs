using UnityEngine;

/// <summary>
/// Static links to the scene's controllers, so scripts reach each other without inspector wiring.
/// Init runs in PlayerController.Awake on every scene load and finds them anew.
/// </summary>
public static class HyperConnector
{
	public static PlayerController PLC;
	public static GUIController GUI;
	public static SoundController SND;
	public static EnviromentController ENV;
	public static EventController EV;
	public static MenuController MC;
	public static BonusController BC;
	public static TrainingController TC;
	public static Shop SHOP;
	public static LoaclizationController LC;
	public static GameFlowController GFC;
	public static GoogleAnalyticsV3 GAV;
	public static CameraTremor CTR;
	public static RepliceController RC;

	public static void Init()
	{
		PLC = Object.FindObjectOfType<PlayerController>();
		GUI = Object.FindObjectOfType<GUIController>();
		SND = Object.FindObjectOfType<SoundController>();
		EV = Object.FindObjectOfType<EventController>();
		MC = Object.FindObjectOfType<MenuController>();
		BC = Object.FindObjectOfType<BonusController>();
		TC = Object.FindObjectOfType<TrainingController>();
		SHOP = Object.FindObjectOfType<Shop>();
		GFC = Object.FindObjectOfType<GameFlowController>();
		GAV = Object.FindObjectOfType<GoogleAnalyticsV3>();
		CTR = Object.FindObjectOfType<CameraTremor>();
		RC = Object.FindObjectOfType<RepliceController>();
		LC = new LoaclizationController();
		// The main environment is the one marked in the scene; sub-levels are made later.
		foreach (EnviromentController env in Object.FindObjectsOfType<EnviromentController>())
		{
			if (env.IsMainEnviroment)
				ENV = env;
		}
	}
}
