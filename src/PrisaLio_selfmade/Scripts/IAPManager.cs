/*
 * Wraps Unity IAP for nine products. Start registers their store IDs. A request maps an
 * AvailableProducts value to its store ID and hands it to the store controller. When the store
 * reports a purchase, ProcessPurchase runs the matching reward action, which credits golden
 * candies or gems or sets the no-ads flag. The controller and extension provider are static, so a
 * later instance reuses them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    private static IAPManager instance;
    public static IAPManager Instance { get { return instance; } }

    /// <summary>
    /// Set only in OnInitialized; purchases and IsInitialized need both to be non-null.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public enum AvailableProducts
    {
        P_80_GOLDEN_CANDIES, P_400_GOLDEN_CANDIES, P_800_GOLDEN_CANDIES, P_1600_GOLDEN_CANDIES,
        P_80_GEMS, P_500_GEMS, P_1200_GEMS, P_2500_GEMS,
        P_REMOVEADS
    }

    /// <summary>
    /// Store ID to reward action; filled in Awake and read only by ProcessPurchase.
    /// </summary>
    private Dictionary<string, System.Action> buyLookUpTable;
    /// <summary>
    /// Enum to store ID; BuySomething indexes it directly, so every enum value needs an entry.
    /// </summary>
    Dictionary<AvailableProducts, string> thinksToBuyLookUpTable;
    /// <summary>
    /// Each ID string keys both tables and is registered with the builder, so all three uses must
    /// stay identical.
    /// </summary>
    string P_80_GOLDEN_CANDIES = "goldencandy80";
    string P_400_GOLDEN_CANDIES = "goldencandy400";
    string P_800_GOLDEN_CANDIES = "goldencandy800";
    string P_1600_GOLDEN_CANDIES = "goldencandy1600";
    string P_80_GEMS = "gems80";
    string P_500_GEMS = "gems500";
    string P_1200_GEMS = "gems1200";
    string P_2500_GEMS = "gems2500";
    string P_REMOVEADS="nomoreads";

    /// <summary>
    /// Object hidden after a no-ads reward; only the two-argument BuySomething sets it.
    /// </summary>
    GameObject gameObjectCallback;


    private void Awake()
    {
        // A second copy destroys only this component, not its GameObject, and builds no tables.
        if(instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this);

        
        thinksToBuyLookUpTable = new Dictionary<AvailableProducts, string>();
        
        thinksToBuyLookUpTable.Add(AvailableProducts.P_80_GOLDEN_CANDIES, P_80_GOLDEN_CANDIES);
        thinksToBuyLookUpTable.Add(AvailableProducts.P_400_GOLDEN_CANDIES, P_400_GOLDEN_CANDIES);
        thinksToBuyLookUpTable.Add(AvailableProducts.P_800_GOLDEN_CANDIES, P_800_GOLDEN_CANDIES);
        thinksToBuyLookUpTable.Add(AvailableProducts.P_1600_GOLDEN_CANDIES, P_1600_GOLDEN_CANDIES);

        thinksToBuyLookUpTable.Add(AvailableProducts.P_80_GEMS, P_80_GEMS);
        thinksToBuyLookUpTable.Add(AvailableProducts.P_500_GEMS, P_500_GEMS);
        thinksToBuyLookUpTable.Add(AvailableProducts.P_1200_GEMS, P_1200_GEMS);
        thinksToBuyLookUpTable.Add(AvailableProducts.P_2500_GEMS, P_2500_GEMS);
        thinksToBuyLookUpTable.Add(AvailableProducts.P_REMOVEADS, P_REMOVEADS);

        buyLookUpTable = new Dictionary<string, System.Action>();
        // Sets the backend no-ads flag to 1 and hides the callback object if there is one. The
        // field is then cleared so a later purchase does not hide it again.
        buyLookUpTable.Add(P_REMOVEADS, delegate
        {
            Backend.Instance.SetNoADS(1);
            if (gameObjectCallback != null) gameObjectCallback.SetActive(false);
            gameObjectCallback = null;
            return;
        });
        buyLookUpTable.Add(P_80_GOLDEN_CANDIES, delegate
        {
            PlayerState.Instance.BuyGoldenCandies(80);
            return;
        });
        buyLookUpTable.Add(P_400_GOLDEN_CANDIES, delegate
        {
            PlayerState.Instance.BuyGoldenCandies(400);
            return;
        });
        buyLookUpTable.Add(P_800_GOLDEN_CANDIES, delegate
        {
            PlayerState.Instance.BuyGoldenCandies(800);
            return;
        });
        buyLookUpTable.Add(P_1600_GOLDEN_CANDIES, delegate
        {
            PlayerState.Instance.BuyGoldenCandies(1600);
            return;
        });

        // Example: store ID gems500 reaches the action below and credits 500 gems through
        // PlayerState.BuyGems.
        buyLookUpTable.Add(P_80_GEMS, delegate
        {
            PlayerState.Instance.BuyGems(80);
            return;
        });
        buyLookUpTable.Add(P_500_GEMS, delegate
        {
            PlayerState.Instance.BuyGems(500);
            return;
        });
        buyLookUpTable.Add(P_1200_GEMS, delegate
        {
            PlayerState.Instance.BuyGems(1200);
            return;
        });
        buyLookUpTable.Add(P_2500_GEMS, delegate
        {
            PlayerState.Instance.BuyGems(2500);
            return;
        });

    }

    /// <summary>
    /// Reads the store's localized price text; m_StoreController is null until OnInitialized, so
    /// call this only after initialization.
    /// </summary>
    public string GetPrice(string ID)
    {
        return (m_StoreController.products.WithID(ID).metadata.localizedPriceString);
    }

    void Start()
    {
        // The static controller persists, so a new instance skips initialization when a store
        // already exists.
        if (m_StoreController == null) InitializePurchasing();

    }

    public void InitializePurchasing()
    {
        if (IsInitialized()) return;

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(P_80_GOLDEN_CANDIES, ProductType.Consumable);
        builder.AddProduct(P_400_GOLDEN_CANDIES, ProductType.Consumable);
        builder.AddProduct(P_800_GOLDEN_CANDIES, ProductType.Consumable);
        builder.AddProduct(P_1600_GOLDEN_CANDIES, ProductType.Consumable);
        builder.AddProduct(P_80_GEMS, ProductType.Consumable);
        builder.AddProduct(P_500_GEMS, ProductType.Consumable);
        builder.AddProduct(P_1200_GEMS, ProductType.Consumable);
        builder.AddProduct(P_2500_GEMS, ProductType.Consumable);
        builder.AddProduct(P_REMOVEADS, ProductType.Consumable);
        // Initialization is asynchronous; the store answers through OnInitialized or
        // OnInitializeFailed on this listener.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuySomething(AvailableProducts product)
    {
        BuyProductID(thinksToBuyLookUpTable[product]);
    }

    public void BuySomething(AvailableProducts product, GameObject gameObjectCallback)
    {
        // Stored before the purchase starts; only the no-ads reward uses it and clears it.
        this.gameObjectCallback = gameObjectCallback;
        BuyProductID(thinksToBuyLookUpTable[product]);
    }

    /// <summary>
    /// Starts a purchase only when the store is ready and the product exists and is available.
    /// Otherwise it only logs, and no reward runs.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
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

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Runs the reward for the purchased ID and returns Complete, telling the store the transaction
    /// is finished. Unknown IDs are completed too, but without a reward.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (!buyLookUpTable.ContainsKey(args.purchasedProduct.definition.id))
        {
            Debug.Log("buying unkown think");
            return PurchaseProcessingResult.Complete;
        }
        
        buyLookUpTable[args.purchasedProduct.definition.id]();

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Only logs; no reward runs, and gameObjectCallback keeps its value until it is set again.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
