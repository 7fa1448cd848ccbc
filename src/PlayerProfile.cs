/*
 * Holds one player's saved state as plain public fields and auto-properties: current character,
 * world and language, purchase counters, audio and tilt settings, boss kill flags, and best and
 * last-died scores for each world.
 */
using UnityEngine;

public class PlayerProfile
{
	public CharacterTypes CurrentCharacter;	
	public WorldTypes CurrentWorld;
	public LanguageDescription lang;

	
	public int ChestCount;
	public int BottleLevel;
	public int CardCount;
	
	public float SoundValue;
	public float MusicValue;
	
	public bool _FireHellBossKilled;
	public bool _TechnoHellBossKilled;
	public bool _JungleHellBossKilled;
	

	public bool UseAcselerator;
	public float AcseleratorSensivity;
	
	
	public bool CanBuyCrystallInShop;
	
	
	public int Money{get; set;}
	
	/// <summary>
	/// The shop reads this array's Length rather than a constant, so its size sets how many shards
	/// a purchase can pick from; LevelsStars likewise starts at a fixed sixty entries.
	/// </summary>
	public bool[] BossCrystalShard = new bool[5];
	public int[] LevelsStars = new int[60];
	
	public int BestScore{get; set;}
	public int ScoreCommon {get; set;}
	
	public int BestScoreFire {get; set;}
	public int LastDiedFireScore {get; set;}
	
	public int BestScoreTechno {get; set;}
	public int LastDiedTechnoScore {get; set;}
	
	public int BestScoreJungle {get; set;}
	public int LastDiedJungleScore {get; set;}
			
	public bool ShowLastDiedPos {get; set;}

	public int CharID {get; set;}
}
