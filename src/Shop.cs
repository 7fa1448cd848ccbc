/*
 * Sells per-character health and energy levels, clothing features, boss crystal shards and bottle
 * levels, charging PlayerInfo.MoneyCount through PLC.AddMoney. Per-character purchases first look
 * up the current character's CharactersData entry and do nothing without one. A purchase checks
 * price and cap, updates the stored Data, re-applies stats through the character controller,
 * persists through SetCharacterEquip or SetProfilePurchase, and grows the GUI bars. The Can
 * methods repeat the purchase tests without changing state.
 */
using UnityEngine;
using System.Collections.Generic;


public class Shop : MonoBehaviour
{
	public int BossCrystallCost;	
	public int BottleCost;
	/// <summary>
	/// Only the x component is read as a price; element n is the price of reaching level n.
	/// </summary>
	public Vector2[] HealthCost = new Vector2[6];
	public Vector2[] EnergyCost = new Vector2[6];
	public int FeatureNum = 3;
	public List<Feature> Feature = new List<Feature>();	
	
	void Start()
	{
		LoadHealthBuy();
		LoadEnergyBuy();
	}
	
	public void LoadHealthBuy()
	{
		// Contains compares against a probe Data holding only Char, so it relies on how Data
		// defines equality; Find then returns the stored entry itself.
		if(HyperConnector.PLC.PlayerInfo.CharactersData.Contains(new Data
																	 {
			Char = HyperConnector.PLC.PlayerInfo.CurrentCharacter
		}))
		{
			Data d = HyperConnector.PLC.PlayerInfo.CharactersData.Find(x => x.Char == HyperConnector.PLC.PlayerInfo.CurrentCharacter);
			
			d.HealthFromInc();
		}
	}
	
	public void LoadEnergyBuy()
	{
		if(HyperConnector.PLC.PlayerInfo.CharactersData.Contains(new Data
																	 {
			Char =HyperConnector.PLC.PlayerInfo.CurrentCharacter
		}))
		{
			Data d = HyperConnector.PLC.PlayerInfo.CharactersData.Find(x => x.Char == HyperConnector.PLC.PlayerInfo.CurrentCharacter);
			
			d.EnergyFromInc();
		}
	}
	
	/// <summary>
	/// Grants everything without checking or charging money: each of the three characters with an
	/// entry gets health and energy level 7 and all three features.
	/// </summary>
	public void BuyAllShop()
	{
		var chars = new[]
			{CharacterTypes.Lil, CharacterTypes.Fat, CharacterTypes.Mazo};
		
		for (var i = 0; i < chars.Length; i++)
		{
			var purchase = HyperConnector.PLC.PlayerInfo.CharactersData.Contains(new Data
			{
				Char = chars[i]
			});
			
			if (purchase)
			{
				Data d = HyperConnector.PLC.PlayerInfo.CharactersData.Find(x => x.Char == chars[i]);
				d.HealthBought = 7;
				HyperConnector.PLC.PlayerInfo.HealthIncrement = d.GetHealthIncrement();				
				HyperConnector.PLC.CharacterController_.SetHealth();
				
				HyperConnector.PLC.PlayerInfo.SetCharacterEquip();
				
				// Adds the whole gap between 1 and each part's starting size to its current size,
				// e.g. a part that started at 0.3 grows by 0.7.
				HyperConnector.GUI.Health_bar_parts[0].size=HyperConnector.GUI.Health_bar_parts[0].size + (1f - HyperConnector.GUI.GetHBars_start_size(0));
				HyperConnector.GUI.Health_bar_parts[1].size=HyperConnector.GUI.Health_bar_parts[1].size + (1f - HyperConnector.GUI.GetHBars_start_size(1));
				HyperConnector.GUI.Health_bar_parts[2].value=HyperConnector.GUI.Health_bar_parts[2].value + (1f - HyperConnector.GUI.GetHBars_start_size(2));
							
				d.EnergyBought = 7;
				HyperConnector.PLC.PlayerInfo.EnergyIncrement = d.GetEnergyIncrement();
				HyperConnector.PLC.CharacterController_.SetEnergy();	
				
				// Energy parts grow by a tenth of that gap, e.g. start 0.3 adds 0.07.
				HyperConnector.GUI.Energy_bar_parts[0].size=HyperConnector.GUI.Energy_bar_parts[0].size + ((1f - HyperConnector.GUI.GetEnBars_start_size(0)) / 10f);
				HyperConnector.GUI.Energy_bar_parts[1].size=HyperConnector.GUI.Energy_bar_parts[1].size + ((1f - HyperConnector.GUI.GetEnBars_start_size(1)) / 10f);
				HyperConnector.GUI.Energy_bar_parts[2].value=HyperConnector.GUI.Energy_bar_parts[2].value + ((1f - HyperConnector.GUI.GetEnBars_start_size(2)) / 10f);
				
				// FeaturePutOn reads CurrentCharacter, not chars[i], so only the active character's
				// pass puts the outfits on.
				for (var j = 0; j < 3; j++)
				{
					d.Feature[j] = true;
					if(d.Char == HyperConnector.PLC.PlayerInfo.CurrentCharacter)
						FeaturePutOn(j);
				}
			}
		
			// These steps sit inside the character loop, so they run on all three passes, even for
			// characters without an entry, each time with the same result.
			HyperConnector.PLC.PlayerInfo.BottleLevel = 5;
			HyperConnector.EV.BottlesReciever_I(5);
			var len = HyperConnector.PLC.PlayerInfo.Profile[0].BossCrystalShard.Length;
			for(var k = 0; k < len; k++)
			{
				HyperConnector.PLC.PlayerInfo.Profile[0].BossCrystalShard[k] = true;
			}
			HyperConnector.BC.SetCrystalShards();
			
			HyperConnector.PLC.PlayerInfo.SetProfilePurchase();
			HyperConnector.PLC.PlayerInfo.SetCharacterEquip();
		}
	}
	
