/*
 * Holds the shared game state and the scoring rules for the puzzle scenes. Start wires references
 * to the other managers and UI scripts. Many counters are stored XORed with MainRoot's KeyCode and
 * read back through properties that XOR again. Update counts down the daily and weekly freepass
 * timers and the mission timer, and notifies the upgrade and start-rank UIs when a freepass
 * expires. The rest computes the daily mission, per-clear scores, set-menu multipliers, combo
 * delays, level experience and attendance gold from fixed values and the score table component.
 */
using UnityEngine;

public class GameDataManager : MonoBehaviour {

	
	
	
	/// <summary>
	/// Assigned in Start. Every encoded property goes through this reference for KeyCode, so none
	/// of them can be read or written before Start runs.
	/// </summary>
	private MainRoot MainRootScript;
	private GameGUIManager GUIManagerScript;
	private UserScoreTableScript ScoreTableScript;
	private PuzzleManager PuzzleManagerScript;
	private UIStartMenu UIStartMenuScript;
	private UIUpgrade UIUpgradeScript;
	private UIStartRank UIStartRankScript;
	
	public bool BGM_Play = true;
	public bool FX_Play = true;
	public bool HelpPage = true;
	public bool ConditionPage = false;
	public bool RankChange = false;
	public int PrevRankOrder = 0;
	
	/// <summary>
	/// Raw backing field: it holds the value XORed with KeyCode. Read it only through
	/// DefaultGameTime.
	/// </summary>
	private int nDefaultGameTime = 0;
	
	public int FeverStartCount; //피버 시작하기 위해서 모야줘야하는 퍼즐 갯수
	public int DoubleFeverStartCount; //쌍둥이피버 시작하기 위해서 모야줘야하는 퍼즐 갯수
	public int TripleFeverStartCount; //트리플피버 시작하기 위해서 모아줘야하는 퍼즐 갯수
	
	private int nFeverUpgradeCount = 0; //피버 업그레이드 갯수
	private int nHintUpgradeCount = 0; // 힌트 업그레이드 갯수
	private int nGoldUpgradeCount = 0;
	private int nScoreUpgradeCount = 0;
	private int nExpUpgradeCount = 0;
	private int nGameTimeUpgradeCount = 0; // 게임 시간 업그레이드 갯수
	private int nScorePlusUpgradeCount = 0; //스코어 플러스 업그레이드 갯수
	
	private int nAttendanceCount = 0; // 출석 체크 누른 갯수
	
	
	private int nTodayMissionClear = 0; // 오늘의 미션을 완료 했는지 여부 
	private int nTodayMissionClearEarnGold = 0; // 오늘의 미션을 완료하여서 추가로 얻게되는 골드
	private int nTodayMissionClearEarnCash = 0; // 오늘의 미션을 완료하여서 추가로 얻게되는 캐시
	
	private int nGiftCash1;
	private int nGiftCash2;
	private int nGiftCash3;
	private int nGiftCash4;
	private bool bTodayMissionCheck;
	public double MissionTotalSeconds; //미션 남은 시간
	
	public int CurrentMissionPos = 0; //오늘 상품에 대한 예열미션을 보여줘야할 미션
	private int TodayMissionScore = 0; //미션이 점수획득일때
	private int TodayMissionHintItem = 0; //미션이 힌트 아이템 사용
	private int TodayMissionTimeItem = 0; //미션이 시간 아이템 사용
	private int TodayMissionFeverItem = 0; //미션이 피버 아이템 사용
	private int TodayMissionPowerShop = 0; //미션이 파워샵에서 아이템 구매하기
	private int TodayMissionSendFriend = 0; //미션이 친구에게 보내기
	private int TodayMissionInviteFriend = 0; //미션이 친구 초대하기
	
	
	public bool LeftTodayFreepass = false; //당일 프리패스 남아있는지 여부
	public string LeftTodayFreepassTime = string.Empty; // 당일 프리패스 구매한 시간 - 구매한 시간을 알고 있어야 얼마나 남아있는지 알수있음
	public double TodayFreepassTotalSeconds = 0; //프리패스 사용시간
	public bool LeftWeekFreepass = false; //주간 프리패스 남아있는지 여부
	public string LeftWeekFreepassTime = string.Empty; //주간프리패스 구매한 시간
	public double WeekFreepassTotalSeconds = 0; //주간프리패스 사용시간
	
