using UnityEngine;
using System;

/// <summary>
/// The hub of the pages: answers MainRoot's scene changes by building and taking down the pages,
/// opens and closes the popups, and hands the queries to the connect page.
/// </summary>
public class GameGUIManager : MonoBehaviour
{
	public bool bNoticePopup = false;
	public bool bImageNoticePopup = false;
	public bool bReview = false;
	public bool ResultGamePopup = false;
	public int nCurrentRank = 0;
	public int StartRankType = 0;
	
	/// <summary>
	/// The popups that take the place of the rank list on the start menu. One at a time is open;
	/// ClosePrevMainPopup takes it down.
	/// </summary>
	private enum MainPopupType
	{
		None,
		GoldBuy,
		CashBuy,
		CoinBuy,
		Mailbox,
		Option,
		Upgrade,
		GameInfo,
		ItemSelect,
		Result,
		LevelUp,
		AddFriend,
	}
	
	/// <summary>
	/// The popups the start menu opens by itself on its first entry, one after another as each
	/// closes.
	/// </summary>
	private enum StartPopupType
	{
		Notice,
		NoticeImage,
		Condition,
		Attendance,
		TotalCount,
	}
	
	private MainRoot MainRootScript;
	private GameDataManager DataManagerScript;
	private PuzzleManager PuzzleManagerScript;
	
	private UIStartLoading UIStartLoadingScript;
	private UIConnect UIConnectScript;
	private UIStartMenu UIStartMenuScript;
	private UIStartRank UIStartRankScript;
	private UIUpgrade UIUpgradeScript;
	private UICashBuy UICashBuyScript;
	private UIGoldBuy UIGoldBuyScript;
	private UICoinBuy UICoinBuyScript;
	private UIItemSelect UIItemSelectScript;
	private UIMailbox UIMailboxScript;
	private UIGiftPopup UIGiftScript;
	private UIMyInfo UIMyInfoScript;
	private UIRankChange UIRankChangeScript;
	private UIResult UIResultScript;
	private UIAddFriend UIAddFriendScript;
	private UILastWeek UILastWeekScript;
	private UILevelUp UILevelUpScript;
	private UIMainGame UIMainGameScript;
	private UIMainMenu UIMainMenuScript;
	private UIMainHelp UIMainHelpScript;
	private UIMessagePopup UIMessagePopupScript;
	private UINotice UINoticeScript;
	private UINoticeImage UINoticeImageScript;
	private UIAttendance UIAttendanceScript;
	private UIOption UIOptionScript;
	
	private GameObject StartLoadingObject;
	
	private MainPopupType enMainPopup = MainPopupType.None;
	
	private bool bStartLoadingPage = false;
	private bool bConnectPage = false;
	private bool bStartMenuPage = false;
	private bool bMainGamePage = false;
	private bool bMainMenuPopup = false;
	private bool bMainHelpPopup = false;
	private bool bMessagePopup = false;
	
	void Awake()
	{
		// MainRoot raises StartLoadingScene from its Start, so the handler is in place before any
		// Start runs.
		GameObject MainRootObject = GameObject.Find("MainRoot");
		MainRootScript = MainRootObject.GetComponent<MainRoot>();
		MainRootScript.ActiveSceneEventChanged += OnActiveSceneEventChanged;
	}
	
	void Start()
	{
		SetPageScripts();
	}
	