	public void BuyHealth()
	{
		if(HyperConnector.PLC.PlayerInfo.CharactersData.Contains(new Data
																	 {
			Char = HyperConnector.PLC.PlayerInfo.CurrentCharacter
		}))
		{
			Data d = HyperConnector.PLC.PlayerInfo.CharactersData.Find(x => x.Char == HyperConnector.PLC.PlayerInfo.CurrentCharacter);
			Debug.Log(d.HealthBought.ToString());
			// HealthBought counts levels bought, up to 7; the check reads the next level's price,
			// e.g. at level 2 it reads HealthCost[3].x, and after the increment that same element
			// is charged.
			if(d.HealthBought < 7 && HealthCost[d.HealthBought + 1].x <= HyperConnector.PLC.PlayerInfo.MoneyCount)
			{
				HyperConnector.SND.PlaySound("buy_health", 0, true);
				HyperConnector.SND.PlaySound("coins_when_buy", 0, true);
				HyperConnector.SND.PlaySound("click_common", 0, true);
				
				d.HealthBought++;
				
				HyperConnector.PLC.AddMoney(-(int)HealthCost[d.HealthBought].x);
				
				HyperConnector.PLC.PlayerInfo.HealthIncrement = d.GetHealthIncrement();
				HyperConnector.PLC.CharacterController_.SetHealth();

				HyperConnector.PLC.PlayerInfo.SetCharacterEquip();
				
				// Each level adds an eighth of the gap between 1 and the part's starting size,
				// e.g. start 0.2 grows by 0.1 per level.
				HyperConnector.GUI.Health_bar_parts[0].size=HyperConnector.GUI.Health_bar_parts[0].size + ((1f - HyperConnector.GUI.GetHBars_start_size(0)) / 8f);
				HyperConnector.GUI.Health_bar_parts[1].size=HyperConnector.GUI.Health_bar_parts[1].size + ((1f - HyperConnector.GUI.GetHBars_start_size(1)) / 8f);
				HyperConnector.GUI.Health_bar_parts[2].value=HyperConnector.GUI.Health_bar_parts[2].value + ((1f - HyperConnector.GUI.GetHBars_start_size(2)) / 8f);
			}
			else
			{
				// Unaffordable or already at 7: only the click sound plays and nothing changes.
				HyperConnector.SND.PlaySound("click_common", 0, true);
			}
		}
	}
	
