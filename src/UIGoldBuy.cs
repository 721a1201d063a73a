/*
 * Runs a shop page that trades rubies (MainRoot.TotalCash) for gold using the first five rows of
 * PriceTableScript.GoldDataList. SetGoldBuyPage clears the selection and fills five amount labels
 * and five price labels from the table. Each buy button stores its row in nPurchaseItemPos and
 * opens a yes/no confirmation showing that row's cost and gold. PurchaseGoldItem then checks the
 * balance against the stored row and either offers the ruby shop or plays the purchase sound and
 * sends GameGUIManager.PurchaseGoldQuery. DestroyGoldBuyPage drops the label references.
 */
using UnityEngine;

public class UIGoldBuy : MonoBehaviour
{
    MainRoot MainRootScript;
    GameGUIManager GUIManagerScript;
    PriceTableScript PriceTableDataScript;

    UILabel[] GoldBuyLabel = new UILabel[5];
    UILabel[] GoldPriceLabel = new UILabel[5];

    /// <summary>
    /// Row index 0 to 4 of the last button pressed, or -1 when nothing is chosen; SetGoldBuyPage
    /// resets it.
    /// </summary>
    public int nPurchaseItemPos = -1;

    bool isCalculating = false;
    
    // Use this for initialization
    void Start()
    {
        // Root GameObject find and get component setting
        GameObject MainRootObject = GameObject.Find("MainRoot");
        MainRootScript = MainRootObject.GetComponent<MainRoot>();
        
        GameObject GUIManagerObject = GameObject.Find("BugerpangGUIManager");
        GUIManagerScript = GUIManagerObject.GetComponent<GameGUIManager>();
        
        GameObject GameDataManagerObject = GameObject.Find("GameDataManager");
        PriceTableDataScript = GameDataManagerObject.GetComponent<PriceTableScript>();
    }

    public bool PurchaseGoldItem()
    {
        // The purchase fails only when the balance would go negative. For example, TotalCash 30
        // and NeedCash 50 give -20 and fail, while 50 and 50 give 0 and pass.
        if ((MainRootScript.TotalCash - PriceTableDataScript.GoldDataList[nPurchaseItemPos].NeedCash) < 0)
        {
            // SoundPlay 
            GameObject GUISoundObject = GameObject.Find("GUISound");
            GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
            GUISoundScript.InGameBubbleCancelSound();
            // Yes/no popup that offers the ruby shop; both numeric arguments are 0 because this
            // message has no {0} or {1} to fill.
            GUIManagerScript.OpenMessagePopup ( UIMessagePopup.PopupType.MOVE_CASHSHOP, 
                                                UIMessagePopup.PopupStyle.POPUP_YESNO, 
                                                0, 
                                                0,
                                                "루비가 부족합니다. 루비 구매 창으로 이동하시겠습니까?" );
            
            // Returns false without any query, so TotalCash is left unchanged here.
            return false;
        }
        // SoundPlay 
        GameObject GUISoundObject2 = GameObject.Find("GUISound");
        GUISound GUISoundScript2 = GUISoundObject2.GetComponent<GUISound>();
        GUISoundScript2.UIPurchaseSound();
        
        // The query is sent only when a row has been chosen, and it takes no arguments.
        if(nPurchaseItemPos >= 0)
        {
            GUIManagerScript.PurchaseGoldQuery();
            return true;
        }
        return false;
    }

    public void OnGoldBuyClick1()
    {
        // SoundPlay 
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        
        // The row is stored before the popup opens, so the later confirmation uses this button's
        // row.
        nPurchaseItemPos = 0;
        Debug.Log(PriceTableDataScript.GoldDataList[nPurchaseItemPos].NeedCash);
        // The cost and gold amount are passed in the same order as the {0} and {1} placeholders in
        // the text.
        GUIManagerScript.OpenMessagePopup ( UIMessagePopup.PopupType.GOLD_PURCHASE,
                                            UIMessagePopup.PopupStyle.POPUP_YESNO,
                                            PriceTableDataScript.GoldDataList[nPurchaseItemPos].NeedCash,
                                            PriceTableDataScript.GoldDataList[nPurchaseItemPos].PurchaseGold,
                                            "Will you change {0} rubies with {1} gold?");
    }
    