	public int NoticeDay = -1; //공지 버튼 노출 일
	public int ImageNoticeDay = -1; //배경 없는 공지 화면 노출 일
	
	public int MoreAdState = 0;
	
	
	
	void Start()
	{
		GameObject MainRootGame = GameObject.Find("MainRoot");
		// This must be assigned first, because the GiftCash and DefaultGameTime setters later in
		// Start need MainRootScript.KeyCode.
		MainRootScript = MainRootGame.GetComponent<MainRoot>();
		
		// The score table is found as a component on the same-named object this script is looked
		// up under.
		GameObject objScoreTable = GameObject.Find("GameDataManager");
		ScoreTableScript = objScoreTable.GetComponent<UserScoreTableScript>();
		
		GameObject objPuzzleManager = GameObject.Find("PuzzleManager");
		PuzzleManagerScript = objPuzzleManager.GetComponent<PuzzleManager>();
		
		GameObject GUIManager = GameObject.Find("BugerpangGUIManager");
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager>();
		
		GameObject objStartMenuGUI = GameObject.Find("StartMenuGUI");
		UIStartMenuScript = objStartMenuGUI.GetComponent<UIStartMenu>();
		
		GameObject objUpgradeGUI = GameObject.Find("UpgradeGUI");
		UIUpgradeScript = objUpgradeGUI.GetComponent<UIUpgrade>();
		
		GameObject objStartRankGUI = GameObject.Find("StartRankGUI");
		UIStartRankScript = objStartRankGUI.GetComponent<UIStartRank>();
		
		// The values go through the property setters, so the backing fields hold them XORed with
		// KeyCode.
		GiftCash1 = 12;
		GiftCash2 = 66;
		GiftCash3 = 144;
		GiftCash4 = 900;
		
		DefaultGameTime = 80;
	}
	
	public int DefaultGameTime
	{
		// The getter XORs the stored value again to recover it. For example, with KeyCode 5,
		// setting 80 stores 85, and 85 ^ 5 reads back 80. KeyCode must not change between a set
		// and a get, or every read comes back wrong.
		get { return (nDefaultGameTime ^ MainRootScript.KeyCode); }
		set { nDefaultGameTime = value ^ MainRootScript.KeyCode; }
	}
	
	public int FeverUpgradeCount
	{
		get { return (nFeverUpgradeCount ^ MainRootScript.KeyCode); }
		set { nFeverUpgradeCount = value ^ MainRootScript.KeyCode; }
	}
	
	public int HintUpgradeCount
	{
		get { return (nHintUpgradeCount ^ MainRootScript.KeyCode); }
		set { nHintUpgradeCount = value ^ MainRootScript.KeyCode; }
	}
	
	public int GoldUpgradeCount
	{
		get { return (nGoldUpgradeCount ^ MainRootScript.KeyCode); }
		set { nGoldUpgradeCount = value ^ MainRootScript.KeyCode; }
	}
	
	public int ScoreUpgradeCount
	{
		get { return (nScoreUpgradeCount ^ MainRootScript.KeyCode); }
		set { nScoreUpgradeCount = value ^ MainRootScript.KeyCode; } 
	}
	
	public int ExpUpgradeCount
	{
		get { return (nExpUpgradeCount ^ MainRootScript.KeyCode); }
		set { nExpUpgradeCount = value ^ MainRootScript.KeyCode; } 		
	}
	
	public int GameTimeUpgradeCount
	{
		get { return (nGameTimeUpgradeCount ^ MainRootScript.KeyCode); }
		set { nGameTimeUpgradeCount = value ^ MainRootScript.KeyCode; } 				
	}
	
	public int ScorePlusUpgradeCount
	{
		get { return (nScorePlusUpgradeCount ^ MainRootScript.KeyCode); }
		set { nScorePlusUpgradeCount = value ^ MainRootScript.KeyCode; } 						
	}

	public int AttendanceCount
	{
		get { return (nAttendanceCount ^ MainRootScript.KeyCode); }
		set { nAttendanceCount = value ^ MainRootScript.KeyCode; } 
	}
	