	/// <summary>
	/// MainRoot's Start may run before this one, so the first scene change fetches the page scripts
	/// itself.
	/// </summary>
	private void SetPageScripts()
	{
		GameObject DataManagerObject = GameObject.Find("GameDataManager");
		DataManagerScript = DataManagerObject.GetComponent<GameDataManager>();
		
		GameObject PuzzleManagerObject = GameObject.Find("PuzzleManager");
		PuzzleManagerScript = PuzzleManagerObject.GetComponent<PuzzleManager>();
		
		StartLoadingObject = GameObject.Find("StartLoadingGUI");
		UIStartLoadingScript = StartLoadingObject.GetComponent<UIStartLoading>();
		
		UIConnectScript = GameObject.Find("ConnectGUI").GetComponent<UIConnect>();
		UIStartMenuScript = GameObject.Find("StartMenuGUI").GetComponent<UIStartMenu>();
		UIStartRankScript = GameObject.Find("StartRankGUI").GetComponent<UIStartRank>();
		UIUpgradeScript = GameObject.Find("UpgradeGUI").GetComponent<UIUpgrade>();
		UICashBuyScript = GameObject.Find("CashBuyGUI").GetComponent<UICashBuy>();
		UIGoldBuyScript = GameObject.Find("GoldBuyGUI").GetComponent<UIGoldBuy>();
		UICoinBuyScript = GameObject.Find("StartCoinBuyGUI").GetComponent<UICoinBuy>();
		UIItemSelectScript = GameObject.Find("ItemSelectGUI").GetComponent<UIItemSelect>();
		UIMailboxScript = GameObject.Find("MailboxGUI").GetComponent<UIMailbox>();
		UIGiftScript = GameObject.Find("GiftGUI").GetComponent<UIGiftPopup>();
		UIMyInfoScript = GameObject.Find("MyInfoGUI").GetComponent<UIMyInfo>();
		UIRankChangeScript = GameObject.Find("RankChangeGUI").GetComponent<UIRankChange>();
		UIResultScript = GameObject.Find("ResultGUI").GetComponent<UIResult>();
		UIAddFriendScript = GameObject.Find("AddFriendGUI").GetComponent<UIAddFriend>();
		UILastWeekScript = GameObject.Find("LastWeekGUI").GetComponent<UILastWeek>();
		UILevelUpScript = GameObject.Find("LevelUpGUI").GetComponent<UILevelUp>();
		UIMainGameScript = GameObject.Find("MainGameGUI").GetComponent<UIMainGame>();
		UIMainMenuScript = GameObject.Find("MainMenuGUI").GetComponent<UIMainMenu>();
		UIMainHelpScript = GameObject.Find("MainHelpGUI").GetComponent<UIMainHelp>();
		UIMessagePopupScript = GameObject.Find("MessagePopupGUI").GetComponent<UIMessagePopup>();
		UINoticeScript = GameObject.Find("NoticeGUI").GetComponent<UINotice>();
		UINoticeImageScript = GameObject.Find("NoticeImageGUI").GetComponent<UINoticeImage>();
		UIAttendanceScript = GameObject.Find("AttendanceGUI").GetComponent<UIAttendance>();
		UIOptionScript = GameObject.Find("OptionGUI").GetComponent<UIOption>();
	}
	
	void Update()
	{
		// Both pages leave their per-frame work to their owner while the start menu is up.
		if(bStartMenuPage)
		{
			UIStartMenuScript.MainSceneUpdate();
			UIStartRankScript.StartRankUpdate();
		}
	}
	
	void OnActiveSceneEventChanged(object sender, MainRoot.SceneEventChangeReason reason)
	{
		if(UIStartLoadingScript == null)
			SetPageScripts();
		
		switch(reason)
		{
			case MainRoot.SceneEventChangeReason.StartLoadingScene:
				SetStartLoadingScene();
				break;
			case MainRoot.SceneEventChangeReason.ConnectDatabaseScene:
				SetConnectDatabaseScene();
				break;
			case MainRoot.SceneEventChangeReason.StartMenuScene:
				SetStartMenuScene();
				break;
			case MainRoot.SceneEventChangeReason.MainGameScene:
				SetMainGameScene();
				break;
			case MainRoot.SceneEventChangeReason.EndGameScene:
				SetEndGameScene();
				break;
		}
	}
	
