/*
 * Buys items with skulls through the shop buttons and checks the money, button states, current
 * character's stats and saved XML. The first test makes one purchase of each kind, switches to the
 * second character and checks what is saved. The second buys repeatedly to show that each item
 * stops at its cap.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void SkullsBuyUpgradesOutfitsBottleAndCrystalForTheCurrentCharacter()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("click StartButton", "click LevelChoiceShop", "click BuyHealthButton", "click BuyEnergyButton");
            // Health and energy together cost 40 of the starting 100, leaving 60; the next health
            // upgrade then shows a cost of 40, and both maxima become 110.
            Assert.Contains("text \"60\"", run.Show("ShopMoney"));
            Assert.Contains("bought", run.Show("Health1"));
            Assert.Contains("text \"40\"", run.Show("HealthCost"));
            Assert.Equal(110, GameRun.Character.MaxLifes);
            Assert.Equal(110, GameRun.Character.MaxEnergy);
            run.Do("click Feature0");
            // Outfit Feature0 costs 30, leaving 30, and applies outfit material 0 and hat material
            // 3.
            Assert.Contains("text \"30\"", run.Show("ShopMoney"));
            Assert.Contains(" clickable on sale", run.Show("Feature1"));
            Assert.Equal("Lil outfit 0", GameRun.Character.FeaturePlaced[0].material.name);
            Assert.Equal("Lil outfit 3", GameRun.Character.Hat.material.name);
            run.Do("click BuyBottleButton", "click Feature2", "click Feature1");
            // With only 30 skulls, the bottle and outfits 2 and 1 are all refused, so money, worn
            // feature, armor and bottle level stay the same.
            Assert.Contains("text \"30\"", run.Show("ShopMoney"));
            Assert.Equal(0, GameRun.Info.CharactersData[0].FeatureWearing);
            Assert.Equal(0, GameRun.Character.armor);
            Assert.Equal(0, GameRun.Info.BottleLevel);
            GameRun.Info.MoneyCount = 200;
            run.Do("click BuyBottleButton", "click BuyCrystalButton");
            // From 200, one bottle level and one crystal shard cost 90 together, leaving 110;
            // exactly one shard is set and shown.
            Assert.Equal(110, GameRun.Info.MoneyCount);
            Assert.Equal(1, GameRun.Info.BottleLevel);
            Assert.Single(GameRun.Info.BossCrystalShard, true);
            Assert.Contains(" shown", run.Show("Shard" + System.Array.IndexOf(GameRun.Info.BossCrystalShard, true)));
            run.Do("click SwitchRight", "wait 1.1");
            Assert.Contains("text \"Fat\"", run.Show("CharacterName"));
            // Upgrades belong to each character, so after switching to Fat the first health step
            // is on sale again.
            Assert.Contains("on sale", run.Show("Health1"));
            run.Do("click BuyHealthButton", "quit");
            // Lil's saved record must list one health, one energy and an owned first feature;
            // Fat's must list one health.
            Assert.Matches("<Char>Lil</Char>\\s*<HealthBought>1</HealthBought>\\s*<EnergyBought>1</EnergyBought>\\s*<Feature>\\s*<boolean>true", run.Saved("CharactersInfo.xml"));
            Assert.Matches("<Char>Fat</Char>\\s*<HealthBought>1</HealthBought>", run.Saved("CharactersInfo.xml"));
            Assert.Contains("<BottleLevel>1</BottleLevel>", run.Saved("PlayerProfile.xml"));
            Assert.Contains("<boolean>true</boolean>", run.Saved("PlayerProfile.xml"));
        }
    }

    [Fact]
    public void UpgradesBottleAndCrystalStopAtTheirCaps()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("click StartButton", "click LevelChoiceShop");
            GameRun.Info.MoneyCount = 5000;
            for (int i = 0; i < 8; i++)
                run.Do("click BuyHealthButton", "click BuyBottleButton", "click BuyCrystalButton");
            Assert.Equal(7, GameRun.Info.CharactersData[0].HealthBought);
            Assert.Equal(5, GameRun.Info.BottleLevel);
            Assert.True(HyperConnector.BC.CrystalComplete());
            // Eight rounds of clicks, yet money falls only by 560 for seven health levels, 200 for
            // five bottle levels and 250 for the crystal, leaving 3990.
            Assert.Equal(5000 - 560 - 200 - 250, GameRun.Info.MoneyCount);
            // Reopening the shop must show the capped state: the health cost hidden and the
            // crystal button bought and not clickable.
            run.Do("click CloseShop", "click LevelChoiceShop");
            Assert.Contains("inactive", run.Show("HealthCost"));
            Assert.Contains("not clickable bought", run.Show("BuyCrystalButton"));
            Assert.False(HyperConnector.SHOP.CanBuyBottle());
            Assert.False(HyperConnector.SHOP.CanBuyCrystal());
        }
    }
}
