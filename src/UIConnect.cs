/*
 * Runs the "connecting" popup shown during each server round trip. A caller picks a ConnectFlag
 * through SetConnectPopupPage, which resets the spinner, marks the operation pending and builds
 * the matching SQL UPDATE or INSERT from the player's in-memory totals before handing it to
 * SqlTableEditor. While bLoading is set, Update animates the spinner sprite. Once isCalculating
 * has been cleared, Update finishes the flag: it applies local changes, shows a result message and
 * closes the popup, or starts a follow-up request and marks itself pending again. Player state in
 * MainRoot and GameDataManager is shared by the query builders and the completion handlers. Start
 * must run before any of this, since it looks up every collaborator and seeds the invite reward
 * amounts.
 */
using UnityEngine;
using System;

public class UIConnect : MonoBehaviour
{    
	/// <summary>
	/// Collaborator references are all resolved by name in Start, and every later method
	/// dereferences them without a null check.
	/// </summary>
	private MainRoot MainRootScript = null;
	private SqlTableEditor SqlTableScript = null;
	private PriceTableScript PriceTableDataScript = null;
	private UserHeartMessageTableScript HeartMessageTableScript = null;
	private GameDataManager DataManagerScript = null;
	private GameGUIManager GUIManagerScript = null;
	private UIStartMenu UIStartMenuScript = null;
	private UIResult UIResultScript = null;
	private UserScoreTableScript ScoreTableScript = null;
    private UserFriendTableScript FriendTableScript = null;
	private UIUpgrade UIUpgradeScript = null;
	private UIGoldBuy UIGoldBuyScript = null;
	private UICoinBuy UICoinBuyScript = null;
	private UIStartRank UIStartRankScript = null;
	private UIGiftPopup UIGiftScript = null;
	private UIRankChange UIRankChangeScript = null;

	/// <summary>
	/// Pending marker for the current flag: it is set when a request starts, and Update runs the
	/// completion branch for CurrentFlag only on a frame where it is false.
	/// </summary>
	public bool isCalculating = false;
	/// <summary>
	/// Outcome flag for the invite and friend-message flows: true selects the success popup in
	/// Update and false the failure popup. SetConnectPopupPage resets it to false.
	/// </summary>
	public bool isWaitingQuery = false;
	/// <summary>
	/// The label and spinner are looked up again on every SetConnectPopupPage and nulled by
	/// DestroyConnectPopupPage, so they are only valid while a popup is open.
	/// </summary>
	private UILabel ConnectLabel = null;
	private UISprite ConnectLoadingSprite = null;
	/// <summary>
	/// Chooses both the query SetConnectPopupPage builds and the completion branch Update runs.
	/// </summary>
	public ConnectFlag CurrentFlag = ConnectFlag.None;
	/// <summary>
	/// Current spinner frame index, kept in the range 0 to ConnectLoadingTextureList.TotalCount -
	/// 1, which is 0 to 12.
	/// </summary>
	private int nLoadingList = 0;
	/// <summary>
	/// Master switch for Update: while false, neither the spinner nor any completion branch runs.
	/// </summary>
	private bool bLoading = false;
	/// <summary>
	/// Time accumulated since the last spinner frame change, reset to zero on each step.
	/// </summary>
	private float fLoadingUpdateTime = 0.0f;

	// Flags
	public string GiftPurchaseID = string.Empty;
	/// <summary>
	/// GiftPurchaseID and ReceiveUniqueName must be set before a GiftCash flag starts. The GiftCash
	/// completion branch clears both after reporting success.
	/// </summary>
	public string ReceiveUniqueName = string.Empty;
	/// <summary>
	/// Index into PriceTableDataScript.CashDataList for the BuyCash flag.
	/// </summary>
	public int PurchaseCashPos = 0;

	/// <summary>
	/// Gift tier 1 to 4 for GetGiftCash, selecting GiftCash1 to GiftCash4. Other values add
	/// nothing. It is reset to 0 after the result popup is built.
	/// </summary>
	public int GetGiftType = 0;
    /// <summary>
    /// 0 selects cash and 1 selects gold; any other value selects hearts, in both OperatorGiftQuery
    /// and the OperatorGift popup text. The completion branch sets it to -1 and the count to 0.
    /// </summary>
    public int OperatorGiftType = 0;
    public int OperatorGiftCount = 0;

	/// <summary>
	/// Backing fields for the InviteEvent properties; they hold values XORed with
	/// MainRootScript.KeyCode rather than the amounts themselves.
	/// </summary>
	private int nInviteEvent1 = 0;
	private int nInviteEvent2 = 0;
	private int nInviteEvent3 = 0;

	/// <summary>
	/// Resolves every collaborator by GameObject name. Each named object must exist when Start
	/// runs, because GameObject.Find returns null for a missing name and the following GetComponent
	/// call would then throw.
	/// </summary>
	void Start()
	{
		GameObject mainPointer = GameObject.Find("MainRoot");
        MainRootScript = mainPointer.GetComponent<MainRoot>();
        SqlTableScript = mainPointer.GetComponent<SqlTableEditor>();

		// Init Connect
		GameObject SceneGUIObject = GameObject.Find("BugerpangGUIManager");
		GUIManagerScript = SceneGUIObject.GetComponent<GameGUIManager>();

		GameObject DataManagerObject = GameObject.Find("GameDataManager");
        DataManagerScript = DataManagerObject.GetComponent<GameDataManager>();
		ScoreTableScript = DataManagerObject.GetComponent<UserScoreTableScript>();
        FriendTableScript = DataManagerObject.GetComponent<UserFriendTableScript>();
        PriceTableDataScript = DataManagerObject.GetComponent<PriceTableScript>();
        HeartMessageTableScript = DataManagerObject.GetComponent<UserHeartMessageTableScript>();

        GameObject StartRankGUIObject = GameObject.Find("StartRankGUI");
        UIStartRankScript = StartRankGUIObject.GetComponent<UIStartRank>();

        GameObject StartMenuGUIObject = GameObject.Find("StartMenuGUI");
        UIStartMenuScript = StartMenuGUIObject.GetComponent<UIStartMenu>();

		GameObject SelCharacUpgradeGUIObject = GameObject.Find("UpgradeGUI");
        UIUpgradeScript = SelCharacUpgradeGUIObject.GetComponent<UIUpgrade>();

		GameObject ResultGUIObject = GameObject.Find("ResultGUI");
        UIResultScript = ResultGUIObject.GetComponent<UIResult>();

		GameObject BuyGoldGUIObject = GameObject.Find("GoldBuyGUI");
        UIGoldBuyScript = BuyGoldGUIObject.GetComponent<UIGoldBuy>();

		GameObject BuyCoinGUIObject = GameObject.Find("StartCoinBuyGUI");
        UICoinBuyScript = BuyCoinGUIObject.GetComponent<UICoinBuy>();

		GameObject GiftActionGUIObject = GameObject.Find("GiftGUI");
        UIGiftScript = GiftActionGUIObject.GetComponent<UIGiftPopup>();

        GameObject RankChangeGUIObject = GameObject.Find("RankChangeGUI");
        UIRankChangeScript = RankChangeGUIObject.GetComponent<UIRankChange>();

        // These go through the property setters, which read MainRootScript.KeyCode, so they must
        // come after MainRootScript is assigned above.
        InviteEvent1 = 20;
        InviteEvent2 = 80;
        InviteEvent3 = 200;
	}

