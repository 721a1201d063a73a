/*
 * Runs the start and rank screen: it counts hearts back up over time, shows the weekly rank
 * countdown, and keeps a scrolling rank list with only about twenty rows built at once. Heart
 * state lives on MainRoot as TotalHeart plus strLeftHeartTime, a DateTime.ToBinary string where
 * "0" (any string of two characters or fewer) means no timer is running. Each heart change is
 * posted to the server by the LeftTimeHeartQuery coroutine. SetStartRankPage must run first
 * because it looks up every widget by name, and it sets bInitGame so that OnApplicationPause
 * recounts hearts after a resume. SetRank fills TotalUserRankObjectList, SetGUIRankList builds the
 * first twenty rows, and UpdateRankList, called from StartRankUpdate while bRankLoading is set,
 * builds and destroys rows in blocks of ten as the panel scrolls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start caches the manager scripts once. Widget references are looked up in SetStartRankPage and
/// set to null in DestroyRankPage, so the two groups of fields have different lifetimes.
/// </summary>
public class UIStartRank : MonoBehaviour {
	
	private MainRoot MainRootScript;
	private PriceTableScript PriceTableDataScript;
	private GameDataManager DataManagerScript;
	private UIStartMenu UIStartMenuScript;
	private UIResult UIResultScript;
	private UIItemSelect UIItemSelectScript;
	private UserScoreTableScript ScoreTableScript;
	private GameGUIManager GUIManagerScript;
	private SqlTableEditor SqlTableScript;
	private UIMailbox UIMailboxScript;
	
	/// <summary>
	/// Moves from None to ItemSelect (item popup open) to StartGame (connect started) as
	/// OnStartGameClick is clicked, and goes back to None when the popup or the result is closed.
	/// </summary>
	public enum StartFlag {
		None,
		ItemSelect,
		StartGame,
	};
	public StartFlag enStartFalg;
	/// <summary>
	/// Set by StartRankUpdate once enStartFalg is ItemSelect. OnStartGameClick needs it before it
	/// will start a game.
	/// </summary>
	public bool bReadyGame;
	
	public UISprite MainMoreBurgerSprite;
	public UIDraggablePanel DragPanel;
	
	/// <summary>
	/// Seconds left until the next heart. Update counts it down only while it is above zero, so
	/// zero means no countdown is running.
	/// </summary>
	private double difTotalSeconds;	
	/// <summary>
	/// Seconds left until the weekly rank reset. StartRankUpdate counts it down and runs the reset
	/// when it reaches zero.
	/// </summary>
	public double WeekRankSeconds;
	/// <summary>
	/// Stays false until the first SetStartRankPage call. Until then OnApplicationPause does
	/// nothing, because the widgets and the timer are not set up yet.
	/// </summary>
	private bool bInitGame = false;
	
	private UILabel CoinLeftTimeLabel;
	private UILabel RankWeekLabel;
	private UILabel MainFriendCountLabel;
	
	private UISprite MainTitleSprite;
	private UISprite MainGroupTitleSprite;
	private UISprite MainGroupTitleStarSprite;
	private UISprite MainGroupBackSprite;
	private UISprite RankPopSprite;
	private UISprite MainRankCloseSprite;
	private UISprite RankAllSprite;
	private UISprite RankFriendSprite;
	private UISprite FreepassBackSprite;
	/// <summary>
	/// Five heart icons, found as MainCoinSprite1 to MainCoinSprite5. Icon i is shown when i is
	/// below TotalHeart.
	/// </summary>
	private UISprite[] MainCoinSprite = new UISprite[5];
	/// <summary>
	/// Badges for the 10, 30 and 50 invite milestones, in that order.
	/// </summary>
	private UISprite[] MainFriendSprite = new UISprite[3];
	
	private GameObject GameStartObject;
	public GameObject MainFriendInviteObject;
	public GameObject AllTakeObject;
	private GameObject RankPopupObject;


	public GameObject UserRankPrefab;
	public GameObject MoreGamePrefab;
	
	/// <summary>
	/// Scroll page the loaded window starts from. At page p the live rows cover list indices 10p to
	/// 10p+19.
	/// </summary>
	private int nCurrentListPos = 0;
	/// <summary>
	/// Lets StartRankUpdate call UpdateRankList. SetRank sets it only after the rows are built, and
	/// DestroyRank clears it first.
	/// </summary>
	private bool bRankLoading = false;
	/// <summary>
	/// True shows the group (all) ranking and false shows the friend ranking. It also picks the
	/// layout offsets and the clip range in SetRank.
	/// </summary>
	private bool bRankType = true;
	/// <summary>
	/// Rows that exist right now. Key 0 is the MoreGamePrefab header, and rank entry i is stored
	/// under key i+1, so the two never collide.
	/// </summary>
	private Dictionary<int, GameObject> CurrentUserRankObjectList = new Dictionary<int, GameObject>();
	/// <summary>
	/// Every entry that can be shown, each with its position worked out in advance. Only the
	/// entries inside the current window have a GameObject.
	/// </summary>
	private List<RankObjectData> TotalUserRankObjectList = new List<RankObjectData>();
	
	private GameObject GameResultCloseObject;
	private GameObject GameResultReStartObject;

	/// <summary>
	/// bLevelUp and bRankChanged each take one click on the result buttons: that click opens their
	/// popup and clears the flag instead of closing the result.
	/// </summary>
	public bool bLevelUp;
	public bool bRankChanged;
	
	// Use this for initialization
	void Start () {
		// GameObject.Find returns null when no active object has the name, and GetComponent then
		// throws. All of these objects must therefore exist and be active when Start runs.
		GameObject MainRootObject;
		MainRootObject = GameObject.Find("MainRoot");
		MainRootScript = MainRootObject.GetComponent<MainRoot>();
		SqlTableScript = MainRootObject.GetComponent<SqlTableEditor>();

		GameObject GUIManagerObject;
		GUIManagerObject = GameObject.Find("BugerpangGUIManager");
		GUIManagerScript = GUIManagerObject.GetComponent<GameGUIManager>();
		
		GameObject DataManagerObject;
		DataManagerObject = GameObject.Find("GameDataManager");
		DataManagerScript = DataManagerObject.GetComponent<GameDataManager>();
		ScoreTableScript = DataManagerObject.GetComponent<UserScoreTableScript>();
		PriceTableDataScript = DataManagerObject.GetComponent<PriceTableScript>();
		
		GameObject UIStartMenuGUIObject;
		UIStartMenuGUIObject = GameObject.Find("StartMenuGUI");
		UIStartMenuScript = UIStartMenuGUIObject.GetComponent<UIStartMenu>();
		
		GameObject UIItemSelectGUIObject;
		UIItemSelectGUIObject = GameObject.Find("ItemSelectGUI");
		UIItemSelectScript = UIItemSelectGUIObject.GetComponent<UIItemSelect>();
		
		GameObject UIResultGUIObject;
		UIResultGUIObject = GameObject.Find("ResultGUI");
		UIResultScript = UIResultGUIObject.GetComponent<UIResult>();
		
		GameObject UIMailboxGUIObject;
		UIMailboxGUIObject = GameObject.Find("MailboxGUI");
		UIMailboxScript = UIMailboxGUIObject.GetComponent<UIMailbox>();
	}
	
	/// <summary>
	/// When the app resumes (pauseStatus false), it adds the hearts earned in the background, using
	/// the same steps as the first-call block in SetStartRankPage.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(!bInitGame)
			return;

		if(!pauseStatus)
		{
			// A real ToBinary timestamp is a long digit string. The "0" marker fails this test, so
			// no catch-up happens when no timer was running.
			if(MainRootScript.strLeftHeartTime.Length > 2)
			{
				int nTotalHeart = MainRootScript.TotalHeart;
				Int64 nLeftBinaryTime = Convert.ToInt64(MainRootScript.strLeftHeartTime);
				DateTime DeserializedTime = DateTime.FromBinary(nLeftBinaryTime);
				DateTime nLeftTime = DateTime.Now;
				TimeSpan totalTimeSpan = nLeftTime.Subtract(DeserializedTime);
				int CoinExpiryMinute = MainRootScript.HeartBonusMinute;
				double nCoinExpirySecond = totalTimeSpan.TotalSeconds;
				// HeartBonusMinute must be positive; at zero this double division gives infinity
				// or NaN instead of throwing. The whole part of the result is the number of hearts
				// earned.
				double nIncreaseHeart = nCoinExpirySecond/(CoinExpiryMinute*60);
				int nCurrentHeart = nTotalHeart+((int)nIncreaseHeart);
				// Enough time has passed to fill up. The count is clamped to 5, the timer is
				// cleared and the new state is posted.
				if(nCurrentHeart >= 5)
				{
					int nAddHeart = nCurrentHeart-MainRootScript.TotalHeart;
					MainRootScript.TotalHeart = 5;
					if(CoinLeftTimeLabel != null)
					{
						CoinLeftTimeLabel.text = "MAX";
					}
					
					MainRootScript.strLeftHeartTime = "0";
					StartCoroutine(LeftTimeHeartQuery());
				}
				else
				{
					if(((int)nIncreaseHeart) >= 1)
					{
						MainRootScript.TotalHeart = nTotalHeart+((int)nIncreaseHeart);
						// Example with HeartBonusMinute 10 (600 s per heart), 1500 s elapsed and 2
						// hearts: 2 hearts are added to make 4, and 1500-1200 leaves 300 s of
						// progress. That gives difTotalSeconds 300, and the timestamp is moved to
						// now minus 300 s so the partial progress carries over.
						nCoinExpirySecond -= CoinExpiryMinute*60*((int)nIncreaseHeart);
						difTotalSeconds = CoinExpiryMinute*60 - nCoinExpirySecond;
						TimeSpan FinalSpan = new TimeSpan(0, 0, (int)nCoinExpirySecond);
						DateTime totalTimeValue = nLeftTime - FinalSpan;
						MainRootScript.strLeftHeartTime = totalTimeValue.ToBinary().ToString();
						StartCoroutine(LeftTimeHeartQuery());
					}
					else
					{
						// No whole heart yet. Only the countdown is restored, and the stored
						// timestamp stays as it was so the elapsed time keeps adding up.
						difTotalSeconds = CoinExpiryMinute*60 - nCoinExpirySecond;
					}
				}
			}
			
			// Refreshes the icons even when no timestamp was stored.
			SetHeartSprite();
		}
    }
	
	/// <summary>
	/// Three cases by TotalHeart. Below 5 it runs the countdown and grants a heart at zero; at
	/// exactly 5 it shows MAX; above 5 it shows how many hearts are over the cap, for example 7
	/// shows "+2". When hearts are below 5 but difTotalSeconds is 0, nothing counts down until
	/// SetLeftHeart, SetAddHeart or a resume sets it.
	/// </summary>
	void Update () {		
		if(MainRootScript.TotalHeart < 5)
		{
			if(difTotalSeconds > 0)
			{
				// smoothDeltaTime is smoothed, so this countdown can drift from real time. The
				// timestamp recount on resume and in SetStartRankPage corrects it.
				difTotalSeconds -= Time.smoothDeltaTime;
				// The cast happens before dividing. For example 125.4 becomes 125, which gives
				// minute 2 and second 5, shown below as "02:05".
				int nMinute = (int)difTotalSeconds/60;
				int nSecond = (int)difTotalSeconds%60;
				string strSecond = string.Empty;
				if(nSecond < 10)
				{
					strSecond = "0"+nSecond.ToString();;
				}
				else
				{
					strSecond = nSecond.ToString();;
				}
				
				string strMinute = string.Empty;;
				if(nMinute < 10)
				{
					strMinute = "0"+nMinute.ToString();;
				}
				else
				{
					strMinute = nMinute.ToString();;
				}
				
				string strTimeText = string.Format("{0}:{1}", strMinute, strSecond);
          	  	if(CoinLeftTimeLabel != null)
				{
					CoinLeftTimeLabel.text = strTimeText;
				}
				
				// SetAddHeart grants the heart, restarts the full period unless the cap is
				// reached, and posts the new state.
				if(difTotalSeconds <= 0)
				{
					difTotalSeconds = 0;
					SetAddHeart();
				}
			}
		}
		else if(MainRootScript.TotalHeart == 5)
		{
			difTotalSeconds = 0;
			MainRootScript.strLeftHeartTime = "0";
			MainRootScript.TotalHeart = 5;
			if(CoinLeftTimeLabel != null)
			{
          		CoinLeftTimeLabel.text = "MAX";
			}
		}
		else if(MainRootScript.TotalHeart > 5)
		{
			difTotalSeconds = 0;
			MainRootScript.strLeftHeartTime = "0";
			int nAddHeart = MainRootScript.TotalHeart-5;
			if(CoinLeftTimeLabel != null)
			{
          		CoinLeftTimeLabel.text = "+"+nAddHeart.ToString();
			}
		}

	}
	
	/// <summary>
	/// Each call counts down the weekly timer, sets bReadyGame once item select is open, and moves
	/// the rank list window.
	/// </summary>
	public void StartRankUpdate()
	{
 		if(WeekRankSeconds > 0)
		{
			WeekRankSeconds -= Time.smoothDeltaTime;
			// TimeSpan(0,0,s) splits the whole seconds into days, hours and minutes. For example
			// 90061 s becomes 1 day, 1 hour, 1 minute, 1 second, and the label shows the day
			// format.
			TimeSpan totalTimeSpan = new TimeSpan(0, 0, (int)WeekRankSeconds);
			int nDay = totalTimeSpan.Days;
			int nHour = totalTimeSpan.Hours;
			int nMinute = totalTimeSpan.Minutes;
			int nSecond = totalTimeSpan.Seconds;
			
			if(RankWeekLabel != null)
			{
				// Picks a format by the largest unit that is not zero, so smaller units are left
				// out while days remain.
				if(nDay > 0)
				{
					RankWeekLabel.text = string.Format("{0}일 {1}시간 {2}분", nDay, nHour, nMinute);
				}
				else if(nHour > 0)
				{
					RankWeekLabel.text = string.Format("{0}시간 {1}분 {2}초", nHour, nMinute, nSecond);
				}
				else if(nMinute > 0)
				{
					RankWeekLabel.text = string.Format("{0}분 {1}초 남음", nMinute, nSecond);
				}
				else
				{
					RankWeekLabel.text = string.Format("{0}초 남음", nSecond);
				}
			}
			
			// The reset runs once. After this, WeekRankSeconds is no longer above zero, so the
			// outer test skips the countdown until it is set again.
			if(WeekRankSeconds <= 0)
			{
				ScoreTableScript.SetWeekScore();
				StartCoroutine(LastWeekQuery());
			}
		}
		
		// Happens after the click that opened item select, so that same click cannot also start
		// the game.
		if(enStartFalg == StartFlag.ItemSelect)
		{
			bReadyGame = true;
		}
		
		if(bRankLoading)
		{
			UpdateRankList();
		}
	}
	
	/// <summary>
	/// Backslashes are doubled first, so the escapes added for quotes are not doubled again. For
	/// example O'Brien becomes O''Brien, and null becomes an empty string.
	/// </summary>
	private static string EscapeSqlText(string value)
	{
		if(value == null)
			return string.Empty;
		
		return value.Replace("\\", "\\\\").Replace("'", "''");
	}
	
	/// <summary>
	/// Builds one UPDATE over both tables for the current UserID. It sets TotalScore to zero in
	/// both, stores last week's score, the game time and the nickname, and posts the statement as
	/// form fields. The response is never read; the coroutine only waits for the request to end.
	/// </summary>
	public IEnumerator LastWeekQuery() 
    {	
		string RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/selectupdatequerywrapper.php"; 
       	WWWForm PostForm = new WWWForm ();
       	
		string UpdateQuery =  "UPDATE BP_UserBaseTableInfo, BP_ScoreTableInfo";
		string DataValue = " SET ";
		// strLeftGameTime is the ToBinary string written by OnStartGameClick and is placed in the
		// statement unquoted, as a number.
		DataValue += "BP_UserBaseTableInfo.LeftGameTime="+MainRootScript.strLeftGameTime;
		
		DataValue += ", BP_UserBaseTableInfo.TotalScore=0";
		// Read after StartRankUpdate has called SetWeekScore, which is what lets this value hold
		// the week that just ended.
		int nScore = ScoreTableScript.GetLastWeekScore();
		
		DataValue += ", BP_ScoreTableInfo.TotalScore=0";
		DataValue += ", BP_ScoreTableInfo.LastWeekScore="+nScore.ToString();
		DataValue += ", BP_ScoreTableInfo.LeftGameTime="+MainRootScript.strLeftGameTime;
		DataValue += ", BP_ScoreTableInfo.userNickName='"+EscapeSqlText(MainRootScript.userName)+"'";
		
		UpdateQuery += DataValue;
		UpdateQuery += " WHERE BP_UserBaseTableInfo.UserID="+MainRootScript.UserID.ToString();
		UpdateQuery += " AND BP_ScoreTableInfo.UserID="+MainRootScript.UserID.ToString();
		
    	// Field names the remote script reads. The statement goes in mswstatement.
    	PostForm.AddField( "mswtype", "singlequery" );
       	PostForm.AddField( "mswdatabase", "compass2012" ); 
		PostForm.AddField( "mswstatement", UpdateQuery );
    	PostForm.AddField( "mswdata", "n.d." );
        WWW wwwRequest = new WWW( RemoteScriptUrl, PostForm);
        yield return wwwRequest;

        if (wwwRequest.isDone) 
        {

        }
    }
	
	/// <summary>
	/// The page index is the panel's y divided by 710, truncated. Each call moves the window by
	/// only one page (ten rows), so a fast scroll across several pages catches up over later calls.
	/// Example: y 1500 gives page 2 from page 0. The first call builds 20 to 29 and drops 0 to 9,
	/// and the next builds 30 to 39 and drops 10 to 19.
	/// </summary>
	private void UpdateRankList()
	{
		int nUpdatePos = (int)(DragPanel.transform.localPosition.y/710);
		if(nUpdatePos != nCurrentListPos)
		{
			// Overscroll at the top is ignored. Truncation already turns y between -710 and 0 into
			// page 0.
			if(nUpdatePos < 0)
				return;
			
			if(nUpdatePos > nCurrentListPos)
			{
				nCurrentListPos++;
				// The new window is 10p to 10p+19. Only its last ten (10p+10 to 10p+19) are new,
				// and the ten just before it (10p-10 to 10p-1) leave.
				int nStartPos = 20+(nCurrentListPos-1)*10;
				int nEndPos = nStartPos+10;
				
				int nRemovePos = (nCurrentListPos-1)*10;
				int nRemoveEndPos = nRemovePos+10;
				if(nRemovePos < 0)
					nRemovePos = 0;
				
				// Near the end of the list the build range is clamped, and nRemoveEndPos 0 empties
				// the removal loop, so earlier rows stay alive. With 25 entries, moving to page 1
				// builds 20 to 24 and keeps 0 to 24.
				if(nEndPos > TotalUserRankObjectList.Count)
				{
					nEndPos = TotalUserRankObjectList.Count;
					nRemoveEndPos = 0;
				}

				Vector3 ObjectScale = new Vector3(1f, 1f, 1f);
				for(int i = nStartPos; i < nEndPos; ++i)
				{
					// The key check skips rows that already exist, for example after the clamped
					// case above left them alive.
					if(!CurrentUserRankObjectList.ContainsKey(i+1))
					{
						Vector3 widgetPos = TotalUserRankObjectList[i].ListPos;
						
						GameObject RankObject = (GameObject)GameObject.Instantiate(UserRankPrefab);
						RankObject.transform.parent = RankPopupObject.transform;
						RankObject.transform.localScale = ObjectScale;
						RankObject.transform.localPosition = widgetPos;
						UIUserRank UIUserRankScript = RankObject.GetComponent<UIUserRank>();
						// The row script is linked both in dicScoreTableList and in the entry's
						// own score record. That dictionary must hold the userAccountID, or the
						// indexer throws KeyNotFoundException.
						ScoreTableScript.dicScoreTableList[TotalUserRankObjectList[i].ScoreTable.userAccountID].UIUserRankScript = UIUserRankScript;
						TotalUserRankObjectList[i].ScoreTable.UIUserRankScript = UIUserRankScript;
						UIUserRankScript.nCurrentPosition = i;
						UIUserRankScript.UserScoreInfo = TotalUserRankObjectList[i].ScoreTable;
						
						CurrentUserRankObjectList.Add(i+1, RankObject);
					}
				}
				
				// Rows leaving the window are released, destroyed and removed from the dictionary,
				// so the build loop can make them again when the user scrolls back.
				for(int i = nRemovePos; i < nRemoveEndPos; ++i)
				{
					if(CurrentUserRankObjectList.ContainsKey(i+1))
					{
						UIUserRank UIUserRankScript =  CurrentUserRankObjectList[i+1].GetComponent<UIUserRank>();
						UIUserRankScript.Release();
						Destroy(CurrentUserRankObjectList[i+1]);
						CurrentUserRankObjectList[i+1] = null;
						CurrentUserRankObjectList.Remove(i+1);
					}
				}
			}
			else if(nUpdatePos < nCurrentListPos)
			{
				// Scrolling up rebuilds the first ten of the new window and drops the ten after
				// it. Example from page 2 to page 1: build 10 to 19 and drop 30 to 39, which
				// leaves 10 to 29.
				nCurrentListPos--;
				int nStartPos = nCurrentListPos*10;
				int nEndPos = nStartPos+10;
				if(nStartPos < 0)
					nStartPos = 0;
				if(nEndPos > TotalUserRankObjectList.Count)
					nEndPos = TotalUserRankObjectList.Count;

				int nRemovePos = 20+(nCurrentListPos)*10;
				int nRemoveEndPos = nRemovePos+10;
				// Removal indices past the end do no harm, because ContainsKey is false for them.
				if(nRemovePos > TotalUserRankObjectList.Count)
					nRemovePos = TotalUserRankObjectList.Count;

				Vector3 ObjectScale = new Vector3(1f, 1f, 1f);
				for(int i = nStartPos; i < nEndPos; ++i)
				{
					if(!CurrentUserRankObjectList.ContainsKey(i+1))
					{
						Vector3 widgetPos = TotalUserRankObjectList[i].ListPos;
						
						GameObject RankObject = (GameObject)GameObject.Instantiate(UserRankPrefab);
						RankObject.transform.parent = RankPopupObject.transform;
						RankObject.transform.localScale = ObjectScale;
						RankObject.transform.localPosition = widgetPos;
						UIUserRank UIUserRankScript = RankObject.GetComponent<UIUserRank>();
						ScoreTableScript.dicScoreTableList[TotalUserRankObjectList[i].ScoreTable.userAccountID].UIUserRankScript = UIUserRankScript;
						TotalUserRankObjectList[i].ScoreTable.UIUserRankScript = UIUserRankScript;
						UIUserRankScript.nCurrentPosition = i;
						UIUserRankScript.UserScoreInfo = TotalUserRankObjectList[i].ScoreTable;
						
						CurrentUserRankObjectList.Add(i+1, RankObject);
					}
				}
				
				for(int i = nRemovePos; i < nRemoveEndPos; ++i)
				{
					if(CurrentUserRankObjectList.ContainsKey(i+1))
					{
						UIUserRank UIUserRankScript =  CurrentUserRankObjectList[i+1].GetComponent<UIUserRank>();
						UIUserRankScript.Release();
						Destroy(CurrentUserRankObjectList[i+1]);
						CurrentUserRankObjectList[i+1] = null;
						CurrentUserRankObjectList.Remove(i+1);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sets icons and the label from TotalHeart alone. Below 5 it shows the first TotalHeart icons,
	/// and zero or negative shows none. At or above 5 it clears the timer and shows all five. The
	/// null checks let it run after DestroyRankPage.
	/// </summary>
	public void SetHeartSprite()
	{
		int nTotalHeart = MainRootScript.TotalHeart;
		if(nTotalHeart < 5)
		{
			for(int i = 0; i < 5; ++i)
			{
				if(MainCoinSprite[i] != null)
				{
					MainCoinSprite[i].enabled = false;
				}
			}
			
			for(int i = 0; i < nTotalHeart; ++i)
			{
				if(MainCoinSprite[i] != null)
				{
					MainCoinSprite[i].enabled = true;
				}
			}
		}
		else 
		{
			if(nTotalHeart == 5)
			{
				difTotalSeconds = 0;
				MainRootScript.strLeftHeartTime = "0";
				MainRootScript.TotalHeart = 5;
				if(CoinLeftTimeLabel != null)
				{
          			CoinLeftTimeLabel.text = "MAX";
				}
			}
			else if(nTotalHeart > 5)
			{
				difTotalSeconds = 0;
				MainRootScript.strLeftHeartTime = "0";
			
				int nAddHeart = MainRootScript.TotalHeart-5;
				if(CoinLeftTimeLabel != null)
				{
          			CoinLeftTimeLabel.text = "+"+nAddHeart.ToString();
				}
			}
			
			for(int i = 0; i < 5; ++i)
			{
				if(MainCoinSprite[i] != null)
				{
					MainCoinSprite[i].enabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Grants one heart and always posts. Below 5 it adds the heart and restarts a full period from
	/// now; reaching 5 clears the timer at once, for example 4 goes to 5 and shows MAX. At or above
	/// 5 it adds nothing and only refreshes the display.
	/// </summary>
	public void SetAddHeart()
	{
		int nTotalHeart = MainRootScript.TotalHeart;
		if(nTotalHeart < 5)
		{
			// Stamping now makes later recounts measure from this grant.
			MainRootScript.strLeftHeartTime = DateTime.Now.ToBinary().ToString();
			int CoinExpiryMinute = MainRootScript.HeartBonusMinute;
			difTotalSeconds = CoinExpiryMinute*60;
			
			++nTotalHeart;
			MainRootScript.TotalHeart = nTotalHeart;
			for(int i = 0; i < 5; ++i)
			{
				if(MainCoinSprite[i] != null)
				{
					MainCoinSprite[i].enabled = false;
				}
			}
			
			for(int i = 0; i < nTotalHeart; ++i)
			{
				if(MainCoinSprite[i] != null)
				{
					MainCoinSprite[i].enabled = true;
				}
			}
			
			if(nTotalHeart == 5)
			{
				difTotalSeconds = 0;
				MainRootScript.strLeftHeartTime = "0";
				MainRootScript.TotalHeart = 5;
				if(CoinLeftTimeLabel != null)
				{
          			CoinLeftTimeLabel.text = "MAX";
				}
			}
			else if(nTotalHeart > 5)
			{
				difTotalSeconds = 0;
				MainRootScript.strLeftHeartTime = "0";
				
				int nAddHeart = MainRootScript.TotalHeart-5;
				if(CoinLeftTimeLabel != null)
				{
          			CoinLeftTimeLabel.text = "+"+nAddHeart.ToString();
				}
			}
		}
		else 
		{
			if(nTotalHeart == 5)
			{
				difTotalSeconds = 0;
				MainRootScript.strLeftHeartTime = "0";
				MainRootScript.TotalHeart = 5;
				if(CoinLeftTimeLabel != null)
				{
          			CoinLeftTimeLabel.text = "MAX";
				}
			}
			else if(nTotalHeart > 5)
			{
				difTotalSeconds = 0;
				MainRootScript.strLeftHeartTime = "0";
				
				int nAddHeart = MainRootScript.TotalHeart-5;
				if(CoinLeftTimeLabel != null)
				{
          			CoinLeftTimeLabel.text = "+"+nAddHeart.ToString();
				}
			}
			
			for(int i = 0; i < 5; ++i)
			{
				if(MainCoinSprite[i] != null)
				{
					MainCoinSprite[i].enabled = true;
				}
			}
		}
		
		StartCoroutine(LeftTimeHeartQuery());
	}
	
	/// <summary>
	/// Writes TotalHeart and LeftHeartTime for the current user. The "0" marker, or any short
	/// string, is sent as 0, and otherwise the binary timestamp goes in as a number.
	/// </summary>
	public IEnumerator LeftTimeHeartQuery() 
    {	
		string RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/selectupdatequerywrapper.php"; 
       	WWWForm PostForm = new WWWForm ();
       	
		string UpdateQuery =  "UPDATE BP_UserBaseTableInfo";
		string DataValue = " SET ";
		DataValue += "BP_UserBaseTableInfo.TotalHeart="+MainRootScript.TotalHeart.ToString();
		if(MainRootScript.strLeftHeartTime.Length > 2)
		{
			DataValue += ", BP_UserBaseTableInfo.LeftHeartTime="+MainRootScript.strLeftHeartTime.ToString();
		}
		else
		{
			DataValue += ", BP_UserBaseTableInfo.LeftHeartTime=0";
		}
		
		UpdateQuery += DataValue;
		UpdateQuery += " WHERE BP_UserBaseTableInfo.UserID="+MainRootScript.UserID.ToString();
		
    	PostForm.AddField( "mswtype", "singlequery" );
       	PostForm.AddField( "mswdatabase", "compass2012" ); 
		PostForm.AddField( "mswstatement", UpdateQuery );
    	PostForm.AddField( "mswdata", "n.d." );
        WWW wwwRequest = new WWW( RemoteScriptUrl, PostForm);
        yield return wwwRequest;

        if (wwwRequest.isDone) 
        {

        }
    }
	
	/// <summary>
	/// Spends one heart to start a game and returns false with nothing changed when TotalHeart is 0
	/// or below. The countdown starts only when spending from exactly 5, because below 5 one is
	/// already running. Example: 5 with a 10-minute period becomes 4 with difTotalSeconds 600. At 7
	/// it becomes 6, and the over-cap branch shows "+1".
	/// </summary>
	public bool SetLeftHeart()
	{
		int nTotalHeart = MainRootScript.TotalHeart;
		if(nTotalHeart > 0)
		{
			if(nTotalHeart == 5)
			{
				MainRootScript.strLeftHeartTime = DateTime.Now.ToBinary().ToString();
				int CoinExpiryMinute = MainRootScript.HeartBonusMinute;
				difTotalSeconds = CoinExpiryMinute*60;
			}
			
			--nTotalHeart;
			MainRootScript.TotalHeart = nTotalHeart;
			
			// Reached when spending from 6. Spending takes the count back to the cap, so the timer
			// just started above is not needed.
			if(MainRootScript.TotalHeart == 5)
			{
				difTotalSeconds = 0;
				MainRootScript.strLeftHeartTime = "0";
				MainRootScript.TotalHeart = 5;
          		CoinLeftTimeLabel.text = "MAX";
			}
			else if(MainRootScript.TotalHeart > 5)
			{
				difTotalSeconds = 0;
				MainRootScript.strLeftHeartTime = "0";
			
				int nAddHeart = MainRootScript.TotalHeart-5;
          		CoinLeftTimeLabel.text = "+"+nAddHeart.ToString();
			}
			for(int i = 0; i < 5; ++i)
			{
				MainCoinSprite[i].enabled = false;
			}
			
			for(int i = 0; i < nTotalHeart; ++i)
			{
				// Stops at the fifth icon when TotalHeart is over the cap.
				if(i > 4)
					break;
					
				MainCoinSprite[i].enabled = true;
			}
			
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// GameObject.Find sees only active objects. A missing or inactive name makes this throw
	/// NullReferenceException instead of returning null.
	/// </summary>
	private UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject TargetObject;
		TargetObject = GameObject.Find(ObjectName);
		return TargetObject.GetComponent<UISprite>();
	}
	
	private UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject TargetObject;
		TargetObject = GameObject.Find(ObjectName);
		return TargetObject.GetComponent<UILabel>();
	}
		
	public void SetRankPopupCloseSprite(bool bEanble)
	{
		// The collider is switched together with the sprite, so a hidden close button cannot be
		// clicked.
		MainRankCloseSprite.collider.enabled = bEanble;
		MainRankCloseSprite.enabled = bEanble;
	}
	
	public void SetMenuLabelSprite(string textureName)
	{
		MainTitleSprite.spriteName = textureName;
		MainTitleSprite.MakePixelPerfect();
	}
	
	/// <summary>
	/// Returns to the rank view. If item select was open, ResetItemPrice undoes the pricing that
	/// SetItemSelect set up.
	/// </summary>
	public void OnMainRankClose()
	{
		GameObject GUIResourceObject;
		GUIResourceObject = GameObject.Find("GUISound");
		GUISound GUIResourceScript = GUIResourceObject.GetComponent<GUISound>();
		GUIResourceScript.UIButtonSound();
		
		bReadyGame=false;
		
		if(enStartFalg == StartFlag.ItemSelect)
		{
			UIItemSelectScript.ResetItemPrice();
		}
		
		SetStartSpriteEnable(true);
		enStartFalg = StartFlag.None;
		GUIManagerScript.ClosePrevMainPopup(false);
		SetRankPopupCloseSprite(false);
	}
	
	public void OnCoinBuyClick()
	{	
		SetMenuLabelSprite("burger_name");

		GUIManagerScript.OpenCoinBuyPopup();
		SetStartSpriteEnable(false);
		if(enStartFalg == StartFlag.ItemSelect)
		{
			UIItemSelectScript.ResetItemPrice();
		}
		
		enStartFalg = StartFlag.None;
		SetRankPopupCloseSprite(true);
		
		GameObject GUIResourceObject;
		GUIResourceObject = GameObject.Find("GUISound");
		GUISound GUIResourceScript = GUIResourceObject.GetComponent<GUISound>();
		GUIResourceScript.UIButtonSound();
	}
	
	public void SetStartSpriteEnable(bool bEnable)
	{
		GameStartObject.SetActive(bEnable);
	}
	
	/// <summary>
	/// Pending popups take clicks in turn. With both flags set, the first click opens level-up, the
	/// second opens rank change, and only the third closes the result and slides the bottom panel
	/// back.
	/// </summary>
	public void OnResultCloseClick()
	{
		GameObject GUIResourceObject;
		GUIResourceObject = GameObject.Find("GUISound");
		GUISound GUIResourceScript = GUIResourceObject.GetComponent<GUISound>();
		GUIResourceScript.UIButtonSound();
		
		
		if(bLevelUp)
		{
			bLevelUp = false;
			MainTitleSprite.enabled = false;
			GUIManagerScript.OpenUILevelUpPopup();
		}
		else if(bRankChanged)
		{
			bRankChanged = false;
			MainTitleSprite.enabled = false;
			GUIManagerScript.OpenUIRankChangePopup();
		}
		else
		{
			MainRootScript.PlayBGM(true, 0.4f);

			bReadyGame=false;
			SetStartSpriteEnable(true);
			enStartFalg = StartFlag.None;
			GUIManagerScript.ClosePrevMainPopup(false);
			SetRankPopupCloseSprite(false);
			
			GameResultCloseObject.SetActive(false);
			GameResultReStartObject.SetActive(false);
			GameObject Collider;
			Collider = GameObject.Find("ResultColliderbject");
			Collider.collider.enabled = false;
			
			GameObject MainSceneBottomObject;
			MainSceneBottomObject = GameObject.Find("MainSceneBottomObject");
			// Tweens the bottom panel to z -1 over 0.15 s, the same position DestroyRank and
			// SetRank give the drag panel.
			TweenPosition.Begin(MainSceneBottomObject, 0.15f, new Vector3(0, 0, -1)).method = UITweener.Method.EaseOut;
		}
	}
	
	/// <summary>
	/// Same gating as OnResultCloseClick, but the last path opens item select directly instead of
	/// the rank view.
	/// </summary>
	public void OnResultRestartClick()
	{
		GameObject GUIResourceObject;
		GUIResourceObject = GameObject.Find("GUISound");
		GUISound GUIResourceScript = GUIResourceObject.GetComponent<GUISound>();
		GUIResourceScript.UIButtonSound();
		
		if(bLevelUp)
		{
			bLevelUp = false;
			MainTitleSprite.enabled = false;
			GUIManagerScript.OpenUILevelUpPopup();
		}
		else if(bRankChanged)
		{
			bRankChanged = false;
			MainTitleSprite.enabled = false;
			GUIManagerScript.OpenUIRankChangePopup();
		}
		else
		{
			MainRootScript.PlayBGM(true, 0.4f);
			GUIManagerScript.OpenItemSelectPopup();
			enStartFalg = StartFlag.ItemSelect;
			SetItemSelect();
			
			GameResultCloseObject.SetActive(false);
			GameResultReStartObject.SetActive(false);
			GameObject Collider;
			Collider = GameObject.Find("ResultColliderbject");
			Collider.collider.enabled = false;
			
			GameObject MainSceneBottomObject;
			MainSceneBottomObject = GameObject.Find("MainSceneBottomObject");
			TweenPosition.Begin(MainSceneBottomObject, 0.15f, new Vector3(0, 0, -1)).method = UITweener.Method.EaseOut;	
		}
	}
	
	public void OnAllTakeClick()
	{
		UIMailboxScript.AllTakeHeart();
	}
	
	/// <summary>
	/// Two steps. A click in None opens item select. A later click, once bReadyGame is set, starts
	/// the game.
	/// </summary>
	public void OnStartGameClick()
	{
		if(enStartFalg == StartFlag.None)
		{
			GUIManagerScript.OpenItemSelectPopup();
			enStartFalg = StartFlag.ItemSelect;
			SetItemSelect();	

			GameObject GUIResourceObject;
			GUIResourceObject = GameObject.Find("GUISound");
			GUISound GUIResourceScript = GUIResourceObject.GetComponent<GUISound>();
			GUIResourceScript.UIButtonSound();
		}

		// Checks in order: a free pass starts without spending a heart; otherwise SetLeftHeart
		// spends one. Because && short-circuits, no heart is spent when gold is negative.
		if(enStartFalg == StartFlag.ItemSelect && bReadyGame)
		{
			if(MainRootScript.TotalGold >= 0 && (DataManagerScript.LeftTodayFreepass || DataManagerScript.LeftWeekFreepass))
			{
				enStartFalg = StartFlag.StartGame;
				// Game start time, later written as LeftGameTime by LastWeekQuery.
				MainRootScript.strLeftGameTime = DateTime.Now.ToBinary().ToString();
				MainRootScript.SetFadeOutBGM(0.1f);
				GUIManagerScript.OpenStartConnect();
				
				GameObject GUIResourceObject;
				GUIResourceObject = GameObject.Find("GUISound");
				GUISound GUIResourceScript = GUIResourceObject.GetComponent<GUISound>();
				GUIResourceScript.UIButtonSound();
				
				AdvertisementHandler.HideAds();	
			}
			else if(MainRootScript.TotalGold >= 0 && SetLeftHeart())
			{
				enStartFalg = StartFlag.StartGame;
				MainRootScript.strLeftGameTime = DateTime.Now.ToBinary().ToString();
				MainRootScript.SetFadeOutBGM(0.1f);
				GUIManagerScript.OpenStartConnect();
				GameObject GUIResourceObject;
				GUIResourceObject = GameObject.Find("GUISound");
				GUISound GUIResourceScript = GUIResourceObject.GetComponent<GUISound>();
				GUIResourceScript.UIButtonSound();
				
				AdvertisementHandler.HideAds();						
			}
			else
			{
				// With gold at zero or more, this branch is reached only when SetLeftHeart found
				// no hearts, so the burger message covers that case.
				if(MainRootScript.TotalGold < 0)
				{
					GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GOLDSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");	
				}
				else if(MainRootScript.TotalHeart <= 0)
				{
					GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_STARTCOINSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "버거가 부족합니다. 버거 구매 창으로 이동하시겠습니까?");	
				}
				
				GameObject GUIResourceObject;
				GUIResourceObject = GameObject.Find("GUISound");
				GUISound GUIResourceScript = GUIResourceObject.GetComponent<GUISound>();
				GUIResourceScript.UIButtonSound();			
			}
		}
	}
	
	/// <summary>
	/// Acts only when the all tab is showing. It rebuilds the list through DestroyRank and then
	/// SetRank, so a repeat click only plays the sound.
	/// </summary>
	public void OnRankFriendClick()
	{
		GameObject GUIResourceObject;
		GUIResourceObject = GameObject.Find("GUISound");
		GUISound GUIResourceScript = GUIResourceObject.GetComponent<GUISound>();
		GUIResourceScript.UIButtonSound();
		
		if(bRankType == true)
		{
			bRankType = false;
			RankAllSprite.spriteName = "allrank_tab";
			RankFriendSprite.spriteName = "friendrank_tab_on";
			RankAllSprite.MakePixelPerfect();
			RankFriendSprite.MakePixelPerfect();
			MainTitleSprite.spriteName = "freindrank_name";
			MainTitleSprite.MakePixelPerfect();
			
			DestroyRank();
			SetRank();
		}
	}
	
	public void OnRankFriendPress()
	{
		
	}
	
	public void OnRankFriendRelease()
	{
		
	}
	
	public void OnRankAllClick()
	{
		GameObject GUIResourceObject;
		GUIResourceObject = GameObject.Find("GUISound");
		GUISound GUIResourceScript = GUIResourceObject.GetComponent<GUISound>();
		GUIResourceScript.UIButtonSound();
		
		if(bRankType == false)
		{
			bRankType = true;
			RankAllSprite.spriteName = "allrank_tab_on";
			RankFriendSprite.spriteName = "friendrank_tab";
			RankAllSprite.MakePixelPerfect();
			RankFriendSprite.MakePixelPerfect();
			MainTitleSprite.spriteName = "rank_name";
			MainTitleSprite.MakePixelPerfect();
			
			
			DestroyRank();
			SetRank();
		}
	}
	
	public void OnRankAllPress()
	{
		
	}
	
	public void OnRankAllRelease()
	{
		
	}
	
	/// <summary>
	/// The null check lets it run after DestroyRankPage.
	/// </summary>
	public void SetFreepass()
	{
		if(FreepassBackSprite != null)
		{
			if(DataManagerScript.LeftTodayFreepass || DataManagerScript.LeftWeekFreepass)
			{
				FreepassBackSprite.enabled = true;
			}
			else
			{
				FreepassBackSprite.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Each badge turns on at its threshold. For example 35 invites lights the 10 and 30 badges and
	/// leaves 50 off.
	/// </summary>
	public void SetFriendInvite()
	{
		MainFriendInviteObject.SetActive(true);
		MainFriendCountLabel.text = MainRootScript.InviteCount.ToString();
		if(MainRootScript.InviteCount >= 10)
		{
			MainFriendSprite[0].spriteName = "friend_b_10_on";
			MainFriendSprite[0].MakePixelPerfect();
		}
		else
		{
			MainFriendSprite[0].spriteName = "friend_b_10_off";
			MainFriendSprite[0].MakePixelPerfect();
		}
		
		if(MainRootScript.InviteCount >= 30)
		{
			MainFriendSprite[1].spriteName = "friend_b_30_on";
			MainFriendSprite[1].MakePixelPerfect();
		}
		else
		{
			MainFriendSprite[1].spriteName = "friend_b_30_off";
			MainFriendSprite[1].MakePixelPerfect();
		}
		
		if(MainRootScript.InviteCount >= 50)
		{
			MainFriendSprite[2].spriteName = "friend_b_50_on";
			MainFriendSprite[2].MakePixelPerfect();
		}
		else
		{
			MainFriendSprite[2].spriteName = "friend_b_50_off";
			MainFriendSprite[2].MakePixelPerfect();
		}
		
	}
	
	public void SetItemSelect()
	{
		UIItemSelectScript.SetItemPrice();
		SetStartSpriteEnable(true);
		
		SetRankPopupCloseSprite(true);
		SetMenuLabelSprite("item_name");
	}
	
	/// <summary>
	/// Clears bRankLoading first so UpdateRankList stops touching rows. It then resets the panel
	/// scroll and clip (center x,y then size), hides the tabs and group header, and destroys every
	/// live row, including the header at key 0.
	/// </summary>
	public void DestroyRank()
	{
		bRankLoading = false;
		
		if (DragPanel)
 		{
			DragPanel.DisableSpring();
			
			DragPanel.transform.localPosition = new Vector3(0, 0, -1);
			DragPanel.panel.clipRange = new Vector4(0f, 30, 440f, 380);
 		}
		
			
		RankAllSprite.collider.enabled = false;
		RankAllSprite.enabled = false;
		RankFriendSprite.collider.enabled = false;
		RankFriendSprite.enabled = false;
		
		MainGroupTitleSprite.enabled = false;
		MainGroupTitleStarSprite.enabled = false;
		MainGroupBackSprite.enabled = false;
		
		nCurrentListPos = 0;
		TotalUserRankObjectList.Clear();
				
		// Destroying inside the foreach is fine because the dictionary itself is only cleared
		// after the loop.
		foreach(KeyValuePair<int, GameObject> kvpCtrPair in CurrentUserRankObjectList)
		{
			GameObject RankObject = kvpCtrPair.Value;
			UIUserRank UIUserRankScript = RankObject.GetComponent<UIUserRank>();
			if(UIUserRankScript != null)
			{
				UIUserRankScript.Release();
			}
			Destroy(RankObject);
			RankObject = null;
		}
		
		CurrentUserRankObjectList.Clear();
	}
	
	/// <summary>
	/// Lays out the list: a header at the start height, then one entry every 66 units below it.
	/// Group mode starts at 148 and friend mode at 175. Example in group mode: header at 148, entry
	/// 0 at 82, entry i at 82-66i. It then builds the first twenty rows and turns on scroll
	/// updates.
	/// </summary>
	public void SetRank()
	{
		if (DragPanel)
 		{
			DragPanel.transform.localPosition = new Vector3(0, 0, -1);
			if(bRankType == true)
			{
				DragPanel.panel.clipRange = new Vector4(0f, 10, 440f, 360);
			}
			else
			{
				DragPanel.panel.clipRange = new Vector4(0f, 30, 440f, 380);
			}
 		}
		
		if(bRankType == true)
		{
			MainGroupTitleSprite.enabled = true;
			MainGroupTitleStarSprite.enabled = true;
			MainGroupBackSprite.enabled = true;
			
			RankAllSprite.spriteName = "allrank_tab_on";
			
			// Groups 0 to 3 get their own tier sprites and 4 or more share the last one. A
			// negative value leaves the previous sprite names.
			if(ScoreTableScript.MyRankGroup == 0)
			{
				MainGroupTitleSprite.spriteName = "master";
				MainGroupTitleStarSprite.spriteName = "master_star";
				MainGroupTitleSprite.MakePixelPerfect();
				MainGroupTitleStarSprite.MakePixelPerfect();
			}
			else if(ScoreTableScript.MyRankGroup == 1)
			{
				MainGroupTitleSprite.spriteName = "diamond";
				MainGroupTitleStarSprite.spriteName = "dia_star";
				MainGroupTitleSprite.MakePixelPerfect();
				MainGroupTitleStarSprite.MakePixelPerfect();
			}
			else if(ScoreTableScript.MyRankGroup == 2)
			{
				MainGroupTitleSprite.spriteName = "gold";
				MainGroupTitleStarSprite.spriteName = "gold_star";
				MainGroupTitleSprite.MakePixelPerfect();
				MainGroupTitleStarSprite.MakePixelPerfect();
			}
			else if(ScoreTableScript.MyRankGroup == 3)
			{
				MainGroupTitleSprite.spriteName = "silver";
				MainGroupTitleStarSprite.spriteName = "silver_star";
				MainGroupTitleSprite.MakePixelPerfect();										
				MainGroupTitleStarSprite.MakePixelPerfect();
			}
			else if(ScoreTableScript.MyRankGroup >= 4)
			{
				MainGroupTitleSprite.spriteName = "bronze";	
				MainGroupTitleStarSprite.spriteName = "bronze_star";
				MainGroupTitleSprite.MakePixelPerfect();										
				MainGroupTitleStarSprite.MakePixelPerfect();
			}
			
			MainTitleSprite.spriteName = "rank_name";
		}
		else
		{
			MainGroupTitleSprite.enabled = false;
			MainGroupTitleStarSprite.enabled = false;
			MainGroupBackSprite.enabled = false;

			RankFriendSprite.spriteName = "friendrank_tab_on";
			MainTitleSprite.spriteName = "freindrank_name";
		}
		
		MainTitleSprite.MakePixelPerfect();

		RankAllSprite.MakePixelPerfect();										
		RankFriendSprite.MakePixelPerfect();
		
		float HeightPos = 175f;
		if(bRankType == true)
		{
			HeightPos = 148f;
		}
		
		Vector3 ObjectScale = new Vector3(1f, 1f, 1f);
		
		nCurrentListPos = 0;
		TotalUserRankObjectList.Clear();
				
		// Clears rows still alive even when DestroyRank was not called first.
		foreach(KeyValuePair<int, GameObject> kvpCtrPair in CurrentUserRankObjectList)
		{
			GameObject RankObject = kvpCtrPair.Value;
			UIUserRank UIUserRankScript = RankObject.GetComponent<UIUserRank>();
			if(UIUserRankScript != null)
			{
				UIUserRankScript.Release();
			}
			Destroy(RankObject);
			RankObject = null;
		}
		
		CurrentUserRankObjectList.Clear();
		
		if(bRankType == true)
		{
			Vector3 widgetPos = new Vector3(0f, HeightPos, 0f);
			GameObject RankObject = (GameObject)GameObject.Instantiate(MoreGamePrefab);
			RankObject.transform.parent = RankPopupObject.transform;
			RankObject.transform.localScale = ObjectScale;
			RankObject.transform.localPosition = widgetPos;			
			
			CurrentUserRankObjectList.Add(0, RankObject);
			HeightPos = HeightPos-66f;
			
			// Group mode keeps the order of GroupRankScoreTableList, so list index matches rank
			// order.
			int nListCount = ScoreTableScript.GroupRankScoreTableList.Count;
			for(int i = 0; i < nListCount; ++i)
			{
				widgetPos = new Vector3(0f, HeightPos, 0f);
		
				RankObjectData objectData;
				objectData = new RankObjectData();
				objectData.nListID = i;
				objectData.ListPos = widgetPos;
				objectData.ScoreTable = ScoreTableScript.GroupRankScoreTableList[i];
				
				TotalUserRankObjectList.Add(objectData);
				
				HeightPos = HeightPos-66f;
			}
		}
		else
		{
			Vector3 widgetPos = new Vector3(0f, HeightPos, 0f);
			GameObject RankObject = (GameObject)GameObject.Instantiate(MoreGamePrefab);
			RankObject.transform.parent = RankPopupObject.transform;
			RankObject.transform.localScale = ObjectScale;
			RankObject.transform.localPosition = widgetPos;
			
			CurrentUserRankObjectList.Add(0, RankObject);
			HeightPos = HeightPos-66f;
			int nListCount = 0;
			// Friend mode keeps entries marked bFriend plus the player's own. Their order is the
			// dictionary's enumeration order, which Dictionary does not define.
			foreach(KeyValuePair<string, stUserScoreTable> kvpCtrPair in ScoreTableScript.dicFriendTableList)
			{
				if(kvpCtrPair.Value.bFriend || kvpCtrPair.Value.UserID == MainRootScript.UserID)
				{
					widgetPos = new Vector3(0f, HeightPos, 0f);
					
					RankObjectData objectData;
					objectData = new RankObjectData();
					objectData.nListID = nListCount;
					objectData.ListPos = widgetPos;
					objectData.ScoreTable = kvpCtrPair.Value;
			
					TotalUserRankObjectList.Add(objectData);
			
					nListCount++;
					
					HeightPos = HeightPos-66f;
				}
			}
		}
		
		SetGUIRankList();

		bRankLoading = true;
	}
	
	/// <summary>
	/// Builds rows for entries 0 to 19 only, matching the page-0 window that UpdateRankList
	/// expects. Each row goes under key i+1.
	/// </summary>
	public void SetGUIRankList()
	{
		//min 20, 최소 상위20명을 display
		Vector3 ObjectScale = new Vector3(1f, 1f, 1f);
		if(TotalUserRankObjectList.Count > 0)
		{
			int nListCount = TotalUserRankObjectList.Count;
			for(int i = 0; i < nListCount; ++i)
			{
				Vector3 widgetPos = TotalUserRankObjectList[i].ListPos;	
				GameObject RankObject = (GameObject)GameObject.Instantiate(UserRankPrefab);
				RankObject.transform.parent = RankPopupObject.transform;
				RankObject.transform.localScale = ObjectScale;
				RankObject.transform.localPosition = widgetPos;
				UIUserRank UIUserRankScript = RankObject.GetComponent<UIUserRank>();
				ScoreTableScript.dicScoreTableList[TotalUserRankObjectList[i].ScoreTable.userAccountID].UIUserRankScript = UIUserRankScript;
				TotalUserRankObjectList[i].ScoreTable.UIUserRankScript = UIUserRankScript;
				UIUserRankScript.nCurrentPosition = i;
				UIUserRankScript.UserScoreInfo = TotalUserRankObjectList[i].ScoreTable;
				
				CurrentUserRankObjectList.Add(i+1, RankObject);
				
				// The break runs after entry 19 is added, so at most twenty rows are built.
				if(i>= 19)
					break;
			}
		}
	}
	
	/// <summary>
	/// Destroys the list and drops widget references. Methods with null checks then skip those
	/// widgets, but SetLeftHeart and SetRank use them without checks and need SetStartRankPage to
	/// run again first.
	/// </summary>
	public void DestroyRankPage()
	{
		DestroyRank();
		
		CoinLeftTimeLabel = null;
		RankPopSprite = null;
		MainFriendCountLabel = null;
		MainRankCloseSprite = null;
		RankAllSprite = null;
		RankFriendSprite = null;
		FreepassBackSprite = null;
		MainMoreBurgerSprite = null;
		
		for(int i = 0; i < 5; ++i)
		{
			MainCoinSprite[i] = null;
		}
		
		for(int i = 0; i < 3; ++i)
		{
			MainFriendSprite[i] = null;
		}
		
		RankPopupObject = null;
		
		AllTakeObject = null;
		
		MainTitleSprite = null;
	}
	
	/// <summary>
	/// Sets up the page each time it is shown. bResultPopup picks the result view; otherwise it
	/// shows the rank view, or item select when nStartType is 1. On the first call only it adds the
	/// hearts earned offline, then applies the cap label and shows the icons.
	/// </summary>
	public void SetStartRankPage(bool bResultPopup, int nStartType)
	{
		// Read before the offline recount, which uses it as the base count.
		int nTotalHeart = MainRootScript.TotalHeart;
		
		CoinLeftTimeLabel = GetLabelObjectComponent("CoinLeftTimeLabel");
		RankWeekLabel = GetLabelObjectComponent("RankWeekLabel");
		RankWeekLabel.enabled = false;
		MainFriendCountLabel = GetLabelObjectComponent("MainFriendCountLabel");
		
		RankPopSprite = GetSpriteObjectComponent("RankPopSprite");
				
		MainTitleSprite = GetSpriteObjectComponent("MainTitleSprite");
		MainTitleSprite.enabled = false;
		
		MainGroupTitleSprite = GetSpriteObjectComponent("MainGroupTitleSprite");
		MainGroupTitleStarSprite = GetSpriteObjectComponent("MainGroupTitleStarSprite");
		MainGroupBackSprite = GetSpriteObjectComponent("MainGroupBackSprite");
		
		FreepassBackSprite = GetSpriteObjectComponent("FreepassBackSprite");
		RankPopSprite.transform.localScale = new Vector3(466, 470, 1);
		
		MainRankCloseSprite = GetSpriteObjectComponent("MainRankCloseSprite");
		MainRankCloseSprite.collider.enabled = false;
		MainRankCloseSprite.enabled = false;
		
		RankAllSprite = GetSpriteObjectComponent("RankAllSprite");
		RankAllSprite.collider.enabled = false;
		RankAllSprite.enabled = false;
		RankFriendSprite = GetSpriteObjectComponent("RankFriendSprite");
		RankFriendSprite.collider.enabled = false;
		RankFriendSprite.enabled = false;

		MainMoreBurgerSprite = GetSpriteObjectComponent("MainMoreBurgerSprite");
		MainMoreBurgerSprite.enabled = false;
		
		RankAllSprite.spriteName = "allrank_tab";
		RankFriendSprite.spriteName = "friendrank_tab";
		
		MainGroupTitleSprite.enabled = false;
		MainGroupTitleStarSprite.enabled = false;
		MainGroupBackSprite.enabled = false;
		
		if(bRankType == true)
		{
			RankAllSprite.spriteName = "allrank_tab_on";
		}
		else
		{
			RankFriendSprite.spriteName = "friendrank_tab_on";
		}
		RankAllSprite.MakePixelPerfect();										
		RankFriendSprite.MakePixelPerfect();										

		if(DataManagerScript.LeftTodayFreepass || DataManagerScript.LeftWeekFreepass)
		{
			FreepassBackSprite.enabled = true;
		}
		else
		{
			FreepassBackSprite.enabled = false;
		}
		
		for(int i = 0; i < 5; ++i)
		{
			// Heart icon names count from 1; the friend badge names below count from 0.
			string strSpriteName = "MainCoinSprite"+(i+1).ToString();
			MainCoinSprite[i] = GetSpriteObjectComponent(strSpriteName);
			MainCoinSprite[i].enabled = false;
		}
		
		for(int i = 0; i < 3; ++i)
		{
			string strSpriteName = "MainFriendSprite"+(i).ToString();
			MainFriendSprite[i] = GetSpriteObjectComponent(strSpriteName);
			MainFriendSprite[i].enabled = true;
		}
		
		enStartFalg = StartFlag.None;
		bReadyGame = false;
		
		GameStartObject = GameObject.Find("GameStartObject");
		AllTakeObject = GameObject.Find("AllTakeObject");
		GameResultCloseObject = GameObject.Find("GameResultCloseObject");
		GameResultReStartObject = GameObject.Find("GameResultRestartObject");
				
		MainFriendInviteObject = GameObject.Find("MainFriendInviteObject");
		// New rank rows are parented under this object.
		RankPopupObject = GameObject.Find("DragUIObject");		
		// These are deactivated only after Find, because Find cannot locate inactive objects.
		MainFriendInviteObject.SetActive(false);
		AllTakeObject.SetActive(false);

		if(bResultPopup)
		{
			MainTitleSprite.spriteName = "score_name";
			MainTitleSprite.MakePixelPerfect();
			SetStartSpriteEnable(false);
			GUIManagerScript.OpenUIResultPopup();
			GameObject Collider;
			Collider = GameObject.Find("ResultColliderbject");
			Collider.collider.enabled = true;
			RankAllSprite.collider.enabled = false;
			RankAllSprite.enabled = false;
			RankFriendSprite.collider.enabled = false;
			RankFriendSprite.enabled = false;
			AdvertisementHandler.ShowAds();
		}
		else
		{
			if(bRankType == true)
			{
				MainGroupTitleSprite.enabled = true;
				MainGroupTitleStarSprite.enabled = true;
				MainGroupBackSprite.enabled = true;
				
				RankAllSprite.spriteName = "allrank_tab_on";
				if(ScoreTableScript.MyRankGroup == 0)
				{
					MainGroupTitleSprite.spriteName = "master";
					MainGroupTitleStarSprite.spriteName = "master_star";
					MainGroupTitleSprite.MakePixelPerfect();
					MainGroupTitleStarSprite.MakePixelPerfect();
				}
				else if(ScoreTableScript.MyRankGroup == 1)
				{
					MainGroupTitleSprite.spriteName = "diamond";
					MainGroupTitleStarSprite.spriteName = "dia_star";
					MainGroupTitleSprite.MakePixelPerfect();
					MainGroupTitleStarSprite.MakePixelPerfect();
				}
				else if(ScoreTableScript.MyRankGroup == 2)
				{
					MainGroupTitleSprite.spriteName = "gold";
					MainGroupTitleStarSprite.spriteName = "gold_star";
					MainGroupTitleSprite.MakePixelPerfect();
					MainGroupTitleStarSprite.MakePixelPerfect();
				}
				else if(ScoreTableScript.MyRankGroup == 3)
				{
					MainGroupTitleSprite.spriteName = "silver";
					MainGroupTitleStarSprite.spriteName = "silver_star";
					MainGroupTitleSprite.MakePixelPerfect();										
					MainGroupTitleStarSprite.MakePixelPerfect();
				}
				else if(ScoreTableScript.MyRankGroup >= 4)
				{
					MainGroupTitleSprite.spriteName = "bronze";	
					MainGroupTitleStarSprite.spriteName = "bronze_star";
					MainGroupTitleSprite.MakePixelPerfect();										
					MainGroupTitleStarSprite.MakePixelPerfect();
				}
				
				MainTitleSprite.spriteName = "rank_name";
			}
			else
			{
				MainGroupTitleSprite.enabled = false;
				MainGroupTitleStarSprite.enabled = false;
				MainGroupBackSprite.enabled = false;
		
				RankFriendSprite.spriteName = "friendrank_tab_on";
				MainTitleSprite.spriteName = "freindrank_name";
			}
			
			MainTitleSprite.MakePixelPerfect();
			RankAllSprite.MakePixelPerfect();										
			RankFriendSprite.MakePixelPerfect();	
			
			GameResultCloseObject.SetActive(false);
			GameResultReStartObject.SetActive(false);
			GameObject Collider;
			Collider = GameObject.Find("ResultColliderbject");
			Collider.collider.enabled = false;
			
			if(nStartType == 1)
			{
				GUIManagerScript.OpenItemSelectPopup();
				enStartFalg = StartFlag.ItemSelect;
				SetItemSelect();	
			}
			else
			{
				SetRank();
			}
		}
		
		// The offline recount runs once. Later resumes are handled by OnApplicationPause.
		if(!bInitGame)
		{
			bInitGame = true;
			if(MainRootScript.strLeftHeartTime.Length > 2)
			{
				Int64 nLeftBinaryTime = Convert.ToInt64(MainRootScript.strLeftHeartTime);
				DateTime DeserializedTime = DateTime.FromBinary(nLeftBinaryTime);
				DateTime nLeftTime = DateTime.Now;
				TimeSpan totalTimeSpan = nLeftTime.Subtract(DeserializedTime);
				int CoinExpiryMinute = MainRootScript.HeartBonusMinute;
				double nCoinExpirySecond = totalTimeSpan.TotalSeconds;
				double nIncreaseHeart = nCoinExpirySecond/(CoinExpiryMinute*60);
				int nCurrentHeart = nTotalHeart+((int)nIncreaseHeart);
				if(nCurrentHeart >= 5)
				{
					int nAddHeart = nCurrentHeart-MainRootScript.TotalHeart;
					MainRootScript.TotalHeart = 5;
					CoinLeftTimeLabel.text = "MAX";
					
					MainRootScript.strLeftHeartTime = "0";
					StartCoroutine(LeftTimeHeartQuery());
				}
				else
				{
					if(((int)nIncreaseHeart) >= 1)
					{
						MainRootScript.TotalHeart = nTotalHeart+((int)nIncreaseHeart);
						nCoinExpirySecond -= CoinExpiryMinute*60*((int)nIncreaseHeart);
						difTotalSeconds = CoinExpiryMinute*60 - nCoinExpirySecond;
						TimeSpan FinalSpan = new TimeSpan(0, 0, (int)nCoinExpirySecond);
						DateTime totalTimeValue = nLeftTime - FinalSpan;
						MainRootScript.strLeftHeartTime = totalTimeValue.ToBinary().ToString();
						StartCoroutine(LeftTimeHeartQuery());
					}
					else
					{
						difTotalSeconds = CoinExpiryMinute*60 - nCoinExpirySecond;
					}
				}
			}
		}
		
		// Applies the cap display after any recount, the same way SetHeartSprite does.
		if(MainRootScript.TotalHeart == 5)
		{
			difTotalSeconds = 0;
			MainRootScript.strLeftHeartTime = "0";
			MainRootScript.TotalHeart = 5;
          	CoinLeftTimeLabel.text = "MAX";
		}
		else if(MainRootScript.TotalHeart > 5)
		{
			difTotalSeconds = 0;
			MainRootScript.strLeftHeartTime = "0";
			
			int nAddHeart = MainRootScript.TotalHeart-5;
          	CoinLeftTimeLabel.text = "+"+nAddHeart.ToString();
		}

		// Shows at most five icons even when TotalHeart is over the cap.
		for(int i = 0; i < MainRootScript.TotalHeart; ++i)
		{
			if(i > 4)
				break;
			
			MainCoinSprite[i].enabled = true;
		}
	}
}
