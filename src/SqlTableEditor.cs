/*
 * Sends SQL statements to remote server scripts as form posts and copies the returned record sets
 * into the game's shared state. Each public builder puts the statement in a WWWForm, sets
 * RemoteScriptUrl and starts a matching coroutine. The coroutine posts the form, parses the reply
 * with MSWResultParser and writes the fields into MainRoot, GameDataManager, the score and mailbox
 * tables and several UI scripts. On success the login steps set MainRootScript.ConnectEventReason
 * to the next stage, chaining user count or creation, base table, user row, score table and friend
 * messages. One WWWRequest field holds the request in flight and is shared by every coroutine, so
 * most builders dispose it before starting a new one. On a network error most coroutines stop
 * without changing any state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SqlTableEditor : MonoBehaviour
{
	/// <summary>
	/// Found by object name in Awake and used by the coroutines as the places where replies are
	/// written.
	/// </summary>
	private MainRoot MainRootScript = null;
	private GameDataManager DataManagerScript = null;
	private UserScoreTableScript UserScoreTable = null;
	private UserHeartMessageTableScript HeartMessageTableScript = null;
	private UIStartMenu UIStartMenuScript = null;
	private UIStartRank UIStartRankScript = null;
	private UIConnect UIConnectScript = null;
	private UIRankChange UIRankChangeScript = null;
	
	/// <summary>
	/// The one request in flight; each coroutine overwrites it on entry and reads it again after
	/// the yield, so starting a second request replaces what an earlier coroutine will see.
	/// </summary>
	WWW WWWRequest = null;
	/// <summary>
	/// Set to true only when the count query reports no existing row for this player; nothing here
	/// resets it.
	/// </summary>
	public bool bCreated = false;
	
	/// <summary>
	/// Member names double as SQL column names and as field keys in replies through ToString(), so
	/// renaming a member changes the column it maps to; TotalCount is a count member, not a column
	/// read here.
	/// </summary>
	public enum BP_GameBaseTableInfo
	{
		GameID = 0,
		NoticeInfo,
		ImageNoticeUrl,
		ImageNoticeUrl1,
		Inspect,
		GameTestState,
		GameVersion,
		TotalCount
	};

	/// <summary>
	/// Only some of these columns are read back in RequestGameUserInfomation; the rest serve as
	/// names in queries built elsewhere.
	/// </summary>
	public enum BP_UserBaseTableInfo
	{
		UserID = 0,
		userName,
		UniqueName,
		LeftGameTime,
		LeftHeartTime,
		LeftTodayFreepassTime,
		LeftWeekFreepassTime,
		GoldMedal,
		SilverMedal,
		BronzeMedal,
		HighScore,
		TotalScore,
		TotalHeart,
		CurrentLevel,
		CurrentExp,
		AttendanceCount,
		FeverUpgradeCount,
		HintUpgradeCount,
		GoldUpgradeCount,
		ScoreUpgradeCount,
		ExpUpgradeCount,
		GameTimeUpgradeCount,
		ScorePlusUpgradeCount,
		TodayMissionClear,
		TotalGold,
		TotalCash,
		BlockUser,
		UserNoticeInfo,
		GameReview,
		PlayGameCount,
		InviteCount,
		PurchaseCash,
		TotalCount
	};
	
	/// <summary>
	/// Column names of the score table, read by both score coroutines.
	/// </summary>
	public enum BP_ScoreTableInfo
	{
		UserID = 0,
		UniqueName,
		userNickName,
		userLevel,
        TotalScore,
        LastWeekScore,
		LeftGameTime,
		LastWeekTime,
		TotalCount
	};
	
	/// <summary>
	/// Column names of the invite table; Invited decides whether a row becomes a mailbox entry or
	/// marks a friend as invited.
	/// </summary>
	public enum BP_InviteFriendTableInfo
	{
		InviteCountID = 0,
		UniqueName,
		SendUniqueName,
		LeftInviteTime,
		CashCount,
		GiftCash,
		GiftGold,
		GiftCoin,
		Invited,
		TotalCount
	};
	
	/// <summary>
	/// Set by each builder just before StartCoroutine; the coroutine reads it when it creates the
	/// WWW, which for RequestQuery is only after its 0.3 second delay.
	/// </summary>
	private string RemoteScriptUrl = string.Empty;
	/// <summary>
	/// Last statement passed to InsertQueryString or UpdateQueryString, which UpdateQueryReconnect
	/// posts again.
	/// </summary>
	private string strPrevQuery = string.Empty;
	
	public bool bLocalMode = true;
	/// <summary>
	/// False for a fresh update and true once a retry has been started, which lets RequestQuery
	/// retry a failed update at most once.
	/// </summary>
	private bool bReconnect = false;
	
	/// <summary>
	/// Looks each object up by exact name; if one is missing from the scene, Find returns null and
	/// the GetComponent call after it throws.
	/// </summary>
	void Awake()
    {
		GameObject MainRootObj = GameObject.Find("MainRoot");
		MainRootScript = MainRootObj.GetComponent<MainRoot>();
		
		GameObject GameDataManagerObj = GameObject.Find("GameDataManager");
		DataManagerScript = GameDataManagerObj.GetComponent<GameDataManager>();
		UserScoreTable = GameDataManagerObj.GetComponent<UserScoreTableScript>();
		HeartMessageTableScript = GameDataManagerObj.GetComponent<UserHeartMessageTableScript>();
		
		GameObject StartMenuGUIObj = GameObject.Find("StartMenuGUI");
		UIStartMenuScript = StartMenuGUIObj.GetComponent<UIStartMenu>();
		
		GameObject RankChangeGUIObj = GameObject.Find("RankChangeGUI");
		UIRankChangeScript = RankChangeGUIObj.GetComponent<UIRankChange>();
		
		GameObject ConnectGUIObj = GameObject.Find("ConnectGUI");
		UIConnectScript = ConnectGUIObj.GetComponent<UIConnect>();
		
		GameObject StartRankGUIObj = GameObject.Find("StartRankGUI");
		UIStartRankScript = StartRankGUIObj.GetComponent<UIStartRank>();
    }

	/// <summary>
	/// Escapes a value for a single-quoted SQL literal, e.g. O'Neil\x becomes O''Neil\\x. A null
	/// input comes back as null, which string concatenation and string.Format both turn into an
	/// empty string, so the query then compares against ''.
	/// </summary>
	private static string EscapeSqlValue(string value)
	{
		if(value == null)
		{
			return value;
		}
		return value.Replace("\\", "\\\\").Replace("'", "''");
	}

	/// <summary>
	/// Reads the count reply from SelectUserInfomation and picks the next login stage: an existing
	/// player goes to GetGameDatabase, and a new one goes to CreateUser.
	/// </summary>
	public IEnumerator RequestUserInfomation(WWWForm postForm)
	{
		WWWRequest = new WWW(RemoteScriptUrl, postForm);
		// Yielding the WWW suspends until the download ends, so isDone is true below and the check
		// only guards the parsing.
		yield return WWWRequest;
        
		if(WWWRequest.isDone)
		{
	        if(WWWRequest.error != null)
	        {
				yield break;
	        }
			else
			{
				MSWResultParser Parser = new MSWResultParser(WWWRequest.text);
				MSWRecordSet ReadData = Parser.RecordSet;
				int nCount = 0;
				// Every row overwrites nCount, so the last row wins; an empty reply leaves it at 0
				// and takes the create-user branch.
				while(ReadData.Read() != false)
				{
					// Convert.ToInt32 throws on a non-numeric field, which ends this coroutine
					// before any stage is set.
					nCount = System.Convert.ToInt32(ReadData.Fields["UserCount"].ToString());
				}
				
				if(nCount > 0)
				{
					MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.GetGameDatabase;
				}
				else
				{
					// Create User
					MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.CreateUser;
					bCreated = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Reads the new row's id after CreateUserDatabase and moves on to loading the game data.
	/// </summary>
	public IEnumerator RequestCreateUserInfomation(WWWForm postForm)
	{
		WWWRequest = new WWW(RemoteScriptUrl, postForm);
		yield return WWWRequest;
        
		if(WWWRequest.isDone)
		{
	        if(WWWRequest.error != null)
	        {
				yield break;
	        }
			else
			{
				MSWResultParser Parser = new MSWResultParser(WWWRequest.text);
				MSWRecordSet ReadData = Parser.RecordSet;
				int UserAutoID = 0;
				// The id comes from the last row; with no rows UserID is set to 0 and the stage
				// still advances.
				while(ReadData.Read() != false)
				{
					UserAutoID = System.Convert.ToInt32(ReadData.Fields["UserAutoID"].ToString());
				}
				
				MainRootScript.UserID = UserAutoID;
				MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.GetGameDatabase;
			}
		}
	}
	
	/// <summary>
	/// Handles the reply to InsertQueryString: it releases the UI wait flags and stores the id of
	/// the invite row the server created.
	/// </summary>
	public IEnumerator RequestInsertQuery(WWWForm postForm)
	{
		WWWRequest = new WWW(RemoteScriptUrl, postForm);
		yield return WWWRequest;
        
	    if(WWWRequest.isDone)
		{
	        if(WWWRequest.error != null)
	        {
				// An error clears both UI flags, while the success path below clears only
				// isCalculating and leaves isWaitingQuery as it was.
				UIConnectScript.isWaitingQuery = false;
				UIConnectScript.isCalculating = false;
				yield break;
	        }
			else
			{
				UIConnectScript.isCalculating = false;
				
				MSWResultParser Parser = new MSWResultParser(WWWRequest.text);
				MSWRecordSet ReadData = Parser.RecordSet;
				int nInviteCountID = 0;
				while(ReadData.Read() != false)
				{
					nInviteCountID = System.Convert.ToInt32(ReadData.Fields["InviteCountID"].ToString());
				}
				
				// The id goes to the score entry of the friend the message was sent to; if that
				// friend is not in the score list, the id is dropped.
				if(UserScoreTable.dicScoreTableList.ContainsKey(UserScoreTable.SendMessageFriendID) == true)
				{
					stUserScoreTable ScoreTable = UserScoreTable.dicScoreTableList[UserScoreTable.SendMessageFriendID];
					ScoreTable.AutoID = nInviteCountID;
				}
			}
		}
	}

	/// <summary>
	/// Reads the single game settings row requested by GetBaseTableInfo and then moves to loading
	/// the user row.
	/// </summary>
	public IEnumerator RequestMainGameInfomation(WWWForm postForm)
	{
		WWWRequest = new WWW(RemoteScriptUrl, postForm);
		yield return WWWRequest;
        
		if(WWWRequest.isDone)
		{
	        if(WWWRequest.error != null)
	        {
				yield break;
	        }
			else
			{
				MSWResultParser Parser = new MSWResultParser(WWWRequest.text);
				MSWRecordSet ReadData = Parser.RecordSet;
				
				while(ReadData.Read() != false)
				{
					MainRootScript.strNoticeInfo = ReadData.Fields[BP_GameBaseTableInfo.NoticeInfo.ToString()].ToString();
					MainRootScript.strImageNoticeUrl = ReadData.Fields[BP_GameBaseTableInfo.ImageNoticeUrl.ToString()].ToString();
					MainRootScript.strImageNoticeUrl1 = ReadData.Fields[BP_GameBaseTableInfo.ImageNoticeUrl1.ToString()].ToString();
					
					int nValue = System.Convert.ToInt32(ReadData.Fields[BP_GameBaseTableInfo.Inspect.ToString()].ToString());
					// Only the value 1 turns inspection on; 0 or any other number leaves it off.
					MainRootScript.Inspect = (nValue == 1) ? true : false;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_GameBaseTableInfo.GameVersion.ToString()].ToString());
					MainRootScript.ServerGameVersion = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_GameBaseTableInfo.GameTestState.ToString()].ToString());
					MainRootScript.GameTestState = nValue;
				}
				
				// Set even when the reply has no rows, so the chain continues with the previous
				// settings left in MainRoot.
				MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.GetUserDatabase;
			}
		}
	}
	
	/// <summary>
	/// Copies the player's row into MainRoot, GameDataManager and the start menu, then advances to
	/// the score table stage.
	/// </summary>
	public IEnumerator RequestGameUserInfomation(WWWForm postForm)
	{
		WWWRequest = new WWW(RemoteScriptUrl, postForm);
		yield return WWWRequest;
        
		if(WWWRequest.isDone)
		{
	        if(WWWRequest.error != null)
	        {
				yield break;
	        }
			else
			{
				MSWResultParser Parser = new MSWResultParser(WWWRequest.text);
				MSWRecordSet ReadData = Parser.RecordSet;
				
				while(ReadData.Read() != false)
				{
					MainRootScript.UserID = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.UserID.ToString()].ToString());
					// A locally known UniqueName is kept; the server value is taken only when the
					// local one is empty.
					if(MainRootScript.UniqueName.Length <= 0)
					{
						MainRootScript.UniqueName = ReadData.Fields[BP_UserBaseTableInfo.UniqueName.ToString()].ToString();
					}
					
					MainRootScript.strLeftGameTime = ReadData.Fields[BP_UserBaseTableInfo.LeftGameTime.ToString()].ToString();
					MainRootScript.strLeftHeartTime = ReadData.Fields[BP_UserBaseTableInfo.LeftHeartTime.ToString()].ToString();
					// The cast is to the same enum type, so the key is just the member name, as on
					// the other lines.
					DataManagerScript.LeftTodayFreepassTime = ReadData.Fields[((SqlTableEditor.BP_UserBaseTableInfo)(BP_UserBaseTableInfo.LeftTodayFreepassTime)).ToString()].ToString();
					DataManagerScript.LeftWeekFreepassTime = ReadData.Fields[((SqlTableEditor.BP_UserBaseTableInfo)(BP_UserBaseTableInfo.LeftWeekFreepassTime)).ToString()].ToString();
					
					int nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.HighScore.ToString()].ToString());
					MainRootScript.HighScore = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.TotalScore.ToString()].ToString());
					MainRootScript.TotalScore = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.TotalHeart.ToString()].ToString());
					MainRootScript.TotalHeart = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.CurrentLevel.ToString()].ToString());
					MainRootScript.CurrentLevel = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.CurrentExp.ToString()].ToString());
					MainRootScript.CurrentExp = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.AttendanceCount.ToString()].ToString());
					DataManagerScript.AttendanceCount = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.FeverUpgradeCount.ToString()].ToString());
					DataManagerScript.FeverUpgradeCount = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.HintUpgradeCount.ToString()].ToString());
					DataManagerScript.HintUpgradeCount = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.GoldUpgradeCount.ToString()].ToString());
					DataManagerScript.GoldUpgradeCount = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.ScoreUpgradeCount.ToString()].ToString());
					DataManagerScript.ScoreUpgradeCount = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.ExpUpgradeCount.ToString()].ToString());
					DataManagerScript.ExpUpgradeCount = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.GameTimeUpgradeCount.ToString()].ToString());
					DataManagerScript.GameTimeUpgradeCount = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.ScorePlusUpgradeCount.ToString()].ToString());
					DataManagerScript.ScorePlusUpgradeCount = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.TodayMissionClear.ToString()].ToString());
					DataManagerScript.TodayMissionClear = nValue;

					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.TotalGold.ToString()].ToString());
					MainRootScript.TotalGold = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.TotalCash.ToString()].ToString());
					MainRootScript.TotalCash = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.BlockUser.ToString()].ToString());
					MainRootScript.BlockUser = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.GameReview.ToString()].ToString());
					MainRootScript.GameReview = nValue;
					
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.PlayGameCount.ToString()].ToString());
					MainRootScript.PlayGameCount = nValue;
				
					nValue = System.Convert.ToInt32(ReadData.Fields[BP_UserBaseTableInfo.InviteCount.ToString()].ToString());
					MainRootScript.InviteCount = nValue;

					nValue = System.Convert.ToInt32(ReadData.Fields[((SqlTableEditor.BP_UserBaseTableInfo)(BP_UserBaseTableInfo.PurchaseCash)).ToString()].ToString());
					MainRootScript.PurchaseCash = nValue;
					
				}
				
				// Any purchase recorded on the server turns ads off; with 0 or less they are left
				// as they are.
				if(MainRootScript.PurchaseCash > 0)
				{
					AdvertisementHandler.DisableAds();
				}
				
				// Current and previous draw values are set to the same numbers, so the start menu
				// starts with no gap between them.
				UIStartMenuScript.DrawCurrentExp = MainRootScript.CurrentExp;
				UIStartMenuScript.PrevDrawCurrentExp = MainRootScript.CurrentExp;
				UIStartMenuScript.DrawCurrentLevel = MainRootScript.CurrentLevel;
				UIStartMenuScript.PrevDrawCurrentLevel = MainRootScript.CurrentLevel;
				UIStartMenuScript.DrawCurrentTotalGold = MainRootScript.TotalGold;
				UIStartMenuScript.DrawCurrentTotalCash = MainRootScript.TotalCash;
				
				// Called after both freepass strings are stored above, since it follows them.
				DataManagerScript.InitLeftFreepassTime();
				MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.GetScoreDatabase;
			}
		}
	}
	
	/// <summary>
	/// Merges the whole score table into dicScoreTableList, puts the player's own row into the
	/// friend list, and picks the next stage.
	/// </summary>
	public IEnumerator RequestUserScoreInfomation(WWWForm postForm)
	{
		WWWRequest = new WWW(RemoteScriptUrl, postForm);
		yield return WWWRequest;
        
		if(WWWRequest.isDone)
		{
	        if(WWWRequest.error != null)
	        {
				yield break;
	        }
			else
			{
				MSWResultParser Parser = new MSWResultParser(WWWRequest.text);
				MSWRecordSet ReadData = Parser.RecordSet;
				
				while(ReadData.Read() != false)
				{
					// Rows are keyed by UniqueName, so a name seen twice in one reply updates the
					// first entry instead of adding a duplicate key.
					string UniqueName = ReadData.Fields[BP_ScoreTableInfo.UniqueName.ToString()].ToString();
					if(UserScoreTable.dicScoreTableList.ContainsKey(UniqueName) == true)
					{
						// An existing entry gets fresh numbers and game time, but its nickname and
						// account id stay as first loaded.
						stUserScoreTable OrgValue = UserScoreTable.dicScoreTableList[UniqueName];
						
						OrgValue.UserID = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.UserID.ToString()]);
						OrgValue.userLevel = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.userLevel.ToString()]);
						OrgValue.TotalScore = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.TotalScore.ToString()]);
						OrgValue.LastWeekScore = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.LastWeekScore.ToString()]);
						OrgValue.LeftGameTime = ReadData.Fields[BP_ScoreTableInfo.LeftGameTime.ToString()].ToString();
						
						if(UserScoreTable.dicFriendTableList.ContainsKey(UniqueName) == false)
						{
							UserScoreTable.dicFriendTableList.Add(UniqueName, OrgValue);
						}
					}
					else
					{
						stUserScoreTable scoreTable = new stUserScoreTable();
						
						scoreTable.UserID = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.UserID.ToString()]);
						scoreTable.userAccountID = ReadData.Fields[BP_ScoreTableInfo.UniqueName.ToString()].ToString();
						scoreTable.userNickName = ReadData.Fields[BP_ScoreTableInfo.userNickName.ToString()].ToString();
						scoreTable.userLevel = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.userLevel.ToString()]);
						scoreTable.TotalScore = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.TotalScore.ToString()]);
						scoreTable.LastWeekScore = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.LastWeekScore.ToString()]);
						scoreTable.LeftGameTime = ReadData.Fields[BP_ScoreTableInfo.LeftGameTime.ToString()].ToString();
						scoreTable.bFriend = false;
						
						// Among new rows, only the player's own row, matched on UserID, is copied
						// into the friend list.
						if((scoreTable.UserID == MainRootScript.UserID) && (UserScoreTable.dicFriendTableList.ContainsKey(UniqueName) == false))
						{
							UserScoreTable.dicFriendTableList.Add(UniqueName, scoreTable);
						}
						UserScoreTable.dicScoreTableList.Add(scoreTable.userAccountID, scoreTable);
					}
				}
				
				// Runs after every row is merged, so the week scores and the order cover the whole
				// reply.
				UserScoreTable.SetWeekScore();
				UserScoreTable.SortScoreTable();
				
				// Game Center users go on to fetch friend messages; others skip straight to
				// SetUserInfo.
				if(MainRootScript.bGameCenterUser == true)
				{
					MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.GetFriendMessage;
				}
				else
				{
					MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.SetUserInfo;
				}
			}
		}
	}
	
	/// <summary>
	/// Refreshes friend scores fetched by GetFriendScoreTableInfo, re-sorts them and, when a rank
	/// change is pending, finds the player's new rank and the friend just below.
	/// </summary>
	public IEnumerator RequestUserFriendScoreInfomation(WWWForm postForm)
	{
		WWWRequest = new WWW(RemoteScriptUrl, postForm);
		yield return WWWRequest;
        
		if(WWWRequest.isDone)
		{
	        if(WWWRequest.error != null)
	        {
				yield break;
	        }
			else
			{
				MSWResultParser Parser = new MSWResultParser(WWWRequest.text);
				MSWRecordSet ReadData = Parser.RecordSet;
				
				while(ReadData.Read() != false)
				{
					string UniqueName = ReadData.Fields[BP_ScoreTableInfo.UniqueName.ToString()].ToString();
					// Unlike RequestUserScoreInfomation, this looks in the friend list, and any
					// new row it adds is marked as a friend.
					if(UserScoreTable.dicFriendTableList.ContainsKey(UniqueName) == true)
					{
						stUserScoreTable OrgValue = UserScoreTable.dicFriendTableList[UniqueName];
						
						OrgValue.UserID = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.UserID.ToString()]);
						OrgValue.userLevel = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.userLevel.ToString()]);
						OrgValue.TotalScore = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.TotalScore.ToString()]);
						OrgValue.LastWeekScore = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.LastWeekScore.ToString()]);
						OrgValue.LeftGameTime = ReadData.Fields[BP_ScoreTableInfo.LeftGameTime.ToString()].ToString();
						
						if(UserScoreTable.dicFriendTableList.ContainsKey(UniqueName) == false)
						{
							UserScoreTable.dicFriendTableList.Add(UniqueName, OrgValue);
						}
					}
					else
					{
						stUserScoreTable scoreTable = new stUserScoreTable();
						
						scoreTable.UserID = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.UserID.ToString()]);
						scoreTable.userAccountID = ReadData.Fields[BP_ScoreTableInfo.UniqueName.ToString()].ToString();
						scoreTable.userNickName = ReadData.Fields[BP_ScoreTableInfo.userNickName.ToString()].ToString();
						scoreTable.userLevel = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.userLevel.ToString()]);
						scoreTable.TotalScore = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.TotalScore.ToString()]);
						scoreTable.LastWeekScore = System.Convert.ToInt32(ReadData.Fields[BP_ScoreTableInfo.LastWeekScore.ToString()]);
						scoreTable.LeftGameTime = ReadData.Fields[BP_ScoreTableInfo.LeftGameTime.ToString()].ToString();
						scoreTable.bFriend = true;
						
						if(UserScoreTable.dicFriendTableList.ContainsKey(UniqueName) == false)
						{
							UserScoreTable.dicFriendTableList.Add(UniqueName, scoreTable);
						}
					}
				}
				
				UserScoreTable.ModifySortScore();
				
				// The flag is cleared before the walk, so the rank comparison runs once per change
				// request.
				if(DataManagerScript.RankChange == true)
				{
					DataManagerScript.RankChange = false;
					
					int i = 0;
					bool bMyRank = false;
					// The friend list is walked in enumeration order, with i + 1 as the rank.
					// Example: PrevRankOrder 3 and the player found at index 1 give rank 2, so
					// nMyRank is 2, the next entry becomes the friend with rank 3 and bRankChanged
					// is set. If the player is found at index 2, rank 3 equals the old one and
					// bRankChanged is cleared.
					foreach(KeyValuePair<string, stUserScoreTable> dicvalue in UserScoreTable.dicFriendTableList)
					{
						// Reached only on the entry after the player's own; if the player is last,
						// the loop ends and bRankChanged is left unchanged.
						if(bMyRank == true)
						{
							UIStartRankScript.bRankChanged = true;
							UIRankChangeScript.strFriendUserID = dicvalue.Value.userAccountID;
							UIRankChangeScript.nFriendRank = UIRankChangeScript.nMyRank + 1;
							break;
						}
						
						if(MainRootScript.UniqueName == dicvalue.Value.userAccountID)
						{
							if((i + 1) == DataManagerScript.PrevRankOrder)
							{
								UIStartRankScript.bRankChanged = false;
								break;
							}
							else
							{
								UIRankChangeScript.strMyUserID = dicvalue.Value.userAccountID;
								UIRankChangeScript.nMyRank = i + 1;
								bMyRank = true;
							}
						}
						i++;
					}
				}
				
				// The connect page moves on whether or not a rank change was found.
				UIConnectScript.UpdateConnectPage(UIConnect.ConnectFlag.GetFriendMessage);
			}
		}
	}
		
	/// <summary>
	/// Splits invite rows for this player into mailbox entries and invite marks on friends, then
	/// either ends the UI wait or advances to SetUserInfo.
	/// </summary>
	public IEnumerator RequestUserFriendMessageInfomation(WWWForm postForm)
	{
		WWWRequest = new WWW(RemoteScriptUrl, postForm);
		yield return WWWRequest;
        
		if(WWWRequest.isDone)
		{
	        if(WWWRequest.error != null)
	        {
				yield break;
	        }
			else
			{
				MSWResultParser Parser = new MSWResultParser(WWWRequest.text);
				MSWRecordSet ReadData = Parser.RecordSet;

				while(ReadData.Read() != false)
				{
					string UniqueName = ReadData.Fields[BP_InviteFriendTableInfo.UniqueName.ToString()].ToString();
					
					// Filtering wrong data !!
					if(UniqueName != MainRootScript.UniqueName)
					{
						continue;
					}
					
					// Invited values 1, 2 and 3 become mailbox entries; every other value marks
					// the sender's score entry as already invited.
					int nInvited = System.Convert.ToInt32(ReadData.Fields[BP_InviteFriendTableInfo.Invited.ToString()]);
					
					// To Client User
					if((nInvited == 1) || (nInvited == 2)
						|| (nInvited == 3))
					{
						long InviteCountID = System.Convert.ToInt64(ReadData.Fields[BP_InviteFriendTableInfo.InviteCountID.ToString()]);
					
						// Keyed by InviteCountID, so a row already in the mailbox is not added or
						// updated a second time.
						if(HeartMessageTableScript.dicMailboxTableList.ContainsKey(InviteCountID) == false)
						{
							UserMailboxTable MailboxTable = new UserMailboxTable();
							
							MailboxTable.InviteCountID = InviteCountID;
							// The CashCount column is stored as GiftCashType.
							MailboxTable.GiftCashType = System.Convert.ToInt32(ReadData.Fields[BP_InviteFriendTableInfo.CashCount.ToString()]);
							MailboxTable.SendUniqueName = ReadData.Fields[BP_InviteFriendTableInfo.SendUniqueName.ToString()].ToString();
							MailboxTable.LeftInviteTime = ReadData.Fields[BP_InviteFriendTableInfo.LeftInviteTime.ToString()].ToString();
							MailboxTable.GiftCash = System.Convert.ToInt32(ReadData.Fields[BP_InviteFriendTableInfo.GiftCash.ToString()]);
							MailboxTable.GiftGold = System.Convert.ToInt32(ReadData.Fields[BP_InviteFriendTableInfo.GiftGold.ToString()]);
							MailboxTable.GiftCoin = System.Convert.ToInt32(ReadData.Fields[BP_InviteFriendTableInfo.GiftCoin.ToString()]);
							MailboxTable.Invited = nInvited;
							
							HeartMessageTableScript.dicMailboxTableList.Add(MailboxTable.InviteCountID, MailboxTable);
						}
					}
					else	// From Server User
					{
						string friendUniqueName = ReadData.Fields[BP_InviteFriendTableInfo.SendUniqueName.ToString()].ToString();
						
						// Senders missing from the score list are ignored.
						if(UserScoreTable.dicScoreTableList.ContainsKey(friendUniqueName) == true)
						{
							stUserScoreTable OrgValue = UserScoreTable.dicScoreTableList[friendUniqueName];
							
							OrgValue.AutoID = System.Convert.ToInt64(ReadData.Fields[BP_InviteFriendTableInfo.InviteCountID.ToString()]);
							OrgValue.LeftInviteTime = ReadData.Fields[BP_InviteFriendTableInfo.LeftInviteTime.ToString()].ToString();
							OrgValue.Invited = true;
						}
					}
				}
				
				// When the connect page is already waiting on friend messages, only its busy flag
				// is cleared; otherwise this was part of the login chain and the next stage is
				// set.
				if(UIConnectScript.CurrentFlag == UIConnect.ConnectFlag.GetFriendMessage)
				{
					UIConnectScript.isCalculating = false;
				}
				else
				{
					MainRootScript.ConnectEventReason = MainRoot.ConnectDatabaseEventChangeReason.SetUserInfo;
				}
			}
		}
	}
	
	/// <summary>
	/// Posts an update statement after a 0.3 second delay and retries once on a network error. The
	/// reply text is not parsed.
	/// </summary>
	public IEnumerator RequestQuery(WWWForm postForm)
	{
		yield return new WaitForSeconds(0.3f);
		
		WWWRequest = new WWW(RemoteScriptUrl, postForm);
		yield return WWWRequest;
        
		if(WWWRequest.isDone)
		{
	        if(WWWRequest.error != null)
	        {
				// On the first failure UpdateQueryReconnect posts strPrevQuery again with
				// bReconnect set; if that also fails, this branch clears isCalculating and stops.
				if(bReconnect == false)
				{
					UpdateQueryReconnect();
				}
				else
				{
					UIConnectScript.isCalculating = false;
				}
	        }
			else
			{
				UIConnectScript.isCalculating = false;
			}
		}
	}
	
	
	/// <summary>
	/// First login step: counts the user rows whose UniqueName matches the player and hands the
	/// reply to RequestUserInfomation.
	/// </summary>
	public void SelectUserInfomation()
	{
		WWWForm _postForm = new WWWForm();
		
		string _formName = "BP_UserBaseTableInfo";
		
		string _sendquery;
		// Without a stored UniqueName, the device identifier is the lookup key; CreateUserDatabase
		// and GetUserBaseTableInfo use the same fallback.
		if(MainRootScript.UniqueName.Length < 1){
			_sendquery =  "SELECT COUNT(" + BP_UserBaseTableInfo.UniqueName.ToString() + ") FROM gamedb2012." + _formName + " WHERE " +
									BP_UserBaseTableInfo.UniqueName.ToString() + " = '" + EscapeSqlValue(SystemInfo.deviceUniqueIdentifier) + "'";
		}
		else{
			_sendquery =  "SELECT COUNT(" + BP_UserBaseTableInfo.UniqueName.ToString() + ") FROM gamedb2012." + _formName + " WHERE " +
									BP_UserBaseTableInfo.UniqueName.ToString() + " = '" + EscapeSqlValue(MainRootScript.UniqueName) + "'";
		}

		
		_postForm.AddField("mswtype", "singlequery");
		_postForm.AddField("mswdatabase", "gamedb2012");
		_postForm.AddField("mswstatement",_sendquery);
		_postForm.AddField("mswdata", "n.d.");
		
		RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/selectuserwrapper.php";
	
		StartCoroutine(RequestUserInfomation(_postForm));
	}
	
	/// <summary>
	/// Inserts a new user row with userName and the same key the count query used;
	/// RequestCreateUserInfomation then reads back its id.
	/// </summary>
	public void CreateUserDatabase(string strName)
	{
		if(WWWRequest != null)
		{
			WWWRequest.Dispose();
			WWWRequest = null;
		}

		WWWForm _postForm = new WWWForm();
		
		string _formName = "BP_UserBaseTableInfo";
		
		string _createquery = "INSERT INTO gamedb2012.{0} ({1}, {2}) VALUES('{3}', '{4}')";
		string _sendquery;
		if(MainRootScript.UniqueName.Length < 1){
			_sendquery =  string.Format(_createquery, _formName, BP_UserBaseTableInfo.userName.ToString(),
								BP_UserBaseTableInfo.UniqueName.ToString(), EscapeSqlValue(MainRootScript.userName), EscapeSqlValue(SystemInfo.deviceUniqueIdentifier));
		}
		else{
			_sendquery =  string.Format(_createquery, _formName, BP_UserBaseTableInfo.userName.ToString(),
								BP_UserBaseTableInfo.UniqueName.ToString(), EscapeSqlValue(MainRootScript.userName), EscapeSqlValue(MainRootScript.UniqueName));
		}
		
		_postForm.AddField("mswtype", "singlequery");
		_postForm.AddField("mswdatabase", "gamedb2012");
		_postForm.AddField("mswstatement", _sendquery);
		// The key also goes unescaped in its own form field, beside the escaped copy inside the
		// statement.
		if(MainRootScript.UniqueName.Length < 1){
			_postForm.AddField("mswuniquedata", SystemInfo.deviceUniqueIdentifier);
		}
		else{
			_postForm.AddField("mswuniquedata", MainRootScript.UniqueName);
		}
		
		_postForm.AddField("mswdata", "n.d.");
		RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/createselectuser.php";
		
		StartCoroutine(RequestCreateUserInfomation(_postForm));
	}
	
	/// <summary>
	/// Requests the game settings row whose GameID is 1; the reply is read by
	/// RequestMainGameInfomation.
	/// </summary>
	public void GetBaseTableInfo()
	{
		if(WWWRequest != null)
		{
			WWWRequest.Dispose();
			WWWRequest = null;
		}
		
		WWWForm _postForm = new WWWForm();
		
		string _formName = "BP_GameBaseTableInfo";
		
		string _selectquery = "SELECT * FROM gamedb2012.{0} WHERE {1} = '{2}'";
		string _sendquery = string.Format(_selectquery, _formName, BP_GameBaseTableInfo.GameID.ToString(), 1);

		_postForm.AddField("mswtype", "singlequery");
		_postForm.AddField("mswdatabase", "gamedb2012");
		_postForm.AddField("mswstatement",_sendquery);
		_postForm.AddField("mswdata", "n.d.");
		
		RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/getdatabasetableinfo.php";
		
		StartCoroutine(RequestMainGameInfomation(_postForm));
	}
	
	/// <summary>
	/// Requests the player's row by UniqueName, falling back to the device identifier when it is
	/// empty.
	/// </summary>
	public void GetUserBaseTableInfo()
	{
		if(WWWRequest != null)
		{
			WWWRequest.Dispose();
			WWWRequest = null;
		}
		
		WWWForm _postForm = new WWWForm();
		
		string _formName = "BP_UserBaseTableInfo";
		
		string _selectquery = "SELECT * FROM gamedb2012.{0} WHERE {1} = '{2}'";
		string _sendquery;
		
		if(MainRootScript.UniqueName.Length < 1){
			_sendquery = string.Format(_selectquery, _formName, BP_UserBaseTableInfo.UniqueName.ToString(), EscapeSqlValue(SystemInfo.deviceUniqueIdentifier));
		}
		else{
			_sendquery = string.Format(_selectquery, _formName, BP_UserBaseTableInfo.UniqueName.ToString(), EscapeSqlValue(MainRootScript.UniqueName));
		}
		
		
		_postForm.AddField("mswtype", "singlequery");
		_postForm.AddField("mswdatabase", "gamedb2012");
		_postForm.AddField("mswstatement",_sendquery);
		_postForm.AddField("mswdata", "n.d.");
		
		RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/getdatabasetableinfo.php";
		
		StartCoroutine(RequestGameUserInfomation(_postForm));
	}
	
	/// <summary>
	/// Requests every row of the score table with no filter; the reply is merged by
	/// RequestUserScoreInfomation.
	/// </summary>
	public void GetScoreTableInfo()
	{
		if(WWWRequest != null)
		{
			WWWRequest.Dispose();
			WWWRequest = null;
		}
		
		WWWForm _postForm = new WWWForm();
		
		string _formName = "BP_ScoreTableInfo";
		
		string _selectquery = "SELECT * FROM gamedb2012.{0}";
		string _sendquery = string.Format(_selectquery, _formName);

		_postForm.AddField("mswtype", "singlequery");
		_postForm.AddField("mswdatabase", "gamedb2012");
		_postForm.AddField("mswstatement",_sendquery);
		_postForm.AddField("mswdata", "n.d.");
		
		RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/getdatabasetableinfo.php";
		
		StartCoroutine(RequestUserScoreInfomation(_postForm));
	}
	
	/// <summary>
	/// With one entry or none in the friend list there is nothing to query, so it sorts and moves
	/// the connect page on directly; this path skips the rank change check.
	/// </summary>
	public void GetFriendScoreTableInfo()
	{
		if(UserScoreTable.dicFriendTableList.Count <= 1)
		{
			UserScoreTable.ModifySortScore();
			UIConnectScript.UpdateConnectPage(UIConnect.ConnectFlag.GetFriendMessage);
			return;
		}
		
		if(WWWRequest != null)
		{
			WWWRequest.Dispose();
			WWWRequest = null;
		}
		
		WWWForm _postForm = new WWWForm();
		
		string _formName = "BP_ScoreTableInfo";
		string _selectquery = "SELECT * FROM gamedb2012.{0}";
		
		string _conditionquery = string.Empty;
		
		int i = 0;
		// Builds an OR chain over UserIDs, e.g. ids 5 and 9 give " WHERE
		// BP_ScoreTableInfo.UserID=5 OR BP_ScoreTableInfo.UserID=9".
		foreach(KeyValuePair<string, stUserScoreTable> dicvalue in UserScoreTable.dicFriendTableList)
		{
			if(i == 0)
			{
				_conditionquery = _conditionquery + " WHERE " + _formName + "." + BP_ScoreTableInfo.UserID.ToString() + "=" + dicvalue.Value.UserID.ToString();
			}
			else
			{
				_conditionquery = _conditionquery + " OR " + _formName + "." + BP_ScoreTableInfo.UserID.ToString() + "=" + dicvalue.Value.UserID.ToString();
			}
			i++;
		}
		
		_selectquery = _selectquery + _conditionquery;
		// Format runs after the condition is appended; the numeric ids hold no braces, so only the
		// {0} table placeholder is replaced.
		string _sendquery = string.Format(_selectquery, _formName);

		_postForm.AddField("mswtype", "singlequery");
		_postForm.AddField("mswdatabase", "gamedb2012");
		_postForm.AddField("mswstatement",_sendquery);
		_postForm.AddField("mswdata", "n.d.");
		RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/getdatabasetableinfo.php";
		
		StartCoroutine(RequestUserFriendScoreInfomation(_postForm));
	}
	
	/// <summary>
	/// Requests the invite rows addressed to the player's UniqueName, with no device identifier
	/// fallback here.
	/// </summary>
	public void GetUserFriendMessageInfo()
	{
		if(WWWRequest != null)
		{
			WWWRequest.Dispose();
			WWWRequest = null;
		}
		
		WWWForm _postForm = new WWWForm();
		
		string _formName = "BP_InviteFriendTableInfo";
		
		string _selectquery = "SELECT * FROM gamedb2012.{0} WHERE {1} = '{2}'";
		
		string _sendquery = string.Format(_selectquery, _formName, BP_InviteFriendTableInfo.UniqueName.ToString(), EscapeSqlValue(MainRootScript.UniqueName));

		_postForm.AddField("mswtype", "singlequery");
		_postForm.AddField("mswdatabase", "gamedb2012");
		_postForm.AddField("mswstatement",_sendquery);
		_postForm.AddField("mswdata", "n.d.");
		
		RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/getdatabasetableinfo.php";
		
		StartCoroutine(RequestUserFriendMessageInfomation(_postForm));
	}
	
	/// <summary>
	/// Sends a message statement and a second statement together to their own script;
	/// RequestInsertQuery reads back the new invite id.
	/// </summary>
	public void InsertQueryString(string query, string subquery)
	{
		if(WWWRequest != null)
		{
			// Stopping the running coroutines first keeps an earlier one from resuming and reading
			// WWWRequest after it has been replaced or set to null.
			StopAllCoroutines();
			
			WWWRequest.Dispose();
			WWWRequest = null;
		}
		
		WWWForm _postForm = new WWWForm();
		strPrevQuery = query;
		_postForm.AddField("mswtype", "singlequery");
		_postForm.AddField("mswdatabase", "gamedb2012");
		_postForm.AddField("mswstatement",query);
		_postForm.AddField("mswstatement1",subquery);
		_postForm.AddField("mswdata", "n.d.");
		
		RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/sendfriendmessage.php";
		
		bReconnect = false;
		StartCoroutine(RequestInsertQuery(_postForm));
	}
	
	/// <summary>
	/// Sends one update statement through RequestQuery and resets the retry budget by clearing
	/// bReconnect.
	/// </summary>
	public void UpdateQueryString(string query)
	{
		if(WWWRequest != null)
		{
			StopAllCoroutines();
			
			WWWRequest.Dispose();
			WWWRequest = null;
		}
		
		WWWForm _postForm = new WWWForm();
		strPrevQuery = query;
		
		_postForm.AddField("mswtype", "singlequery");
		_postForm.AddField("mswdatabase", "gamedb2012");
		_postForm.AddField("mswstatement",query);
		_postForm.AddField("mswdata", "n.d.");
		
		RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/selectupdatequerywrapper.php";
		
		bReconnect = false;
		StartCoroutine(RequestQuery(_postForm));
	}

	/// <summary>
	/// Posts strPrevQuery again to the update script; setting bReconnect first ensures a failure of
	/// this attempt ends the retries in RequestQuery.
	/// </summary>
	public void UpdateQueryReconnect()
	{
		if(WWWRequest != null)
		{
			WWWRequest.Dispose();
			WWWRequest = null;
		}
		
		bReconnect = true;
		WWWForm _postForm = new WWWForm();
		
		_postForm.AddField("mswtype", "singlequery");
		_postForm.AddField("mswdatabase", "gamedb2012");
		_postForm.AddField("mswstatement", strPrevQuery);
		_postForm.AddField("mswdata", "n.d.");
		
		RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/selectupdatequerywrapper.php";
		
		StartCoroutine(RequestQuery(_postForm));
	}
}
