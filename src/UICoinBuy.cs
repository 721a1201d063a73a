/*
 * Runs the shop that trades rubies for burgers (hearts). SetStartCoinPage fills five labels from
 * HeartDataList. Each buy button stores its slot in nPurchaseItemPos and opens a yes/no
 * confirmation showing the ruby cost and burger amount. PurchaseStartCoinItem reads that stored
 * slot, checks the player's rubies, and either asks the GUI manager to complete the purchase or
 * offers to move to the ruby shop.
 */
using UnityEngine;

public class UICoinBuy : MonoBehaviour {
    MainRoot MainRootScript;
    GameGUIManager GUIManagerScript;
    SqlTableEditor SqlTableScript;
    UIStartRank UIStartRankScript;
    PriceTableScript PriceTableDataScript;

    UILabel[] CoinBuyLabel = new UILabel[5];
    UILabel[] CoinPriceLabel = new UILabel[5];

    bool isCalculating;
    /// <summary>
    /// -1 means no slot has been chosen; the buy buttons set it to 0–4.
    /// </summary>
    public int nPurchaseItemPos = -1;

    // Use this for initialization
    void Start () {
        GameObject Root = GameObject.Find("MainRoot");
        MainRootScript = Root.GetComponent<MainRoot>();
        SqlTableScript = Root.GetComponent<SqlTableEditor>();
        GameObject GUIObject = GameObject.Find("BugerpangGUIManager");
        GUIManagerScript = GUIObject.GetComponent<GameGUIManager>();
        GameObject StartRankGUI = GameObject.Find("StartRankGUI");
        UIStartRankScript = StartRankGUI.GetComponent<UIStartRank>();
        GameObject DataManager = GameObject.Find("GameDataManager");
        PriceTableDataScript = DataManager.GetComponent<PriceTableScript>();
    }
    /// <summary>
    /// The purchase is affordable when TotalCash minus the slot's NeedCash is zero or more; for
    /// example, 10 rubies against a cost of 12 gives -2, which plays the cancel sound, opens the
    /// MOVE_CASHSHOP yes/no popup and returns false.
    /// </summary>
    public bool PurchaseStartCoinItem() {
        if (MainRootScript.TotalCash - PriceTableDataScript.HeartDataList[nPurchaseItemPos].NeedCash >= 0){
            GameObject GUISoundObject = GameObject.Find("GUISound");
            GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
            GUISoundScript.UIPurchaseSound();

            // Returns true only after PurchaseCoinQuery has been called; otherwise execution falls
            // through to false.
            if (nPurchaseItemPos >= 0)
            {
                GUIManagerScript.PurchaseCoinQuery();
                return true;
            }
        }
        else
        {
            GameObject GUISoundObject = GameObject.Find("GUISound");
            GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
            GUISoundScript.InGameBubbleCancelSound();
            GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_CASHSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "루비가 부족합니다. 루비 구매 창으로 이동하시겠습니까?");
            return false;
        }
        return false;
    }
    public void OnCoinBuyClick1()
    {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        nPurchaseItemPos = 0;
        // Passes the slot's NeedCash and PurchaseHeart in the same order as {0} and {1} in the
        // message text.
        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.STARTCOIN_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, PriceTableDataScript.HeartDataList[nPurchaseItemPos].NeedCash, PriceTableDataScript.HeartDataList[nPurchaseItemPos].PurchaseHeart, "Will you change {0} rubies with {1} burger?");
    }
    public void OnCoinBuyClick2()
    {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        nPurchaseItemPos = 1;
        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.STARTCOIN_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, PriceTableDataScript.HeartDataList[nPurchaseItemPos].NeedCash, PriceTableDataScript.HeartDataList[nPurchaseItemPos].PurchaseHeart, "Will you change {0} rubies with {1} burger?");
    }
    public void OnCoinBuyClick3()
    {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        nPurchaseItemPos = 2;
        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.STARTCOIN_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, PriceTableDataScript.HeartDataList[nPurchaseItemPos].NeedCash, PriceTableDataScript.HeartDataList[nPurchaseItemPos].PurchaseHeart, "Will you change {0} rubies with {1} burger?");
    }
    public void OnCoinBuyClick4()
    {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        nPurchaseItemPos = 3;
        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.STARTCOIN_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, PriceTableDataScript.HeartDataList[nPurchaseItemPos].NeedCash, PriceTableDataScript.HeartDataList[nPurchaseItemPos].PurchaseHeart, "Will you change {0} rubies with {1} burger?");
    }
    public void OnCoinBuyClick5()
    {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        nPurchaseItemPos = 4;
        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.STARTCOIN_PURCHASE, UIMessagePopup.PopupStyle.POPUP_YESNO, PriceTableDataScript.HeartDataList[nPurchaseItemPos].NeedCash, PriceTableDataScript.HeartDataList[nPurchaseItemPos].PurchaseHeart, "Will you change {0} rubies with {1} burger?");
    }
    /// <summary>
    /// Only plays the click sound; nPurchaseItemPos is left as it is.
    /// </summary>
    public void OnPopupClose()
    {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
    }
    UILabel GetLabelObjectComponent(string ObjectName){
        GameObject findObject = GameObject.Find(ObjectName);
        return findObject.GetComponent<UILabel>();
    }
    public void DestroyStartCoinBuyPage(){
        for (int i = 0; i < 5; i++)
        {
            CoinBuyLabel[i] = null;
            CoinPriceLabel[i] = null;
        }
    }
    /// <summary>
    /// For slots 0–4, finds CoinBuyLabel1–5 and CoinPriceLabel1–5 and shows "x " plus the burger
    /// amount and the plain ruby cost, so HeartDataList needs at least five entries.
    /// </summary>
    public void SetStartCoinPage()
    {
        for (int i = 0; i < 5; i++)
        {
            string TempName = "CoinBuyLabel" + (i + 1).ToString();
            CoinBuyLabel[i] = GetLabelObjectComponent(TempName);
            CoinBuyLabel[i].text = "x " + PriceTableDataScript.HeartDataList[i].PurchaseHeart.ToString();

            TempName = "CoinPriceLabel" + (i + 1).ToString();
            CoinPriceLabel[i] = GetLabelObjectComponent(TempName);
            CoinPriceLabel[i].text = PriceTableDataScript.HeartDataList[i].NeedCash.ToString();
        }
    }
}
