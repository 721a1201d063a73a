/*
 * Runs a shared message popup. SetMessagePopupPage binds the popup's scene objects by name, and it
 * has to run before SetMessage or SetItemSelectMessage, which record a PopupType and PopupStyle,
 * show the matching buttons and usually scale the panel in. The Yes, No, OK and mission OK
 * handlers act on the recorded type: they open shops, run purchases, send friend messages, check
 * upgrade gold or call into the Android activity. Then they shrink the panel, and when that tween
 * ends it calls OnDestroyMessagePopup, which forwards to the GUI manager. DestroyMessagePopupPage
 * clears the bound references, and while the type is TODAY_MISSION, Update rewrites the countdown
 * label every frame.
 */
using UnityEngine;
using System; // TimeSpan를 위해선 필수
public class UIMessagePopup : MonoBehaviour {
	/// <summary>
	/// Scene scripts resolved once in Start by object name; handlers use them to open other screens
	/// and read shared game data.
	/// </summary>
	MainRoot MainRootScript;
	GameDataManager DataManagerScript;
	UserFriendTableScript FriendTableScript;
	UserScoreTableScript ScoreTableScript;
	GameGUIManager GUIManagerScript;
	UIStartRank UIStartRankScript;
	UICoinBuy UIStartCoinScript;
	UICashBuy UICashBuyScript;
	UIGoldBuy UIGoldBuyScript;
	UIItemSelect UIItemSelectScript;
	UIUpgrade UIUpgradeScript;
	UIConnect UIConnectScript;
	
	/// <summary>
	/// Popup parts bound in SetMessagePopupPage and set back to null in DestroyMessagePopupPage, so
	/// they are only usable between those two calls.
	/// </summary>
	GameObject MessagePopupObject;
	GameObject MessagePopNoObject;
	GameObject MessagePopYesObject;
	GameObject MessagePopOkObject;
	GameObject MissionPopOkObject;
    GameObject MessagePopCollider;
	GameObject TodayMissionPopupObject;
	
	UILabel MessagePopupLabel;
	UILabel MissionLeftTimeLabel;
	UILabel MissionPopupLabel;
	UISprite MissionClearSprite;

    /// <summary>
    /// Each value picks what SetMessage shows and what the OK or Yes handler does; the numbers are
    /// written out explicitly.
    /// </summary>
    public enum PopupType
    {
        NONE=0,

        MOVE_GOLDSHOP=1,
        MOVE_STARTCOINSHOP=2,
        MOVE_CASHSHOP=3,

        //구매시 팝업창
        GOLD_PURCHASE=4,
        STARTCOIN_PURCHASE=5,
        ITEMSELECT_PURCHASE=6,

        //아이템 구매 후 팝업창
        NOTUSEINFO_MESSAGE=7,

        //친구초대
        FRIEND_INVITE=8,
        FRIEND_INVITE_SUCCESS=9,
        FRIEND_INVITE_FAILED=10,

        //하트보내기,받기
        MOVE_SENDHEART=11,
        MOVE_SENDHEART_SUCCESS=12,
        MOVE_SENDHEART_FAILED=13,
        MOVE_GETHEART=14,

        //업그레이드 구매
        UPGRADE_PURCHASE=15,
        UPGRADE_PURCHASE_SUCCESS=16,

        //쿠폰
        DAYFREE_PURCHASE=17,
        WEEKFREE_PURCHASE=18,

		TODAY_MISSION		= 19,

        GAME_REVIEW=20,
        DEFAULT_MESSAGE = 21,
        DIFGAMEVERSION = 22,
        BLOCKUSER = 23,
        INSPECT= 24
    }

    /// <summary>
    /// Decides the behaviour of the OK and Yes handlers and whether Update drives the mission
    /// timer; reset to NONE on teardown so the timer stops.
    /// </summary>
    PopupType enPopupType = PopupType.MOVE_GOLDSHOP;
    public enum PopupStyle
    {
		POPUP_MISSION=0,
        POPUP_YESNO = 1,    //YES NO 가 있는 팝업창
        POPUP_OK = 2        //OK만 있는 팝업창
    }

