/*
 * Checks shop buys, using an item by tapping its slot, and the life refill button, reading money,
 * slot children and inventory items from GameRun.Info.
 */
using UnityEngine;
using Xunit;

public class InventoryTests
{
    [Fact]
    public void BoughtItemsFillSlotsAndATapOnASlotUsesIt()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("click StartButton", "click LevelChoiceShop", "click BuyItemButton");
            Assert.Equal(70, GameRun.Info.MoneyCount);
            Assert.Equal("Potion(Clone)", GameObject.Find("Slot0").transform.GetChild(0).name);
            // Tapping the second slot while it holds nothing logs that it is empty.
            run.Do("tap 744 108");
            Assert.Contains("Slot Slot1 is Empty", run.Log);
            GameRun.Info.MoneyCount = 300;
            // Three more buys from 300 leave 240 and 3 items.
            run.Do("click BuyItemButton", "click BuyItemButton", "click BuyItemButton");
            Assert.Equal(3, GameRun.Info.Inventory.Items.Count);
            Assert.Equal(240, GameRun.Info.MoneyCount);
            // The tap uses the potion in slot 0, and one frame later the slot has no child.
            run.Do("tap 528 108", "frames 1");
            Assert.Contains("Use Potion(Clone) from slot 0", run.Log);
            Assert.Equal(0, GameObject.Find("Slot0").transform.childCount);
            run.Do("click BuyItemButton");
            Assert.Equal("Potion(Clone)", GameObject.Find("Slot0").transform.GetChild(0).name);
            // With 10 money the tap still empties slot 0 while the buy adds nothing, leaving 2
            // items.
            GameRun.Info.MoneyCount = 10;
            run.Do("tap 528 108", "click BuyItemButton");
            Assert.Equal(2, GameRun.Info.Inventory.Items.Count);
            Assert.Equal(0, GameObject.Find("Slot0").transform.childCount);
            Assert.DoesNotContain("[exception]", run.Log);
        }
    }

    [Fact]
    public void TheRefillButtonRefillsLivesThreeTimes()
    {
        using (GameRun run = new GameRun())
        {
            // Each round sets lives to 10 and taps the refill; the first three rounds restore
            // MaxLifes, the fourth leaves 10, and RefillCount then shows 0.
            for (int i = 0; i < 4; i++)
            {
                GameRun.Character.CurrentLifes = 10;
                run.Do("tap 1500 108");
                Assert.Equal(i < 3 ? GameRun.Character.MaxLifes : 10, GameRun.Character.CurrentLifes);
            }
            Assert.Contains("text \"0\"", run.Show("RefillCount"));
        }
    }
}
