/*
 * Unity IAP wrapper for four consumable coin packs. Start registers the products and starts
 * initialisation once. The store controller and extension provider live in statics, so later
 * instances skip that step. The buy methods only start a purchase, and the result arrives later.
 * ProcessPurchase adds the coin amount that Shop.show computed for that pack, while
 * OnPurchaseFailed only logs.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;


public class Purchaser : MonoBehaviour, IStoreListener
{
  public static string coinsSmall = "zeus_slots_coins_small";
  public static string coinsMedium = "zeus_slots_coins_medium";
  public static string coinsBig = "zeus_slots_coins_big";
  public static string coinsHuge = "zeus_slots_coins_huge";
  /// <summary>
  /// Static, so the controller set by OnInitialized is shared by every Purchaser instance.
  /// </summary>
  private static IStoreController m_StoreController;
  private static IExtensionProvider m_StoreExtensionProvider;

  void Start() {
    if (m_StoreController == null)
    {
      InitializePurchasing();
    }
  }

  public void InitializePurchasing() {
    if (IsInitialized()) {
      return;
    }

    var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
    builder.AddProduct(coinsSmall, ProductType.Consumable);
    builder.AddProduct(coinsMedium, ProductType.Consumable);
    builder.AddProduct(coinsBig, ProductType.Consumable);
    builder.AddProduct(coinsHuge, ProductType.Consumable);

    // Initialisation is asynchronous and ends in OnInitialized or OnInitializeFailed. Until then
    // the buy methods only log a failure.
    UnityPurchasing.Initialize(this, builder);
  }

  private bool IsInitialized()
  {
    // Both objects must be set, and OnInitialized sets them together.
    return m_StoreController != null && m_StoreExtensionProvider != null;
  }

  public void buyCoinsSmall()
  {
    BuyProductID(coinsSmall);
  }

  public void buyCoinsMedium()
  {
    BuyProductID(coinsMedium);
  }

  public void buyCoinsBig()
  {
    BuyProductID(coinsBig);
  }

  public void buyCoinsHuge()
  {
    BuyProductID(coinsHuge);
  }

  void BuyProductID(string productId)
  {
    if (IsInitialized())
    {
      // WithID looks up the product by an id registered above. A null or unavailable product is
      // logged and no purchase starts.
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

  public void RestorePurchases()
  {
    if (!IsInitialized())
    {
      Debug.Log("RestorePurchases FAIL. Not initialized.");
      return;
    }

    // Restoring is only attempted on iOS and macOS players, through the Apple extension; other
    // platforms just log.
    if (Application.platform == RuntimePlatform.IPhonePlayer ||
        Application.platform == RuntimePlatform.OSXPlayer)
    {
      Debug.Log("RestorePurchases started ...");
      var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
      // The callback reports only whether the restore request succeeded; any restored purchases
      // come through ProcessPurchase.
      apple.RestoreTransactions((result) => {
        Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
      });
    }
    else
    {
      Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
    }
  }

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
    // Uses an ordinal comparison against the four ids. The index into amountGet follows the order
    // in which Shop.show fills it, from 0 for the small pack up to 3 for the huge one.
    if (String.Equals(args.purchasedProduct.definition.id, coinsSmall, StringComparison.Ordinal))
    {
      Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
      User.instance.coins += Shop.instance.amountGet[0];
    }
    else if (String.Equals(args.purchasedProduct.definition.id, coinsMedium, StringComparison.Ordinal))
    {
      Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
      User.instance.coins += Shop.instance.amountGet[1];
    }
    else if (String.Equals(args.purchasedProduct.definition.id, coinsBig, StringComparison.Ordinal))
    {
      Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
      User.instance.coins += Shop.instance.amountGet[2];
    }
    else if (String.Equals(args.purchasedProduct.definition.id, coinsHuge, StringComparison.Ordinal))
    {
      Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
      User.instance.coins += Shop.instance.amountGet[3];
    }
    else
    {
      Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
    }

    // Complete tells Unity IAP the purchase is finished, including for unrecognised ids, so it is
    // not delivered again.
    return PurchaseProcessingResult.Complete;
  }




  public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
  {
    // Logs the store-specific id, not the product id used by the other messages.
    Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
  }
}
