/*
 * Runs the ruby shop: it fills five item labels from the price table, starts in-app purchases
 * through the GoogleIAB plugin, and maps a product ID back to a slot index for the GUI manager.
 * Start stores the five product IDs and initializes billing. Each buy button goes through
 * SetPurchaseQuestion, which starts a purchase only when bIABUsed is true and otherwise shows a
 * native Android popup. SetPurchaseitem turns a product ID into PurchaseCashQuery with index 0–4.
 */
using UnityEngine;

public class UICashBuy : MonoBehaviour {
    MainRoot MainRootScript;
    GameGUIManager GUIManagerScript;
    PriceTableScript PriceTableDataScript;

    UILabel[] CashBuyLabel = new UILabel[5];
    UILabel[] CashPriceLabel = new UILabel[5];

    /// <summary>
    /// The product ID for slot i; the same index selects the CashDataList entry and the
    /// PurchaseCashQuery argument.
    /// </summary>
    [HideInInspector]public string[] Ruby_pID = new string[5];
    /// <summary>
    /// Purchases start only while this is true; it is public and nothing in this class sets it.
    /// </summary>
    public bool bIABUsed;

    // Use this for initialization
    void Start()
    {
        GameObject GUIObject = GameObject.Find("BugerpangGUIManager");
        GUIManagerScript = GUIObject.GetComponent<GameGUIManager>();
        GameObject DataManager = GameObject.Find("GameDataManager");
        PriceTableDataScript = DataManager.GetComponent<PriceTableScript>();

        Ruby_pID[0] = (string)"com.example.burgerpop.purchaseid0001";
        Ruby_pID[1] = (string)"com.example.burgerpop.purchaseid0002";
        Ruby_pID[2] = (string)"com.example.burgerpop.purchaseid0003";
        Ruby_pID[3] = (string)"com.example.burgerpop.purchaseid0004";
        Ruby_pID[4] = (string)"com.example.burgerpop.purchaseid0005";

        string publicKey = (string)"YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        // Billing is initialized once here; queryInventory and purchaseProduct use the same plugin
        // afterwards.
        GoogleIAB.init(publicKey);
    }
    public void queryInventory() {
        // Lists the same five product IDs in slot order.
        string[] skus = new[] { "com.example.burgerpop.purchaseid0001", "com.example.burgerpop.purchaseid0002", "com.example.burgerpop.purchaseid0003", "com.example.burgerpop.purchaseid0004", "com.example.burgerpop.purchaseid0005" };
        GoogleIAB.queryInventory(skus);
    }
    public void SetPurchaseQuestion(string item, string price) {
        // When billing is not marked usable, this calls the Java method ShowDefaultPopup on the
        // current Unity activity with a fixed message instead of purchasing.
        if (!bIABUsed) {
            AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("ShowDefaultPopup", new object[] { "결제를 진행할 수 없습니다. 종료 후 다시 진행해 주세요." });
        }
        else {
            // Starts the store purchase flow; its outcome is not returned here.
            GoogleIAB.purchaseProduct(item);
        }
    }
    /// <summary>
    /// Matches the ID by exact string comparison, and an ID that matches none of the five makes no
    /// call.
    /// </summary>
    public void SetPurchaseitem(string PurchaseID) {
        if (PurchaseID == (string)"com.example.burgerpop.purchaseid0001") {
            GUIManagerScript.PurchaseCashQuery(0);
        }
        else if(PurchaseID == (string)"com.example.burgerpop.purchaseid0002") {
            GUIManagerScript.PurchaseCashQuery(1);
        }
        else if(PurchaseID == (string)"com.example.burgerpop.purchaseid0003") {
            GUIManagerScript.PurchaseCashQuery(2);
        }
        else if(PurchaseID == (string)"com.example.burgerpop.purchaseid0004") {
            GUIManagerScript.PurchaseCashQuery(3);
        }
        else if(PurchaseID == (string)"com.example.burgerpop.purchaseid0005") {
            GUIManagerScript.PurchaseCashQuery(4);
        }
    }
    /// <summary>
    /// Each buy button plays the click sound and then requests the product for its slot.
    /// </summary>
    public void OnCashBuyClick1() {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        SetPurchaseQuestion(Ruby_pID[0], "1100");
    }
    public void OnCashBuyClick2() {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        SetPurchaseQuestion(Ruby_pID[1], "5500");
    }
    public void OnCashBuyClick3() {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        SetPurchaseQuestion(Ruby_pID[2], "11000");
    }
    public void OnCashBuyClick4() {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        SetPurchaseQuestion(Ruby_pID[3], "33000");
    }
    public void OnCashBuyClick5() {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        SetPurchaseQuestion(Ruby_pID[4], "55000");
    }

    void Update () {
	
	}
    UILabel GetLabelObjectComponent(string ObjectName){
        GameObject findObject = GameObject.Find(ObjectName);
        return findObject.GetComponent<UILabel>();
    }
    public void OnPopupClose() {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
    }
    /// <summary>
    /// Only the label references are dropped; the label objects themselves stay in the scene.
    /// </summary>
    public void DestroyCashBuyPage(){
        for (int i = 0; i < 5; i++)
        {
            CashBuyLabel[i] = null;
            CashPriceLabel[i] = null;
        }
    }
    /// <summary>
    /// For slots 0–4, finds CashBuyLabel1–5 and CashPriceLabel1–5 and shows "x " plus the ruby
    /// amount and a formatted price, so CashDataList needs at least five entries.
    /// </summary>
    public void SetCashBuyPage() {
        for(int i = 0; i < 5; i++){
            string TempName = "CashBuyLabel" + (i+1).ToString();
            CashBuyLabel[i] = GetLabelObjectComponent(TempName);
            CashBuyLabel[i].text = "x " + PriceTableDataScript.CashDataList[i].PurchaseCash.ToString();

            TempName = "CashPriceLabel" + (i + 1).ToString();
            CashPriceLabel[i] = GetLabelObjectComponent(TempName);
            string strPrice = PriceTableDataScript.CashDataList[i].CashPrice.ToString();
            // A price string containing "-" is shown unchanged.
            int nMinusPos = strPrice.IndexOf("-");
            if(nMinusPos < 0){
                int nLength = strPrice.Length;
                int nDotPos = nLength;
                // Inserts a dot two digits from the right; for example, "1100" becomes "11.00",
                // and a two-digit "99" becomes "0.99" through the "0." insert.
                while (nDotPos > 0)
                {
                    nDotPos -= 2;
                    if (nDotPos > 0)
                        strPrice = strPrice.Insert(nDotPos, ".");
                    if (nLength < 3) strPrice = strPrice.Insert(nDotPos, "0.");
                }
            }
            CashPriceLabel[i].text = strPrice;
        }
    }
}