    /// <summary>
    /// Stored by the setters; only their button switch reads it.
    /// </summary>
    PopupStyle enPopupStyle = PopupStyle.POPUP_YESNO;
	
	// Use this for initialization
	void Start () {
		// GameObject.Find returns null when no object has the name, so each of these objects must
		// exist in the scene or the following GetComponent call throws.
		GameObject Object_MainRoot = GameObject.Find("MainRoot");
        MainRootScript = Object_MainRoot.GetComponent<MainRoot>();

        GameObject Object_DataManager = GameObject.Find("GameDataManager");
        DataManagerScript = Object_DataManager.GetComponent<GameDataManager>();
        FriendTableScript = Object_DataManager.GetComponent<UserFriendTableScript>();
        ScoreTableScript = Object_DataManager.GetComponent<UserScoreTableScript>();

		GameObject Object_BugerpangGUIManager = GameObject.Find("BugerpangGUIManager");
        GUIManagerScript = Object_BugerpangGUIManager.GetComponent<GameGUIManager>();

        GameObject Object_StartRankGUI = GameObject.Find("StartRankGUI");
        UIStartRankScript = Object_StartRankGUI.GetComponent<UIStartRank>();

        GameObject Object_ItemSelectGUI = GameObject.Find("ItemSelectGUI");
        UIItemSelectScript = Object_ItemSelectGUI.GetComponent<UIItemSelect>();

        GameObject Object_UpgradeGUI = GameObject.Find("UpgradeGUI");
        UIUpgradeScript = Object_UpgradeGUI.GetComponent<UIUpgrade>();

        GameObject Object_ConnectGUI = GameObject.Find("ConnectGUI");
        UIConnectScript = Object_ConnectGUI.GetComponent<UIConnect>();

        GameObject Object_StartCoinBuy = GameObject.Find("StartCoinBuyGUI");
        UIStartCoinScript = Object_StartCoinBuy.GetComponent<UICoinBuy>();

        // The same local is reused for the cash and gold shop objects.
        Object_StartCoinBuy = GameObject.Find("CashBuyGUI");
        UICashBuyScript = Object_StartCoinBuy.GetComponent<UICashBuy>();

        Object_StartCoinBuy = GameObject.Find("GoldBuyGUI");
        UIGoldBuyScript = Object_StartCoinBuy.GetComponent<UIGoldBuy>();
	}
	
	// Update is called once per frame
	void Update () {
		// Runs only while the mission popup is the active type; the null checks let it tolerate
		// frames after the labels were cleared.
		if( enPopupType == PopupType.TODAY_MISSION )
		{
            // Nothing is written once the remaining seconds reach zero, so the label keeps its
            // last text.
            if ( DataManagerScript.MissionTotalSeconds > 0 )
            {
                if ( DataManagerScript.TodayMissionClear > 0 )
                {
                    if( MissionLeftTimeLabel != null )
                        MissionLeftTimeLabel.text = "오늘의 미션 완료";
                }
                else
                {
                    // The float seconds are truncated to whole seconds before splitting, e.g.
                    // 3725.9 becomes 3725, which is 1 hour 2 minutes 5 seconds.
                    int totalSeconds = (int)DataManagerScript.MissionTotalSeconds;
                    TimeSpan TimeVal = new TimeSpan(0, 0, totalSeconds );
                    
                    int Day = TimeVal.Days;
                    int Hour = TimeVal.Hours;
                    int Min = TimeVal.Minutes;
                    int Sec = TimeVal.Seconds;
                    
                    if( MissionLeftTimeLabel != null )
                    {
                        // The largest non-zero unit picks the format: 3725 shows hours, minutes
                        // and seconds, 125 shows 2 minutes 5 seconds, 45 shows only seconds.
                        if(Hour > 0 )
                        {
                            MissionLeftTimeLabel.text = string.Format("남은 시간 : {0}시간 {1}분 {2}초", Hour, Min, Sec);
                        }
                        else if(Min > 0 ) 
                        {
                            MissionLeftTimeLabel.text = string.Format("남은 시간 : {0}분 {1}초", Min, Sec);
                        }
                        else
                        {
                            MissionLeftTimeLabel.text = string.Format("남은 시간 : {0}초", Sec);
                        }
                    }
                }
            }
            
		}
	}
	