	public int TodayMissionClear
	{
		get { return (nTodayMissionClear ^ MainRootScript.KeyCode); }
		set { nTodayMissionClear = value ^ MainRootScript.KeyCode; } 
	}
	
	public int TodayMissionClearEarnGold
	{
		get { return (nTodayMissionClearEarnGold ^ MainRootScript.KeyCode); }
		set { nTodayMissionClearEarnGold = value ^ MainRootScript.KeyCode; } 
	}

	public int TodayMissionClearEarnCash
	{
		get { return (nTodayMissionClearEarnCash ^ MainRootScript.KeyCode); }
		set { nTodayMissionClearEarnCash = value ^ MainRootScript.KeyCode; } 
	}

	public int GiftCash1
	{
		get { return (nGiftCash1 ^ MainRootScript.KeyCode); }
		set { nGiftCash1 = value ^ MainRootScript.KeyCode; } 
	}
	
	public int GiftCash2
	{
		get { return (nGiftCash2 ^ MainRootScript.KeyCode); }
		set { nGiftCash2 = value ^ MainRootScript.KeyCode; } 
	}
	
	public int GiftCash3
	{
		get { return (nGiftCash3 ^ MainRootScript.KeyCode); }
		set { nGiftCash3 = value ^ MainRootScript.KeyCode; } 
	}
	
	public int GiftCash4
	{
		get { return (nGiftCash4 ^ MainRootScript.KeyCode); }
		set { nGiftCash4 = value ^ MainRootScript.KeyCode; } 
	}

	/// <summary>
	/// Resets the upgrade counters, attendance, mission rewards and both freepasses.
	/// TodayMissionClear, the GiftCash values and DefaultGameTime are left as they were.
	/// </summary>
	public void Release()
	{
		FeverUpgradeCount = 0;
		HintUpgradeCount = 0;
		GoldUpgradeCount = 0;
		ScoreUpgradeCount = 0;
		ExpUpgradeCount = 0;
		GameTimeUpgradeCount = 0;
		ScorePlusUpgradeCount = 0;
		AttendanceCount = 0;
		TodayMissionClearEarnGold = 0;
		TodayMissionClearEarnCash = 0;
		
		LeftTodayFreepassTime = string.Empty;
		TodayFreepassTotalSeconds = 0;
		LeftWeekFreepassTime = string.Empty;
		WeekFreepassTotalSeconds = 0;
		LeftTodayFreepass = false;
		LeftWeekFreepass = false;
		RankChange = false;
	}
	
	void Update()
	{
		if(LeftTodayFreepass)
		{
			// smoothDeltaTime is subtracted each frame, so the timer tracks smoothed frame time
			// rather than the wall clock.
			TodayFreepassTotalSeconds -= Time.smoothDeltaTime;
			
			if(TodayFreepassTotalSeconds <= 0)
			{
				TodayFreepassTotalSeconds = 0;			
				LeftTodayFreepass = false;
				// The string "0" is one character long, which fails the Length > 2 check in
				// InitLeftFreepassTime. An expired pass is therefore not rebuilt from it.
				LeftTodayFreepassTime = "0";
				// The upgrade UI is refreshed only when it reports itself loaded. The start-rank
				// UI is updated on every expiry.
				if(UIUpgradeScript.bLoading)
					UIUpgradeScript.SetUpgradeInfo();
				
				UIStartRankScript.SetFreepass();
			}
		}
		
		if(LeftWeekFreepass)
		{
			WeekFreepassTotalSeconds -= Time.smoothDeltaTime;	
			if(WeekFreepassTotalSeconds <= 0)
			{
				WeekFreepassTotalSeconds = 0;			
				LeftWeekFreepass = false;
				LeftWeekFreepassTime = "0";	
				if(UIUpgradeScript.bLoading)
					UIUpgradeScript.SetUpgradeInfo();
				UIStartRankScript.SetFreepass();
			}
		}
		
		// The mission timer only counts while positive, so it can end up one frame's delta below
		// zero and then stop.
		if(MissionTotalSeconds > 0)
			MissionTotalSeconds -= Time.smoothDeltaTime;
	}
	