	public void BuyEnergy()
	{
		if(HyperConnector.PLC.PlayerInfo.CharactersData.Contains(new Data
																	 {
			Char = HyperConnector.PLC.PlayerInfo.CurrentCharacter
		}))
		{
			Data d = HyperConnector.PLC.PlayerInfo.CharactersData.Find(x => x.Char == HyperConnector.PLC.PlayerInfo.CurrentCharacter);
			Debug.Log(d);
			if((d.EnergyBought < 7) && (EnergyCost[d.EnergyBought + 1].x <= HyperConnector.PLC.PlayerInfo.MoneyCount))
			{
				HyperConnector.SND.PlaySound("buy_energy", 0, true);
				HyperConnector.SND.PlaySound("coins_when_buy", 0, true);
				HyperConnector.SND.PlaySound("click_common", 0, true);
				
				d.EnergyBought++;
				
				HyperConnector.PLC.AddMoney(-(int)EnergyCost[d.EnergyBought].x);
				
				HyperConnector.PLC.PlayerInfo.EnergyIncrement = d.GetEnergyIncrement();
				HyperConnector.PLC.CharacterController_.SetEnergy();
				
				HyperConnector.PLC.PlayerInfo.SetCharacterEquip();
				
				// Energy levels add a tenth of the gap instead of an eighth, e.g. start 0.5 grows
				// by 0.05 per level.
				HyperConnector.GUI.Energy_bar_parts[0].size=HyperConnector.GUI.Energy_bar_parts[0].size + ((1f - HyperConnector.GUI.GetEnBars_start_size(0)) / 10f);
				HyperConnector.GUI.Energy_bar_parts[1].size=HyperConnector.GUI.Energy_bar_parts[1].size + ((1f - HyperConnector.GUI.GetEnBars_start_size(1)) / 10f);
				HyperConnector.GUI.Energy_bar_parts[2].value=HyperConnector.GUI.Energy_bar_parts[2].value + ((1f - HyperConnector.GUI.GetEnBars_start_size(2)) / 10f);
			}
			else
			{
				HyperConnector.SND.PlaySound("click_common", 0, true);
			}
		}
	}
	
	public void BuyFeature(int number)
	{
		if(HyperConnector.PLC.PlayerInfo.CharactersData.Contains(new Data
																	 {
			Char = HyperConnector.PLC.PlayerInfo.CurrentCharacter
		}))
		{
			Feature f = HyperConnector.SHOP.Feature.Find(x => x.Char == HyperConnector.PLC.PlayerInfo.CurrentCharacter);
			
			if(f.Cost[number] <= HyperConnector.PLC.PlayerInfo.MoneyCount)
			{
				if(number == 2)
				HyperConnector.SND.PlaySound("coins_when_big_buy", 0, true);
				else
				HyperConnector.SND.PlaySound("buy_cloth", 0, true);
				
				HyperConnector.SND.PlaySound("coins_when_buy", 0, true);
				HyperConnector.SND.PlaySound("click_common", 0, true);
				
				HyperConnector.PLC.AddMoney(-f.Cost[number]);
				
				Data d = HyperConnector.PLC.PlayerInfo.CharactersData.Find(x => x.Char == HyperConnector.PLC.PlayerInfo.CurrentCharacter);
				// The flag must be set before FeaturePutOn runs: left unset, FeaturePutOn would
				// call BuyFeature again and charge a second time.
				d.Feature[number] = true;
				
				HyperConnector.PLC.PlayerInfo.SetCharacterEquip();
				
				FeaturePutOn(number);
			}
			else
			{
				HyperConnector.SND.PlaySound("click_common", 0, true);
			}
		}
	}
	
	/// <summary>
	/// number -1 skips the materials and only sets armor to -1; any other number puts on an owned
	/// feature or, when it is not owned, tries to buy it.
	/// </summary>
	public void FeaturePutOn(int number)
	{
		if(number != -1)
		{
			Data cd = HyperConnector.PLC.PlayerInfo.CharactersData.Find(x => x.Char == HyperConnector.PLC.PlayerInfo.CurrentCharacter);
			
			if(cd.Feature[number])
			{
				Feature f = HyperConnector.SHOP.Feature.Find(x => x.Char == HyperConnector.PLC.PlayerInfo.CurrentCharacter);
				
				foreach (var smr in  HyperConnector.PLC.CharacterController_.FeaturePlaced)
				{
					smr.material = f.FeatureRepresentation[number];
				}
				
				// For Lil, feature 0 also dresses the hat with the last material in
				// FeatureRepresentation, and any other feature gives the hat a new black material.
				if(number == 0 && HyperConnector.PLC.PlayerInfo.CurrentCharacter == CharacterTypes.Lil)
				{
					HyperConnector.PLC.CharacterController_.Hat.material = f.FeatureRepresentation[f.FeatureRepresentation.Length - 1];
				}
				else if(HyperConnector.PLC.PlayerInfo.CurrentCharacter == CharacterTypes.Lil)
				{
					Material blackHatMaterial = new Material(Shader.Find("Diffuse"));
					blackHatMaterial.color = Color.black;
					HyperConnector.PLC.CharacterController_.Hat.material = blackHatMaterial;
				}
				
				HyperConnector.GUI.SelectableQuad.SetPosition(number);
				HyperConnector.SND.PlaySound("buy_cloth", 0, true);
			}
			else
			{
				// The return keeps this outer call from setting armor; after a successful purchase
				// the nested call from BuyFeature has already set it.
				BuyFeature(number);
				return;
			}
			
			// A feature that BuyFeature bought was put on by it; one it could not afford is not worn.
			cd.FeatureWearing = number;
		}
		
		HyperConnector.PLC.CharacterController_.armor = number;		
	}
	
