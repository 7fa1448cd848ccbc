/*
 * Central UI hub for the scene. Buttons and keys call into it, and it forwards them to the
 * HyperConnector services for player, menus, sound, environment and game flow, while it writes
 * scores, money, bars and stars into the assigned UI elements. Start has to run first: it
 * subscribes to the money and score events, collects the ButtonActive children of the panels,
 * picks the ad key for the platform and starts Appodeal. The SavedFirstRun PlayerPrefs flag, set
 * by the start, back and exit handlers, decides which menu a closing shop or settings screen
 * returns to. Update runs its own raycast press and release for the project's Button components
 * and maps keyboard shortcuts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using AppodealAds.Unity.Api;

public class GUIController : MonoBehaviour {

	private PointerEventData _pointer;

	public Camera GUICamera;

	public Scrollbar[] Energy_bar_parts;
	public Scrollbar[] Health_bar_parts;
	public Image LifesProgressBar;
	public Image EnergyProgressBar;
	public Image LifesBonusProgressBar;

	public Text ScoreText;

	public Text MoneyIndicatorText;
	public Text MoneySessionText;
	public Text MoneyCount;
	public Text MoneyCountMainMenu;

	public Text ScoreSessionText;
	public Text ScoreSessionTextWin;
	public Text ScoreCountBest;

	public Text BestScoreMenu;
	public Text BestScoreLocationMenu;

	public GameObject AUnlocked;
	public GameObject AUnlocked_treasure;

	/// <summary>
	/// ShowStars colours these by index, so star 0 is lit first; the array is expected to hold
	/// three entries.
	/// </summary>
	public GameObject[] Stars = new GameObject[3];

	public GameObject SubstrateMenu;
	public GameObject HealthPanel;
	public GameObject EnergyPanel;
	public GameObject FeaturePanel;
	
	/// <summary>
	/// Start replaces this on iPhone and macOS players before it calls Appodeal.initialize, so the
	/// replacement is the key that gets used there.
	/// </summary>
	private string appKey = "APPODEAL_ANDROID_APP_KEY";

	private ButtonActive[] _healthButtons;
	private ButtonActive[] _energyButtons;
	private ButtonActive[] _featureButtons;

	//Substrates
	public GameObject SubstrateOfBottle;
	public GameObject SlowButton;
	public Text HelthCost;
	public Text EnergyCost;
	public Text BonusMenuSessionText;

	public GameObject ExitMenu;
	public GameObject ShopSpecialMenu;

	//Chest
	public Animator X2;

	public SelectQuard SelectableQuad;

	[HideInInspector]
	public ButtonActive[] ShopSpecialButton;
	public EventController Event;

	/// <summary>
	/// Set on mouse down in Update and kept until the mouse is released, so a release is matched
	/// against the button that was pressed.
	/// </summary>
	private Button _pushedButton;
	private RaycastHit _hit;

	public GameObject GetSlowAbilityText;

	public GameObject IOSRestorePurchaseButton;

	//Main Menu indication
	public Text ChestMainMenu_count;
	public Text CardMainMenu_count;
	public Text DistanceMainMenu_count;

	

	[HideInInspector]
	public float GUICameraHalfWidth;

	private CameraBlackout _cameraBlackout;

	public GameObject Fire;
	private CanvasGroup Fire_canv;

	public GameObject Techno;
	private CanvasGroup Techno_canv;

	public GameObject Jungle;
	private CanvasGroup Jungle_canv;

	public CameraBlackout CameraBlackout;

	private GUIElement_ _currentPopUp;

	private float[] EnBars_start_size = new float[3];
	private float[] HBars_start_size = new float[3];

	public GameObject BossButton;

	public GameObject PlayComplex; 

	public GameObject Pill;
	public GameObject PillButton;

	public CharacterNameSwitcher CSwitcher;

	public GameObject Buy_NoADS_Button;
	public GameObject Buy_AllShop_Button;

    public bool isDebugGUI = true;

    private string[] _prevElements = new string[10];

    void Start () {
		Appodeal.disableNetwork ("yandex");
		_pointer = new PointerEventData(EventSystem.current);
		// An orthographic camera's size is half its height, so multiplying by the aspect gives
		// half the width. For example, size 5 at 16:9 gives about 8.89 units.
		GUICameraHalfWidth = GUICamera.orthographicSize * GUICamera.aspect;
		// Both handlers are private and run only through these events. Each event raised
		// re-renders money or adds to the common score.
		Event.MoneyReciever += SetMoneySession;
		Event.ScoreReciever += EndSessionShowResult;
		// Collected once here; the Return*Buttons methods hand out these same arrays.
		_healthButtons = HealthPanel.GetComponentsInChildren<ButtonActive>();
		_energyButtons = EnergyPanel.GetComponentsInChildren<ButtonActive>();
		_featureButtons = FeaturePanel.GetComponentsInChildren<ButtonActive>();
		ShopSpecialButton = ShopSpecialMenu.GetComponentsInChildren<ButtonActive>();
		// Seeds every money label from stored data before any session money event arrives.
		SetMoneySession(HyperConnector.PLC.PlayerInfo.MoneyCount);
		// Must come after the feature buttons are collected, and it needs at least three of them.
		ClearFeatureButtons();
		PillButton.SetActive(false);
		HyperConnector.PLC.PlayerInfo.SetCharacterEquip();

        Debug.Log("Crystal is " + false);

        Appodeal.hide(Appodeal.BANNER);

        // firstRun is false only before the shop has been shown once. The flag is then set so
        // later starts skip this step.
        if (!HyperConnector.PLC.PlayerInfo.firstRun)
        {
            HyperConnector.MC.ShowMenu(HyperConnector.MC.Shop);
            HyperConnector.PLC.PlayerInfo.firstRun = true;
        }
       
        // Only Apple players get the restore purchases button and the alternate key; every other
        // platform hides the button.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            IOSRestorePurchaseButton.SetActive(true);
            appKey = "APPODEAL_IOS_APP_KEY"; 
        }
        else
        {            
            IOSRestorePurchaseButton.SetActive(false);
        }
        

		Appodeal.disableLocationPermissionCheck();
		// Interstitial and banner types are combined as a bit mask in one initialise call.
		Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.BANNER);
        // Runs on a coroutine because the purchase flags may not be written yet when Start runs.
        StartCoroutine(WaitPurchaseCheck());
    } 
    IEnumerator WaitPurchaseCheck()
    {
        // GetInt returns 0 for a missing key, so this waits frame by frame until something else
        // stores a nonzero PP.
        while (PlayerPrefs.GetInt("PP") == 0)
        {
            yield return new WaitForEndOfFrame();
        }
        if (PlayerPrefs.GetInt("NOADS") == 1)
        {
            DisableNoADSButton();
        }
        if(PlayerPrefs.GetInt("BUYALL") == 1)
        {
            DisableAllShopButton();
        } 
        yield return null;
    }


    public void ShowAPDBanner()
    {
        // A missing NOADS key also reads as 0, so ads show until a purchase stores 1.
        if (PlayerPrefs.GetInt("NOADS") == 0)
            Appodeal.show(Appodeal.BANNER_BOTTOM);
    }
    public void ShowAPDFullBanner()
    {
        if (PlayerPrefs.GetInt("NOADS") == 0)
            Appodeal.show(Appodeal.INTERSTITIAL);
    }
    public void DisableNoADSButton()
    {
        Buy_NoADS_Button.SetActive(false);
    }
    public void DisableAllShopButton()
    {
        // The button is dimmed to 30% alpha, not hidden, so it stays in place and clickable.
        Buy_AllShop_Button.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
    }
    public void CloseBanner()
    {
        Appodeal.hide(Appodeal.BANNER);
    }

	public void PitLordIconShow(Transform parent_menu)
	{
        
		// The CanvasGroups are fetched again on every call, so reassigning the icons takes effect
		// without a restart.
		Fire_canv = Fire.GetComponent<CanvasGroup>();
		Techno_canv = Techno.GetComponent<CanvasGroup>();
		Jungle_canv = Jungle.GetComponent<CanvasGroup>();
		Debug.Log(HyperConnector.ENV.CurrentLevelPrefab.WorldType);
		// Each boss world shares the icon of its normal world through fall-through. Only the
		// matching icon gets alpha 1 and is moved under the given menu.
		switch(HyperConnector.ENV.CurrentLevelPrefab.WorldType)
		{
		case WorldTypes.FireHell:

		case WorldTypes.FireHellBoss:

			Fire_canv.alpha = 1;
			Techno_canv.alpha = 0;
			Jungle_canv.alpha = 0;
			Fire.transform.SetParent(parent_menu);
			Fire.GetComponent<PilLordIndicator>().Init();

			break;
		case WorldTypes.TechnoHell: 

		case WorldTypes.TehnoHellBoss:

			Techno_canv.alpha = 1;
			Fire_canv.alpha = 0;
			Jungle_canv.alpha = 0;
			Techno.transform.SetParent(parent_menu);
			Techno.GetComponent<PilLordIndicator>().Init();

			break;
		case WorldTypes.Jungle: 

		case WorldTypes.JungleHellBoss:

			Jungle_canv.alpha = 1;
			Fire_canv.alpha = 0;
			Techno_canv.alpha = 0;
			Jungle.transform.SetParent(parent_menu);
			Jungle.GetComponent<PilLordIndicator>().Init();

			break;
		// Any other world type hides all three icons and leaves their parents unchanged.
		default:

			Fire_canv.alpha = 0;
			Techno_canv.alpha = 0;
			Jungle_canv.alpha = 0;

			break;
		}

	}
	public void PressMainStart()
	{
		// 1 marks that the player has left the start screen, so closing shop or settings returns
		// to level choice instead.
		PlayerPrefs.SetInt("SavedFirstRun" , 1);
		HyperConnector.MC.ShowMenu(HyperConnector.MC.LevelChoice);
	}
	public void BackToStartMenu()
	{
		PlayerPrefs.SetInt("SavedFirstRun" , 0);
		HyperConnector.MC.ShowMenu(HyperConnector.MC.StartGame);
	}
	public void BackToLevelChoice()
	{
		
		Appodeal.hide(Appodeal.BANNER);
		HyperConnector.PLC.PlayerInfo.reload_level = false;
		// Restores normal time in case pause had stopped it, before the scene reload.
		Time.timeScale = 1;
		PlayerPrefs.SetInt("SavedFirstRun" , 1);
		HyperConnector.PLC.PlayerInfo.ShowLastDiedPos = false;
		// Saves player data before the reload, so the flags just cleared persist.
		HyperConnector.PLC.PlayerInfo.Serialize();
		HyperConnector.SND.PlayMusic(HyperConnector.MC.LevelChoice);
		HyperConnector.GFC.ResetLevel();
		// Reloads the current scene to reset it instead of switching scenes.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void PlayNextLevel()
	{
		StartCoroutine(PlayeNextDelay());
	}
	private IEnumerator PlayeNextDelay()
	{
		// The 0.4 s delay lets the press feedback play before the next level starts.
		yield return new WaitForSeconds(0.4f);
		Appodeal.hide(Appodeal.BANNER);
		HyperConnector.GFC.PlayNextLevel();
	}

	public void TouchButton()
	{
		HyperConnector.PLC.CharacterController_.DisControll();
	}

	public void Restart()
	{
		Appodeal.hide(Appodeal.BANNER);
		HyperConnector.GFC.Restart();
	}
	public void Close_Shop_Settings_Achive_menu()
	{
		// GetInt gives 0 when the key was never set, which takes the start menu branch.
		int isFirst = PlayerPrefs.GetInt("SavedFirstRun");
		Debug.Log("FIRSSTTTT " + isFirst);
		if( isFirst == 1)
		{
			if(HyperConnector.PLC.PlayerInfo.reload_level)
			{
				HyperConnector.MC.ShowMenu(HyperConnector.MC.MainMenu);
				Show_ind_text();
			}
			else
			{
				HyperConnector.MC.ShowMenu(HyperConnector.MC.LevelChoice);
				
				// Hides the cage that OpenShop shows when no level reload is pending.
				HyperConnector.ENV.ShowChainCage(false);
			}
		}
		else
		{
			
			HyperConnector.MC.ShowMenu(HyperConnector.MC.StartGame);
		}
		HyperConnector.PLC.PlayerInfo.Serialize();
	}

	//Get ability slow message
	public void ShowGetAbilityText(string text , Transform parent)
	{
		GetSlowAbilityText.SetActive(true);
		GetSlowAbilityText.transform.SetParent(parent);
		GetSlowAbilityText.GetComponentInChildren<Text>().text = text;
		GetSlowAbilityText.GetComponent<Animator>().CrossFade("Show" , 0.1f);

	}
	
	public void ShowStars(int count)
	{
		// Stars with index below count go white, the rest gray. For example, count 2 lights stars
		// 0 and 1 and grays star 2; 0 grays all, and any count of three or more lights all.
		for(int i = 0 ; i < Stars.Length ; i++)
		{
			if(i+1 <= count)
			{
				Stars[i].GetComponent<Image>().color = Color.white;
			}
			else
			{
				Stars[i].GetComponent<Image>().color = Color.gray;
			}
		}
	}
	
	public void OpenShop()
	{
		// The chain cage is shown only when the shop is opened outside a pending level reload;
		// Close_Shop_Settings_Achive_menu hides it again on the level choice path.
		if(!HyperConnector.PLC.PlayerInfo.reload_level)
			HyperConnector.ENV.ShowChainCage(true);
		HyperConnector.MC.ShowMenu(HyperConnector.MC.Shop);
	}
	
	public void ShowFullBestScore()
	{
		//Вывод в меню выбора локации
		BestScoreLocationMenu.text = ScoreCountBest.text.ToString();
		//Вывод в главном меню
        if(HyperConnector.PLC.PlayerInfo.ScoreCommon >= 999999)
        {
            BestScoreMenu.text = "∞";
        }
        else
        {
            BestScoreMenu.text = HyperConnector.PLC.PlayerInfo.ScoreCommon.ToString();
        }
	}
	
	public void SubstrateBottle(bool value)
	{
		SubstrateOfBottle.SetActive(value);
	}
	
	public void ShowEnHealBars()
	{
		// The base sizes are reset on every call, so repeated calls don't compound the growth
		// below.
		Energy_bar_parts[0].size = 0.25f;
		Energy_bar_parts[1].size = 0.025f;
		Energy_bar_parts[2].value = 0.15f;
		
		// Each part moves (bought + 2) tenths of its remaining gap to 1, read back through
		// HyperConnector.GUI. From base 0.25 with 0 bought: 0.25 + 2 × 0.75 / 10 = 0.4. With 8
		// bought, the gap term is 10/10 and the part reaches 1.
		Energy_bar_parts[0].size = HyperConnector.GUI.Energy_bar_parts[0].size + (HyperConnector.PLC.PlayerInfo.GetEnergyBought() + 2) * (1 - HyperConnector.GUI.Energy_bar_parts[0].size)/ 10;
		Energy_bar_parts[1].size = HyperConnector.GUI.Energy_bar_parts[1].size + (HyperConnector.PLC.PlayerInfo.GetEnergyBought() + 2) * (1 - HyperConnector.GUI.Energy_bar_parts[1].size)/ 10;
		Energy_bar_parts[2].value = HyperConnector.GUI.Energy_bar_parts[2].value + (HyperConnector.PLC.PlayerInfo.GetEnergyBought() + 2) * (1 - HyperConnector.GUI.Energy_bar_parts[2].value)/ 10;

		Debug.Log("HealthBought =    " + HyperConnector.PLC.PlayerInfo.GetHealthBought().ToString());
		Debug.Log("EnergyBought =    " + HyperConnector.PLC.PlayerInfo.GetEnergyBought().ToString());
		
		Health_bar_parts[0].size = 0.539f;
		Health_bar_parts[1].size = 0.101f;
		Health_bar_parts[2].value = 0.4f;
		
		// Same rule for health. From 0.539 with 0 bought: 0.539 + 2 × 0.461 / 10 ≈ 0.631.
		Health_bar_parts[0].size = HyperConnector.GUI.Health_bar_parts[0].size + (HyperConnector.PLC.PlayerInfo.GetHealthBought() + 2) * (1 - HyperConnector.GUI.Health_bar_parts[0].size)/ 10;
		Health_bar_parts[1].size = HyperConnector.GUI.Health_bar_parts[1].size + (HyperConnector.PLC.PlayerInfo.GetHealthBought() + 2) * (1 - HyperConnector.GUI.Health_bar_parts[1].size)/ 10;
		Health_bar_parts[2].value = HyperConnector.GUI.Health_bar_parts[2].value + (HyperConnector.PLC.PlayerInfo.GetHealthBought() + 2) * (1 - HyperConnector.GUI.Health_bar_parts[2].value)/ 10;
	}
	
	public void Hide_ind_text()
	{
		DistanceMainMenu_count.gameObject.SetActive(false);
		MoneyCountMainMenu.gameObject.SetActive(false);
	}
	public void Show_ind_text()
	{
		DistanceMainMenu_count.gameObject.SetActive(true);
		MoneyCountMainMenu.gameObject.SetActive(true);
	}

	public void OpenTreasureMenu()
	{
		HyperConnector.SND.PlaySound("result", 0);
	}
	
	
	public void ClearFeatureButtons()
	{
		// All three feature buttons are set to their pushed state and locked, then only the first
		// is unlocked.
		for(int i = 0 ; i < 3 ; i ++)
		{
			_featureButtons[i].SetButtonActivePush(true);
			_featureButtons[i].SetInteractible(false);
		}
		_featureButtons[0].SetInteractible(true);
	}
	
	public float GetHBars_start_size(int index)
	{
		return HBars_start_size[index];
	}
	public float GetEnBars_start_size(int index)
	{
		return EnBars_start_size[index];
	}
	
	private void SetMoneySession(int count)
	{
		// The count argument is not read; session and total money come from PLC and PlayerInfo.
		MoneySessionText.text = HyperConnector.PLC.MoneyInSession.ToString();
		MoneyCount.text = HyperConnector.PLC.PlayerInfo.MoneyCount.ToString();
		MoneyCountMainMenu.text = HyperConnector.PLC.PlayerInfo.MoneyCount.ToString();
		MoneyIndicatorText.text = HyperConnector.PLC.MoneyInSession.ToString();
	}
	public void Play(Menu menu)
	{
		ShowEnHealBars();
		Appodeal.hide(Appodeal.BANNER);
		// Bars are sized at once, but the game starts only after the 0.7 s delay in PlayCoroutine.
		StartCoroutine(PlayCoroutine(menu));
		
	}
	public void MoveLeft()
	{
		HyperConnector.PLC.CharacterController_.PhysicalController.Move(Vector3.left , true);
	}
	public void MoveRight()
	{
		HyperConnector.PLC.CharacterController_.PhysicalController.Move(Vector3.right, true);
	}
	public void MoveLeftF()
	{
		HyperConnector.PLC.CharacterController_.PhysicalController.Move(Vector3.left , false);
	}
	public void MoveRightF()
	{
		HyperConnector.PLC.CharacterController_.PhysicalController.Move(Vector3.right, false);
	}
	
	public void UsePower()
	{
		HyperConnector.SND.PlaySound("buy_energy", 0);
		HyperConnector.PLC.CharacterController_.UsePower();
		HyperConnector.TC.UsePowerReciever_I();
	}
	
	public void UseBottle()
	{
		// Drinking needs at least one remaining life.
		if(HyperConnector.PLC.CharacterController_.CurrentLifes > 0)
		{
			HyperConnector.PLC.CharacterController_.DrinkBottle();
		}
	}
	public void SwitchLocation()
	{
		HyperConnector.ENV.SwitchLocation(true);
	}
	public void EnableSubstrate(bool value)
	{
		SubstrateMenu.SetActive(value);
	}
	public void DisplayLifes(float persent)
	{
		// fillAmount expects a fraction from 0 to 1, so 0.5 fills half the bar.
		LifesProgressBar.fillAmount			= persent;
	}
	public void SetBonusTimer(bool value)
	{
		// Toggles the grandparent of the bonus bar, which hides the whole bonus timer group.
		LifesBonusProgressBar.transform.parent.transform.parent.gameObject.SetActive(value);
	}
	public void DisplayTimesBonus(float persent)
	{
		LifesBonusProgressBar.fillAmount			= persent;
	}
	public void DisplayEnergy(float persent)
	{
		EnergyProgressBar.fillAmount		= persent;
	}
	
	public void DisplayScore()
    {
        ScoreText.text = HyperConnector.PLC.PlayerInfo.current_level_score.ToString();
		BonusMenuSessionText.text = HyperConnector.PLC.PlayerInfo.current_level_score.ToString();
    }
	
	public void DisplayMoney(int number)
	{
		// The number argument is not read; the label shows the stored money total.
		MoneyIndicatorText.text = HyperConnector.PLC.PlayerInfo.MoneyCount.ToString();
	}
	
	public void ShowEndLevelScore()
	{
		ScoreSessionTextWin.text = HyperConnector.PLC.PlayerInfo.current_level_score.ToString();
	}

	public void SetSlowButton(bool value)
	{
		// UnityEngine.UI.Button is named in full because Button alone is the project's own class,
		// used in Update.
		SlowButton.GetComponent<UnityEngine.UI.Button>().interactable = value;
		if(value)
		{
			SlowButton.transform.GetChild(0).GetComponent<Image>().color = Color.white;
		}
		else
		{
			SlowButton.transform.GetChild(0).GetComponent<Image>().color = new Color(1,1,1, 0.3f);
		}
	}
	
	
	public void ShowBestLevelScore()
	{
		if(HyperConnector.ENV.CurrentLevelPrefab != null)
        {
			PlayerData info = HyperConnector.PLC.PlayerInfo;
			WorldTypes world = HyperConnector.ENV.CurrentLevelPrefab.WorldType;
			// Takes the larger of the current score and the stored best for the world. For
			// example, current 120 and BestScoreFire 300 shows 300. Boss worlds have no stored
			// best here, so they show the current score.
			ScoreCountBest.text = Mathf.Max(info.current_level_score, world == WorldTypes.FireHell ? info.BestScoreFire : world == WorldTypes.TechnoHell ? info.BestScoreTechno : world == WorldTypes.Jungle ? info.BestScoreJungle : 0).ToString();
        }
			
	}
	
	private void EndSessionShowResult(int count)
	{
		ScoreSessionText.text = count.ToString();
		ScoreSessionTextWin.text = count.ToString();
		ShowBestLevelScore();
		// Accumulates on every score event, so two events for one session add the score twice.
		HyperConnector.PLC.PlayerInfo.ScoreCommon += count;
		// Unlike ShowFullBestScore, this shows the raw total without the infinity cap.
		BestScoreMenu.text = HyperConnector.PLC.PlayerInfo.ScoreCommon.ToString();
	}
	public void DisableShards()
	{
		// Locks the boss button before the event controller disables the shards.
		BossButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
		HyperConnector.EV.DisableShards_I();
	}
	
	public ButtonActive[] ReturnHealthButtons()
	{
		return _healthButtons;
	}
	
	public ButtonActive[] ReturnEnergyButtons()
	{
		return _energyButtons;
	}
	public ButtonActive[] ReturnFeatureButtons()
	{
		return _featureButtons;
	}
	
	private IEnumerator PlayCoroutine(Menu menu)
	{
		// The 0.7 s delay runs before the start sound, game start, menu change and music.
		yield return new WaitForSeconds(0.7f); 
		HyperConnector.SND.PlaySound("press_start" , 0);
		HyperConnector.PLC.StartGame();
		HyperConnector.MC.ShowMenu(menu);
		HyperConnector.SND.PlayMusic(menu);
	}
	public void Exit()
	{
		// Resetting the flag makes the next launch behave as if the start screen was never left.
		PlayerPrefs.SetInt("SavedFirstRun" , 0);
		Application.Quit();
	}
	public void DisplayExitMenu(bool value)
	{
		// The exit menu's Animator drives opening and closing from the IsOpen bool.
		ExitMenu.GetComponent<Animator>().SetBool("IsOpen" , value);
	}


    void Update()
    {

		// Clicks are hit-tested with physics colliders instead of the EventSystem, by casting
		// along +z from the pointer's world position on the GUI camera.
		if (Input.GetMouseButtonDown (0)) 
		{
			Vector3 worldPosition = GUICamera.ScreenToWorldPoint (Input.mousePosition);
			if (Physics.Raycast (worldPosition, Vector3.forward, out _hit)) 
			{
				
				if(_hit.collider.gameObject.GetComponent<Button>() != null)
				{
					_pushedButton = _hit.collider.gameObject.GetComponent<Button>();
					_pushedButton.PushDownAction();
				}
			}
		}

		if (Input.GetMouseButtonUp (0) && _pushedButton != null) 
		{
			Vector3 worldPosition = GUICamera.ScreenToWorldPoint (Input.mousePosition);
			if (Physics.Raycast (worldPosition, Vector3.forward, out _hit)) 
			{
				// Confirms the press only when the pointer is released over the same button.
				// Releasing elsewhere, or over nothing, sends false.
				if(_hit.collider.gameObject.GetComponent<Button>() != null && _hit.collider.gameObject.GetComponent<Button>() == _pushedButton)
				{
					_pushedButton.PushUpAction(true);
				}
				else
				{
					_pushedButton.PushUpAction(false);
				}
				
			}
			else
			{
				_pushedButton.PushUpAction(false);
			}
			
			// Cleared so each press produces exactly one release call.
			_pushedButton = null;
		}
		
		
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape quits only from the start menu; other menus ignore it.
			if(HyperConnector.MC.CurrentMenu == HyperConnector.MC.StartGame)
			{
				HyperConnector.BC.StopGameplay();
				Exit();
			}
		}
		if(Input.GetKeyDown(KeyCode.R))
		{
			HyperConnector.GFC.Restart();
		}
		// Unlike UsePower, this shortcut does not notify HyperConnector.TC.
		if(Input.GetKeyDown(KeyCode.Z))
		{
			HyperConnector.SND.PlaySound("buy_energy", 0);
			HyperConnector.PLC.CharacterController_.UsePower();
		}
		if(Input.GetKeyDown(KeyCode.X))
		{
			// The sound plays before the lives check, so it is heard even when no bottle is drunk.
			HyperConnector.SND.PlaySound("heath_botl_use" , 0);
			if(HyperConnector.PLC.CharacterController_.CurrentLifes > 0)
			{
				UseBottle();
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Space))
		{
			// Menus are matched by GameObject name here, not by reference.
			if(HyperConnector.MC.CurrentMenu.name == "MainMenu")
			{
				Play(HyperConnector.MC.GameMenu);
			}
			if(HyperConnector.MC.CurrentMenu.name == "EndSession")
			{
				Restart();
			}
				
		}
		
	}
	
	private void DetectButton(string button_name , bool isDetectForDown)
	{
		// Forwards a press or a confirmed release to the named child only while its GUIElement_ is
		// displayed.
		if(transform.FindChild(button_name).GetComponent<GUIElement_>().isDisplayed)
		{
			if(isDetectForDown)
				transform.FindChild(button_name).GetComponent<Button>().PushDownAction();
			else
				transform.FindChild(button_name).GetComponent<Button>().PushUpAction(true);
		}
	}

	public void SwitchToggle()
	{
		switch(HyperConnector.ENV.CurrentLevelPrefab.WorldType)
		{
		case WorldTypes.FireHell:
			break;
		case WorldTypes.TechnoHell:
			break;
		case WorldTypes.Jungle:
			break;
		}
	}

	public void PauseButton()
	{
		HyperConnector.MC.ShowMenu(HyperConnector.MC.SettingsMenu);
		HyperConnector.GUI.ShowAPDBanner();
		HyperConnector.BC.StopGameplay();
		// Gameplay is stopped before time is paused; the banner respects NOADS through
		// ShowAPDBanner.
		HyperConnector.BC.TimePause();
	}

	public void Feedback()
	{
		string email = "feedback@game-studio.example";
		string subject = MyEscapeURL("Feedback");
		string body = MyEscapeURL(string.Empty);
		// Builds a mailto link with an escaped subject and an empty body, then hands it to the OS.
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	private string MyEscapeURL(string url)
	{
		// EscapeURL writes spaces as '+', which mail clients can show literally in mailto links,
		// so they are turned into %20.
		return WWW.EscapeURL(url).Replace("+", "%20");
	}
}
