/*
 * Shows a gift purchase popup whose four buttons each play the button sound and ask the current
 * Android activity to show a purchase prompt with a product id and a price string.
 * SetGiftPopupPage must run first: it stores the recipient name and finds the popup object that
 * the close tween scales. SetPurchaseitem sends a purchase id together with that stored name to
 * GameGUIManager. Closing shrinks the popup, and when the tween ends, OnDestroyGiftPopup hands
 * teardown to GameGUIManager.
 */
using UnityEngine;

public class UIGiftPopup : MonoBehaviour
{
    /// <summary>
    /// Start overwrites all four entries, so any values set in the Inspector are replaced.
    /// </summary>
    public string[] GiftCash_pID = new string[4];

    GameGUIManager GUIManagerScript;
    
    GameObject GiftPopupObject;
    /// <summary>
    /// Recipient name from SetGiftPopupPage; it stays empty until then and goes out with every
    /// purchase query.
    /// </summary>
    string ReceiveUniqueName = string.Empty;

    // Use this for initialization
    void Start()
    {
        // Root GameObject find and get component setting
        GameObject GUIManagerObject = GameObject.Find("BugerpangGUIManager");
        GUIManagerScript = GUIManagerObject.GetComponent<GameGUIManager>();
        
        GiftCash_pID[0] = "0901213740";
        GiftCash_pID[1] = "0901213741";
        GiftCash_pID[2] = "0901213742";
        GiftCash_pID[3] = "0901213743";
    }

    public void SetPurchaseQuestion(string item, string price)
    {
        // Gets the running Android activity through the UnityPlayer Java class and calls its
        // SetPurchaseQuestion method with both strings, so this works only in an Android player.
        AndroidJavaClass bd = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = bd.GetStatic<AndroidJavaObject> ("currentActivity");
        ca.Call ("SetPurchaseQuestion", item, price);
    }
    
    public void SetPurchaseitem(string PurchaseID)
    {
        GUIManagerScript.PurchaseGiftCashQuery(PurchaseID, ReceiveUniqueName);
    }

    public void OnGiftCloseClick()
    {
        // SoundPlay
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        StartGiftPopupClose();
    }
    
    public void StartGiftPopupClose()
    {	
        // Scales the popup to zero over 0.15 seconds; GiftPopupObject must already have been found
        // by SetGiftPopupPage.
        TweenScale TweenObject_Scale = TweenScale.Begin(GiftPopupObject, 0.15f, new Vector3(0f, 0f, 1f));
        TweenObject_Scale.method = UITweener.Method.EaseOut;
        // NGUI sends the message named by callWhenFinished to eventReceiver when the tween ends,
        // so OnDestroyGiftPopup runs only after the shrink finishes.
        TweenObject_Scale.eventReceiver = transform.gameObject;
        TweenObject_Scale.callWhenFinished = "OnDestroyGiftPopup";
    }

    /// <summary>
    /// The four click handlers differ only in which id index and price string they pass; index 0
    /// pairs with "1100", 1 with "5500", 2 with "11000" and 3 with "55000".
    /// </summary>
    public void OnCashGiftClick1()
    {
        // SoundPlay
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        
        // Cash 결재 데이터 삽입
        SetPurchaseQuestion(GiftCash_pID[0], "1100");
    }

    public void OnCashGiftClick2()
    {
        // SoundPlay
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        
        // Cash 결재 데이터 삽입
        SetPurchaseQuestion(GiftCash_pID[1], "5500");
    }

    public void OnCashGiftClick3()
    {
        // SoundPlay
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        
        // Cash 결재 데이터 삽입
        SetPurchaseQuestion(GiftCash_pID[2], "11000");
    }
    
    public void OnCashGiftClick4()
    {
        // SoundPlay
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        
        // Cash 결재 데이터 삽입
        SetPurchaseQuestion(GiftCash_pID[3], "55000");
    }

    /// <summary>
    /// 팝업창 닫힌 후 페이지 소멸
    /// </summary>
    public void OnDestroyGiftPopup()
    {
        GUIManagerScript.OnDestroyGiftPopup();
    }
    
    public void DestroyGiftPage()
    {
        // Drops the reference so a later close needs a fresh SetGiftPopupPage.
        GiftPopupObject = null;
    }
    
    public void SetGiftPopupPage(string UniqueName)
    {
        ReceiveUniqueName = UniqueName;
        // Looked up by name, so it is null if no active object has that name.
        GiftPopupObject = GameObject.Find("GiftPopupObject");
    }
}