	/// <summary>
	/// Rebuilds both freepasses from their stored purchase times. Each time is a decimal string of
	/// a DateTime binary value, and strings of two or fewer characters are skipped. Convert.ToInt64
	/// throws on a longer non-numeric string.
	/// </summary>
	public void InitLeftFreepassTime()
	{
		
		if(LeftTodayFreepassTime.Length > 2)
		{
			long lastLog = System.Convert.ToInt64(LeftTodayFreepassTime);
			System.DateTime LastTime = System.DateTime.FromBinary(lastLog);
			System.DateTime CurTime = System.DateTime.Now;
			System.TimeSpan span = CurTime.Subtract(LastTime);
			
			double TotalSeconds = span.TotalSeconds;
			// 86400 is the seconds in one day. For example, a purchase 20 hours ago gives 72000
			// seconds, a ratio of about 0.83, so 14400 seconds remain.
			double Times = TotalSeconds / 86400;
			
			if(Times >= 1)
			{
				LeftTodayFreepass = false;
			}
			else
			{
				LeftTodayFreepass = true;
				TodayFreepassTotalSeconds = 86400 - TotalSeconds;
			}
				
		}
		
		if(LeftWeekFreepassTime.Length > 2)
		{
			long lastLog = System.Convert.ToInt64(LeftWeekFreepassTime);
			System.DateTime LastTime = System.DateTime.FromBinary(lastLog);
			System.DateTime CurTime = System.DateTime.Now;
			System.TimeSpan span = CurTime.Subtract(LastTime);
			
			double TotalSeconds = span.TotalSeconds;	
			// 604800 is the seconds in one week. An elapsed time of at least that ends the pass;
			// anything less leaves the rest as the countdown.
			double Times = TotalSeconds / 604800;
			
			if(Times >= 1)
			{
				LeftWeekFreepass = false;
			}
			else
			{
				LeftWeekFreepass = true;
				WeekFreepassTotalSeconds = 604800 - TotalSeconds;
			}
		}
		
		if(UIUpgradeScript.bLoading)		
			UIUpgradeScript.SetUpgradeInfo();
	}
	