	/// <summary>
	/// Each frame it does two things: it advances the spinner, then, once the pending request has
	/// cleared isCalculating, it dispatches on CurrentFlag to finish the operation.
	/// </summary>
	void Update()
	{
		// Nothing runs until SetConnectPopupPage turns loading on, and nothing runs after
		// DestroyConnectPopupPage turns it off, including the completion branches.
		if (false == bLoading)
			return;

		// smoothDeltaTime accumulates until at least 0.04 seconds have passed, so the spinner
		// advances at most one frame per update and about 25 frames per second.
		fLoadingUpdateTime += Time.smoothDeltaTime;
		if (fLoadingUpdateTime >= 0.04f)
		{
            fLoadingUpdateTime = 0.0f;
			nLoadingList++;
			// Wraps the index after the last frame: TotalCount is 13, so 12 steps to 13, fails the
			// bound check and becomes 0, giving the sprite name "loading0".
			if (nLoadingList > (int)ConnectLoadingTextureList.TotalCount - 1)
				nLoadingList = 0;
			string strTexture = "loading" + nLoadingList;
			// The spinner may already have been released by DestroyConnectPopupPage, so the sprite
			// is only touched while it is still held.
			if (null != ConnectLoadingSprite)
            {
                ConnectLoadingSprite.spriteName = strTexture;
                ConnectLoadingSprite.MakePixelPerfect();
            }
		}

		// Reaching this block means the last request has finished. Branches that start a second
		// request set isCalculating back to true so they do not fire again on the next frame.
		if (false == isCalculating)
		{
            bLoading = true;
			if (CurrentFlag == ConnectFlag.StartGame)
			{				
				// The game-start UPDATE has been sent, so the popup closes and the main root moves
				// on to starting the game.
				GUIManagerScript.DestroyConnectPopup();
				MainRootScript.SetStartGame();
			}
			else if (CurrentFlag == ConnectFlag.EndGame)
			{
                // EndGame has two stages: after the score UPDATE completes, the friend score table
                // is requested and the flag is marked pending again until that fetch clears it.
                SqlTableScript.GetFriendScoreTableInfo();
                isCalculating = true;
			}
			else if (CurrentFlag == ConnectFlag.GetFriendMessage)
			{
				// Marked pending before the scene change so this branch does not run again on the
				// following frame.
				isCalculating = true;
				GUIManagerScript.ResultGamePopup = true;
                MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.StartMenuScene);
			}
            else if (CurrentFlag == ConnectFlag.OperatorGift)
            {
                // The message is chosen from OperatorGiftType and the count before both are reset
                // below, so the reset must stay after the format calls.
                string GetOperatorGiftString = string.Empty;
                if (OperatorGiftType == 0)
                    GetOperatorGiftString = string.Format("편지함에서 {0}루비를 받았습니다.", OperatorGiftCount);
                else if (OperatorGiftType == 1)
                    GetOperatorGiftString = string.Format("편지함에서 {0}골드를 받았습니다.", OperatorGiftCount);
                else
                    GetOperatorGiftString = string.Format("편지함에서 버거 {0}개를 받았습니다.", OperatorGiftCount);

                OperatorGiftType = -1;
                OperatorGiftCount = 0;

                GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, 
                                                 UIMessagePopup.PopupStyle.POPUP_OK, 
                                                  0, 0, GetOperatorGiftString);

                GUIManagerScript.DestroyConnectPopup();
            }
            else if (CurrentFlag == ConnectFlag.MailboxAddHeart)
            {
                GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GETHEART, 
                                                 UIMessagePopup.PopupStyle.POPUP_OK, 
                                                  0, 0, "메세지함에서 버거 1개를 받았습니다.");
                GUIManagerScript.DestroyConnectPopup();
            }
            else if (CurrentFlag == ConnectFlag.MailboxAllAddHeart)
            {
                // Second stage of collecting the whole mailbox: after the totals UPDATE completes,
                // the take-all request starts and the flag is pending again.
                isCalculating = true;
                HeartMessageTableScript.GetAllTakeHeart();
            }
            else if (CurrentFlag == ConnectFlag.MailboxAllAddHeartSuccess)
            {
                GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GETHEART, 
                                                 UIMessagePopup.PopupStyle.POPUP_OK, 
                                                  0, 0, "메세지함에서 모든 메세지를 받았습니다.");
                GUIManagerScript.DestroyConnectPopup();
            }
            else if (CurrentFlag == ConnectFlag.AddHeart)
            {
                GUIManagerScript.DestroyConnectPopup();
            }
            else if (CurrentFlag == ConnectFlag.FriendInviteHeart)
            {
                // isWaitingQuery is true only if SetFriendInviteQuery(true) ran. InviteCount has
                // already been incremented there, so the checks against 10, 30 and 50 see the new
                // count.
                if (true == isWaitingQuery)
                {
                    if (MainRootScript.InviteCount == 10)
                    {
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.FRIEND_INVITE_SUCCESS,
                                                         UIMessagePopup.PopupStyle.POPUP_OK,
                                                         0, 0, "친구 10명 초대 이벤트를 달성하여 10루비를 선물받았습니다.");
                    }
                    else if (MainRootScript.InviteCount == 30)
                    {
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.FRIEND_INVITE_SUCCESS,
                                                         UIMessagePopup.PopupStyle.POPUP_OK,
                                                         0, 0, "친구 30명 초대 이벤트를 달성하여 20루비를 선물받았습니다.");
                    }
                    else if (MainRootScript.InviteCount == 50)
                    {
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.FRIEND_INVITE_SUCCESS,
                                                         UIMessagePopup.PopupStyle.POPUP_OK,
                                                         0, 0, "친구 50명 초대 이벤트를 달성하여 하루 무제한 이용권을 선물받았습니다.");
                    }
                    else
                    {
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.FRIEND_INVITE_SUCCESS,
                                                         UIMessagePopup.PopupStyle.POPUP_OK,
                                                         0, 0, "친구를 초대하고 버거 1개를 받았습니다.");
                    }
                }
                else
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.FRIEND_INVITE_FAILED,
                                                     UIMessagePopup.PopupStyle.POPUP_OK,
                                                     0, 0, "초대할 수 없는 대상 입니다.");
                }
                GUIManagerScript.DestroyConnectPopup();
            }
            else if (CurrentFlag == ConnectFlag.SendFriendMessage)
            {
                // Success is judged by isWaitingQuery, set in SetSendFriendMessageQuery, rather
                // than by anything in the query result.
                if (true == isWaitingQuery)
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_SENDHEART_SUCCESS,
                                                     UIMessagePopup.PopupStyle.POPUP_OK,
                                                     0, 0, "친구에게 버거 1개를 선물하였습니다.");
                }
                else
                {
                    GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_SENDHEART_FAILED,
                                                     UIMessagePopup.PopupStyle.POPUP_OK,
                                                     0, 0, "친구에게 메세지 전송을 할 수 없습니다.");
                }
                GUIManagerScript.DestroyConnectPopup();
            }
            else if (CurrentFlag == ConnectFlag.UpgradeCharac)
            {
                // Completion mirrors UpgradeCharacQuery with the same index mapping: 0 Fever, 1
                // Hint, 2 Gold, 3 Score, 4 GameTime, 5 ScorePlus, 6 Exp. Here the price is
                // deducted from the in-memory gold and the count set to 10, matching what the
                // UPDATE wrote.
                switch (UIUpgradeScript.SelectedUpgradeState)
                {
                    case 0:
                        MainRootScript.TotalGold -= UIUpgradeScript.FeverUpgradePrice;
                        DataManagerScript.FeverUpgradeCount = 10;
                        break;
                    case 1:
                        MainRootScript.TotalGold -= UIUpgradeScript.HintUpgradePrice;
                        DataManagerScript.HintUpgradeCount = 10;
                        break;
                    case 2:
                        MainRootScript.TotalGold -= UIUpgradeScript.GoldUpgradePrice;
                        DataManagerScript.GoldUpgradeCount = 10;
                        break;
                    case 3:
                        MainRootScript.TotalGold -= UIUpgradeScript.ScoreUpgradePrice;
                        DataManagerScript.ScoreUpgradeCount = 10;
                        break;
                    case 4:
                        MainRootScript.TotalGold -= UIUpgradeScript.GameTimeUpgradePrice;
                        DataManagerScript.GameTimeUpgradeCount = 10;
                        break;
                    case 5:
                        MainRootScript.TotalGold -= UIUpgradeScript.ScorePlusUpgradePrice;
                        DataManagerScript.ScorePlusUpgradeCount = 10;
                        break;
                    case 6:
                        MainRootScript.TotalGold -= UIUpgradeScript.ExpUpgradePrice;
                        DataManagerScript.ExpUpgradeCount = 10;
                        break;
                }
                // Refreshes the upgrade screen from the totals just changed, so it must follow the
                // switch.
                UIUpgradeScript.SetUpgradeInfo();
                GUIManagerScript.DestroyConnectPopup();
            }                        
            else if (CurrentFlag == ConnectFlag.BuyCoin)
            {
                // PurchaseCoinQuery already changed TotalHeart in memory, so the heart display is
                // redrawn before the confirmation appears.
                UIStartRankScript.SetHeartSprite();
                GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE,
                                                 UIMessagePopup.PopupStyle.POPUP_OK,
                                                 0, 0, "버거를 구매하였습니다.");
                GUIManagerScript.DestroyConnectPopup();
            }
            else if (CurrentFlag == ConnectFlag.BuyGold)
            {
                GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE,
                                                 UIMessagePopup.PopupStyle.POPUP_OK,
                                                 0, 0, "코인을 구매하였습니다.");
                GUIManagerScript.DestroyConnectPopup();
            }
            else if (CurrentFlag == ConnectFlag.BuyCash)
            {
                GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE,
                                                 UIMessagePopup.PopupStyle.POPUP_OK,
                                                 0, 0, "루비를 구매하였습니다.");
                GUIManagerScript.DestroyConnectPopup();
            }
            else if (CurrentFlag == ConnectFlag.BuyDayFreepass)
            {
                GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE,
                                                 UIMessagePopup.PopupStyle.POPUP_OK,
                                                 0, 0, "하루 무제한 이용권을 구매하였습니다.");
                GUIManagerScript.DestroyConnectPopup();
            }
            else if (CurrentFlag == ConnectFlag.BuyWeekFreepass)
            {
                GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE,
                                                 UIMessagePopup.PopupStyle.POPUP_OK,
                                                 0, 0, "일주일 무제한 이용권을 구매하였습니다.");
                GUIManagerScript.DestroyConnectPopup();
            }
            else if (CurrentFlag == ConnectFlag.TodayMissionClear)
            {
                string strTodayMission = string.Empty;
                // The reward amount shown is the same TodayMissionClearEarnGold that
                // SetTodayMissionQuery added to TotalGold.
                strTodayMission = string.Format("오늘의 미션을 달성하여 보상이 지급되었습니다. ({0} 코인)", DataManagerScript.TodayMissionClearEarnGold);

                // The mission's "new" marker is hidden once the reward is paid, if the start menu
                // has one.
                if (null != UIStartMenuScript.MissionNewSprite)
                {
                    UIStartMenuScript.MissionNewSprite.enabled = false;
                }

                GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE,
                                                 UIMessagePopup.PopupStyle.POPUP_OK,
                                                 0, 0, strTodayMission);
                GUIManagerScript.DestroyConnectPopup();
            }
            else if (CurrentFlag == ConnectFlag.GameReview)
            {
                // Clears the pending review prompt that ThreadedEndGameQuery may raise once the
                // player reaches level 3.
                GUIManagerScript.bReview = false;
                GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE,
                                                 UIMessagePopup.PopupStyle.POPUP_OK,
                                                 0, 0, "소중한 의견 감사합니다. 2000 코인이 지급되었습니다.");
                GUIManagerScript.DestroyConnectPopup();
            }
            else if (CurrentFlag == ConnectFlag.GetGiftCash)
            {
                string GetGiftCashString = string.Empty;
                // GetGiftType selects which GiftCash amount is reported. A value outside 1 to 4
                // leaves the message empty.
                if (GetGiftType == 1)
                    GetGiftCashString = string.Format("{0}루비를 받는데 성공하였습니다.", DataManagerScript.GiftCash1);
                else if (GetGiftType == 2)
                    GetGiftCashString = string.Format("{0}루비를 받는데 성공하였습니다.", DataManagerScript.GiftCash2);
                else if (GetGiftType == 3)
                    GetGiftCashString = string.Format("{0}루비를 받는데 성공하였습니다.", DataManagerScript.GiftCash3);
                else if (GetGiftType == 4)
                    GetGiftCashString = string.Format("{0}루비를 받는데 성공하였습니다.", DataManagerScript.GiftCash4);

                // Reset only after the message is built, because the branches above read it.
                GetGiftType = 0; // reset

                GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE,
                                                 UIMessagePopup.PopupStyle.POPUP_OK,
                                                 0, 0, GetGiftCashString);

                GUIManagerScript.DestroyConnectPopup();
            }
			else if (CurrentFlag == ConnectFlag.GiftCash)
			{				
                // The gift selection popup starts closing whatever the outcome. The success popup
                // and cleanup below run only for a recognised purchase ID whose receiver is in the
                // friend table.
                UIGiftScript.StartGiftPopupClose();

				// Each recognised purchase ID maps to gift tier 1 to 4 in order, matching the
				// mapping in GiftCashQuery, and reports GiftCash1 to GiftCash4 respectively.
				if (GiftPurchaseID == "0901213740")
				{
					if (ScoreTableScript.dicFriendTableList.ContainsKey(ReceiveUniqueName))
					{
						string strMessage = string.Format ("{0}루비를 보냈어요♡", DataManagerScript.GiftCash1);
						// Sends the receiver a chat message through the main root, addressed by
						// unique name and the friend entry's UserMDN, in addition to the INSERT
						// row written by GiftCashQuery.
						MainRootScript.StartSendMessageFriend(ReceiveUniqueName, 
							ScoreTableScript.dicFriendTableList[ReceiveUniqueName].UserMDN, strMessage );

						string strGiftMessage = string.Format("{0}님에게 {1}루비를 성공적으로 보냈습니다",
							ScoreTableScript.dicFriendTableList[ReceiveUniqueName].userName,
							DataManagerScript.GiftCash1);
						GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE,
							UIMessagePopup.PopupStyle.POPUP_OK,
							0, 0, strGiftMessage);

						// Clearing the purchase ID makes later frames match no branch, so the gift
						// message is sent once.
						GiftPurchaseID = string.Empty;
						ReceiveUniqueName = string.Empty;						

						GUIManagerScript.DestroyConnectPopup();
					}
				}
				else if (GiftPurchaseID == "0901213741")
				{
					if (ScoreTableScript.dicFriendTableList.ContainsKey(ReceiveUniqueName))
					{						
						string strMessage = string.Format ("{0}루비를 보냈어요♡", DataManagerScript.GiftCash2);
						MainRootScript.StartSendMessageFriend(ReceiveUniqueName, 
							ScoreTableScript.dicFriendTableList[ReceiveUniqueName].UserMDN, strMessage );

						string strGiftMessage = string.Format("{0}님에게 {1}루비를 성공적으로 보냈습니다",
							ScoreTableScript.dicFriendTableList[ReceiveUniqueName].userName,
							DataManagerScript.GiftCash2);
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE,
                            UIMessagePopup.PopupStyle.POPUP_OK,
                            0, 0, strGiftMessage);
						GiftPurchaseID = string.Empty;
						ReceiveUniqueName = string.Empty;

						GUIManagerScript.DestroyConnectPopup();
					}
				}
				else if (GiftPurchaseID == "0901213742")
				{
					if (ScoreTableScript.dicFriendTableList.ContainsKey(ReceiveUniqueName))
					{						
						string strMessage = string.Format ("{0}루비를 보냈어요♡", DataManagerScript.GiftCash3);
						MainRootScript.StartSendMessageFriend(ReceiveUniqueName, 
							ScoreTableScript.dicFriendTableList[ReceiveUniqueName].UserMDN, strMessage );

						string strGiftMessage = string.Format("{0}님에게 {1}루비를 성공적으로 보냈습니다",
							ScoreTableScript.dicFriendTableList[ReceiveUniqueName].userName,
							DataManagerScript.GiftCash3);
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE,
                            UIMessagePopup.PopupStyle.POPUP_OK,
                            0, 0, strGiftMessage);
						GiftPurchaseID = string.Empty;
						ReceiveUniqueName = string.Empty;

						GUIManagerScript.DestroyConnectPopup();
					}
				}
				else if (GiftPurchaseID == "0901213743")
				{
					if (ScoreTableScript.dicFriendTableList.ContainsKey(ReceiveUniqueName))
					{						
						string strMessage = string.Format ("{0}루비를 보냈어요♡", DataManagerScript.GiftCash4);
						MainRootScript.StartSendMessageFriend(ReceiveUniqueName, 
							ScoreTableScript.dicFriendTableList[ReceiveUniqueName].UserMDN, strMessage );

						string strGiftMessage = string.Format("{0}님에게 {1}루비를 성공적으로 보냈습니다",
							ScoreTableScript.dicFriendTableList[ReceiveUniqueName].userName,
							DataManagerScript.GiftCash4);
                        GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE,
                            UIMessagePopup.PopupStyle.POPUP_OK,
                            0, 0, strGiftMessage);
						GiftPurchaseID = string.Empty;
						ReceiveUniqueName = string.Empty;

						GUIManagerScript.DestroyConnectPopup();
					}
				}			
			}
		}		
	}

    /// <summary>
    /// Called with the outcome of a friend invite. On success it raises the flag that picks the
    /// success popup and writes the reward UPDATE, but leaves isCalculating set, so Update waits
    /// for it to be cleared. On failure it clears isCalculating at once, so the next Update shows
    /// the failure popup.
    /// </summary>
    public void SetFriendInviteQuery(bool bQuery)
    {
        if (true == bQuery)
        {
            isWaitingQuery = true;
            FriendInviteHeartQuery();
            // FriendInviteHeartQuery has already added one heart in memory, so the heart display
            // is refreshed after it.
            UIStartRankScript.SetHeartSprite();
        }
        else
        {            
            isWaitingQuery = false;
            isCalculating = false;
        }
    }

    /// <summary>
    /// Same contract as SetFriendInviteQuery: true records success and inserts the message rows,
    /// and false lets Update show the failure popup on its next frame.
    /// </summary>
    public void SetSendFriendMessageQuery(bool bQuery)
    {
        if (true == bQuery)
        {
            isWaitingQuery = true;
			SendFriendMessageQuery ();
           
        }
        else
        {
            isWaitingQuery = false;
            isCalculating = false;
        }
    }

	/// <summary>
	/// Returns the UISprite on the named scene object. The object must exist, because a failed Find
	/// returns null and GetComponent on it would throw.
	/// </summary>
	private UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject ObjectPointer = GameObject.Find(ObjectName);
        return ObjectPointer.GetComponent<UISprite>();	
	}

	private UILabel GetLabelObjectComponent(string ObjectName)
    {
		GameObject ObjectPointer = GameObject.Find(ObjectName);
		return ObjectPointer.GetComponent<UILabel>();	
	}

	/// <summary>
	/// Prepares a value for inclusion between single quotes in the SQL text by doubling backslashes
	/// and single quotes, so a\b becomes a\\b and O'Neil becomes O''Neil. A null value becomes an
	/// empty string.
	/// </summary>
	private static string EscapeSqlString(string strValue)
	{
		if (null == strValue)
			return string.Empty;
		return strValue.Replace("\\", "\\\\").Replace("'", "''");
	}

	/// <summary>
	/// Ends the popup state: turning bLoading off makes Update return early, so no further
	/// completion branch runs for the current flag. Dropping the label and sprite stops spinner
	/// updates.
	/// </summary>
	public void DestroyConnectPopupPage()
	{
		bLoading = false;
		isCalculating = false;
		ConnectLabel = null;
		ConnectLoadingSprite = null;
		fLoadingUpdateTime = 0.0f;
	}

	/// <summary>
	/// Switches to a new flag without reopening the popup or resetting the spinner. Only
	/// GetFriendMessage starts a request here, and its completion branch in Update runs when
	/// isCalculating is cleared while loading is still on.
	/// </summary>
	public void UpdateConnectPage(ConnectFlag enFlag)
	{
		CurrentFlag = enFlag;
		isCalculating = true;

		if (CurrentFlag == ConnectFlag.GetFriendMessage)
		{
			SqlTableScript.GetUserFriendMessageInfo();			
		}
	}

	/// <summary>
	/// Operation kinds shared by SetConnectPopupPage and Update. TotalCount is a count marker
	/// placed after the last real flag.
	/// </summary>
	public enum ConnectFlag : int
	{
		None = 0,
		StartGame,
		EndGame,
		GetFriendMessage,
		AddHeart,
		MailboxAddHeart,
		MailboxAllAddHeart,
		MailboxAllAddHeartSuccess,
		FriendInviteHeart,
		SendFriendMessage,
		BuyGold,
		BuyCoin,
		BuyCash,
		BuyDayFreepass,
		BuyWeekFreepass,
        GetGiftCash,
        GiftCash,
        OperatorGift,
		UpgradeCharac,
        TodayMissionClear,
        GameReview,
		TotalCount
	}

	/// <summary>
	/// Opens the popup for a new operation. It looks up the label and spinner, shows frame
	/// loading0, marks the request pending with loading on, then builds and sends the query for the
	/// flag. The lookups require the ConnectLabel and ConnectLoadingSprite objects to exist when
	/// this is called.
	/// </summary>
	public void SetConnectPopupPage( ConnectFlag enFlag )
	{
		isCalculating = false;
		bLoading = false;
		fLoadingUpdateTime = 0.0f;
		ConnectLabel = GetLabelObjectComponent("ConnectLabel");
		ConnectLoadingSprite = GetSpriteObjectComponent("ConnectLoadingSprite");
		// The enum member's name doubles as the sprite name, so loading0.ToString() gives
		// "loading0", the same form Update builds as "loading" plus the index.
		ConnectLoadingSprite.spriteName = ConnectLoadingTextureList.loading0.ToString();
		ConnectLoadingSprite.MakePixelPerfect();
		isCalculating = true;
		// Cleared for every flag so a success from an earlier invite or message cannot leak into
		// this one.
		isWaitingQuery = false;
		bLoading = true;

		CurrentFlag = enFlag;
		if (CurrentFlag == ConnectFlag.StartGame)
		{
			ConnectLabel.text = string.Empty;
			ThreadedStartGameQuery();
		}
		else if (CurrentFlag == ConnectFlag.EndGame)
		{
			ConnectLabel.text = string.Empty;
			ThreadedEndGameQuery();
		}		
        else if (CurrentFlag == ConnectFlag.OperatorGift)
        {
            ConnectLabel.text = string.Empty;
            OperatorGiftQuery();
        }
        else if (CurrentFlag == ConnectFlag.MailboxAddHeart)
        {
            ConnectLabel.text = string.Empty;
            ThreadedHeartQuery();
        }
        else if (CurrentFlag == ConnectFlag.MailboxAllAddHeart)
        {
            ConnectLabel.text = string.Empty;
            ThreadedAllMailboxQuery();
        }
        else if (CurrentFlag == ConnectFlag.FriendInviteHeart)
        {
            // No query is sent for FriendInviteHeart or SendFriendMessage here; the caller reports
            // the result through SetFriendInviteQuery or SetSendFriendMessageQuery.
            ConnectLabel.text = string.Empty;
        }
        else if (CurrentFlag == ConnectFlag.AddHeart)
        {
            ConnectLabel.text = string.Empty;
            ThreadedLeftTimeHeartQuery();
        }
        else if (CurrentFlag == ConnectFlag.SendFriendMessage)
        {
            ConnectLabel.text = string.Empty;
        }        
        else if (CurrentFlag == ConnectFlag.UpgradeCharac)
        {
            ConnectLabel.text = string.Empty;
            UpgradeCharacQuery();
        }        
        else if (CurrentFlag == ConnectFlag.BuyGold)
        {
            ConnectLabel.text = string.Empty;
            PurchaseGoldQuery();
        }
        else if (CurrentFlag == ConnectFlag.BuyCoin)
        {
            ConnectLabel.text = string.Empty;
            PurchaseCoinQuery();
        }
        else if (CurrentFlag == ConnectFlag.BuyCash)
        {
            ConnectLabel.text = string.Empty;
            PurchaseCashQuery();
        }
        else if (CurrentFlag == ConnectFlag.BuyDayFreepass)
        {
            ConnectLabel.text = string.Empty;
            PurchaseDayFreepassQuery();
        }
        else if (CurrentFlag == ConnectFlag.BuyWeekFreepass)
        {
            ConnectLabel.text = string.Empty;
            PurchaseWeekFreepassQuery();
        }
        else if (CurrentFlag == ConnectFlag.TodayMissionClear)
        {
            ConnectLabel.text = string.Empty;
            SetTodayMissionQuery();
        }
        else if (CurrentFlag == ConnectFlag.GetGiftCash)
        {
            ConnectLabel.text = string.Empty;
            GetGiftCashQuery();
        }
        else if (CurrentFlag == ConnectFlag.GiftCash)
		{
			ConnectLabel.text = string.Empty;
			GiftCashQuery();
		}
        else if (CurrentFlag == ConnectFlag.GameReview)
        {
            ConnectLabel.text = string.Empty;
            SetReviewQuery();
        }
	}

	/// <summary>
	/// Builds the game-start UPDATE for the player's base row. It also changes state in memory:
	/// PlayGameCount goes up by one and, without an active freepass, each active upgrade counter
	/// drops by one. The statement carries the new values.
	/// </summary>
	private void ThreadedStartGameQuery()
	{		
        string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
		string strQuery = " SET ";
		// strLeftGameTime is written without quotes, so it must hold a plain number, as the
		// DateTime.ToBinary string stored by ThreadedEndGameQuery does.
		strQuery = strQuery + "BP_UserBaseTableInfo.LeftGameTime=" + MainRootScript.strLeftGameTime ;
		MainRootScript.PlayGameCount++;
		strQuery = strQuery + ", BP_UserBaseTableInfo.PlayGameCount=" + MainRootScript.PlayGameCount;

		// Heart
		if (MainRootScript.strLeftHeartTime.Length > 2)
        {
			strQuery = strQuery + ", BP_UserBaseTableInfo.LeftHeartTime=" + MainRootScript.strLeftHeartTime;
        }
		else
        {
			strQuery += ", BP_UserBaseTableInfo.LeftHeartTime=0";
        }
        
		// With a day or week freepass active, upgrade counters are not consumed and their columns
		// are left out of the statement.
		if ((true == DataManagerScript.LeftTodayFreepass) ||
			(true == DataManagerScript.LeftWeekFreepass))
		{
		}
		else
		{
            // Each counter above zero drops by one and is written. For example, a
            // FeverUpgradeCount of 10 becomes 9. Counters already at 0 are neither changed nor
            // written, so their columns stay as stored.
            if (DataManagerScript.FeverUpgradeCount > 0)
            {
                DataManagerScript.FeverUpgradeCount--;
                if (DataManagerScript.FeverUpgradeCount <= 0)
                    DataManagerScript.FeverUpgradeCount = 0;

                strQuery = strQuery + ",BP_UserBaseTableInfo.FeverUpgradeCount=" + DataManagerScript.FeverUpgradeCount;
            }

            if (DataManagerScript.HintUpgradeCount > 0)
            {
                DataManagerScript.HintUpgradeCount--;
                if (DataManagerScript.HintUpgradeCount <= 0)
                    DataManagerScript.HintUpgradeCount = 0;
                strQuery = strQuery + ",BP_UserBaseTableInfo.HintUpgradeCount=" + DataManagerScript.HintUpgradeCount;
            }

            if (DataManagerScript.GoldUpgradeCount > 0)
            {
                DataManagerScript.GoldUpgradeCount--;
                if (DataManagerScript.GoldUpgradeCount <= 0)
                    DataManagerScript.GoldUpgradeCount = 0;
                strQuery = strQuery + ",BP_UserBaseTableInfo.GoldUpgradeCount=" + DataManagerScript.GoldUpgradeCount;
            }

            if (DataManagerScript.ScoreUpgradeCount > 0)
            {
                DataManagerScript.ScoreUpgradeCount--;
                if (DataManagerScript.ScoreUpgradeCount <= 0)
                    DataManagerScript.ScoreUpgradeCount = 0;
                strQuery = strQuery + ",BP_UserBaseTableInfo.ScoreUpgradeCount=" + DataManagerScript.ScoreUpgradeCount;
            }

            if (DataManagerScript.ExpUpgradeCount > 0)
            {
                DataManagerScript.ExpUpgradeCount--;
                if (DataManagerScript.ExpUpgradeCount <= 0)
                    DataManagerScript.ExpUpgradeCount = 0;
                strQuery = strQuery + ",BP_UserBaseTableInfo.ExpUpgradeCount=" + DataManagerScript.ExpUpgradeCount;
            }

            if (DataManagerScript.GameTimeUpgradeCount > 0)
            {
                DataManagerScript.GameTimeUpgradeCount--;
                if (DataManagerScript.GameTimeUpgradeCount <= 0)
                    DataManagerScript.GameTimeUpgradeCount = 0;
                strQuery = strQuery + ",BP_UserBaseTableInfo.GameTimeUpgradeCount=" + DataManagerScript.GameTimeUpgradeCount;
            }

            if (DataManagerScript.ScorePlusUpgradeCount > 0)
            {
                DataManagerScript.ScorePlusUpgradeCount--;
                if (DataManagerScript.ScorePlusUpgradeCount <= 0)
                    DataManagerScript.ScorePlusUpgradeCount = 0;
                strQuery = strQuery + ",BP_UserBaseTableInfo.ScorePlusUpgradeCount=" + DataManagerScript.ScorePlusUpgradeCount;
            }
		}

		// Hearts and gold are written as currently held in memory. No heart is taken off here.
		strQuery = strQuery + ", BP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart;
		strQuery = strQuery + ", BP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold;
        strThreadQuery = strThreadQuery + strQuery;			
        strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
		SqlTableScript.UpdateQueryString (strThreadQuery);		
	}

	/// <summary>
	/// Builds the end-of-game UPDATE over both the base table and the score table. It folds earned
	/// experience into levels, adds the score bonus and earned gold, and writes the new best score
	/// only if it beats the stored total.
	/// </summary>
	private void ThreadedEndGameQuery()
	{
        // Calculation Level
        int nAddExp = DataManagerScript.GetAddExp();
        int nTotalExp = MainRootScript.CurrentExp + nAddExp;
        int nLevelExp = DataManagerScript.CurrentLevelExp();        

        // Example: CurrentExp 80 plus 50 earned gives 130. If the level needs 100, the remainder
        // is 30 and the level rises by one. The loop then re-reads the requirement after each
        // increment and keeps levelling while the remainder still covers it.
        if (nLevelExp <= nTotalExp)
        {
            UIStartRankScript.bLevelUp = true;
            MainRootScript.CurrentExp = nTotalExp - nLevelExp;
            MainRootScript.CurrentLevel++;
            nLevelExp = DataManagerScript.CurrentLevelExp();
            while(nLevelExp <= MainRootScript.CurrentExp)
            {
                MainRootScript.CurrentExp = MainRootScript.CurrentExp - nLevelExp;
                MainRootScript.CurrentLevel++;
                nLevelExp = DataManagerScript.CurrentLevelExp();
            }

            // From level 3 on, a player who has not reviewed yet gets the review prompt flag.
            if (MainRootScript.CurrentLevel >= 3)
            {
                if (MainRootScript.GameReview == 0)
                    GUIManagerScript.bReview = true;
            }

            // The cap is applied after the loop, so experience spent on levels beyond 99 is still
            // subtracted.
            if (MainRootScript.CurrentLevel >= 99)
            {
                MainRootScript.CurrentLevel = 99;
            }
        }
        else
        {
            MainRootScript.CurrentExp = nTotalExp;
        }
        UIStartMenuScript.DrawCurrentLevel = MainRootScript.CurrentLevel;

        // Score Bonus
        int nLastEarnBonusScore = 0;
        // The bonus fraction is scaled by 100 and truncated to decide whether any bonus applies.
        // For example, 0.15 gives 15, and a score of 1000 earns 150 for 1150 in total. Any
        // fraction below 0.01 truncates to 0 and adds nothing.
        float fResult = DataManagerScript.CurrentBonusPercent();
        float fAssignValue = fResult * 100.0f;
        int nValue = (int)fAssignValue;
        if (0 != nValue)
        {
            float fEarnScore = (float)MainRootScript.CurrentScore * fResult;
            nLastEarnBonusScore = (int)fEarnScore;
        }

        int nTotalScore = nLastEarnBonusScore + MainRootScript.CurrentScore;

        // Gold
        int nTotalGold = MainRootScript.TotalGold + MainRootScript.EarnGold;

        // The current time is saved in DateTime.ToBinary form, a long that can be written
        // unquoted, and the same value goes to both tables.
        MainRootScript.strLeftGameTime = DateTime.Now.ToBinary().ToString();
		string strThreadQuery = "UPDATE BP_UserBaseTableInfo, BP_ScoreTableInfo";
		string strQuery = " SET ";
		strQuery = strQuery + "BP_UserBaseTableInfo.LeftGameTime=" + MainRootScript.strLeftGameTime ;
		strQuery = strQuery + ", BP_UserBaseTableInfo.CurrentExp=" + MainRootScript.CurrentExp;
		strQuery = strQuery + ", BP_UserBaseTableInfo.CurrentLevel=" + MainRootScript.CurrentLevel;
        strQuery = strQuery + ", BP_UserBaseTableInfo.TotalGold=" + nTotalGold;

        // When bLevelUp is set, the written row gets 5 hearts, one more cash than the in-memory
        // total and a cleared heart timer. The in-memory hearts and cash are not changed here.
        if (true == UIStartRankScript.bLevelUp)
        {
            int nHeartCount = 5;
            int nCashCount = MainRootScript.TotalCash + 1;
            strQuery += ", BP_UserBaseTableInfo.LeftHeartTime=0";
            strQuery = strQuery + ", BP_UserBaseTableInfo.TotalHeart=" + nHeartCount;
            strQuery = strQuery + ", BP_UserBaseTableInfo.TotalCash=" + nCashCount;
        }

		// The score columns are only touched when the new total beats the stored total. HighScore
		// is raised only when it beats that too, in which case it is updated in memory and in the
		// statement.
		if (MainRootScript.TotalScore < nTotalScore)
		{
			strQuery = strQuery + ", BP_UserBaseTableInfo.TotalScore=" + nTotalScore;
			strQuery = strQuery + ", BP_ScoreTableInfo.TotalScore=" + nTotalScore;
            DataManagerScript.SetUserScore(nTotalScore);
			if (MainRootScript.HighScore < nTotalScore)
			{
				MainRootScript.HighScore = nTotalScore;
				strQuery = strQuery + ", BP_UserBaseTableInfo.HighScore=" + nTotalScore;
				// For a leaderboard-enabled user, the new high score goes to the current Android
				// activity's SetLeaderBoard method with the board name, the score as a string and
				// false.
				if (true == MainRootScript.bGameCenterUser)
				{
					string _leaderBoard = "HighScore";
					string IosLeaderBoardState = MainRootScript.HighScore.ToString();
					
					AndroidJavaClass jcUPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject joActivity = jcUPlayer.GetStatic<AndroidJavaObject>("currentActivity");
					joActivity.Call("SetLeaderBoard", 
					        new object[3]
					        { _leaderBoard, IosLeaderBoardState, false }
					);
				}
			}
		}
		
		strQuery = strQuery + ", BP_ScoreTableInfo.LeftGameTime=" + MainRootScript.strLeftGameTime;
		strQuery = strQuery + ", BP_ScoreTableInfo.userLevel=" + MainRootScript.CurrentLevel;
		// The nickname is the only text column in this statement, so it is escaped and wrapped in
		// quotes.
		strQuery = strQuery + ", BP_ScoreTableInfo.userNickName='" + EscapeSqlString(ScoreTableScript.GetMyNickname().ToString()) + "'";
		strThreadQuery = strThreadQuery + strQuery;			
		// The two-table UPDATE restricts both tables to the same UserID, so only this player's
		// base and score rows change.
		strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
		strThreadQuery = strThreadQuery + " AND BP_ScoreTableInfo.UserID=" + MainRootScript.UserID;
		SqlTableScript.UpdateQueryString (strThreadQuery);		
	}

    /// <summary>
    /// Applies the invite reward in memory and writes it: one heart and one invite. Reaching
    /// exactly 10, 30 or 50 invites also adds InviteEvent1, InviteEvent2 or InviteEvent3 to cash.
    /// For example, an InviteCount of 9 becomes 10, and with the values set in Start cash rises by
    /// 20.
    /// </summary>
    private void FriendInviteHeartQuery()
    {
        string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
        string strQuery = " SET ";

        MainRootScript.TotalHeart++;
        MainRootScript.InviteCount++;
        
        strQuery = strQuery + "BP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart;        
        strQuery = strQuery + ",BP_UserBaseTableInfo.InviteCount=" + MainRootScript.InviteCount;

        if (10 == MainRootScript.InviteCount)
        {
            MainRootScript.TotalCash += InviteEvent1;
            strQuery = strQuery + ",BP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash;
        }

        if (30 == MainRootScript.InviteCount)
        {
            MainRootScript.TotalCash += InviteEvent2;
            strQuery = strQuery + ",BP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash;
        }

        if (50 == MainRootScript.InviteCount)
        {
            MainRootScript.TotalCash += InviteEvent3;
            strQuery = strQuery + ",BP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash;
        }

        // At 5 or more hearts the regeneration timer is cleared both in memory and in the row. The
        // same rule appears in the other heart-changing queries.
        if (MainRootScript.TotalHeart >= 5)
        {
            MainRootScript.strLeftHeartTime = "0";
            strQuery = strQuery + ", BP_UserBaseTableInfo.LeftHeartTime=" + MainRootScript.strLeftHeartTime;
        }

        strThreadQuery = strThreadQuery + strQuery;
        strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;        
        SqlTableScript.UpdateQueryString(strThreadQuery);
    }	

	/// <summary>
	/// Inserts two mirrored rows in BP_InviteFriendTableInfo: one keyed to this player with the
	/// friend as sender and Invited 0, and one keyed to the friend with this player as sender and
	/// Invited 1. Both carry the same kind of ToBinary timestamp and are handed over together.
	/// </summary>
	private void SendFriendMessageQuery()
    {
        string strHeartQuery = string.Format("INSERT INTO BP_InviteFriendTableInfo " +
                                             "(UniqueName, SendUniqueName, LeftInviteTime, Invited) " +
                                             "VALUES('{0}', '{1}', '{2}', '{3}')", 
                                             EscapeSqlString(MainRootScript.UniqueName), 
                                             EscapeSqlString(ScoreTableScript.SendMessageFriendID), 
                                             DateTime.Now.ToBinary().ToString(), 0);
        string strMyHeartQuery = string.Format(" INSERT INTO BP_InviteFriendTableInfo " +
                                           "(UniqueName, SendUniqueName, LeftInviteTime, Invited) " +
                                           "VALUES('{0}', '{1}', '{2}', '{3}')", 
                                           EscapeSqlString(ScoreTableScript.SendMessageFriendID), 
                                           EscapeSqlString(MainRootScript.UniqueName),
                                           DateTime.Now.ToBinary().ToString(), 1);

        SqlTableScript.InsertQueryString(strHeartQuery, strMyHeartQuery);
    }
    
    /// <summary>
    /// Writes the heart total that the caller has already changed in memory; this method does not
    /// change it.
    /// </summary>
    private void ThreadedHeartQuery()
	{
        string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
		string strQuery = " SET ";
		strQuery = strQuery + "BP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart;
		if (MainRootScript.TotalHeart >= 5)
		{
			MainRootScript.strLeftHeartTime = "0";
			strQuery = strQuery + ", BP_UserBaseTableInfo.LeftHeartTime=" + MainRootScript.strLeftHeartTime;
		}
		strThreadQuery = strThreadQuery + strQuery;			
		strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
		SqlTableScript.UpdateQueryString (strThreadQuery);	
	}

    /// <summary>
    /// Writes all four totals as they stand in memory, so every change from collecting the mailbox
    /// must be applied before this flag is started.
    /// </summary>
    private void ThreadedAllMailboxQuery()
    {
        string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
        string strQuery = " SET ";
        strQuery = strQuery + "BP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart;
        strQuery = strQuery + ", BP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold;
        strQuery = strQuery + ", BP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash;
        strQuery = strQuery + ", BP_UserBaseTableInfo.PurchaseCash=" + MainRootScript.PurchaseCash;

        if (MainRootScript.TotalHeart >= 5)
        {
            MainRootScript.strLeftHeartTime = "0";
            strQuery = strQuery + ", BP_UserBaseTableInfo.LeftHeartTime=" + MainRootScript.strLeftHeartTime;
        }
        strThreadQuery = strThreadQuery + strQuery;
        strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
        SqlTableScript.UpdateQueryString(strThreadQuery);	
    }

    /// <summary>
    /// Writes only the total that matches OperatorGiftType, which the caller must already have
    /// raised in memory. The heart timer check uses TotalHeart whichever total was written.
    /// </summary>
    private void OperatorGiftQuery()
    {
        string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
        string strQuery = " SET ";

        if (OperatorGiftType == 0)
        {
            strQuery = strQuery + "BP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash;
        }
        else if (OperatorGiftType == 1)
        {
            strQuery = strQuery + "BP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold;
        }
        else
        {
            strQuery = strQuery + "BP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart;
        }

        if (MainRootScript.TotalHeart >= 5)
        {
            MainRootScript.strLeftHeartTime = "0";
            strQuery = strQuery + ", BP_UserBaseTableInfo.LeftHeartTime=" + MainRootScript.strLeftHeartTime;
        }
        strThreadQuery = strThreadQuery + strQuery;
        strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
        SqlTableScript.UpdateQueryString(strThreadQuery);	
    }

    /// <summary>
    /// Writes hearts and the heart timer as they stand. The timer follows the same
    /// under-three-characters rule as the game-start query.
    /// </summary>
    private void ThreadedLeftTimeHeartQuery()
    {
        string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
        string strQuery = " SET ";
        strQuery = strQuery + "BP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart;
        if (MainRootScript.strLeftHeartTime.Length > 2)
        {
            strQuery = strQuery + ", BP_UserBaseTableInfo.LeftHeartTime=" + MainRootScript.strLeftHeartTime;
        }
        else
        {
            strQuery += ", BP_UserBaseTableInfo.LeftHeartTime=0";
        }
        strThreadQuery = strThreadQuery + strQuery;
        strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
        SqlTableScript.UpdateQueryString(strThreadQuery);	
    }
        
	/// <summary>
	/// Writes the purchase of the selected upgrade: the count column is set to 10 and gold to the
	/// balance minus the price. For example, 500 gold and a price of 300 write 200. The in-memory
	/// gold is only reduced later by the UpgradeCharac branch in Update.
	/// </summary>
	private void UpgradeCharacQuery()
    {
        string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
        string strQuery = " SET ";

        switch (UIUpgradeScript.SelectedUpgradeState)
        {
            case 0:
                if ((MainRootScript.TotalGold - UIUpgradeScript.FeverUpgradePrice) >= 0)
                {
                    strQuery += "BP_UserBaseTableInfo.FeverUpgradeCount=10";
                    int nCount = MainRootScript.TotalGold - UIUpgradeScript.FeverUpgradePrice;
                    strQuery = strQuery + ", BP_UserBaseTableInfo.TotalGold=" + nCount;
                }                
                break;

            case 1:
                if ((MainRootScript.TotalGold - UIUpgradeScript.HintUpgradePrice) >= 0)
                {
                    strQuery += "BP_UserBaseTableInfo.HintUpgradeCount=10";
                    int nCount = MainRootScript.TotalGold - UIUpgradeScript.HintUpgradePrice;
                    strQuery = strQuery + ", BP_UserBaseTableInfo.TotalGold=" + nCount;
                }
                break;

            case 2:
                if ((MainRootScript.TotalGold - UIUpgradeScript.GoldUpgradePrice) >= 0)
                {
                    strQuery += "BP_UserBaseTableInfo.GoldUpgradeCount=10";
                    int nCount = MainRootScript.TotalGold - UIUpgradeScript.GoldUpgradePrice;
                    strQuery = strQuery + ", BP_UserBaseTableInfo.TotalGold=" + nCount;
                }                
                break;

            case 3:
                if ((MainRootScript.TotalGold - UIUpgradeScript.ScoreUpgradePrice) >= 0)
                {
                    strQuery += "BP_UserBaseTableInfo.ScoreUpgradeCount=10";
                    int nCount = MainRootScript.TotalGold - UIUpgradeScript.ScoreUpgradePrice;
                    strQuery = strQuery + ", BP_UserBaseTableInfo.TotalGold=" + nCount;
                }                
                break;

            case 4:
                if ((MainRootScript.TotalGold - UIUpgradeScript.GameTimeUpgradePrice) >= 0)
                {
                    strQuery += "BP_UserBaseTableInfo.GameTimeUpgradeCount=10";
                    int nCount = MainRootScript.TotalGold - UIUpgradeScript.GameTimeUpgradePrice;
                    strQuery = strQuery + ", BP_UserBaseTableInfo.TotalGold=" + nCount;
                }
                break;

            case 5:
                if ((MainRootScript.TotalGold - UIUpgradeScript.ScorePlusUpgradePrice) >= 0)
                {
                    strQuery += "BP_UserBaseTableInfo.ScorePlusUpgradeCount=10";
                    int nCount = MainRootScript.TotalGold - UIUpgradeScript.ScorePlusUpgradePrice;
                    strQuery = strQuery + ", BP_UserBaseTableInfo.TotalGold=" + nCount;
                }
                break;

            case 6:
                if ((MainRootScript.TotalGold - UIUpgradeScript.ExpUpgradePrice) >= 0)
                {
                    strQuery += "BP_UserBaseTableInfo.ExpUpgradeCount=10";
                    int nCount = MainRootScript.TotalGold - UIUpgradeScript.ExpUpgradePrice;
                    strQuery = strQuery + ", BP_UserBaseTableInfo.TotalGold=" + nCount;
                }
                break;
        }

        strThreadQuery = strThreadQuery + strQuery;			
        strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
        SqlTableScript.UpdateQueryString (strThreadQuery);	
	}	

	/// <summary>
	/// Spends cash on the gold pack at UIGoldBuyScript.nPurchaseItemPos: the pack's NeedCash is
	/// taken from cash and its PurchaseGold added to gold, in memory first and then written.
	/// </summary>
	private void PurchaseGoldQuery()
    {
        string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
        string strQuery = " SET ";

        MainRootScript.TotalCash -= PriceTableDataScript.GoldDataList[UIGoldBuyScript.nPurchaseItemPos].NeedCash;
        MainRootScript.TotalGold += PriceTableDataScript.GoldDataList[UIGoldBuyScript.nPurchaseItemPos].PurchaseGold;
        
        strQuery = strQuery + "BP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash;
        strQuery = strQuery + ", BP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold;

        strThreadQuery = strThreadQuery + strQuery;			
        strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
        SqlTableScript.UpdateQueryString (strThreadQuery);	
	}

	/// <summary>
	/// Spends cash on the heart pack at UICoinBuyScript.nPurchaseItemPos from HeartDataList,
	/// updating memory first and then writing cash, hearts and, at 5 or more hearts, the cleared
	/// timer.
	/// </summary>
	private void PurchaseCoinQuery()
	{
        string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
        string strQuery = " SET ";

        MainRootScript.TotalCash -= PriceTableDataScript.HeartDataList[UICoinBuyScript.nPurchaseItemPos].NeedCash;
        MainRootScript.TotalHeart += PriceTableDataScript.HeartDataList[UICoinBuyScript.nPurchaseItemPos].PurchaseHeart;

        strQuery = strQuery + "BP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash;
        strQuery = strQuery + ", BP_UserBaseTableInfo.TotalHeart=" + MainRootScript.TotalHeart;

        if (MainRootScript.TotalHeart >= 5)
		{
			MainRootScript.strLeftHeartTime = "0";
			strQuery = strQuery + ", BP_UserBaseTableInfo.LeftHeartTime=" + MainRootScript.strLeftHeartTime;
		}

		strThreadQuery = strThreadQuery + strQuery;			
		strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
		SqlTableScript.UpdateQueryString (strThreadQuery);	
	}

	/// <summary>
	/// Credits a cash purchase from CashDataList[PurchaseCashPos]. The pack's PurchaseCash is added
	/// to the cash total, and its CashPrice is added to the running PurchaseCash total. Both are
	/// updated in memory and written.
	/// </summary>
	private void PurchaseCashQuery()
	{
		string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
		string strQuery = " SET ";

		int nCurCash = MainRootScript.TotalCash + PriceTableDataScript.CashDataList[PurchaseCashPos].PurchaseCash;
		MainRootScript.TotalCash = nCurCash;
		strQuery = strQuery + "BP_UserBaseTableInfo.TotalCash=" + nCurCash;
		
		nCurCash = MainRootScript.PurchaseCash + PriceTableDataScript.CashDataList[PurchaseCashPos].CashPrice;
		MainRootScript.PurchaseCash = nCurCash;
		strQuery = strQuery + ", BP_UserBaseTableInfo.PurchaseCash=" + nCurCash;				

		strThreadQuery = strThreadQuery + strQuery;			
		strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
		SqlTableScript.UpdateQueryString (strThreadQuery);	
	}

	/// <summary>
	/// Stamps the day freepass with the current ToBinary time, adds a fixed amount to the
	/// PurchaseCash running total and lets the data manager recompute its freepass time before the
	/// UPDATE is sent.
	/// </summary>
	private void PurchaseDayFreepassQuery()
	{
        string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
        string strQuery = " SET ";

        DataManagerScript.LeftTodayFreepassTime = DateTime.Now.ToBinary().ToString();
		strQuery = strQuery + "BP_UserBaseTableInfo.LeftTodayFreepassTime=" + DataManagerScript.LeftTodayFreepassTime;
												
		int nCurCash = MainRootScript.PurchaseCash + 4900;
		MainRootScript.PurchaseCash = nCurCash;
		strQuery = strQuery + ", BP_UserBaseTableInfo.PurchaseCash=" + nCurCash;				

		strThreadQuery = strThreadQuery + strQuery;			
		strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
		DataManagerScript.InitLeftFreepassTime();
		SqlTableScript.UpdateQueryString (strThreadQuery);	
	}

    /// <summary>
    /// The week freepass follows the same steps as the day freepass, with its own column and its
    /// own fixed PurchaseCash amount.
    /// </summary>
    private void PurchaseWeekFreepassQuery()
    {
        string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
        string strQuery = " SET ";

        DataManagerScript.LeftWeekFreepassTime = DateTime.Now.ToBinary().ToString();
        strQuery = strQuery + "BP_UserBaseTableInfo.LeftWeekFreepassTime=" + DataManagerScript.LeftWeekFreepassTime;

        int nCurCash = MainRootScript.PurchaseCash + 19800;
        MainRootScript.PurchaseCash = nCurCash;
        strQuery = strQuery + ", BP_UserBaseTableInfo.PurchaseCash=" + nCurCash;

        strThreadQuery = strThreadQuery + strQuery;
        strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
        DataManagerScript.InitLeftFreepassTime();
        SqlTableScript.UpdateQueryString(strThreadQuery);
    }

    /// <summary>
    /// Writes the mission-clear value and pays the mission reward. TotalGold is raised in memory
    /// here, so the completion popup only reports the amount.
    /// </summary>
    private void SetTodayMissionQuery()
    {
        string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
        string strQuery = " SET ";

        strQuery = strQuery + "BP_UserBaseTableInfo.TodayMissionClear=" + DataManagerScript.TodayMissionClear.ToString();
        int nCurGold = DataManagerScript.TodayMissionClearEarnGold + MainRootScript.TotalGold;
        MainRootScript.TotalGold = nCurGold;
        strQuery = strQuery + ",BP_UserBaseTableInfo.TotalGold=" + nCurGold;

        strThreadQuery = strThreadQuery + strQuery;
        strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
        SqlTableScript.UpdateQueryString(strThreadQuery);
    }

    /// <summary>
    /// Adds the gift amount for GetGiftType 1 to 4 to cash, plus that tier's fixed amount to the
    /// PurchaseCash running total. Both totals are written in every case, so for any other type
    /// they are written unchanged.
    /// </summary>
    private void GetGiftCashQuery()
    {
        string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
        string strQuery = " SET ";

        if (GetGiftType == 1)
        {
            MainRootScript.TotalCash += DataManagerScript.GiftCash1;
            int nCurCash = MainRootScript.PurchaseCash + 1100;
            MainRootScript.PurchaseCash = nCurCash;
        }
        else if (GetGiftType == 2)
        {
            MainRootScript.TotalCash += DataManagerScript.GiftCash2;
            int nCurCash = MainRootScript.PurchaseCash + 5500;
            MainRootScript.PurchaseCash = nCurCash;
        }
        else if (GetGiftType == 3)
        {
            MainRootScript.TotalCash += DataManagerScript.GiftCash3;
            int nCurCash = MainRootScript.PurchaseCash + 11000;
            MainRootScript.PurchaseCash = nCurCash;
        }
        else if (GetGiftType == 4)
        {
            MainRootScript.TotalCash += DataManagerScript.GiftCash4;
            int nCurCash = MainRootScript.PurchaseCash + 55000;
            MainRootScript.PurchaseCash = nCurCash;
        }
        
        strQuery = strQuery + "BP_UserBaseTableInfo.TotalCash=" + MainRootScript.TotalCash;
        strQuery = strQuery + ", BP_UserBaseTableInfo.PurchaseCash=" + MainRootScript.PurchaseCash;

        strThreadQuery = strThreadQuery + strQuery;
        strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
        SqlTableScript.UpdateQueryString(strThreadQuery);
    }

	/// <summary>
	/// Maps the four recognised purchase IDs to gift tiers 1 to 4 in order. For a recognised ID it
	/// inserts a row keyed to the receiver, with this player as sender, the tier as CashCount and
	/// Invited 2. For any other ID no INSERT is built.
	/// </summary>
	private void GiftCashQuery()
	{		
		string strHeartQuery = string.Empty;
		int _GiftCount = 0;
		if (GiftPurchaseID == "0901213740")
        {
            _GiftCount = 1;
        }
        else if (GiftPurchaseID == "0901213741")
        {
            _GiftCount = 2;
        }
        else if (GiftPurchaseID == "0901213742")
        {
            _GiftCount = 3;
        }
        else if (GiftPurchaseID == "0901213743")
        {
            _GiftCount = 4;
        }
        
		if (0 != _GiftCount)
		{
			// Both names are escaped because they are placed between quotes; the tier and the
			// Invited code are formatted as numbers inside quotes.
			strHeartQuery = string.Format(" INSERT INTO BP_InviteFriendTableInfo " +
				"(UniqueName, SendUniqueName, LeftInviteTime, CashCount, Invited) " +
				"VALUES('{0}', '{1}', '{2}', '{3}', '{4}')", 
				EscapeSqlString(ReceiveUniqueName), 
				EscapeSqlString(MainRootScript.UniqueName),
				DateTime.Now.ToBinary().ToString(), 
				_GiftCount,
				2);
		}

		SqlTableScript.UpdateQueryString (strHeartQuery);
	}
        
    /// <summary>
    /// Pays the review reward of 2000 gold and marks the review as done, in memory and in the row.
    /// GameReview 1 stops ThreadedEndGameQuery from raising the prompt again.
    /// </summary>
    private void SetReviewQuery()
    {
        string strThreadQuery = "UPDATE BP_UserBaseTableInfo";
        string strQuery = " SET ";

        MainRootScript.TotalGold += 2000;
        MainRootScript.GameReview = 1;
        
        strQuery = strQuery + "BP_UserBaseTableInfo.TotalGold=" + MainRootScript.TotalGold;
        strQuery += ", BP_UserBaseTableInfo.GameReview=1";

        strThreadQuery = strThreadQuery + strQuery;
        strThreadQuery = strThreadQuery + " WHERE BP_UserBaseTableInfo.UserID=" + MainRootScript.UserID;
        SqlTableScript.UpdateQueryString(strThreadQuery);
    }

    /// <summary>
    /// Spinner frames loading0 to loading12, 13 in all. TotalCount is the wrap bound in Update, and
    /// each member name is the sprite name it selects.
    /// </summary>
    private enum ConnectLoadingTextureList : int
    {
        loading0 = 0,
        loading1,
        loading2,
        loading3,
        loading4,
        loading5,
        loading6,
        loading7,
        loading8,
        loading9,
        loading10,
        loading11,
        loading12,
        TotalCount
    }
        
    /// <summary>
    /// Each reward amount is kept XORed with MainRootScript.KeyCode: the setter XORs on the way in
    /// and the getter XORs again, which gives back the original value because XOR with the same key
    /// undoes itself. KeyCode must therefore be the same when the value is read as when it was set,
    /// or the read value comes out different.
    /// </summary>
    public int InviteEvent1
    {
        get
        {
            int InviteEvent1Decode = nInviteEvent1 ^ MainRootScript.KeyCode;
            return InviteEvent1Decode;
        }
        set
        {
            nInviteEvent1 = value ^ MainRootScript.KeyCode;
        }
    }

    public int InviteEvent2
    {
        get
        {
            int InviteEvent2Decode = nInviteEvent2 ^ MainRootScript.KeyCode;
            return InviteEvent2Decode;
        }
        set
        {
            nInviteEvent2 = value ^ MainRootScript.KeyCode;
        }
    }

    public int InviteEvent3
    {
        get
        {
            int InviteEvent3Decode = nInviteEvent3 ^ MainRootScript.KeyCode;
            return InviteEvent3Decode;
        }
        set
        {
            nInviteEvent3 = value ^ MainRootScript.KeyCode;
        }
    }
}
