/*
 * Handles in-app purchases through Unity IAP for a single non-consumable product. Start stores the
 * instance and calls Init; the store answers through OnInitialized or OnInitializeFailed. Once
 * initialized, the product's receipt state is copied into BookStore.UserPreferences. On Amazon
 * Android the user id is also sent to analytics. Purchase registers the caller's callbacks and
 * starts the store purchase, and the outcome arrives later via ProcessPurchase or
 * OnPurchaseFailed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Cars
{
public class Billing : MonoBehaviour, IStoreListener {

  public static Billing instance;

  public string  amazonUserId; //Amazon AppStore user ID
  public bool    isAmazon;
  /// <summary>
  /// When true, Purchase reports success immediately without contacting the store.
  /// </summary>
  public bool    isOfflineState;

  /// <summary>
  /// Only read on Android with isAmazon set, to write the sandbox product JSON.
  /// </summary>
  [HideInInspector]
  public bool    isSandbox;

  [SerializeField]
  private string nonConsumableInAppId; //We have multiple configs and goods depending on the activated billing plugin, so we define static strings in code.

  private IStoreController _controller;
  private IExtensionProvider _storeExtensionProvider;

  public Action onPurchaseSuccess;
  public Action onPurchaseFail;
  public Action onPurchaseCancel;

  /// <summary>
  /// initializing blocks repeated Init calls while the store is starting; processing makes Purchase
  /// refuse new requests until ProcessingDone clears it.
  /// </summary>
  private bool initialized;
  private bool initializing;
  private bool processing;

  #region IAP init
  void Start ()
  {
    instance = this;
    Init();

  }

  public void Init()
  {
    // OnInitializeFailed clears initializing, so Init can be retried.
    if (initialized || initializing) return;
    initializing = true;
    ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
    //use for Restore purpose
    builder.AddProduct(nonConsumableInAppId, ProductType.NonConsumable);
    
    if (Application.platform == RuntimePlatform.Android && isAmazon && isSandbox)
    {
      builder.Configure<IAmazonConfiguration>().WriteSandboxJSON(builder.products);
    }
    UnityPurchasing.Initialize(this, builder);
  }

  public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
  {
    _controller = controller;
    _storeExtensionProvider = extensions;
    initializing = false;
    initialized = true;

    // Needs _controller, so it must come after the assignment above.
    ApplyPurchases();

    //if we run Amazon AppStore device
    //save amazonUserId to analytics
    if (Application.platform == RuntimePlatform.Android && isAmazon)
    {
      amazonUserId = extensions.GetExtension<IAmazonExtensions>().amazonUserId;
      var p = new Dictionary<string, object>();
      p["id"] = amazonUserId;
      AnalyticsManager.instance.SendEvent("amazonUserId", p);
    }
  }

  public void ApplyPurchases()
  {
    // A receipt on the product marks the user as both purchased and buying.
    var isPurchased = _controller.products.WithID(nonConsumableInAppId).hasReceipt;
      BookStore.UserPreferences.instance.isPurchased = isPurchased;
      BookStore.UserPreferences.instance.isBuyingUser = isPurchased;
  }

  public void OnInitializeFailed(InitializationFailureReason error)
  {
    initializing = false;
  }


  public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
  {
    

    // A user cancel runs only the cancel callback; every other reason runs the fail callback.
    switch (p)
    {
      case PurchaseFailureReason.UserCancelled: // reason for Cancel
        if (onPurchaseCancel != null) onPurchaseCancel();
        break;
      default: // all other reasons
        if (onPurchaseFail != null) onPurchaseFail();
        break;
    }
		
    ProcessingDone();
  }

  #endregion
  #region Private actions
  public string GetPrice()
  {
    // Before initialization no store metadata exists, so a fixed placeholder price is returned.
    if (initialized) return _controller.products.WithID(nonConsumableInAppId).metadata.localizedPriceString;
    return "$0.00";
  }
    #endregion
  #region User-trigger actions
  public void PurchaseAll(Action onSuccess, Action onFail, Action onCancel)
  {
    Purchase(nonConsumableInAppId, onSuccess, onFail, onCancel);
  }
    

  // первичная покупка
  public void Purchase (string purchasableId, Action onSuccess, Action onFail, Action onCancel)
  {
	  if (isOfflineState)
	  {
		  	// Success handlers are added with +=, and ProcessingDone clears only onPurchaseFail,
		  	// so handlers from earlier calls stay subscribed and run again on later successes.
		  	onPurchaseSuccess += onSuccess;
	 		if (onPurchaseSuccess != null) onPurchaseSuccess();
	 		ProcessingDone();
		 	return;
	  }
	  

    // An uninitialized store or a purchase already in progress fails at once instead of queuing.
    if (!initialized || processing)
    {
      // try later
      if (onFail!=null) onFail();
      return;
    }
    LogPurchase("beginPurchase");

    //Buy
    Product p = _controller.products.WithID(purchasableId);
    if (p != null && p.availableToPurchase)
    {
      processing = true;
      onPurchaseSuccess += onSuccess;
      // Fail and cancel handlers are replaced, not added, so only the latest caller's run.
      onPurchaseFail = onFail;
      onPurchaseCancel = onCancel;
      _controller.InitiatePurchase(p);
    }
    else
    {
      if (onFail!=null) onFail();
      LogPurchase("beginPurchaseFail");
    }

  }

  /// <summary>
  /// Runs every subscribed success handler, then reports Complete so the store treats the
  /// transaction as finished.
  /// </summary>
  public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
  {
    // global event
    if (onPurchaseSuccess != null) onPurchaseSuccess();
    LogPurchase("purchaseSuccess");
    return PurchaseProcessingResult.Complete;
  }

  #endregion
  #region Global actions
  /// <summary>
  /// On iOS and macOS it asks Apple to restore transactions and re-reads receipts in the callback.
  /// Elsewhere it re-reads receipts at once and reports true.
  /// </summary>
  public void RestorePurchases(Action<bool> onComplete = null)
  {
    if (!IsInitialized())
    {
      if (onComplete!=null) onComplete(false);
      return;
    }
      

    //Restore Apple Store
    if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
    {
      var apple = _storeExtensionProvider.GetExtension<IAppleExtensions>();
      apple.RestoreTransactions((result) => {
        ApplyPurchases();
        if (onComplete!=null) onComplete(result);
      });
    }
    else
    {
      ApplyPurchases();
      if (onComplete!=null) onComplete(true);
    }
  }
    #endregion
  #region Privates

  private void ProcessingDone()
  {
    onPurchaseFail = null;
    processing = false;
  }

  #region Analytics
  private void LogPurchase(string eventName)
  {
    // Analytics event names are prefixed with "inapp/".
    AnalyticsManager.instance.SendEvent ("inapp/" + eventName, null);
  }
  #endregion

    #endregion
  #region Gets / sets
  /// <summary>
  /// Checks the stored references rather than the initialized flag.
  /// </summary>
  private bool IsInitialized()
  {
    return _controller != null && _storeExtensionProvider != null;
  }

    #endregion
}
}