	/// <summary>
	/// Closes the popup with no other action; Yes and OK, by contrast, act on the recorded type
	/// first.
	/// </summary>
	public void OnMessageNoClick()
	{
		GameObject ObjGUISound = GameObject.Find("GUISound");
		GUISound	SoundScript = ObjGUISound.GetComponent<GUISound>();
		SoundScript.UIButtonSound();

        // Turned off before the shrink starts, so the popup stops taking input through this
        // collider while it animates away.
        MessagePopCollider.collider.enabled = false;	
		// Shrinks to zero in x and y over 0.15 seconds; when the tween ends it calls
		// OnDestroyMessagePopup on this object by name, so that method name must not change.
		TweenScale tween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(0f, 0f, 1f));
		tween.method = UITweener.Method.EaseOut;
        tween.eventReceiver = this.transform.gameObject;

        tween.callWhenFinished = "OnDestroyMessagePopup";
	}
	
	/// <summary>
	/// Acts on the recorded type, then always closes the popup with the same shrink tween.
	/// </summary>
	public void OnMessageOkClick()
	{
		GameObject ObjGUISound = GameObject.Find("GUISound");
		GUISound	SoundScript = ObjGUISound.GetComponent<GUISound>();
		SoundScript.UIButtonSound();

        MessagePopCollider.collider.enabled = false;

        switch (enPopupType)
        {
            case PopupType.FRIEND_INVITE_SUCCESS:
				// Success popups report a fixed mission code to the data manager only when the
				// player confirms them.
				DataManagerScript.SetTodayMissionClear(1);
                break;
            case PopupType.MOVE_SENDHEART_SUCCESS:
				DataManagerScript.SetTodayMissionClear(3);
                break;
            case PopupType.UPGRADE_PURCHASE_SUCCESS:
				DataManagerScript.SetTodayMissionClear(11);
                break;
            case PopupType.FRIEND_INVITE_FAILED:
            case PopupType.DEFAULT_MESSAGE:
                break;
            case PopupType.DIFGAMEVERSION:
            case PopupType.BLOCKUSER:
                // Opens the fixed web address, then asks the Android activity to exit, so the app
                // does not continue after these messages.
                Application.OpenURL("http://tsto.re/GC0000339258");

                // Gets Unity's current Android activity through the UnityPlayer class and calls
                // its SetExitGame method by name; this needs the Android player.
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("SetExitGame");
                break;
            case PopupType.INSPECT:
                AndroidJavaClass jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo1 = jc1.GetStatic<AndroidJavaObject>("currentActivity");
                jo1.Call("SetExitGame");
                break;
        }
		TweenScale tween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(0f, 0f, 1f));
		tween.method = UITweener.Method.EaseOut;
        tween.eventReceiver = this.transform.gameObject;

        tween.callWhenFinished = "OnDestroyMessagePopup";
	}
	
	/// <summary>
	/// Closes the mission popup, which has its own panel, so that panel is shrunk instead of the
	/// message panel.
	/// </summary>
	public void OnMissionOkClick()
	{
		GameObject ObjGUISound = GameObject.Find("GUISound");
		GUISound	SoundScript = ObjGUISound.GetComponent<GUISound>();
		SoundScript.UIButtonSound();
		
        MessagePopCollider.collider.enabled = false;	
	
		TweenScale tween = TweenScale.Begin(TodayMissionPopupObject, 0.15f, new Vector3(0f, 0f, 1f));
		tween.method = UITweener.Method.EaseOut;
        tween.eventReceiver = this.transform.gameObject;

        tween.callWhenFinished = "OnDestroyMessagePopup";
	}

    /// <summary>
    /// Carries out the action the popup offered; isClosePopup stays true unless a purchase or a
    /// gold check keeps the popup open.
    /// </summary>
    public void OnMessageYesClick()
    {
        MessagePopCollider.collider.enabled = false;

        bool   isClosePopup = true;

        switch (enPopupType)
        {
            case PopupType.MOVE_GOLDSHOP:
                // Only the shop moves play the button sound here.
                GameObject ObjGUISound1 = GameObject.Find("GUISound");
                GUISound   SoundScript1 = ObjGUISound1.GetComponent<GUISound>();
                SoundScript1.UIButtonSound();
                GUIManagerScript.OpenBuyGoldPopup();
                break;
            case PopupType.MOVE_STARTCOINSHOP:
                GameObject ObjGUISound2 = GameObject.Find("GUISound");
                GUISound   SoundScript2 = ObjGUISound2.GetComponent<GUISound>();
                SoundScript2.UIButtonSound();
                GUIManagerScript.OpenCoinBuyPopup();
                break;
            case PopupType.MOVE_CASHSHOP:
                GameObject ObjGUISound3 = GameObject.Find("GUISound");
                GUISound   SoundScript3 = ObjGUISound3.GetComponent<GUISound>();
                SoundScript3.UIButtonSound();
                GUIManagerScript.OpenUICashPopup();
                break;
            case PopupType.GOLD_PURCHASE:
                // The buy script's return value decides whether the popup closes.
                isClosePopup = UIGoldBuyScript.PurchaseGoldItem();
                break;
            case PopupType.STARTCOIN_PURCHASE:
                isClosePopup = UIStartCoinScript.PurchaseStartCoinItem();
                break;
            // No action is taken here, so the popup just closes.
            case PopupType.ITEMSELECT_PURCHASE:
                break;
            case PopupType.FRIEND_INVITE:
                // Uses the friend ID and number stored in the friend table before the popup was
                // opened.
                MainRootScript.StartInviteFriendMessage(FriendTableScript.inviteFriendID, FriendTableScript.inviteFriendMdn);
                GUIManagerScript.FriendInviteHeartQuery();

                break;
            case PopupType.MOVE_SENDHEART:
                string strMessage = "버거배달 왔어요~!";
                MainRootScript.StartSendMessageFriend(ScoreTableScript.SendMessageFriendID, ScoreTableScript.SendMessageFriendMdn, strMessage);
                GUIManagerScript.SendFriendMessageQuery();
                break;
            case PopupType.UPGRADE_PURCHASE:
                // SelectedUpgradeState 0 to 6 selects which upgrade price is checked against the
                // player's gold; any other value does nothing, and the popup closes.
                switch (UIUpgradeScript.SelectedUpgradeState)
                {
                    case 0:
                        // With 500 gold and a price of 300, the query runs; with a price of 600
                        // the subtraction is negative, so the popup stays and is reused as a gold
                        // shop prompt.
                        if (MainRootScript.TotalGold - UIUpgradeScript.FeverUpgradePrice >= 0)
                            GUIManagerScript.CharacUpgradeQuery();
                        else
                        {
                            // Left open because OpenMessagePopup is asked to refill it with a
                            // MOVE_GOLDSHOP Yes/No message; the close tween would otherwise shrink
                            // it.
                            isClosePopup = false;
                            GUIManagerScript.OpenMessagePopup(PopupType.MOVE_GOLDSHOP,PopupStyle.POPUP_YESNO, 0,0,"골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");
                        }
                        break;
                    case 1:
                        if (MainRootScript.TotalGold - UIUpgradeScript.HintUpgradePrice >= 0)
                            GUIManagerScript.CharacUpgradeQuery();
                        else
                        {
                            isClosePopup = false;
                            GUIManagerScript.OpenMessagePopup(PopupType.MOVE_GOLDSHOP,PopupStyle.POPUP_YESNO, 0,0,"골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");
                        }
                        break;
                    case 2:
                        if (MainRootScript.TotalGold - UIUpgradeScript.GoldUpgradePrice >= 0)
                            GUIManagerScript.CharacUpgradeQuery();
                        else
                        {
                            isClosePopup = false;
                            GUIManagerScript.OpenMessagePopup(PopupType.MOVE_GOLDSHOP,PopupStyle.POPUP_YESNO, 0,0,"골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");
                        }
                        break;
                    case 3:
                        if (MainRootScript.TotalGold - UIUpgradeScript.ScoreUpgradePrice >= 0)
                            GUIManagerScript.CharacUpgradeQuery();
                        else
                        {
                            isClosePopup = false;
                            GUIManagerScript.OpenMessagePopup(PopupType.MOVE_GOLDSHOP, PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");
                        }
                        break;
                    case 4:
                        if (MainRootScript.TotalGold - UIUpgradeScript.GameTimeUpgradePrice >= 0)
                            GUIManagerScript.CharacUpgradeQuery();
                        else
                        {
                            isClosePopup = false;
                            GUIManagerScript.OpenMessagePopup(PopupType.MOVE_GOLDSHOP,PopupStyle.POPUP_YESNO, 0,0,"골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");
                        }
                        break;
                    case 5:
                        if (MainRootScript.TotalGold - UIUpgradeScript.ScorePlusUpgradePrice >= 0)
                            GUIManagerScript.CharacUpgradeQuery();
                        else
                        {
                            isClosePopup = false;
                            GUIManagerScript.OpenMessagePopup(PopupType.MOVE_GOLDSHOP, PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");
                        }
                        break;
                    case 6:
                        if (MainRootScript.TotalGold - UIUpgradeScript.ExpUpgradePrice >= 0)
							GUIManagerScript.CharacUpgradeQuery();
						else
                        {
                            isClosePopup = false;
							GUIManagerScript.OpenMessagePopup(PopupType.MOVE_GOLDSHOP, PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");
						}
                        break;
                }
                break;
            case PopupType.GAME_REVIEW:
                Application.OpenURL("http://tsto.re/GC0000339258");
                GUIManagerScript.GameReviewQuery();
                break;
        }

		// The close tween is skipped when an action kept the popup for reuse.
		if( isClosePopup == true )
		{
			TweenScale tween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(0f, 0f, 1f));
			tween.method = UITweener.Method.EaseOut;
        	tween.eventReceiver = this.transform.gameObject;
					 	
        	tween.callWhenFinished = "OnDestroyMessagePopup";
		}
    }

    /// <summary>
    /// Tween finish callback, called by name from every close path.
    /// </summary>
    public void OnDestroyMessagePopup()
    {
    	GUIManagerScript.OnDestroyMessagePopup();
    }

    /// <summary>
    /// Accepts only ITEMSELECT_PURCHASE and ignores any other type; it sets the buttons and text
    /// without the scale-in tween that SetMessage plays.
    /// </summary>
    public void SetItemSelectMessage(PopupType ePopupType, PopupStyle ePopupStyle, string strMessage )
    {
        if (ePopupType != PopupType.ITEMSELECT_PURCHASE)
            return;

        enPopupType = ePopupType;
        enPopupStyle = ePopupStyle;
        // Only OK and Yes/No are handled here; a mission style leaves the buttons as they were.
        switch (enPopupStyle)
        {
            case PopupStyle.POPUP_OK:
                MessagePopOkObject.SetActive(true);
                MessagePopYesObject.SetActive(false);
                MessagePopNoObject.SetActive(false);
				MissionPopOkObject.SetActive(false);
                break;
            case PopupStyle.POPUP_YESNO:
                MessagePopOkObject.SetActive(false);
                MessagePopYesObject.SetActive(true);
                MessagePopNoObject.SetActive(true);
				MissionPopOkObject.SetActive(false);
                break;
        }

        MessagePopupLabel.text = strMessage;       
    }


    /// <summary>
    /// ConsumePearl and PurchaseValue are used only by the two purchase types, as format arguments
    /// {0} and {1} of strMessage.
    /// </summary>
    public void SetMessage(PopupType ePopupType, PopupStyle ePopupStyle, int ConsumePearl, int PurchaseValue, string strMessage)
    {
        enPopupType = ePopupType;
        enPopupStyle = ePopupStyle;
        // Exactly one button set is activated per style, so a handler is always reachable for the
        // shown buttons.
        switch (enPopupStyle)
        {
            case PopupStyle.POPUP_OK:
                MessagePopOkObject.SetActive(true);
                MessagePopYesObject.SetActive(false);
                MessagePopNoObject.SetActive(false);
				MissionPopOkObject.SetActive(false);
                break;
            case PopupStyle.POPUP_YESNO:
                MessagePopOkObject.SetActive(false);
                MessagePopYesObject.SetActive(true);
                MessagePopNoObject.SetActive(true);
				MissionPopOkObject.SetActive(false);
                break;
			case PopupStyle.POPUP_MISSION:
                MessagePopOkObject.SetActive(false);
                MessagePopYesObject.SetActive(false);
                MessagePopNoObject.SetActive(false);
				MissionPopOkObject.SetActive(true);
				break;
        }

        // Each visible type scales its panel from its current scale to full size over 0.15
        // seconds; NONE and ITEMSELECT_PURCHASE match no case and show nothing here.
        switch (enPopupType)
        {
            case PopupType.MOVE_GOLDSHOP:
		        TweenScale tween = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1f, 1f, 1f));
		        tween.method = UITweener.Method.EaseOut;
                MessagePopupLabel.text = strMessage;
                break;
            case PopupType.MOVE_STARTCOINSHOP:
		        TweenScale tween1 = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1f, 1f, 1f));
		        tween1.method = UITweener.Method.EaseOut;
                MessagePopupLabel.text = strMessage;
                break;
            case PopupType.MOVE_CASHSHOP:
		        TweenScale tween2 = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1f, 1f, 1f));

		        tween2.method = UITweener.Method.EaseOut;
                MessagePopupLabel.text = strMessage;
                break;
            case PopupType.NOTUSEINFO_MESSAGE:
		        TweenScale tween3 = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1f, 1f, 1f));
		        tween3.method = UITweener.Method.EaseOut;
                MessagePopupLabel.text = strMessage;
                break;
            case PopupType.GOLD_PURCHASE:
		        TweenScale tween4 = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1f, 1f, 1f));
		        tween4.method = UITweener.Method.EaseOut;
           		// Adds thousands separators from the right; inserting at a right-hand index leaves
           		// the indexes to its left valid. For 1234567 the length 7 gives 4, producing
           		// "1234,567", then 1, producing "1,234,567", then stops; 123 gets none.
           		string szConPrice = PurchaseValue.ToString();
                int       NumberLenth = szConPrice.Length;
                while (NumberLenth > 0)
                {
                    NumberLenth = NumberLenth - 3;
                    if (NumberLenth > 0)
                    {
                        szConPrice = szConPrice.Insert(NumberLenth, ",");
                    }

                }

                // Fills the message template's {0} with ConsumePearl and {1} with the separated
                // price.
                strMessage = string.Format(strMessage, ConsumePearl, szConPrice);
                MessagePopupLabel.text = strMessage;
                break;
            case PopupType.STARTCOIN_PURCHASE:
		        TweenScale tween5 = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1f, 1f, 1f));
		        tween5.method = UITweener.Method.EaseOut;
           		string szConPrice1 = PurchaseValue.ToString();
                int      NumberLenth1 = szConPrice1.Length;
                while (NumberLenth1 > 0)
                {
                    NumberLenth1 = NumberLenth1 - 3;
                    if (NumberLenth1 > 0)
                        szConPrice1 = szConPrice1.Insert(NumberLenth1, ",");

                }

                strMessage = string.Format(strMessage, ConsumePearl, szConPrice1);
                MessagePopupLabel.text = strMessage;
                break;
            case PopupType.FRIEND_INVITE:
            case PopupType.FRIEND_INVITE_SUCCESS:
            case PopupType.FRIEND_INVITE_FAILED:
            case PopupType.MOVE_SENDHEART:
            case PopupType.MOVE_SENDHEART_SUCCESS:
            case PopupType.MOVE_SENDHEART_FAILED:
            case PopupType.MOVE_GETHEART:
            case PopupType.UPGRADE_PURCHASE:
            case PopupType.UPGRADE_PURCHASE_SUCCESS:
            case PopupType.GAME_REVIEW:
            case PopupType.DEFAULT_MESSAGE:
            case PopupType.DIFGAMEVERSION:
            case PopupType.BLOCKUSER:
            case PopupType.INSPECT:
		        TweenScale tween7 = TweenScale.Begin(MessagePopupObject, 0.15f, new Vector3(1f, 1f, 1f));
		        tween7.method = UITweener.Method.EaseOut;
                MessagePopupLabel.text = strMessage;
                break;
			// Uses the separate mission panel: the plain message label is hidden and the two
			// mission labels are shown, which SetMessagePopupPage had disabled.
			case PopupType.TODAY_MISSION:
				TweenScale tween8 = TweenScale.Begin( TodayMissionPopupObject, 0.15f, new Vector3(1f, 1f, 1f));
				tween8.method = UITweener.Method.EaseOut;
				
				MessagePopupLabel.enabled = false;
				
				MissionLeftTimeLabel.enabled = true;
				MissionPopupLabel.enabled = true;
				
				// The clear mark appears once the data manager records a cleared mission.
				if( DataManagerScript.TodayMissionClear > 0  )
				{
					MissionClearSprite.enabled = true;
				}
				else
				{
					MissionClearSprite.enabled = false;
				}
				MissionPopupLabel.text = DataManagerScript.GetMissionType();
				break;
        }
    }

    /// <summary>
    /// Finds the object by name and returns its sprite; the object must exist, or this throws.
    /// </summary>
    UISprite GetSpriteObjectComponent(string ObjectName)
    {
        GameObject ObjSprite = GameObject.Find(ObjectName);
        return ObjSprite.GetComponent<UISprite>();
    }

    UILabel GetLabelObjectComponent(string ObjectName)
    {
        GameObject ObjLabel = GameObject.Find(ObjectName);
        return ObjLabel.GetComponent<UILabel>();
    }

    /// <summary>
    /// Resets the type to NONE, which stops Update's mission timer, and drops every bound
    /// reference; SetMessagePopupPage must run again before the next message.
    /// </summary>
    public void DestroyMessagePopupPage()
    {
        enPopupType = PopupType.NONE;

        MessagePopupObject = null;
        MessagePopNoObject = null;
        MessagePopYesObject = null;
        MessagePopOkObject = null;
		MessagePopCollider = null;

        MessagePopupLabel = null;
		
		MissionPopOkObject = null;
		TodayMissionPopupObject = null;
		
		MissionLeftTimeLabel = null;
		MissionPopupLabel = null;
		MissionClearSprite = null;
    }

    /// <summary>
    /// Binds the popup parts by object name and sets the starting state: empty text, the mission
    /// label and sprite hidden, and the OK button off.
    /// </summary>
    public void SetMessagePopupPage()
    {
        MessagePopupObject = GameObject.Find("MessagePopupObject");
        MessagePopNoObject = GameObject.Find("MessagePopNoObject");
        MessagePopYesObject = GameObject.Find("MessagePopYesObject");
        MessagePopOkObject = GameObject.Find("MessagePopOkObject");
        MessagePopCollider = GameObject.Find("MessagePopCollider");
		MissionPopOkObject = GameObject.Find("MissionPopOkObject");
		TodayMissionPopupObject = GameObject.Find("TodayMissionPopupObject");

        MessagePopupLabel = GetLabelObjectComponent("MessagePopupLabel");
        MessagePopupLabel.text = string.Empty;
		
		MissionLeftTimeLabel 	= GetLabelObjectComponent("MissionLeftTimeLabel");
		MissionPopupLabel 		= GetLabelObjectComponent("MissionPopupLabel");
		MissionClearSprite		= GetSpriteObjectComponent("MissionClearSprite");
		
		MissionClearSprite.enabled = false;
		MissionLeftTimeLabel.enabled = false;
		MissionPopupLabel.enabled = false;
        MessagePopOkObject.SetActive(false);
    }
}
