/*
 * Holds the player's progress, settings and per-character data in flat fields, and moves them to
 * and from XML files. Deserialize loads a list of profiles plus physics parameter files, then
 * copies the first profile's values into the flat fields. Serialize copies the flat fields back
 * into that first profile and writes every file again. Mobile builds use the persistent data
 * folder and fall back to bundled Resources defaults when a file is absent; other platforms read
 * and write under the streaming assets Player folder. SetCharacterEquip turns the current
 * character's purchased upgrades into shop button states and cost labels.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerData
{
	/// <summary>
	/// The character whose entry in CharactersData is looked up by GetEnergyBought, GetHealthBought
	/// and SetCharacterEquip.
	/// </summary>
	public CharacterTypes CurrentCharacter;
	public WorldTypes CurrentWorld;
	[HideInInspector]
	public bool firstRun = true;


	[HideInInspector]
	public bool show_start_scene = true;

	public bool _PresentBossKilled = true;


	//====================CONTENT====================
	public Inventory Inventory;
	//PERSISTENT CURRENCY
	public int MoneyCount;
	//BONUS

	public int BottleLevel;

	//BOSS_KILLED
	//WORLDS
	public bool _FireHellBossKilled = false;
	public bool _TechnoHellBossKilled = false;

	public bool _JungleHellBossKilled = false;

	public int BestScore;
	public int current_level_score;
	public int all_coin_count;
	public int chest_bonus_star;


	//FOR FIRE HELL
	public int BestScoreFire;
	public int LastDiedFireScore;

	//FOR TECHNO HELL
	public int BestScoreTechno;
	public int LastDiedTechnoScore;

	public int BestScoreJungle;
	public int LastDiedJungleScore;

	public bool ShowLastDiedPos;

	public int ScoreCommon;
	public int ScoreSession;



	public int ChestCount;
	public int CardCount;
	public float Sound;
	public float Music;

	public bool UseAcselerator;
	public float AcseleratorSensivity;

	public bool reload_level;

	public bool boss_play;
	public int curent_level_number;

	public WorldTypes _TypeBossKilled;

	public LanguageDescription lang;

	public XmlLevel cashedLevel;

	public bool IsDemo = false;

	public bool open_levels = false;
	public bool loadLevel = true;

	public List<XmlLevel> player_levels = new List<XmlLevel> ();

	public Shop Information;

	public int CurrentLevel;
	//PHYSICS_SETTINGS
	public CharacterPhysicsParams CharacterParams;
	public CharacterPhysicsParams CageBonusParams;
	public CharacterPhysicsParams BubbleBonusParams;
	public CharacterPhysicsParams ArmorBonusParams;
	public CharacterPhysicsParams FireballBonusParams;
	/// <summary>
	/// Sized for 60 levels by default, but Deserialize replaces the array with the profile's own,
	/// so after loading its length comes from the saved file.
	/// </summary>
	public int[] LevelsStars = new int[60];
	
	public int HealthIncrement;
	public int EnergyIncrement;
	public bool[] BossCrystalShard;
	public bool BuyCrystalInShop;
	public bool ADS;
	public Dictionary <string, List <XmlLevel>> CashedLevels = 
	new Dictionary <string, List <XmlLevel>> ();

	/// <summary>
	/// One entry per character, matched on Char; Find returns only the first match, so each
	/// character type should appear once.
	/// </summary>
	public List<Data> CharactersData = new List<Data>();
	public List <PlayerProfile> Profile = new List <PlayerProfile> ();


	public int HatCount = 3;
	public Vector3[] Tombs = new Vector3[5];


	#region Methods	

	public void InitData() {
		Information = HyperConnector.SHOP;
		foreach (var item in CharactersData) {
		}
	}

	/// <summary>
	/// Returns the energy upgrades bought by CurrentCharacter. Find returns null when no entry
	/// matches, so CurrentCharacter must be present in CharactersData or the next line throws.
	/// </summary>
	public int GetEnergyBought(){
		var para = CharactersData.Find(x => x.Char == CurrentCharacter);

		return para.EnergyBought;
	}

	/// <summary>
	/// Same lookup as GetEnergyBought, returning the health upgrades bought instead.
	/// </summary>
	public int GetHealthBought(){
		var para = CharactersData.Find(x => x.Char == CurrentCharacter);

		return para.HealthBought;
	}

	/// <summary>
	/// Copies the flat fields into the first profile, then writes all save files. Profile must
	/// already hold at least one entry, normally from Deserialize, or indexing it throws.
	/// </summary>
	public void Serialize () {
		Debug.Log ("Serialization!");

		//FOR MAIN PLAYER PROFILE PARAMS
		Profile [0].CurrentCharacter = CurrentCharacter;
		Profile [0].CurrentWorld = CurrentWorld;
		Profile [0]._FireHellBossKilled = _FireHellBossKilled;
		Profile [0]._TechnoHellBossKilled = _TechnoHellBossKilled;
		Profile [0]._JungleHellBossKilled = _JungleHellBossKilled;

		Profile [0].Money = MoneyCount;

		Profile [0].ChestCount = ChestCount;
		Profile [0].BottleLevel = BottleLevel;
		Profile [0].CardCount = CardCount;

		Profile [0].BestScore = BestScore;
		Profile [0].ScoreCommon = ScoreCommon;
		Profile [0].BestScoreFire = BestScoreFire;
		Profile [0].LastDiedFireScore = LastDiedFireScore;

		Profile [0].BestScoreTechno = BestScoreTechno;
		Profile [0].LastDiedTechnoScore = LastDiedTechnoScore;

		Profile [0].BestScoreJungle = BestScoreJungle;
		Profile [0].LastDiedJungleScore = LastDiedJungleScore;

		Profile [0].ShowLastDiedPos = ShowLastDiedPos;
		Profile [0].UseAcselerator = UseAcselerator; 
		Profile [0].AcseleratorSensivity = AcseleratorSensivity;
		// Language and character id are read from live HyperConnector objects, not from this
		// class's lang field.
		Profile [0].lang = HyperConnector.LC.Language;
		Profile [0].SoundValue = Sound;
		Profile [0].MusicValue = Music;
		Profile [0].CharID = HyperConnector.ENV.Character_id;
		// Arrays are assigned by reference, so the profile and this object share the same shard
		// and star arrays afterwards.
		Profile [0].BossCrystalShard = BossCrystalShard;
		Profile [0].CanBuyCrystallInShop = BuyCrystalInShop;
		Profile [0].LevelsStars = LevelsStars;


		// Mobile saves go to the writable persistent data folder; other platforms overwrite the
		// files under streaming assets, which Deserialize reads back.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			Serialize (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "PlayerProfile.xml", Profile);
			if (CharacterParams != null) {
				Serialize (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "player.xml", CharacterParams);
			}
			Serialize (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "СharactersInfo.xml", CharactersData);
			// Bonus physics parameters are taken from the bonus prefabs' BonusObject components,
			// not from the CageBonusParams-style fields of this class.
			Serialize (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "cage_bonus.xml", HyperConnector.BC.CagePrefab.GetComponent<BonusObject> ().PhysicsParams);
			Serialize (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "bubble_bonus.xml", HyperConnector.BC.BubblePrefab.GetComponent<BonusObject> ().PhysicsParams);
			Serialize (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "armor_bonus.xml", HyperConnector.BC.ArmorPrefab.GetComponent<BonusObject> ().PhysicsParams);
			Serialize (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "fireball_bonuss.xml", HyperConnector.BC.FireballPrefab.GetComponent<BonusObject> ().PhysicsParams);

		
		} else {
			Serialize (Application.streamingAssetsPath + "/Player/PlayerProfile.xml", Profile);
			if (CharacterParams != null) {
				Serialize (Application.streamingAssetsPath + "/Player/player.xml", CharacterParams);
			}
			// Demo runs on non-mobile platforms leave the character file untouched.
			if(!IsDemo){
				Serialize (Application.streamingAssetsPath + "/Player/CharactersInfo.xml", CharactersData);
			}
			Serialize (Application.streamingAssetsPath + "/Player/cage_bonus.xml", HyperConnector.BC.CagePrefab.GetComponent<BonusObject> ().PhysicsParams);
			Serialize (Application.streamingAssetsPath + "/Player/bubble_bonus.xml", HyperConnector.BC.BubblePrefab.GetComponent<BonusObject> ().PhysicsParams);
			Serialize (Application.streamingAssetsPath + "/Player/armor_bonus.xml", HyperConnector.BC.ArmorPrefab.GetComponent<BonusObject> ().PhysicsParams);
			Serialize (Application.streamingAssetsPath + "/Player/fireball_bonuss.xml", HyperConnector.BC.FireballPrefab.GetComponent<BonusObject> ().PhysicsParams);
		
		}





	}

	

	/// <summary>
	/// Loads all save data, copies the first profile into the flat fields, then applies the demo
	/// overrides last so they take precedence.
	/// </summary>
	public void Deserialize() {
		Debug.Log ("Deserialization!");
		Debug.Log (IsDemo.ToString());
		if (Application.platform == RuntimePlatform.IPhonePlayer|| Application.platform == RuntimePlatform.Android) {
			Debug.Log ("DES FROM Android and iOS");
			// Each file prefers a saved copy in the persistent folder and otherwise falls back to
			// the matching Resources asset, so a first launch starts from bundled defaults.
			if (System.IO.File.Exists (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "PlayerProfile.xml")) {
				Profile = Deserialize<List <PlayerProfile>> (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "PlayerProfile.xml");
			} else {
				Profile = Utilities.DeserializeFromResources<List< PlayerProfile>> ("Player/PlayerProfile");
			}
			if (System.IO.File.Exists (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "player.xml")) {
				CharacterParams = Deserialize<CharacterPhysicsParams> (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "player.xml");
			} else {
				CharacterParams = Utilities.DeserializeFromResources<CharacterPhysicsParams> ("Player/player");
			}
			if (System.IO.File.Exists (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "СharactersInfo.xml")) {
				CharactersData = Deserialize<List <Data>> (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "СharactersInfo.xml");
			} else {
				CharactersData = Utilities.DeserializeFromResources<List <Data>> ("Player/CharactersInfo");
			}
			if (System.IO.File.Exists (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "cage_bonus.xml")){
				CageBonusParams = Deserialize<CharacterPhysicsParams> (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "cage_bonus.xml");
			} else {
				CageBonusParams = Utilities.DeserializeFromResources<CharacterPhysicsParams> ("Player/cage_bonus");
			}
			if (System.IO.File.Exists (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "bubble_bonus.xml")){
				BubbleBonusParams = Deserialize<CharacterPhysicsParams> (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "bubble_bonus.xml");
			} else {
				BubbleBonusParams = Utilities.DeserializeFromResources<CharacterPhysicsParams> ("Player/bubble_bonus");
			}
			if (System.IO.File.Exists (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "fireball_bonuss.xml")){
				FireballBonusParams = Deserialize<CharacterPhysicsParams> (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "fireball_bonuss.xml");
			} else {
				FireballBonusParams = Utilities.DeserializeFromResources<CharacterPhysicsParams> ("Player/fireball_bonuss");
			}
			if (System.IO.File.Exists (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "armor_bonus.xml")) {
				ArmorBonusParams = Deserialize<CharacterPhysicsParams> (Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + "armor_bonus.xml");
			} else {
				ArmorBonusParams = Utilities.DeserializeFromResources<CharacterPhysicsParams> ("Player/armor_bonus");
			}



		} else {
			Debug.Log ("DES FROM Stream");
			// Files are read directly here; a missing file yields default(T) from Deserialize<T>,
			// and a null Profile makes the indexing below throw.
			Profile = Deserialize<List <PlayerProfile>> (Application.streamingAssetsPath + "/Player/PlayerProfile.xml");
			CharactersData = Deserialize<List <Data>> (Application.streamingAssetsPath + "/Player/CharactersInfo.xml");
			CharacterParams = Deserialize<CharacterPhysicsParams> (Application.streamingAssetsPath + "/Player/player.xml");
			CageBonusParams = Deserialize<CharacterPhysicsParams> (Application.streamingAssetsPath + "/Player/cage_bonus.xml");
			BubbleBonusParams = Deserialize<CharacterPhysicsParams> (Application.streamingAssetsPath + "/Player/bubble_bonus.xml");
			ArmorBonusParams = Deserialize<CharacterPhysicsParams> (Application.streamingAssetsPath + "/Player/armor_bonus.xml");
		
		}


		// Only the first profile in the list is used; any further entries are ignored.
		CurrentCharacter = Profile [0].CurrentCharacter;
		Debug.Log ("CurrentCharacter is:  " + CurrentCharacter);
		CurrentWorld = Profile [0].CurrentWorld;


		_FireHellBossKilled = Profile [0]._FireHellBossKilled;
		_TechnoHellBossKilled = Profile [0]._TechnoHellBossKilled;
		_JungleHellBossKilled = Profile [0]._JungleHellBossKilled;


		MoneyCount = Profile [0].Money;

		BestScore = Profile [0].BestScore;
		ScoreCommon = Profile [0].ScoreCommon;
		BestScoreFire = Profile [0].BestScoreFire;
		LastDiedFireScore = Profile [0].LastDiedFireScore;

		BestScoreTechno = Profile [0].BestScoreTechno;
		LastDiedTechnoScore = Profile [0].LastDiedTechnoScore;

		BestScoreJungle = Profile [0].BestScoreJungle;
		LastDiedJungleScore = Profile [0].LastDiedJungleScore;

		ShowLastDiedPos = Profile [0].ShowLastDiedPos;

		ChestCount = Profile [0].ChestCount;
		BottleLevel = Profile [0].BottleLevel;

		CardCount = Profile [0].CardCount;
		Sound = Profile [0].SoundValue;
		Music = Profile [0].MusicValue;

		UseAcselerator = Profile [0].UseAcselerator;
		AcseleratorSensivity = Profile [0].AcseleratorSensivity;

		BossCrystalShard = Profile [0].BossCrystalShard;
		// Set to true after every load, whatever value the profile stored.
		BuyCrystalInShop = true;

		LevelsStars = Profile [0].LevelsStars;

		lang = Profile [0].lang;
		// Demo mode swaps progress for a fixed starting state: 40000 money, bottle level 1, zeroed
		// score and counters, half volume and a fresh five-entry shard array, while the
		// accelerometer settings stay as saved.
		if (IsDemo) {
			CurrentCharacter = CharacterTypes.Lil;
			CurrentWorld = WorldTypes.FireHell;
			MoneyCount = 40000;
			BottleLevel = 1;
			BestScore = 0;
			ChestCount = 0;
			CardCount = 0;
			Sound = 0.5f;
			Music = 0.5f;
			UseAcselerator = Profile [0].UseAcselerator;
			AcseleratorSensivity = Profile [0].AcseleratorSensivity;
			BuyCrystalInShop = true;
			BossCrystalShard = new bool[5];
		}
		Debug.Log (BottleLevel.ToString());
	}

	/// <summary>
	/// When the boss crystal is complete, each special shop button carrying a
	/// BossCrystalShardController is pushed with the negated completion result; other buttons are
	/// left alone.
	/// </summary>
	public void SetProfilePurchase(){
		ButtonActive[] get_buttons = HyperConnector.GUI.ShopSpecialButton;
		if (HyperConnector.BC.CrystalComplete ()) {
			foreach (var item in get_buttons) {
				if (item.GetComponent<BossCrystalShardController> () != null) {
					item.SetButtonActivePush (!HyperConnector.BC.CrystalComplete ());
				}
			}

		}

	}

	/// <summary>
	/// Rebuilds the shop view for CurrentCharacter: refreshes the crystal buttons, shows the next
	/// health and energy costs, marks bought upgrade and feature buttons, then puts on the
	/// character's worn feature.
	/// </summary>
	public void SetCharacterEquip(){
		Debug.Log("Set character equip");

		SetProfilePurchase ();
		ButtonActive[] get_HealthButtons = HyperConnector.GUI.ReturnHealthButtons();
		ButtonActive[] get_EnergyButtons = HyperConnector.GUI.ReturnEnergyButtons();
		ButtonActive[] get_FeatureButtons = HyperConnector.GUI.ReturnFeatureButtons();

		var characterData = CharactersData.Find (char_data => char_data.Char == CurrentCharacter);

		int get_health_count = characterData.HealthBought;
		int get_energy_count = characterData.EnergyBought;

		// Shows the cost of the next level from the x component. Example: with four cost entries
		// and HealthBought 1 the label shows HealthCost[2].x; at HealthBought 3, the last index,
		// the label is hidden.
		if (characterData.HealthBought != HyperConnector.SHOP.HealthCost.Length-1) {
			HyperConnector.GUI.HelthCost.gameObject.SetActive(true);
			HyperConnector.GUI.HelthCost.text = HyperConnector.SHOP.HealthCost[characterData.HealthBought+1].x.ToString();
		} else {
			HyperConnector.GUI.HelthCost.gameObject.SetActive(false);
		}

		if (characterData.EnergyBought != HyperConnector.SHOP.EnergyCost.Length-1) {
			HyperConnector.GUI.EnergyCost.gameObject.SetActive(true);
			HyperConnector.GUI.EnergyCost.text = HyperConnector.SHOP.EnergyCost[characterData.EnergyBought+1].x.ToString();
		}else {
			HyperConnector.GUI.EnergyCost.gameObject.SetActive(false);
		}

		HyperConnector.GUI.ShowBestLevelScore();
		// The count starts at HealthBought and drops once per marked button until it reaches -1,
		// so the first HealthBought + 1 buttons get false and the rest get true. Example:
		// HealthBought 1 marks buttons 0 and 1 false, then 2 onward true.
		foreach (var item in get_HealthButtons) {
			if (get_health_count != -1) {
				item.SetButtonActivePush(false);
				get_health_count--;
			} else {
				item.SetButtonActivePush(true);
			}
			
		}

		// Same counting as the health buttons, driven by EnergyBought.
		foreach (var item in get_EnergyButtons) {
			if (get_energy_count != -1) {
				item.SetButtonActivePush(false);
				get_energy_count--;
			} else {
				item.SetButtonActivePush(true);
			}
		}
		var counter = 0;
		// Feature is indexed by button position, so it needs at least as many entries as there are
		// feature buttons.
		foreach (var item in get_FeatureButtons) {
			if(characterData.Feature[counter]){
				item.SetButtonActivePush(false);

				item.SetInteractible(true); 
				// An owned feature below index 2 activates the button after it, so that next
				// button must exist.
				if(counter != 2)
					get_FeatureButtons[counter+1].SetButtonActivePush(true);
				// Every button writes the quad position, so the last button processed decides
				// where it ends; an unowned last button resets it to 0.
				HyperConnector.GUI.SelectableQuad.SetPosition( counter );
			} else {
				HyperConnector.GUI.SelectableQuad.SetPosition( 0 );
			}
			counter++;
		}

		HyperConnector.SHOP.FeaturePutOn (characterData.FeatureWearing);
	}




	/// <summary>
	/// Writes obj as indented UTF-8 XML to path, truncating an existing file or creating a new one;
	/// the containing folder must already exist.
	/// </summary>
	public static void Serialize<T> (string path, T obj) {
		System.Xml.Serialization.XmlSerializer 
		serializer = new System.Xml.Serialization.XmlSerializer (typeof(T));

		var mode = System.IO.File.Exists (path) ? System.IO.FileMode.Truncate : System.IO.FileMode.Create;
		var fs = new System.IO.FileStream (path, mode, System.IO.FileAccess.ReadWrite);
		var tw = new System.Xml.XmlTextWriter (fs, System.Text.UnicodeEncoding.UTF8);

		tw.Formatting = System.Xml.Formatting.Indented;
		serializer.Serialize (tw, obj);
		fs.Close ();
	}

	/// <summary>
	/// Reads an object of type T from the XML file at path. When the file is absent it logs a
	/// warning and returns default(T), which is null for reference types such as the lists loaded
	/// above.
	/// </summary>
	public static T Deserialize<T> (string path) {
		T data = default(T);
		if (System.IO.File.Exists (path)) {
			System.Xml.Serialization.XmlSerializer serializer = 
				new System.Xml.Serialization.XmlSerializer (typeof(T));
			var fs = new System.IO.FileStream (path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			data = (T)serializer.Deserialize (fs);
			fs.Close ();
		} else
			Debug.LogWarning ("No file at " + path);
		return data;

	}
	#endregion

}
