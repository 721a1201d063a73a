/*
 * Holds the score rankings: all players in dicScoreTableList keyed by a string ID, friends in
 * dicFriendTableList, plus derived lists for a 100-entry rank group and for last week.
 * SortScoreTable orders all scores, finds the current user's position and copies the 100-entry
 * block containing it into GroupRankScoreTableList. It then calls ModifySortScore to order friends
 * and record the user's friend rank. SetFriendScoreInfo merges a friend query result into
 * dicScoreTableList. SetWeekScore moves or zeroes scores by Friday-based weeks and builds last
 * week's lists. The My methods look up the current user by MainRoot.UniqueName.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;


public class UserScoreTableScript : MonoBehaviour
{
	MainRoot MainRootScript;
	UIStartRank UIStartRankScript;
	GameDataManager DataManagerScript;

	/// <summary>
	/// Zero-based position of the user within their block of 100, set by SortScoreTable.
	/// </summary>
	public int		MyAllRankOrder = 0;			//전체 순위
	/// <summary>
	/// Zero-based index of the block of 100 that contains the user's ranking.
	/// </summary>
	public int		MyRankGroup = 0;			//그룹 

	public  GenericPuzzleData[] GenericDataList;
	
	public LevelExpData[] LevelExpList;
	public LinkScoreData[] LinkScoreList;
	public ComboScoreData[] ComboScoreList;
	
	public List<stUserScoreTable>  GroupRankScoreTableList = new List<stUserScoreTable>();
	public Dictionary<string, stUserScoreTable>  dicScoreTableList 		= new Dictionary<string, stUserScoreTable>();
	public Dictionary<string, stUserScoreTable>  dicFriendTableList 	= new Dictionary<string, stUserScoreTable>();
	
	public Dictionary<string, stUserScoreTable>  dicLastWeekScoreTableList = new Dictionary<string, stUserScoreTable>();
	public List<stUserScoreTable>  GroupRankLastWeekScoreTableList = new List<stUserScoreTable>();
	public List<stUserScoreTable>  FriendLastWeekScoreTableList = new List<stUserScoreTable>();

	public string SendMessageFriendID = string.Empty;
	public string SendMessageFriendMdn = string.Empty;
	
	void Awake()
	{
		GameObject MainRootObj = GameObject.Find ("MainRoot");		
        MainRootScript = (MainRoot)MainRootObj.GetComponent("MainRoot");

		GameObject RankObj = GameObject.Find ("StartRankGUI");
		UIStartRankScript = (UIStartRank)RankObj.GetComponent ("UIStartRank");

		GameObject DataManagerObj = GameObject.Find ("GameDataManager");
		DataManagerScript = (GameDataManager)DataManagerObj.GetComponent("GameDataManager");
	}
		
	/// <summary>
	/// Entries of dicScoreTableList are released first, then every collection is emptied.
	/// </summary>
	public void Release()
	{
		if(dicScoreTableList.Count > 0 )
		{
			foreach( KeyValuePair< string , stUserScoreTable> kvp in dicScoreTableList)
			{  
				kvp.Value.Release();
			}
		}
		
		GroupRankScoreTableList.Clear();
		dicFriendTableList.Clear();
		dicScoreTableList.Clear();
		
		dicLastWeekScoreTableList.Clear();
		GroupRankLastWeekScoreTableList.Clear();
		FriendLastWeekScoreTableList.Clear();
	}
	
	public void SortScoreTable()
	{       
		// ToDictionary rebuilds the dictionary in descending score order, and the loops below walk
		// it in the order it was built.
		dicScoreTableList = dicScoreTableList.OrderByDescending(x => x.Value.TotalScore)
											.ToDictionary(x => x.Key, x => x.Value);
		
		int Index = 0;
		int MyRanking = 0;
		foreach( KeyValuePair< string , stUserScoreTable> kvp in dicScoreTableList)
		{                      
			if( kvp.Value.UserID == MainRootScript.UserID)
			{
				MyRanking = Index;
				break;
			}
			Index ++;
		}
		
		
		// Example: zero-based ranking 250 gives group 2 and order 50, so entries 200 to 299 are
		// copied. A user who is not found keeps MyRanking 0 and lands in group 0 like the top
		// player.
		if(MyRanking == 0)
		{
			MyRankGroup = 0;
			MyAllRankOrder = 0;
		}
		else
		{
			MyRankGroup = (MyRanking / 100);
			MyAllRankOrder = (MyRanking % 100);
		}		
		
		int RankIndex = (MyRankGroup * 100);		
		
		int nAddCnt = 0;
		Index = 0;
		foreach( KeyValuePair< string , stUserScoreTable> MyObj in dicScoreTableList)
		{			
			// Copies at most 100 entries, starting at the group's first index.
			if( nAddCnt >= 100 ) { break; }
				
			if( Index >= RankIndex)
			{
				GroupRankScoreTableList.Add(MyObj.Value);
				nAddCnt ++;
			}
			Index ++;
		}	
		
		
		
		ModifySortScore();
	}
	
	public void ModifySortScore()
	{
		dicFriendTableList = dicFriendTableList.OrderByDescending(x => x.Value.TotalScore)
											.ToDictionary(x => x.Key, x => x.Value);
		// The group list is re-sorted with UserScoreComparer, separately from the score order used
		// to pick it.
		GroupRankScoreTableList.Sort(new UserScoreComparer());
	
		int Index = 0;
		foreach( KeyValuePair< string , stUserScoreTable> kvp in dicFriendTableList)
		{                      
			if( kvp.Value.UserID == MainRootScript.UserID)
			{
				// PrevRankOrder takes the one-based friend rank only while RankChange is false.
				if(DataManagerScript.RankChange == false)
					DataManagerScript.PrevRankOrder = Index+1;					
				break;
			}
			Index ++;
		}
	}
	
	public void SetMyInfo()
	{
		if(dicScoreTableList.ContainsKey(MainRootScript.UniqueName))
		{
			stUserScoreTable tTableInfo =  dicScoreTableList[MainRootScript.UniqueName];
			tTableInfo.userImageURL 	= MainRootScript.userURL;	
			tTableInfo.userName 		= MainRootScript.userName	;
		}
	}
	
	public string GetMyNickname()
	{
		if(dicScoreTableList.ContainsKey(MainRootScript.UniqueName)) 
		{
			return dicScoreTableList[MainRootScript.UniqueName].userNickName;
		}		 
		
		// Literal fallback returned when the user has no entry.
		return "GuestUser";
	}
	
	public void SetMyNickname()
	{
		if(dicScoreTableList.ContainsKey(MainRootScript.UniqueName)) 
		{
			stUserScoreTable tTableInfo =  dicScoreTableList[MainRootScript.UniqueName];	
			tTableInfo.userName = MainRootScript.userName;
			tTableInfo.userNickName = MainRootScript.userName;
		}
		
		if(dicFriendTableList.ContainsKey(MainRootScript.UniqueName)) 
		{
			stUserScoreTable tTableInfo =  dicFriendTableList[MainRootScript.UniqueName];	
			tTableInfo.userName = MainRootScript.userName;
			tTableInfo.userNickName = MainRootScript.userName;
		}
	}
	
	public void SetMyImage(Texture2D UserImage)
	{
		if(dicScoreTableList.ContainsKey(MainRootScript.UniqueName)) 
		{
			stUserScoreTable tTableInfo =  dicScoreTableList[MainRootScript.UniqueName];	
			tTableInfo.UserImageTexture = UserImage;
		}
		
		if(dicFriendTableList.ContainsKey(MainRootScript.UniqueName)) 
		{
			stUserScoreTable tTableInfo =  dicFriendTableList[MainRootScript.UniqueName];	
			tTableInfo.UserImageTexture = UserImage;
		}		
	}
	
	 /// <summary>
	 /// Reads only the friend dictionary, so it returns null when the user is missing there even if
	 /// dicScoreTableList has an entry.
	 /// </summary>
	 public Texture2D GetMyImage()
	{
		if(dicFriendTableList.ContainsKey(MainRootScript.UniqueName)) 
		{
			return dicFriendTableList[MainRootScript.UniqueName].UserImageTexture;
		}
		
		return null;
	}
	
	public void SetUserImage()
	{
		foreach( KeyValuePair< string , stUserScoreTable> kvp in dicScoreTableList)
		{                                               
			StartCoroutine( kvp.Value.SetUserTexture() );
		}		
	}
	
	/// <summary>
	/// Existing entries keep their scores and gain the friend fields, with the nickname cleared.
	/// Unknown IDs are added with UserID 0 and userAccountID set to the key; no score fields are
	/// set here.
	/// </summary>
	public void SetFriendScoreInfo(string message)
	{
		MSWResultParser mswParser = new MSWResultParser(message);
		MSWRecordSet recordSet = mswParser.RecordSet;
		while(recordSet.Read())
        {
			string strHashKey = recordSet.Fields["id"].ToString();			
			if(dicScoreTableList.ContainsKey(strHashKey))
			{
				stUserScoreTable MyUserScore = dicScoreTableList[strHashKey];
				MyUserScore.userName = recordSet.Fields["name"].ToString();
				MyUserScore.UserMDN = recordSet.Fields["mdn"].ToString();
				MyUserScore.userNickName = string.Empty;
              	MyUserScore.userImageURL = recordSet.Fields["imageUrl"].ToString();
				MyUserScore.userMessageYn = recordSet.Fields["messageYn"].ToString();
				MyUserScore.bFriend = true;
			}
			else				 
			{
						stUserScoreTable  NewUserData = new stUserScoreTable();
						NewUserData.UserID = 0;
						NewUserData.userName = recordSet.Fields["name"].ToString();
						NewUserData.UserMDN = recordSet.Fields["mdn"].ToString();
						NewUserData.userNickName = string.Empty;
						NewUserData.userAccountID = strHashKey;
              			NewUserData.userImageURL = recordSet.Fields["imageUrl"].ToString();
					  	NewUserData.userMessageYn = recordSet.Fields["messageYn"].ToString();
						NewUserData.bFriend = true;
						dicScoreTableList.Add(strHashKey , NewUserData);
			}
        }

	}
	
	public void SetWeekScore()
	{
		DateTime today = DateTime.Today;
		// Days until the next Friday: Wednesday (3) gives 5 − 3 = 2, and Saturday gives −1 + 7 =
		// 6. Friday itself gives 0, which is raised to 7 so the next Friday is always in the
		// future.
		int nDayOrder = ((int)DayOfWeek.Friday-(int)today.DayOfWeek);
		
		if (nDayOrder <= 0)
            nDayOrder += 7;
        
		DateTime NextFirday = today.AddDays(nDayOrder);
        // The week boundary is the Friday that falls seven days before the next Friday.
        DateTime LastWeekFriday = NextFirday.AddDays(-7);
        
		foreach( KeyValuePair< string , stUserScoreTable> kvp in dicScoreTableList)
		{                      
			stUserScoreTable tTableInfo = kvp.Value;
			
			// LeftGameTime is a DateTime.ToBinary value as text; strings of two characters or
			// fewer leave the entry's scores untouched.
			if(tTableInfo.LeftGameTime.Length>2)
			{	
				DateTime dtTempDateTime = DateTime.FromBinary(Convert.ToInt64(tTableInfo.LeftGameTime));
					
				TimeSpan span = dtTempDateTime.Subtract(LastWeekFriday);
				double nTotalSecond = span.TotalSeconds;
				
				// Only players whose last game is before last week's Friday change. Within the
				// week before that, the total becomes last week's score; if older, both are
				// zeroed. The current user's MainRoot total is zeroed in either case.
				if (nTotalSecond < 0)
		        {
					DateTime BeforeLastWeekFriday = LastWeekFriday.AddDays(-7);
					
					span = dtTempDateTime.Subtract(BeforeLastWeekFriday);
					nTotalSecond = span.TotalSeconds;
					
					if (nTotalSecond < 0)
					{					
						//2주 이상 게임안함
						tTableInfo.LastWeekScore = 0;
						tTableInfo.TotalScore = 0;
						if(tTableInfo.UserID == MainRootScript.UserID)	MainRootScript.TotalScore = 0; 
					}
					else
					{
						//1주 이전
						tTableInfo.LastWeekScore = tTableInfo.TotalScore;
						tTableInfo.TotalScore = 0;
						if(tTableInfo.UserID == MainRootScript.UserID)	MainRootScript.TotalScore = 0; 
					}					
		        }
			}		
		}
		
		dicLastWeekScoreTableList.Clear();
		// Last week's lists are the top 100 by LastWeekScore, plus every friend or the user's own
		// entry, both kept in that same descending order.
		dicLastWeekScoreTableList = dicScoreTableList.OrderByDescending(x => x.Value.LastWeekScore)
											.ToDictionary(x => x.Key, x => x.Value);
		
		int nAddCnt = 0;
		foreach( KeyValuePair< string , stUserScoreTable> MyObj in dicLastWeekScoreTableList)
		{			
			if( nAddCnt >= 100 ) { break; }			
			GroupRankLastWeekScoreTableList.Add(MyObj.Value);
			nAddCnt ++;
		}
		
		foreach( KeyValuePair< string , stUserScoreTable> kvp in dicLastWeekScoreTableList)
		{                      
			if( kvp.Value.bFriend || kvp.Value.UserID == MainRootScript.UserID )
			{
				FriendLastWeekScoreTableList.Add(kvp.Value);				
			}
		}
	}
	
	
	public int GetLastWeekScore()
	{
		if(dicScoreTableList.ContainsKey(MainRootScript.UniqueName)) 
		{
			return dicScoreTableList[MainRootScript.UniqueName].LastWeekScore;				
		}		 
		// Returns 0 when the user has no entry.
		return 0;		
	}
}