	private void SetStartLoadingScene()
	{
		StartLoadingObject.SetActive(true);
		UIStartLoadingScript.SetStartLoadingPage();
		bStartLoadingPage = true;
		
		// The loading page only runs its sequence in the start-up scenes, so the scene moves on to
		// the logo once the page is built.
		MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.LogoScene);
	}
	
	private void SetConnectDatabaseScene()
	{
		// The connect page only shows its loading icon here; MainRoot runs the connect sequence.
		UIConnectScript.SetConnectPopupPage(UIConnect.ConnectFlag.None);
		bConnectPage = true;
	}
	
	private void SetStartMenuScene()
	{
		bool bFirstEntry = false;
		
		if(bStartLoadingPage)
		{
			bFirstEntry = true;
			DestroyStartLoading();
		}
		
		if(bConnectPage)
			DestroyConnectPopup();
		
		if(bMainMenuPopup)
			OnDestroyMainMenuPopup();
		
		if(bMainHelpPopup)
			OnDestroyMainHelpPopup();
		
		if(bMainGamePage)
		{
			UIMainGameScript.DestroyMainGamePage();
			bMainGamePage = false;
		}
		
		if(bStartMenuPage)
			DestroyStartMenu();
		
		bool bResultPopup = ResultGamePopup;
		
		// Today's mission and its reward are picked by the date when the game starts.
		if(bFirstEntry)
			DataManagerScript.SetTodayMissionTime();
		
		UIStartMenuScript.SetStartMenuPage();
		bStartMenuPage = true;
		UIStartRankScript.SetStartRankPage(bResultPopup, StartRankType);
		
		ResultGamePopup = false;
		StartRankType = 0;
		
		// After a game the lobby music starts when the result popup is closed.
		if(!bResultPopup)
			MainRootScript.PlayBGM(true, 0.4f);
		
		if(bFirstEntry && !OpenEntryCheckPopup())
			OpenStartPopup(StartPopupType.Notice);
	}
	
	/// <summary>
	/// The server's entry checks: inspection, else another game version, else a blocked player.
	/// The popup's OK ends the game, so the entry popups do not open.
	/// </summary>
	private bool OpenEntryCheckPopup()
	{
		if(MainRootScript.Inspect)
			OpenMessagePopup(UIMessagePopup.PopupType.INSPECT, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "서버 점검 중입니다. 잠시 후 다시 접속해 주세요.");
		else if(MainRootScript.ServerGameVersion != MainRootScript.CurrentGameVersion)
			OpenMessagePopup(UIMessagePopup.PopupType.DIFGAMEVERSION, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "새로운 버전이 있습니다. 업데이트 후 이용해 주세요.");
		else if(MainRootScript.BlockUser != 0)
			OpenMessagePopup(UIMessagePopup.PopupType.BLOCKUSER, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "이용이 제한된 사용자입니다.");
		else
			return false;
		return true;
	}
	
	/// <summary>
	/// Today's mission when it asks for a game played with an item that was chosen for it (hint 5,
	/// time 7, fever 9), else -1.
	/// </summary>
	private int GetItemMission()
	{
		int nMission = DataManagerScript.CurrentMissionPos;
		foreach(UIItemSelect.ItemType itemType in UIItemSelectScript.GameItemType)
		{
			if((itemType == UIItemSelect.ItemType.item_hint && nMission == 5) ||
				(itemType == UIItemSelect.ItemType.item_time && nMission == 7) ||
				(itemType == UIItemSelect.ItemType.item_fever && nMission == 9))
				return nMission;
		}
		return -1;
	}
	
	private void SetMainGameScene()
	{
		if(bStartMenuPage)
			DestroyStartMenu();
		
		MainRootScript.PlayBGM(false, 0.4f);
		
		// The board reads what the game page has set up, so it starts after the page.
		UIMainGameScript.SetMainGamePage();
		bMainGamePage = true;
		PuzzleManagerScript.StartPuzzle();
	}
	
	private void SetEndGameScene()
	{
		// The connect page saves score, gold and experience; when it is done it sets
		// ResultGamePopup and raises StartMenuScene, which shows the result.
		UIConnectScript.SetConnectPopupPage(UIConnect.ConnectFlag.EndGame);
		bConnectPage = true;
	}
	
	private void DestroyStartLoading()
	{
		UIStartLoadingScript.DestroyStartLoadingPage();
		// The page's object goes with it until the next start-up.
		StartLoadingObject.SetActive(false);
		bStartLoadingPage = false;
	}
	
	private void DestroyStartMenu()
	{
		ClosePrevMainPopup(true);
		
		UIStartMenuScript.DestoryStartMenuPage();
		UIStartRankScript.DestroyRankPage();
		bStartMenuPage = false;
	}
	
	public void Release()
	{
		if(bStartLoadingPage)
			DestroyStartLoading();
		
		if(bConnectPage)
			DestroyConnectPopup();
		
		if(bMessagePopup)
			OnDestroyMessagePopup();
		
		if(bStartMenuPage)
			DestroyStartMenu();
		
		if(bMainGamePage)
		{
			UIMainGameScript.DestroyMainGamePage();
			bMainGamePage = false;
		}
		
		bNoticePopup = false;
		bImageNoticePopup = false;
		bReview = false;
		ResultGamePopup = false;
		nCurrentRank = 0;
		StartRankType = 0;
	}
	
	//---------------------------------------------------------------------------------
	// Popups the start menu opens by itself
	//---------------------------------------------------------------------------------
	
	/// <summary>
	/// Opens the first of the entry popups, from enType on, whose condition holds.
	/// </summary>
	private void OpenStartPopup(StartPopupType enType)
	{
		int nToday = DateTime.Now.Day;
		
		for(int i = (int)enType; i < (int)StartPopupType.TotalCount; i++)
		{
			switch((StartPopupType)i)
			{
				case StartPopupType.Notice:
					// A notice checked off for today stores today's day in NoticeDay.
					if(MainRootScript.strNoticeInfo.Length > 0 && DataManagerScript.NoticeDay != nToday)
					{
						UINoticeScript.SetNoticePage();
						return;
					}
					break;
				case StartPopupType.NoticeImage:
					if(MainRootScript.strImageNoticeUrl.Length > 1 && DataManagerScript.ImageNoticeDay != nToday)
					{
						UINoticeImageScript.SetNoticeImagePage();
						bImageNoticePopup = true;
						return;
					}
					break;
				case StartPopupType.Condition:
					// The terms page stands in the scene until its own click closes it.
					if(DataManagerScript.ConditionPage)
						return;
					break;
				case StartPopupType.Attendance:
					if(DataManagerScript.AttendanceCount > 0)
					{
						UIAttendanceScript.SetAttendancePage();
						return;
					}
					break;
			}
		}
	}
	
	public void OnDestroyNoticePopup()
	{
		UINoticeScript.DestroyNoticePage();
		OpenStartPopup(StartPopupType.NoticeImage);
	}
	
	public void OnDestroyNoticeImagePopup()
	{
		UINoticeImageScript.DestroyNoticeImagePage();
		OpenStartPopup(StartPopupType.Condition);
	}
	
	public void OnDestroyConditionPopup()
	{
		OpenStartPopup(StartPopupType.Attendance);
	}
	
	public void OnDestroyAttendancePopup()
	{
		UIAttendanceScript.DestroyAttendancePage();
	}
	
	//---------------------------------------------------------------------------------
	// Popups in place of the rank list
	//---------------------------------------------------------------------------------
	
	/// <summary>
	/// Takes down the popup shown in place of the rank list. bNextPopup is true when another one
	/// opens right after; otherwise the rank list comes back.
	/// </summary>
	public void ClosePrevMainPopup(bool bNextPopup)
	{
		MainPopupType enPrevPopup = enMainPopup;
		enMainPopup = MainPopupType.None;
		bool bMissionClear = false;
		
		switch(enPrevPopup)
		{
			case MainPopupType.GoldBuy:
				UIGoldBuyScript.DestroyGoldBuyPage();
				break;
			case MainPopupType.CashBuy:
				UICashBuyScript.DestroyCashBuyPage();
				break;
			case MainPopupType.CoinBuy:
				UICoinBuyScript.DestroyStartCoinBuyPage();
				break;
			case MainPopupType.Mailbox:
				UIMailboxScript.DestroyMailboxPage();
				UIStartRankScript.AllTakeObject.SetActive(false);
				break;
			case MainPopupType.Option:
				UIOptionScript.DestroyOptionPage();
				break;
			case MainPopupType.Upgrade:
				UIUpgradeScript.DestroyUpgradePopupPage();
				break;
			case MainPopupType.ItemSelect:
				UIItemSelectScript.DestroyItemSelectPage();
				break;
			case MainPopupType.Result:
				UIResultScript.DestroyResultPopupPage();
				// With the game's gold credited, the game may clear today's mission: by its
				// score, or by the item it was played with.
				bMissionClear = DataManagerScript.SetTodayMissionClear(GetItemMission(), MainRootScript.CurrentScore);
				break;
			case MainPopupType.LevelUp:
				UILevelUpScript.DestroyLevelUpPage();
				break;
			case MainPopupType.AddFriend:
				UIAddFriendScript.DestroyAddFriendPage();
				UIStartRankScript.MainFriendInviteObject.SetActive(false);
				break;
		}
		
		if(bNextPopup)
			return;
		
		UIStartRankScript.SetRank();
		
		// The review question comes once the result of a game has been closed, unless today's
		// mission message comes then.
		if(bReview && !bMissionClear && (enPrevPopup == MainPopupType.Result || enPrevPopup == MainPopupType.LevelUp))
		{
			OpenMessagePopup(UIMessagePopup.PopupType.GAME_REVIEW, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0,
				"게임 리뷰를 남겨주시면 2000 코인을 드립니다. 리뷰를 작성하시겠습니까?");
		}
	}
	
	/// <summary>
	/// Closes the popup in place of the rank list, if any, takes the rank list down and notes the
	/// new popup.
	/// </summary>
	private void SetMainPopup(MainPopupType enType)
	{
		ClosePrevMainPopup(true);
		UIStartRankScript.DestroyRank();
		UIStartRankScript.SetRankPopupCloseSprite(true);
		enMainPopup = enType;
	}
	
	public bool OpenBuyGoldPopup()
	{
		if(enMainPopup == MainPopupType.GoldBuy)
			return false;
		
		SetMainPopup(MainPopupType.GoldBuy);
		UIGoldBuyScript.SetGoldBuyPage();
		return true;
	}
	
	public void OpenCoinBuyPopup()
	{
		SetMainPopup(MainPopupType.CoinBuy);
		UICoinBuyScript.SetStartCoinPage();
	}
	
	public bool OpenUICashPopup()
	{
		if(enMainPopup == MainPopupType.CashBuy)
			return false;
		
		SetMainPopup(MainPopupType.CashBuy);
		UICashBuyScript.SetCashBuyPage();
		return true;
	}
	
	public bool OpenMailboxPopup()
	{
		if(enMainPopup == MainPopupType.Mailbox)
			return false;
		
		SetMainPopup(MainPopupType.Mailbox);
		// The take-all button and the mailbox mark belong to the mailbox; DestroyMailboxPage
		// hides the mark again.
		UIStartRankScript.AllTakeObject.SetActive(true);
		UIStartRankScript.MainMoreBurgerSprite.enabled = true;
		UIMailboxScript.SetMailboxPage();
		return true;
	}
	
	public bool OpenOptionPopup()
	{
		if(enMainPopup == MainPopupType.Option)
			return false;
		
		SetMainPopup(MainPopupType.Option);
		UIOptionScript.SetOptionPage();
		return true;
	}
	
	public void OpenGameInfoPopup()
	{
		SetMainPopup(MainPopupType.GameInfo);
	}
	
	public void OpenUpgradePopup()
	{
		SetMainPopup(MainPopupType.Upgrade);
		UIUpgradeScript.SetUpgradePopupPage();
	}
	
	public void OpenItemSelectPopup()
	{
		SetMainPopup(MainPopupType.ItemSelect);
		UIItemSelectScript.SetItemSelectPage();
	}
	
	public void OpenUIResultPopup()
	{
		SetMainPopup(MainPopupType.Result);
		UIResultScript.SetResultPopupPage();
	}
	
	public void OpenUILevelUpPopup()
	{
		SetMainPopup(MainPopupType.LevelUp);
		UILevelUpScript.SetLevelUpPage();
	}
	
	/// <summary>
	/// The start menu's add-friend button: the invite list in place of the rank list, under the
	/// invite count.
	/// </summary>
	public void OpenAddFriendPopup()
	{
		SetMainPopup(MainPopupType.AddFriend);
		UIStartRankScript.SetFriendInvite();
		UIAddFriendScript.SetAddFriendPage();
	}
	
	//---------------------------------------------------------------------------------
	// Popups over the page
	//---------------------------------------------------------------------------------
	
	public void OpenMessagePopup(UIMessagePopup.PopupType type, UIMessagePopup.PopupStyle style, int nValue1, int nValue2, string strMessage)
	{
		UIMessagePopupScript.SetMessagePopupPage();
		UIMessagePopupScript.SetMessage(type, style, nValue1, nValue2, strMessage);
		bMessagePopup = true;
	}
	
	public void OnDestroyMessagePopup()
	{
		UIMessagePopupScript.DestroyMessagePopupPage();
		bMessagePopup = false;
	}
	
	/// <summary>
	/// The start menu's mission button: today's mission in the message popup.
	/// </summary>
	public void OpenMissionPopup()
	{
		OpenMessagePopup(UIMessagePopup.PopupType.TODAY_MISSION, UIMessagePopup.PopupStyle.POPUP_MISSION, 0, 0, string.Empty);
	}
	
	public void OpenUIGiftPopup(string strFriendID)
	{
		UIGiftScript.SetGiftPopupPage(strFriendID);
	}
	
	public void OnDestroyGiftPopup()
	{
		UIGiftScript.DestroyGiftPage();
	}
	
	/// <summary>
	/// The player's own profile: image and name.
	/// </summary>
	public void OpenMyInfoPopup()
	{
		UIMyInfoScript.SetMyInfoPage();
	}
	
	public void OnDestroyProfilePopup()
	{
		UIMyInfoScript.DestroyMyInfoPage();
	}
	
	/// <summary>
	/// Last week's ranking.
	/// </summary>
	public void OpenLastWeekPopup()
	{
		UILastWeekScript.SetLastRankPage();
	}
	
	public void OnDestroyLastWeekPopup()
	{
		UILastWeekScript.DestroyLastRankPage();
	}
	
	public void OpenUIRankChangePopup()
	{
		UIRankChangeScript.SetRankChangePage();
	}
	
	public void OnDestroyRankChangePopup()
	{
		UIRankChangeScript.DestroyRankChangePage();
	}
	
	/// <summary>
	/// The pause menu. The game stands still while the scene is not MainGameScene; Resume sets it
	/// back.
	/// </summary>
	public void OpenMainMenuPopup()
	{
		UIMainMenuScript.SetMainMenuPage();
		bMainMenuPopup = true;
		MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.PauseGameMenuScene);
	}
	
	public void OnDestroyMainMenuPopup()
	{
		UIMainMenuScript.DestroyMainMenuPage();
		bMainMenuPopup = false;
	}
	
	/// <summary>
	/// Help, from the pause menu or before the first game; closing it sets the scene back to
	/// MainGameScene.
	/// </summary>
	public void OpenMainHelpPopup()
	{
		UIMainHelpScript.SetMainHelpPage();
		UIMainHelpScript.SetHelp();
		bMainHelpPopup = true;
		
		if(MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene)
			MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.PauseGameMenuScene);
	}
	
	public void OnDestroyMainHelpPopup()
	{
		UIMainHelpScript.DestroyMainHelpPage();
		bMainHelpPopup = false;
	}
	
	//---------------------------------------------------------------------------------
	// Queries: the connect page runs the game's SQL and reports back
	//---------------------------------------------------------------------------------
	
	public void OpenQueryPopup(UIConnect.ConnectFlag flag)
	{
		UIConnectScript.SetConnectPopupPage(flag);
		bConnectPage = true;
	}
	
	public void DestroyConnectPopup()
	{
		UIConnectScript.DestroyConnectPopupPage();
		bConnectPage = false;
	}
	
	public void OpenStartConnect()
	{
		OpenQueryPopup(UIConnect.ConnectFlag.StartGame);
	}
	
	public void OpenGiftQueryPopup(int nValue1, int nValue2)
	{
		// nValue1 is the gift kind (0 ruby, 1 gold, 2 burger) and nValue2 its count.
		UIConnectScript.OperatorGiftType = nValue1;
		UIConnectScript.OperatorGiftCount = nValue2;
		OpenQueryPopup(UIConnect.ConnectFlag.OperatorGift);
	}
	
	public void CharacUpgradeQuery()
	{
		OpenQueryPopup(UIConnect.ConnectFlag.UpgradeCharac);
	}
	
	public void FriendInviteHeartQuery()
	{
		// The query itself waits for the phone's answer to the invite.
		OpenQueryPopup(UIConnect.ConnectFlag.FriendInviteHeart);
	}
	
	public void GameReviewQuery()
	{
		OpenQueryPopup(UIConnect.ConnectFlag.GameReview);
	}
	
	public void GetGiftCashQuery(int nPos)
	{
		UIConnectScript.GetGiftType = nPos;
		OpenQueryPopup(UIConnect.ConnectFlag.GetGiftCash);
	}
	
	public void HeartQuery()
	{
		OpenQueryPopup(UIConnect.ConnectFlag.MailboxAddHeart);
	}
	
	public void MissionClearQuery()
	{
		OpenQueryPopup(UIConnect.ConnectFlag.TodayMissionClear);
	}
	
	public void PurchaseCashQuery(int nPos)
	{
		UIConnectScript.PurchaseCashPos = nPos;
		OpenQueryPopup(UIConnect.ConnectFlag.BuyCash);
	}
	
	public void PurchaseCoinQuery()
	{
		OpenQueryPopup(UIConnect.ConnectFlag.BuyCoin);
	}
	
	public void PurchaseDayFreeQuery()
	{
		OpenQueryPopup(UIConnect.ConnectFlag.BuyDayFreepass);
	}
	
	public void PurchaseGiftCashQuery(string strPurchaseID, string strReceiveUniqueName)
	{
		UIConnectScript.GiftPurchaseID = strPurchaseID;
		UIConnectScript.ReceiveUniqueName = strReceiveUniqueName;
		OpenQueryPopup(UIConnect.ConnectFlag.GiftCash);
	}
	
	public void PurchaseGoldQuery()
	{
		OpenQueryPopup(UIConnect.ConnectFlag.BuyGold);
	}
	
	public void PurchaseWeekFreeQuery()
	{
		OpenQueryPopup(UIConnect.ConnectFlag.BuyWeekFreepass);
	}
	
	public void SendFriendMessageQuery()
	{
		// The query itself waits for the phone's answer to the message.
		OpenQueryPopup(UIConnect.ConnectFlag.SendFriendMessage);
	}
}