	/// <summary>
	/// Picks today's mission slot from whole days elapsed since a fixed base moment, wrapped into 0
	/// to 11. It then sets the seconds left until the next day boundary counted from that base.
	/// </summary>
	public void SetTodayMissionTime()
	{
		System.DateTime LastTime = new System.DateTime(2013, 3, 9, 0, 0, 0);
		System.DateTime CurTime = System.DateTime.Now;
		System.TimeSpan span = CurTime.Subtract(LastTime);
		
		int nDay = span.Days;
		CurrentMissionPos = nDay;
		
		// For example, 25 elapsed days gives 25 % 12 = 1, the invite-friend slot. Counts of 0 to
		// 11 are used as they are.
		if(CurrentMissionPos >= 12)
		{
			CurrentMissionPos = CurrentMissionPos % 12;
		}
		
		SetMissionType();
		
		
		// The next boundary is base plus (days + 1). Subtracting the current time gives the time
		// left in the current mission day.
		System.DateTime NewTime = LastTime.AddDays(nDay + 1);
		System.TimeSpan FinishTime = NewTime.Subtract(CurTime);
		
		MissionTotalSeconds = FinishTime.TotalSeconds;		
	}	
		
	
	/// <summary>
	/// Each slot sets one target field and the gold reward. Even slots are score targets and odd
	/// slots are action missions. The reward is written through the encoded property.
	/// </summary>
	public void SetMissionType()
	{
		switch(CurrentMissionPos)
		{
			case 0: { TodayMissionScore = 40000; TodayMissionClearEarnGold = 400; } break;			
			case 1: { TodayMissionInviteFriend = 1; TodayMissionClearEarnGold = 500; } break;
			case 2: { TodayMissionScore = 20000; TodayMissionClearEarnGold = 150; } break;			
			case 3: { TodayMissionSendFriend = 1; TodayMissionClearEarnGold = 400; } break;
			case 4: { TodayMissionScore = 80000; TodayMissionClearEarnGold = 950; } break;
			case 5: { TodayMissionHintItem = 1; TodayMissionClearEarnGold = 100; } break;
			case 6: { TodayMissionScore = 35000; TodayMissionClearEarnGold = 350; } break;			
			case 7: { TodayMissionTimeItem = 1; TodayMissionClearEarnGold = 250; } break;			
			case 8: { TodayMissionScore = 55000; TodayMissionClearEarnGold = 600; } break;			
			case 9: { TodayMissionFeverItem = 1; TodayMissionClearEarnGold = 350; } break;			
			case 10: { TodayMissionScore = 64000; TodayMissionClearEarnGold = 700; } break;
			case 11: { TodayMissionPowerShop = 1; TodayMissionClearEarnGold = 800; } break;		
		}
	}
	
	
	/// <summary>
	/// Builds the display text for the current slot from the values SetMissionType stored. Score
	/// slots show both the target score and the reward, and the other slots show only the reward. A
	/// position outside 0 to 11 returns an empty string.
	/// </summary>
	public string GetMissionType()
	{
		string rString = string.Empty;
		
		switch(CurrentMissionPos)
		{
			case 0: { rString = string.Format("한 게임에서 {0}점 획득 하기\n(보상 {1}코인)", TodayMissionScore, TodayMissionClearEarnGold); } break;			
			case 1: { rString = string.Format("한명의 친구를 초대해 주세요\n(보상 {0}코인)", TodayMissionClearEarnGold); } break;
			case 2: { rString = string.Format("한 게임에서 {0}점 획득 하기\n(보상 {1}코인)", TodayMissionScore, TodayMissionClearEarnGold); } break;
			case 3: { rString = string.Format("한명의 친구에게 버거를 선물해 보세요\n(보상 {0}코인)", TodayMissionClearEarnGold); } break;	
			case 4: { rString = string.Format("한 게임에서 {0}점 획득 하기\n(보상 {1}코인)", TodayMissionScore, TodayMissionClearEarnGold); } break;
			case 5: { rString = string.Format("힌트 아이템을 사용해서 게임을 클리어 하세요\n(보상 {0}코인)", TodayMissionClearEarnGold); } break;	
			case 6: { rString = string.Format("한 게임에서 {0}점 획득 하기\n(보상 {1}코인)", TodayMissionScore, TodayMissionClearEarnGold); } break;			
			case 7: { rString = string.Format("시간 아이템을 사용해서 게임을 클리어 하세요\n(보상 {0}코인)", TodayMissionClearEarnGold); } break;	
			case 8: { rString = string.Format("한 게임에서 {0}점 획득 하기\n(보상 {1}코인)", TodayMissionScore, TodayMissionClearEarnGold); } break;
			case 9: { rString = string.Format("피버 아이템을 사용해서 게임을 클리어 하세요\n(보상 {0}코인)", TodayMissionClearEarnGold); } break;
			case 10: { rString = string.Format("한 게임에서 {0}점 획득 하기\n(보상 {1}코인)", TodayMissionScore, TodayMissionClearEarnGold); } break;
			case 11: { rString = string.Format("파워샵에서 소모성 아이템을 구입하세요\n(보상 {0}코인)", TodayMissionClearEarnGold); } break;		
		}	
		
		return rString;
	}
	