	public void BuyBossCrystall()
	{
		if(BossCrystallCost <= HyperConnector.PLC.PlayerInfo.MoneyCount)
		{	
			HyperConnector.SND.PlaySound("click_glass_buy", 0, true);
			
			var len = HyperConnector.PLC.PlayerInfo.Profile[0].BossCrystalShard.Length;
			// While shards remain, the index is redrawn as long as RandomCrystalShard returns true
			// for it; when the crystal is already complete the first draw is used and the purchase
			// still goes through.
			var cr = Random.Range(0, len);
										
			if(!HyperConnector.BC.CrystalComplete())
			{
				while(HyperConnector.BC.RandomCrystalShard(cr))
				{
					cr = Random.Range(0, len);
				}
			}
			
			HyperConnector.PLC.PlayerInfo.Profile[0].BossCrystalShard[cr] = true;
			
			// Checked after marking the shard, so the purchase that fills the last one plays the
			// full-crystal sound.
			if(HyperConnector.BC.CrystalComplete())
			{
				HyperConnector.SND.PlaySound("buy_full_and_take_crystal", 0, true);
			}
			
			HyperConnector.PLC.AddMoney(-BossCrystallCost);
			HyperConnector.BC.SetCrystalShards();
			HyperConnector.PLC.PlayerInfo.SetProfilePurchase();
		}
	}
	
	public void BuyBottle()
	{
		// BottleLevel caps at 5, e.g. at 4 one purchase raises it to 5 and later calls do nothing.
		if(BottleCost <= HyperConnector.PLC.PlayerInfo.MoneyCount && HyperConnector.PLC.PlayerInfo.BottleLevel < 5)
		{
			HyperConnector.SND.PlaySound("click_glass_buy", 0, true);
			
			var t = HyperConnector.PLC.PlayerInfo.BottleLevel + 1;
			HyperConnector.PLC.PlayerInfo.BottleLevel = t;
			HyperConnector.EV.BottlesReciever_I(t);
			HyperConnector.PLC.AddMoney(-BottleCost);
		}
	}
	
	public bool CanBuyBottle()
	{
		if(BottleCost <= HyperConnector.PLC.PlayerInfo.MoneyCount && HyperConnector.PLC.PlayerInfo.BottleLevel < 5)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public bool CanBuyCrystal()
	{
		// Unlike BuyBossCrystall, this also refuses once the crystal is complete.
		if(BossCrystallCost <= HyperConnector.PLC.PlayerInfo.MoneyCount && !HyperConnector.BC.CrystalComplete())
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Returns 2 when owned, 1 when affordable and 0 otherwise, including when the current
	/// character has no entry; ownership is checked before price.
	/// </summary>
	public int CanBuyFeature(int number)
	{
		if(HyperConnector.PLC.PlayerInfo.CharactersData.Contains(new Data
																	 {
			Char = HyperConnector.PLC.PlayerInfo.CurrentCharacter
		}))
		{
			Feature f = HyperConnector.SHOP.Feature.Find(x => x.Char == HyperConnector.PLC.PlayerInfo.CurrentCharacter);
			Data d = HyperConnector.PLC.PlayerInfo.CharactersData.Find(x => x.Char == HyperConnector.PLC.PlayerInfo.CurrentCharacter);
			
			if(d.Feature[number])
			{
				return 2;
			}
			else
			{
				if(f.Cost[number] <= HyperConnector.PLC.PlayerInfo.MoneyCount)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
		}
		else
		{
			return 0;
		}
	}
}
