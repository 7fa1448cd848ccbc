/*
 * Defines one serializable achievement quest that tracks progress by attaching its handlers to
 * game events. Activate(true) attaches the handler that matches Type. Counting handlers add to
 * CurrentValue and complete once it reaches TargetValue, while group and boss handlers complete on
 * a single matching event. On completion the quest sets IsCompleted, detaches itself and raises
 * QuestComplete_I with itself.
 */
using UnityEngine;

[System.Serializable]
public class Quest
{
   	/// <summary>
   	/// Leaves every field at its declared default, so Character starts as None and Sessions at 1.
   	/// </summary>
   	public Quest()
	{
	}
	
	public Quest(QuestTypes type, string name)
	{
		Type = type;
		Name = name;
	}
	
	public string Name;
	public QuestTypes Type;
	
	public bool IsCompleted;
	
	public WorldTypes World;
	
	public string Image;
	
	public Groups Group;
	public BonusTypes Bonus;
	
	public int TargetValue;
	public int CurrentValue;
	
	public CharacterTypes Character = CharacterTypes.None;
	public int Sessions = 1;
	
	/// <summary>
	/// Each call with true adds one subscription and each call with false removes one, so calls
	/// must stay paired or a handler runs twice per event; a Type outside these cases attaches
	/// nothing.
	/// </summary>
	public void Activate(bool state)
	{
		if (state) // Function to Activate Quest
		{
			switch (Type)
			{
				case QuestTypes.Distance:
					HyperConnector.EV.FallDistance += Update;
				break;
					
				case QuestTypes.Damadge:
					HyperConnector.EV.DamadgeRecive += Update;
				break;
					
				case QuestTypes.Groups:
					HyperConnector.EV.GroupAGet += CheckGroupType;
				break;
					
				case QuestTypes.Money:
					HyperConnector.EV.MoneyReciever += Update;
				break;
					
				case QuestTypes.Bonuses:
					HyperConnector.EV.BonusAGet += CheckBonusType;
				break;
					
				case QuestTypes.Death:
					HyperConnector.EV.DeathRecive += Update;
				break;
					
				case QuestTypes.Boss:
					HyperConnector.EV.BossDefeat += CheckBossDefeat;
				break;
				
				case QuestTypes.LastDiedRecordBeat:
				
					HyperConnector.EV.LastDiedDistanceReciever += Update;
				break;
			}
		}
		else
		{
			switch (Type) // Function to Desactivate Quest
			{
				case QuestTypes.Distance:
					HyperConnector.EV.FallDistance -= Update;
				break;
					
				case QuestTypes.Damadge:
					HyperConnector.EV.DamadgeRecive -= Update;
				break;
					
				case QuestTypes.Groups:
					HyperConnector.EV.GroupAGet -= CheckGroupType;
				break;
					
				case QuestTypes.Money:
					HyperConnector.EV.MoneyReciever -= Update;
				break;
					
				case QuestTypes.Bonuses:
					HyperConnector.EV.BonusAGet -= CheckBonusType;
				break;
					
				case QuestTypes.Death:
					HyperConnector.EV.DeathRecive -= Update;
				break;
					
				case QuestTypes.Boss:
					HyperConnector.EV.BossDefeat -= CheckBossDefeat;
				break;
				
				case QuestTypes.LastDiedRecordBeat:
					HyperConnector.EV.LastDiedDistanceReciever -= Update;
				break;
			}
		}
	}
							
	/// <summary>
	/// Mirrors the boss result into PlayerInfo. A false value reopens the quest and keeps it
	/// subscribed once.
	/// </summary>
	void CheckBossDefeat(WorldTypes t, bool value)
	{
		if (World == t)
		{
			// Only the three boss worlds have a kill flag; any other matching World still
			// completes or reopens below without touching PlayerInfo.
			switch (t)
			{
				case WorldTypes.FireHellBoss:
					HyperConnector.PLC.PlayerInfo._FireHellBossKilled = value;
					break;
					
				case WorldTypes.TehnoHellBoss:
					HyperConnector.PLC.PlayerInfo._TechnoHellBossKilled = value;
				break;
					
				case WorldTypes.JungleHellBoss:
					HyperConnector.PLC.PlayerInfo._JungleHellBossKilled = value;
				break;
			}
			
			if (value)
			{
				IsCompleted = true;
				Activate(false); // Desactivate group after complete [WARNING]
				HyperConnector.EV.QuestComplete_I(this);
			}
			else 
			{
				IsCompleted = false;
				Activate(false);
				Activate(true);
			}
		}
	}
	
	void CheckGroupType(Groups g)
	{
		if (g == Group)
		{
			IsCompleted = true;
			Activate(false); // Desactivate group after complete [WARNING]
			HyperConnector.EV.QuestComplete_I(this);
		}
	}
	
	void CheckBonusType(BonusTypes b, int amount)
	{
			// A Bonus of Any counts every bonus type, adding the event's amount.
			if (b == Bonus || Bonus == BonusTypes.Any)
			{
				CurrentValue += amount;
				ChekForComplete();
			}			
	}
	
	void ChekForComplete()
	{
		// Uses >= so an overshoot still completes, e.g. CurrentValue 7 plus an event of 5 against
		// TargetValue 10 gives 12 and completes; detaching afterwards stops any further counting.
		if (CurrentValue >= TargetValue)
		{
			IsCompleted = true;
			Activate(false); // Desactivate group after complete [WARNING]
			HyperConnector.EV.QuestComplete_I(this);
		}
	}
	
	void Update(int value) // ADD AMOUNT TO VALUE
	{
		// None on Character or World acts as a wildcard, e.g. Character None with a set World
		// counts events only while the player is in that world, whatever the character.
		if (HyperConnector.PLC.PlayerInfo.CurrentCharacter == Character || Character == CharacterTypes.None)
		{
			if ((HyperConnector.PLC.PlayerInfo.CurrentWorld == World) || World  == WorldTypes.None)
			{
				CurrentValue += value;
				
				ChekForComplete();
			}
		}
	}
}
