/*
 * Separates the shop buttons, which only reach the store and write to the log, from
 * Purchaser.ProcessPurchase, which is the step that credits skulls, no-ads or the all-shop bundle.
 * Banner and interstitial requests are counted in the log to show that no-ads takes effect.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests
{
    /// <summary>
    /// Builds the event the store would send for a consumable with the given id, so the test can
    /// call ProcessPurchase directly.
    /// </summary>
    private static PurchaseEventArgs Paid(string id) { return new PurchaseEventArgs(new Product(new ProductDefinition(id, ProductType.Consumable))); }

    /// <summary>
    /// Counts the "show BANNER_BOTTOM" lines in the log; each banner that is actually shown adds
    /// one.
    /// </summary>
    private static int Banners(GameRun run) { return Regex.Matches(run.Log, "ads\\] show BANNER_BOTTOM").Count; }

    [Fact]
    public void TheStoreAnswersUnpaidAndOnlyAProcessedPurchasePays()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("click StartButton", "click LevelChoiceShop", "click BuyNoAdsButton", "click SkullsButton", "click Buy40Button", "click Buy100Button", "click BuyAllShopButton");
            Assert.Contains("[analytics] transaction Buy 100 Skulls", run.Log);
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'all_shop'", run.Log);
            Assert.True(GameObject.Find("SkullSubMenu").GetComponent<Animator>().GetBool("IsOpen"));
            // The clicks logged a 100-skull transaction, yet money stays at its starting 100, so a
            // click alone pays nothing.
            Assert.Equal(100, GameRun.Info.MoneyCount);
            Assert.Equal(0, PlayerPrefs.GetInt("NOADS") + PlayerPrefs.GetInt("BUYALL"));
            run.Do("click OKLoginButton");
            Assert.Contains("inactive", run.Show("RestoreButton"));
            Assert.Contains("[ok] auth: not signed in", run.Log);
            Assert.Null(Object.FindObjectOfType<OKController>().IsOKMarket());
            HyperConnector.GUI.ShowAPDBanner();
            Assert.Equal(1, Banners(run));

            Purchaser purchaser = Object.FindObjectOfType<Purchaser>();
            purchaser.ProcessPurchase(Paid("no_ads_id1"));
            purchaser.ProcessPurchase(Paid("40_skulls"));
            run.Do("frames 1");
            // Processing "40_skulls" raises money from 100 to 140, and "no_ads_id1" hides
            // BuyNoAdsButton.
            Assert.Equal(140, GameRun.Info.MoneyCount);
            Assert.Contains("inactive", run.Show("BuyNoAdsButton"));
            HyperConnector.GUI.ShowAPDBanner();
            HyperConnector.GUI.ShowAPDFullBanner();
            // The count stays at the earlier 1, so after no-ads neither a new banner nor an
            // interstitial is shown.
            Assert.Equal(1, Banners(run));
            Assert.DoesNotContain("show INTERSTITIAL", run.Log);

            run.Do("click SwitchRight", "wait 1.1");
            purchaser.ProcessPurchase(Paid("all_shop"));
            // The all-shop bundle sets health to 7 and the bottle to 5 without touching the 140
            // skulls.
            Assert.Equal(7, GameRun.Info.CharactersData[2].HealthBought);
            Assert.Equal(140, GameRun.Info.MoneyCount);
            Assert.Equal(170, GameRun.Character.MaxEnergy);
            Assert.Equal("Fat outfit 2", GameRun.Character.FeaturePlaced[0].material.name);
            Assert.Equal(5, GameRun.Info.BottleLevel);
            run.Do("key R", "frames 1");
            Assert.Contains("color RGBA(1.000, 1.000, 1.000, 0.300)", run.Show("AllShopIcon"));
        }
    }

    [Fact]
    public void RestoringOnAnAppleDeviceAsksTheStore()
    {
        // Set before GameRun starts so the restore button follows the IPhonePlayer path.
        Application.platform = RuntimePlatform.IPhonePlayer;
        using (GameRun run = new GameRun())
        {
            run.Do("click StartButton", "click LevelChoiceShop", "click RestoreButton");
            Assert.Contains("[store] restore transactions: nothing bought", run.Log);
        }
    }
}