    /// <summary>
    /// Buttons 2 to 5 repeat button 1 with rows 1 to 4.
    /// </summary>
    public void OnGoldBuyClick2()
    {
        // SoundPlay 
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        
        nPurchaseItemPos = 1;
        GUIManagerScript.OpenMessagePopup ( UIMessagePopup.PopupType.GOLD_PURCHASE,
                                            UIMessagePopup.PopupStyle.POPUP_YESNO,
                                            PriceTableDataScript.GoldDataList[nPurchaseItemPos].NeedCash,
                                            PriceTableDataScript.GoldDataList[nPurchaseItemPos].PurchaseGold,
                                            "Will you change {0} rubies with {1} gold?");
    }
    
    public void OnGoldBuyClick3()
    {
        // SoundPlay 
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        
        nPurchaseItemPos = 2;
        GUIManagerScript.OpenMessagePopup ( UIMessagePopup.PopupType.GOLD_PURCHASE,
                                            UIMessagePopup.PopupStyle.POPUP_YESNO,
                                            PriceTableDataScript.GoldDataList[nPurchaseItemPos].NeedCash,
                                            PriceTableDataScript.GoldDataList[nPurchaseItemPos].PurchaseGold,
                                            "Will you change {0} rubies with {1} gold?");
    }
    
    public void OnGoldBuyClick4()
    {
        // SoundPlay 
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        
        nPurchaseItemPos = 3;
        GUIManagerScript.OpenMessagePopup ( UIMessagePopup.PopupType.GOLD_PURCHASE,
                                            UIMessagePopup.PopupStyle.POPUP_YESNO,
                                            PriceTableDataScript.GoldDataList[nPurchaseItemPos].NeedCash,
                                            PriceTableDataScript.GoldDataList[nPurchaseItemPos].PurchaseGold,
                                            "Will you change {0} rubies with {1} gold?");
    }
    
    public void OnGoldBuyClick5()
    {
        // SoundPlay 
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        
        nPurchaseItemPos = 4;
        GUIManagerScript.OpenMessagePopup ( UIMessagePopup.PopupType.GOLD_PURCHASE,
                                            UIMessagePopup.PopupStyle.POPUP_YESNO,
                                            PriceTableDataScript.GoldDataList[nPurchaseItemPos].NeedCash,
                                            PriceTableDataScript.GoldDataList[nPurchaseItemPos].PurchaseGold,
                                            "Will you change {0} rubies with {1} gold?");
    }
    
    /// <summary>
    /// GameObject.Find returns null when no object has that name, and the GetComponent call then
    /// throws NullReferenceException.
    /// </summary>
    private UILabel GetLabelObjectComponent(string ObjectName)
    {
        GameObject LabelTempObject = GameObject.Find(ObjectName);
        return LabelTempObject.GetComponent<UILabel>();
    }
    
    public void DestroyGoldBuyPage()
    {
        // Five matches the label arrays and the number of table rows shown.
        for(int i = 0; i < 5; i++)
        {
            GoldBuyLabel[i] = null;
            GoldPriceLabel[i] = null;
        }
    }
    
    public void SetGoldBuyPage()
    {
        nPurchaseItemPos = -1;
        
        // Row i uses the objects GoldBuyLabel(i+1) and GoldPriceLabel(i+1), so GoldDataList needs
        // at least five entries.
        for (int i = 0; i < 5; i++)
        {
            string SetLabel = "GoldBuyLabel" + (i + 1).ToString();
            GoldBuyLabel[i] = GetLabelObjectComponent(SetLabel);

            string strGold = PriceTableDataScript.GoldDataList[i].PurchaseGold.ToString();
            int nCommaPos = strGold.Length;

			// Inserts thousands separators from the right, every three digits. Example: "1234567"
			// gives "1234,567" with nCommaPos 4, then "1,234,567" with nCommaPos 1, then stops at -2.
			// Inserting from the right keeps earlier positions valid.
			while(nCommaPos > 0)
			{
				nCommaPos -= 3;

				// This check stops a comma at the front. For example, "123456" drops from 6 to 3
				// and gets "123,456", then drops to 0 and inserts nothing.
				if(nCommaPos > 0)
 				{
					strGold = strGold.Insert(nCommaPos, ","); 
 				}
			} 

            // Shown as an amount, for example "x 1,234,567".
            GoldBuyLabel[i].text = "x " + strGold;
            
            SetLabel = "GoldPriceLabel" + (i + 1).ToString();
            GoldPriceLabel[i] = GetLabelObjectComponent(SetLabel);

            // Prices are shown without separators.
            GoldPriceLabel[i].text = PriceTableDataScript.GoldDataList[i].NeedCash.ToString();
        }
    }
}