	public bool SetTodayMissionClear(int nMissionType, int nResultScore = 0)
	{
		
		// Once a mission is cleared it stays cleared, and later calls return false without calling
		// the GUI again.
		if(TodayMissionClear == 1)
			return false;
		
		// An action mission clears when the caller's mission type equals the slot index.
		if(CurrentMissionPos == nMissionType)
		{
			TodayMissionClear = 1;
			GUIManagerScript.MissionClearQuery();
			return true;
	 	}
		else if(CurrentMissionPos == 0 || CurrentMissionPos == 2 || CurrentMissionPos == 4 || CurrentMissionPos == 6 || CurrentMissionPos == 8 || CurrentMissionPos == 10)
		{
			// The even slots are score missions. They clear on any call whose score is positive
			// and at least the target, whatever nMissionType is. For example, at slot 4 a score of
			// 85000 clears against the 80000 target.
			if(nResultScore > 0 && nResultScore >= TodayMissionScore)
			{
				TodayMissionClear = 1;
				GUIManagerScript.MissionClearQuery();
				return true;
			}
		}
		
		return false;
		
	}
	
	
	/// <summary>
	/// Per-clear score: base points for each piece, plus any upgrade bonuses, scaled in turn by the
	/// set-menu multiplier, the combo stars and the fever multiplier. Traced example with no
	/// upgrades: pieces 0, 1 and 2 give 260 + 260 + 500 = 1020. The set multiplier of 1.5 makes
	/// that 1530. ComboType 0 triples it to 4590, and fever type 2 multiplies it by 5 to reach
	/// 22950.
	/// </summary>
	public int GetEarnScore(ref System.Collections.Generic.List<int> PuzzleID, int ComboType, bool bFever, int nFeverType)
	{
		int nScore = 0;	
		int nCount = PuzzleID.Count;
		
		for(int i=0;i<nCount;i++)
		{
			if(PuzzleID[i] == 0)
			{
				nScore += 260;
			}
			else if(PuzzleID[i] == 1)
			{
				nScore += 260;
			}
			else if(PuzzleID[i] == 2)
			{
				nScore += 500;
			}
			else if(PuzzleID[i] == 3)
			{
				nScore += 720;
			}
			else if(PuzzleID[i] == 4)
			{
				nScore += 860;	
			}
			else if(PuzzleID[i] == 5)
			{
				nScore += 1080;
			}
			
			// Both upgrade bonuses are added once for each entry in the list, including IDs
			// outside 0 to 5, which earn no base points.
			if(PuzzleManagerScript.ScoreUpgradeEnable == 1)
			{
				nScore += 100;	
			}
			
			if(PuzzleManagerScript.ScorePlusUpgradeEnalbe == 1)
			{
				nScore += 240;	
			}
		}
		
		// The multiplied result is truncated toward zero by the int cast.
		nScore = (int)(nScore * GetSetMenuScore(ref PuzzleID));
		
		if(ComboType == 0)  // 3별
		{
			nScore = nScore * 3;
		}
		else if(ComboType == 1) // 2별
		{
			nScore = nScore * 2;
		}
		else if(ComboType == 2) // 1별
		{
		}
		
		// Only fever types 1, 2 and 3 scale the score. Any other type leaves it unchanged even
		// while bFever is true.
		if(bFever)
		{
			//_3xFever, _5xFever, _10xFever;
			
			switch(nFeverType)
			{
				case 1:
				{
					float fScore = (float)nScore;
					fScore *= 3.0f;
					nScore = (int)fScore;
				} break;
				
				case 2:
				{
					float fScore = (float)nScore;
					fScore *= 5.0f;
					nScore = (int)fScore;
				} break;
				
				case 3:
				{
					float fScore = (float)nScore;
					fScore *= 10.0f;
					nScore = (int)fScore;
				} break;
			}
		}

		return nScore;
	}
	
	/// <summary>
	/// Returns the multiplier for which piece types appear, regardless of how many times each
	/// appears. Every bonus needs both ID 0 and ID 1 present; without both the result is 1.0.
	/// </summary>
	public float GetSetMenuScore(ref System.Collections.Generic.List<int> PuzzleID)
	{
		float Score = 1.0f;
		int nCount = PuzzleID.Count;
		bool bBulgogi = false;
		bool bCheeze = false;
		bool bHabanero = false;
		bool bPotato = false;
		bool bRice = false;
		bool bShrimp = false;
		
		for(int i=0;i<nCount;i++)
		{
			if(PuzzleID[i] == 0) { bBulgogi = true; }
			else if(PuzzleID[i] == 1) { bCheeze = true; }
			else if(PuzzleID[i] == 2) { bHabanero = true; }
			else if(PuzzleID[i] == 3) { bPotato = true; }
			else if(PuzzleID[i] == 4) { bRice = true; }
			else if(PuzzleID[i] == 5) { bShrimp = true; }
		}
			
		// The order of checks matters because the first match wins. A list holding 0, 1, 2 and 5
		// gets 4.0 here, not the 3.0 or 1.5 that its subsets would earn below.
		if(bBulgogi && bCheeze && bHabanero && bShrimp)
		{
			Score = 4.0f;
		}
		else if(bBulgogi && bCheeze && bShrimp)
		{
			Score = 3.0f;	
		}
		else if(bBulgogi && bCheeze && bRice)
		{
			Score = 2.5f;
		}
		else if(bBulgogi && bCheeze && bPotato)
		{
			Score = 2.0f;	
		}
		else if(bBulgogi && bCheeze && bHabanero)
		{
			Score = 1.5f;	
		}
	
		return Score;
	}
	
