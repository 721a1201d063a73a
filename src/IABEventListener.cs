/*
 * Connects the billing plugin's static events to the cash shop while this component is enabled.
 * When billing is supported it marks the shop as using billing, asks for inventory and turns on
 * signature checks. Owned products found by the query, and each new purchase, are consumed, and
 * only a successful consume credits the product through UICashBuy and turns ads off. Query or
 * support failures mark the shop as not using billing, and a failed purchase shows a popup through
 * the Android activity.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handles the GoogleIABManager billing events and forwards purchases to the cash shop.
/// </summary>
public class IABEventListener : MonoBehaviour
{
	private UICashBuy UICashBuyScript;
	private List<GoogleSkuInfo> GoogleInfoList = new List<GoogleSkuInfo>();
	/// <summary>
	/// Awake runs before OnEnable, so the shop reference is set before any billing event can reach
	/// a handler.
	/// </summary>
	void Awake()
	{
		GameObject CashBuyGUIObj = GameObject.Find("CashBuyGUI");
		UICashBuyScript = CashBuyGUIObj.GetComponent<UICashBuy>();
	}
	void OnEnable()
	{
		// Listen to the billing events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	
	/// <summary>
	/// The events are static, so handlers must be removed here or they keep firing on a disabled or
	/// destroyed listener.
	/// </summary>
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	public void billingSupportedEvent()
	{
		UICashBuyScript.bIABUsed = true;
		UICashBuyScript.queryInventory();
		GoogleIAB.setAutoVerifySignatures( true );
	}
	public void billingNotSupportedEvent( string error )
	{
		UICashBuyScript.bIABUsed = false;
	}
	
	/// <summary>
	/// Consuming every leftover purchase makes each one arrive again through
	/// consumePurchaseSucceededEvent, where it is credited; the SKU list replaces the previous one.
	/// </summary>
	public void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		for( int i = 0; i < purchases.Count; i++ )
		{
			GoogleIAB.consumeProduct(purchases[i].productId);
		}
		GoogleInfoList = skus;
	}
	
	public void queryInventoryFailedEvent(string error)
	{
		UICashBuyScript.bIABUsed = false;
	}
	public void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
	}
	public void purchaseSucceededEvent(GooglePurchase purchase)
	{
		GoogleIAB.consumeProduct(purchase.productId);
	}
	public void purchaseFailedEvent(string error)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject acitvity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// Calls a Java method of the current Android activity to show a fixed message; the error
		// text passed in is not used.
		acitvity.Call("ShowDefaultPopup","사용자 요청에 의해 구매를 취소했습니다.");
	}
	public void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject acitvity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AdvertisementHandler.DisableAds();
		UICashBuyScript.SetPurchaseitem(purchase.productId);
	}
	public void consumePurchaseFailedEvent(string error)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject acitvity = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}
}
