/*
 * Sets up Unity IAP with four products and handles buying and restoring them. Awake seeds the
 * NOADS and BUYALL PlayerPrefs flags and starts initialization while no store controller exists.
 * The static controller and extension provider are stored by OnInitialized, and every buy and
 * restore checks them first. The Buy methods start a purchase and log a transaction.
 * ProcessPurchase grants the reward once the store confirms it.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the store state is shared by all Purchaser instances and outlives any one of
    /// them. Once it is set, a later Awake skips initialization.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public string product_id_noADS = "no_ads_id1";
    public string product_id_40_skulls = "40_skulls";
    public string product_id_100_skulls = "100_skulls";
    public string product_id_all_shop = "all_shop";

    void Awake()
    {
        if (m_StoreController == null)
        {
            // The HasKey checks keep a stored 1 from an earlier purchase from being reset to 0.
            if(!PlayerPrefs.HasKey("NOADS"))
            {
                PlayerPrefs.SetInt("NOADS", 0);
            }
            if (!PlayerPrefs.HasKey("BUYALL"))
            {
                PlayerPrefs.SetInt("BUYALL", 0);
            }
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());

		// The no-ads and all-shop items are non-consumable, so the store keeps ownership and they
		// can be restored. The skull packs are consumable and can be bought again.
		builder.AddProduct(product_id_noADS, ProductType.NonConsumable);
        builder.AddProduct(product_id_40_skulls, ProductType.Consumable);
        builder.AddProduct(product_id_100_skulls, ProductType.Consumable);
        builder.AddProduct(product_id_all_shop, ProductType.NonConsumable);

        // Initialization is asynchronous: the result arrives in OnInitialized or
        // OnInitializeFailed, and until then BuyProductID only logs "Not initialized".
        UnityPurchasing.Initialize (this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyNoADS()
    {
        BuyProductID(product_id_noADS);
        // The transaction is logged as soon as BuyProductID returns, before the asynchronous
        // purchase finishes and even when it was refused.
        HyperConnector.GAV.LogTransaction("By No ADS", string.Empty, 15d, 1d, 1d);
	}

    public void Buy40Skulls()
    {
        BuyProductID(product_id_40_skulls);
        HyperConnector.GAV.LogTransaction("Buy 40 Skulls", string.Empty, 15d, 1d, 1d);
	}

    public void Buy100Skulls()
    {
        BuyProductID(product_id_100_skulls);
        HyperConnector.GAV.LogTransaction("Buy 100 Skulls", string.Empty, 15d, 1d, 1d);
    }

    public void BuyAllShop()
    {
        BuyProductID(product_id_all_shop);
        HyperConnector.GAV.LogTransaction("Buy All Shop", string.Empty, 15d, 1d, 1d);
	}

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // WithID looks the id up among the products registered in InitializePurchasing; an
            // unregistered or unavailable product is refused below.
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// UnityPurchasing calls this after a successful Initialize; setting both fields is what makes
    /// IsInitialized return true.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // PP is 0 while the rewards are applied and 1 once they are done.
        PlayerPrefs.SetInt("PP", 0);
        // Each id is matched by exact ordinal comparison in its own independent check.
        if (string.Equals(args.purchasedProduct.definition.id, product_id_noADS, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("NOADS", 1);
        }
        if (string.Equals(args.purchasedProduct.definition.id, product_id_40_skulls, StringComparison.Ordinal))
        {
            HyperConnector.PLC.PlayerInfo.MoneyCount += 40;
            HyperConnector.EV.MoneyReciever_I(HyperConnector.PLC.PlayerInfo.MoneyCount + 40);
        }
        if (string.Equals(args.purchasedProduct.definition.id, product_id_100_skulls, StringComparison.Ordinal))
        {
            HyperConnector.PLC.PlayerInfo.MoneyCount += 100;
            HyperConnector.EV.MoneyReciever_I(HyperConnector.PLC.PlayerInfo.MoneyCount + 100);
        }
        if (string.Equals(args.purchasedProduct.definition.id, product_id_all_shop, StringComparison.Ordinal))
        {
            // The all-shop unlock is applied through the shop, and BUYALL is persisted alongside
            // it.
            HyperConnector.SHOP.BuyAllShop();
            PlayerPrefs.SetInt("BUYALL", 1);
        }
        PlayerPrefs.SetInt("PP", 1);

        // Complete tells the store the purchase is finished, so it is not delivered again and
        // consumables can be bought again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                                product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Restore runs only on iOS and macOS players. Restored non-consumables come back through
    /// ProcessPurchase, which grants them like new purchases.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }


        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
}