	public float GetComboDealy(int nCombo)
	{
		float fDealy = 0.0f;
		
		// A combo count at or past the end of the table uses the last entry. For example, with 10
		// entries, combos 9, 10 and 50 all read index 9.
		if(nCombo >= ScoreTableScript.ComboScoreList.Length)
		{
			fDealy = ScoreTableScript.ComboScoreList[ScoreTableScript.ComboScoreList.Length - 1].ComboDealy;
		}
		else
		{		
			fDealy = ScoreTableScript.ComboScoreList[nCombo].ComboDealy;
		}
		
		return fDealy;
	}
	
	public int CurrentLevelExp()
	{
		int nLevel = MainRootScript.CurrentLevel;
		return ScoreTableScript.LevelExpList[nLevel].LevelExp;
	}

	public float CurrentLevelExpBonus()
	{
		int nLevel = MainRootScript.CurrentLevel;
		return ScoreTableScript.LevelExpList[nLevel].PercentBonus;				
	}
	
	//레벨 테이블에서 지정한 레벨의 경험치를 구해낸다
	public int PrevLevelExp(int nLevel) 
	{
		return ScoreTableScript.LevelExpList[nLevel].LevelExp;
	}
	
	/// <summary>
	/// Adds the experience of the current level and of the level before it, so CurrentLevel must be
	/// at least 1.
	/// </summary>
	public int OneLevelAddExp()
	{
		int nLevel = MainRootScript.CurrentLevel;
		return ScoreTableScript.LevelExpList[nLevel].LevelExp + ScoreTableScript.LevelExpList[nLevel - 1].LevelExp;				
	}	
	
	public float CurrentBonusPercent()
	{
		return ScoreTableScript.LevelExpList[MainRootScript.CurrentLevel].PercentBonus;
	}

	/// <summary>
	/// Experience is a thousandth of the score, clamped and then doubled when the upgrade is on.
	/// For example, a score of 12000 gives 12, which is raised to 40. A score of 900000 gives 900,
	/// which is capped at 650, or 1300 with the upgrade. A score of zero stays zero.
	/// </summary>
	public int GetAddExp()
	{
		int MyGameScore = MainRootScript.CurrentScore;
		
		float fScore = (float)MyGameScore * 0.001f;
		
		if(fScore > 0 && fScore < 40)
		{
			fScore = 40;
		}
		
		if(fScore >= 650)
		{
			fScore = 650;
		}
		
		if(PuzzleManagerScript.ExpUpgradeEnable == 1)
		{
			fScore *= 2;	
		}
		
		return (int)fScore;
	}

	/// <summary>
	/// The attendance counts 1 to 7 map to fixed gold amounts; any other count earns 0.
	/// </summary>
	public int EarnGoldbyAttendance(int nAttendanceCount)
	{
		int nGold = 0;
		
		switch(nAttendanceCount)
		{
			case 1: { nGold = 300; } break;
			case 2: { nGold = 400; } break;
			case 3: { nGold = 450; } break;
			case 4: { nGold = 500; } break;
			case 5: { nGold = 550; } break;
			case 6: { nGold = 600; } break;
			case 7: { nGold = 700; } break;
		}
		
		return nGold;
	}

	public void SetUserScore(int nScore)
	{
		//순위표 스코어 갱신
		if(ScoreTableScript.dicScoreTableList.ContainsKey(MainRootScript.UniqueName))
		{
			stUserScoreTable stUserScore = ScoreTableScript.dicScoreTableList[MainRootScript.UniqueName];
			stUserScore.TotalScore = nScore;
		}	
		
		if(ScoreTableScript.dicFriendTableList.ContainsKey(MainRootScript.UniqueName))
		{
			stUserScoreTable stUserFriendScore = ScoreTableScript.dicFriendTableList[MainRootScript.UniqueName];
			stUserFriendScore.TotalScore = nScore;
		}
		
		// The flag is set even when neither table has an entry for this player.
		RankChange = true;
	}
}
