/*
 * Shows last week's ranking, either the group list or the friend list, as rows inside a draggable
 * panel. SetLastRankPage looks up the tab sprites and the container objects, then calls SetRank.
 * SetRank turns the chosen score table into TotalUserRankObjectList with fixed row positions,
 * creates the first 20 rows and sets bRankLoading. From then on Update calls UpdateRankList every
 * frame, which creates and destroys rows ten at a time as the panel scrolls, so only about 20 rows
 * exist at once. The tab clicks flip bRankType and rebuild through DestroyRank then SetRank.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILastWeek : MonoBehaviour {
	// Link Main root Script
	private MainRoot MainRootScript;
	
	// Link GameData Manager Script
	private GameDataManager DataManagerScript;
	
	// Link Score Table Script
	private UserScoreTableScript ScoreTableScript;
	
	// Link GameGUI Manager Script
	private GameGUIManager GUIManagerScript;
	
	/// <summary>
	/// Cloned once for each visible row; the clone must carry a UIUserRank component, because every
	/// creation path uses it without a null check.
	/// </summary>
	public GameObject UserRankPrefab;
		
	// Draggable Object
	public UIDraggablePanel DragPanel;
	
	/// <summary>
	/// Parent of every row object, found in SetLastRankPage; it must be set before SetRank runs.
	/// </summary>
	private GameObject DragLastWeekUIObject;
	
	/// <summary>
	/// The popup root that OnLastWeekClick scales down to zero before the popup is removed.
	/// </summary>
	private GameObject LastWeekPopupObject;
	
	// 랭킹 리스트 타이틀 스프라이트
	private UISprite LastGroupTitleSprite;
	/// <summary>
	/// These five sprites are found by name in SetLastRankPage and cleared in DestroyLastRankPage;
	/// SetRank uses them without checks, so it must only run between those two calls.
	/// </summary>
	private UISprite LastGroupTitleStarSprite;
	private UISprite LastGroupBackSprite;
	private UISprite LastWeekAllSprite;
	private UISprite LastWeekFriendSprite;
	
	// 유저 리스트 변수
	private int nCurrentListPos = 0;
	/// <summary>
	/// Gates Update: true from the end of SetRank until DestroyRank, so rows are paged only while a
	/// list is built.
	/// </summary>
	private bool bRankLoading = false;
	/// <summary>
	/// Chooses the source list, the clip range, the first row's y and which tab sprite is lit;
	/// SetLastRankPage does not reset it, so the last chosen tab carries over to the next opening.
	/// </summary>
	private bool bRankType = true; // true는 전체 친구, false는 친구친구 상태
	
	// 유저 리스트 컨테이너
	private Dictionary<int, GameObject> CurrentUserRankObjectList = new Dictionary<int, GameObject>(); // 리스트를 보여주고 있는 오브젝트 컨테이너
	/// <summary>
	/// One entry per ranked user in display order; an entry's index is also its key in
	/// CurrentUserRankObjectList and the row's nCurrentPosition.
	/// </summary>
	private List<RankObjectData> TotalUserRankObjectList = new List<RankObjectData>(); // 전체 리스트
	
	void Start()
	{
		// Get Mainroot Data
		GameObject MainRoot = GameObject.Find("MainRoot");
		// GameObject.Find returns null when no active object has the name, so each GetComponent
		// here needs the named object in the scene at Start.
		MainRootScript = MainRoot.GetComponent<MainRoot>();
		
		GameObject GUIManager = GameObject.Find("BugerpangGUIManager");
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager>();
		
		// 유저 기록 관련 스크립트 Load
		GameObject DataManager = GameObject.Find("GameDataManager");
		DataManagerScript = DataManager.GetComponent<GameDataManager>();
		// The score table component sits on the same GameDataManager object as the data manager.
		ScoreTableScript = DataManager.GetComponent<UserScoreTableScript>();
	}
	
	void Update()
	{
		if(bRankLoading == true)
		{
			UpdateRankList();
		}
	}
	
	private void UpdateRankList()
	{
		// The casts truncate toward zero, so the page is 0 for any y between -740 and 740, and y =
		// 1500 gives page 2.
		int TempListPos = (int)(DragPanel.transform.localPosition.y / 740.0f);
	
		// nCurrentListPos moves by one step per call, so a jump of several pages is caught up one
		// page per frame.
		if(TempListPos != nCurrentListPos)
		{
			if(TempListPos < 0)
				return;
			
			if(TempListPos > nCurrentListPos)
			{
				// Forward step, traced: going to page 1 gives rows 20..29 to add and 0..9 to
				// remove, turning the window 0..19 into 10..29; page 2 adds 30..39 and removes
				// 10..19.
				nCurrentListPos++;
			
				// 10개씩 한꺼번에 넣는다.
				int nTotalCount = 20 + (nCurrentListPos-1)*10;
				int nAddCount = nTotalCount + 10;
				
				int nDelCount = (nCurrentListPos-1)*10;
				int nDelTotalCount = nDelCount + 10;
				
				if(nDelCount < 0)
				{
					nDelCount = 0;
				}
				
				// At the end of the list the add range is cut to the list size, and nDelTotalCount
				// = 0 empties the delete loop, so the top rows stay. With 25 entries, page 1 adds
				// 20..24 and keeps 0..19.
				if(nAddCount > TotalUserRankObjectList.Count)
				{
					nAddCount = TotalUserRankObjectList.Count;
					nDelTotalCount = 0;
				}
				
				Vector3 ObjectScale = new Vector3(1.0f, 1.0f, 1.0f);				
				
				for(int i = nTotalCount; i < nAddCount; i++)
				{
					// Skips indexes that already have a row, since Dictionary.Add throws on a
					// duplicate key; rows kept by the end-of-list rule would otherwise be created
					// twice.
					if(!CurrentUserRankObjectList.ContainsKey(i))
					{
						Vector3 ListPos = TotalUserRankObjectList[i].ListPos;
						
						GameObject UserRankObj = (GameObject)GameObject.Instantiate(UserRankPrefab);
						UserRankObj.transform.parent = DragLastWeekUIObject.transform;
						UserRankObj.transform.localScale = ObjectScale;
						UserRankObj.transform.localPosition = ListPos;
						
						UIUserRank UserRankScript = UserRankObj.GetComponent<UIUserRank>();
						
						// Links the new row into the shared score table found by account ID, as
						// well as into this list's own entry; the indexer throws if the ID is
						// missing from dicScoreTableList.
						ScoreTableScript.dicScoreTableList[TotalUserRankObjectList[i].ScoreTable.userAccountID].UIUserRankScript = UserRankScript;
						TotalUserRankObjectList[i].ScoreTable.UIUserRankScript = UserRankScript;
						UserRankScript.UserScoreInfo = TotalUserRankObjectList[i].ScoreTable;
						UserRankScript.bLastWeekScore = true;
						UserRankScript.nCurrentPosition = i;
						
						CurrentUserRankObjectList.Add(i, UserRankObj); // 현재 리스트에 추가한다.
					}
				}
				
				for(int i = nDelCount; i < nDelTotalCount; i++)
				{
					if(CurrentUserRankObjectList.ContainsKey(i))
					{
						UIUserRank UserRankScript = CurrentUserRankObjectList[i].GetComponent<UIUserRank>();
						// Release is called on the row script before its object is destroyed;
						// Destroy itself takes effect at the end of the frame.
						UserRankScript.Release();
						Object.Destroy(CurrentUserRankObjectList[i]);
						CurrentUserRankObjectList[i] = null;
						// Removing here is allowed because the loop counts over indexes rather
						// than enumerating the dictionary.
						CurrentUserRankObjectList.Remove(i); // 현재 리스트에서 제거한다.
					}
				}
			}
			else if(TempListPos < nCurrentListPos)
			{
				// Backward step, traced: going from page 2 to page 1 adds 10..19 and removes
				// 30..39, turning the window 20..39 into 10..29; going to page 0 adds 0..9 and
				// removes 20..29.
				nCurrentListPos--;
				
				int nTotalCount = nCurrentListPos*10;
				int nAddCount = nTotalCount + 10;
				
				if(nTotalCount < 0)
				{
					nTotalCount = 0;
				}
				
				if(nAddCount > TotalUserRankObjectList.Count)
				{
					nAddCount = TotalUserRankObjectList.Count;
				}
				
				int nDelCount = 20 + nCurrentListPos*10;
				int nDelTotalCount = nDelCount + 10;
				
				// With 25 entries, moving back to page 0 removes 20..29; indexes with no row are
				// skipped by the ContainsKey check below.
				if(nDelCount > TotalUserRankObjectList.Count)
				{
					nDelCount = TotalUserRankObjectList.Count;
				}
				
				Vector3 ObjectScale = new Vector3(1.0f, 1.0f, 1.0f);
				
				for(int i = nTotalCount; i < nAddCount; i++)
				{
					// Rows may already be present, for instance after the end-of-list rule kept
					// them, so creation is skipped for those indexes.
					if(!CurrentUserRankObjectList.ContainsKey(i))
					{
						Vector3 ListPos = TotalUserRankObjectList[i].ListPos;
						
						GameObject UserRankObj = (GameObject)GameObject.Instantiate(UserRankPrefab);
						UserRankObj.transform.parent = DragLastWeekUIObject.transform;
						UserRankObj.transform.localScale = ObjectScale;
						UserRankObj.transform.localPosition = ListPos;
						
						UIUserRank UserRankScript = UserRankObj.GetComponent<UIUserRank>();
						ScoreTableScript.dicScoreTableList[TotalUserRankObjectList[i].ScoreTable.userAccountID].UIUserRankScript = UserRankScript;
						TotalUserRankObjectList[i].ScoreTable.UIUserRankScript = UserRankScript;
						UserRankScript.UserScoreInfo = TotalUserRankObjectList[i].ScoreTable;
						UserRankScript.bLastWeekScore = true;
						UserRankScript.nCurrentPosition = i;
						
						CurrentUserRankObjectList.Add(i, UserRankObj); // 현재 리스트에 추가한다.
					}
				}
				
				for(int i = nDelCount; i < nDelTotalCount; i++)
				{
					if(CurrentUserRankObjectList.ContainsKey(i))
					{
						UIUserRank UserRankScript = CurrentUserRankObjectList[i].GetComponent<UIUserRank>();
						UserRankScript.Release();
						Object.Destroy(CurrentUserRankObjectList[i]);
						CurrentUserRankObjectList[i] = null;
						CurrentUserRankObjectList.Remove(i); // 현재 리스트에서 제거한다.
					}
				}
			}
		}
	}
	
	public void SetRank()
	{
		// Unity's bool test on the panel is false for a missing or destroyed object. Resetting the
		// panel to y 0 matches setting nCurrentListPos back to 0 below.
		if(DragPanel)
		{
			// DragPanel Pos 초기화
			DragPanel.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f); // Position Init
			
			// DragPanel 범위를 조정한다.
			if(bRankType)
				DragPanel.panel.clipRange = new Vector4(0.0f, -45.0f, 390.0f, 355.0f); // 전체 보기일 경우 Position
			else
				DragPanel.panel.clipRange = new Vector4(0.0f, -25.0f, 390.0f, 380.0f); // 친구 보기일 경우 Position
		}
		
		// 메뉴에 따른 스프라이트 셋팅
		if(bRankType)
		{
			// The group title, star and back sprites show only in the group view, which is also
			// why that view has a smaller clip area.
			LastGroupTitleSprite.enabled = true;
			LastGroupTitleStarSprite.enabled = true;
			LastGroupBackSprite.enabled = true;
			LastWeekAllSprite.spriteName = "allrank_tab_on";
			LastWeekFriendSprite.spriteName = "friendrank_tab";
		}
		else
		{
			LastGroupTitleSprite.enabled = false;
			LastGroupTitleStarSprite.enabled = false;
			LastGroupBackSprite.enabled = false;
			LastWeekAllSprite.spriteName = "allrank_tab";
			LastWeekFriendSprite.spriteName = "friendrank_tab_on";
		}
		
		// Resizes each tab to the pixel size of its newly set sprite.
		LastWeekAllSprite.MakePixelPerfect();
		LastWeekFriendSprite.MakePixelPerfect();
		
		// The first row's y: 98 in the group view, below the title, and 130 in the friend view.
		// Each later row sits 70 lower, so group entry 3 is at 98 - 3*70 = -112.
		float LocalPosY = 130.0f;
		if(bRankType)
			LocalPosY = 98.0f;
		
		Vector3 ObjectScale = new Vector3(1.0f, 1.0f, 1.0f);		
		nCurrentListPos = 0;
		TotalUserRankObjectList.Clear();
		
		// Destroy Object
		foreach(KeyValuePair<int, GameObject> List in CurrentUserRankObjectList)
		{
			GameObject Object = List.Value;
			UIUserRank UserRankScript = Object.GetComponent<UIUserRank>();
			
			if(UserRankScript != null)
			{
				UserRankScript.Release();
			}
			
			// Clear runs only after the loop, since changing a dictionary while a foreach walks it
			// throws.
			Destroy(Object);
			Object = null;
		}
		CurrentUserRankObjectList.Clear();
		
		if(bRankType)
		{
			int nLastWeekCount = ScoreTableScript.GroupRankLastWeekScoreTableList.Count;
			for(int i = 0; i < nLastWeekCount; i++)
			{
				RankObjectData tempObjectData = new RankObjectData();
				tempObjectData.nListID = i;
				tempObjectData.ListPos = new Vector3(0.0f, LocalPosY, 0.0f);
				tempObjectData.ScoreTable = ScoreTableScript.GroupRankLastWeekScoreTableList[i];
				TotalUserRankObjectList.Add(tempObjectData); // 전체 리스트에 Add
				
				LocalPosY -= 70.0f;
			}
		}
		else
		{
			int nLastWeekCount = ScoreTableScript.FriendLastWeekScoreTableList.Count;
			for(int i = 0; i < nLastWeekCount; i++)
			{
				RankObjectData tempObjectData = new RankObjectData();
				tempObjectData.nListID = i;
				tempObjectData.ListPos = new Vector3(0.0f, LocalPosY, 0.0f);
				tempObjectData.ScoreTable = ScoreTableScript.FriendLastWeekScoreTableList[i];
				TotalUserRankObjectList.Add(tempObjectData); // 전체 리스트에 Add
				
				LocalPosY -= 70.0f;
			}
		}
		
		// 유저 리스트를 셋팅한다.
		SetGUIRankList();

		// Set last, so Update pages only over rows that SetGUIRankList has already created.
		bRankLoading = true; // 로딩 시작; Update에서 GUI 업데이트함;
	}
	
	/// <summary>
	/// Creates rows for indexes 0..19 at most, the window UpdateRankList expects at page 0. It adds
	/// with Dictionary.Add, so CurrentUserRankObjectList must be empty first, as SetRank ensures.
	/// </summary>
	public void SetGUIRankList()
	{
		Vector3 ObjectScale = new Vector3(1.0f, 1.0f, 1.0f);
		if(TotalUserRankObjectList.Count > 0)
		{
			int TempCount = TotalUserRankObjectList.Count;
			for(int i = 0; i < TempCount; i++)
			{
				Vector3 ListPos = TotalUserRankObjectList[i].ListPos;
				
				GameObject UserRankObj = (GameObject)GameObject.Instantiate(UserRankPrefab);
				UserRankObj.transform.parent = DragLastWeekUIObject.transform;
				UserRankObj.transform.localScale = ObjectScale;
				UserRankObj.transform.localPosition = ListPos;
				
				UIUserRank UserRankScript = UserRankObj.GetComponent<UIUserRank>();
				ScoreTableScript.dicScoreTableList[TotalUserRankObjectList[i].ScoreTable.userAccountID].UIUserRankScript = UserRankScript;
				TotalUserRankObjectList[i].ScoreTable.UIUserRankScript = UserRankScript;
				UserRankScript.UserScoreInfo = TotalUserRankObjectList[i].ScoreTable;
				UserRankScript.bLastWeekScore = true;
				UserRankScript.nCurrentPosition = i;
				
				CurrentUserRankObjectList.Add(i, UserRankObj); // 현재 리스트에 추가한다.
				
				// The break follows the twentieth row (i = 19); shorter lists end when the loop
				// runs out.
				if(i >= 19)
				{
					break;
				}
			}
		}
	}
	
	public void DestroyRank()
	{
		// 스크립트 중지
		bRankLoading = false;
		
		if(DragPanel)
		{
			// Stops the panel's spring motion before the position reset, so it stays at the
			// origin.
			DragPanel.DisableSpring(); // 트윈 중지
			DragPanel.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f); // DragPanel Pos 초기화
		}
		
		// 변수 초기화
		nCurrentListPos = 0;
		TotalUserRankObjectList.Clear();
		
		// Destroy Object
		foreach(KeyValuePair<int, GameObject> List in CurrentUserRankObjectList)
		{
			GameObject Object = List.Value;
			UIUserRank UserRankScript = Object.GetComponent<UIUserRank>();
			
			if(UserRankScript != null)
			{
				UserRankScript.Release();
			}
			
			Destroy(Object);
			Object = null;
		}
		CurrentUserRankObjectList.Clear();
	}
	
	public void OnRankAllClick()
	{
		// Button Sound
		GameObject GUISoundObject = GameObject.Find("GUISound");
		GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
		GUISoundScript.UIButtonSound();
		
		// Clicking the tab that is already active only plays the sound; a switch tears the list
		// down and rebuilds it from the other source.
		if(bRankType == false)
		{
			bRankType = true;
			DestroyRank();
			SetRank();
		}
	}
	
	public void OnRankFriendClick()
	{
		// Button Sound
		GameObject GUISoundObject = GameObject.Find("GUISound");
		GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
		GUISoundScript.UIButtonSound();
		
		if(bRankType == true)
		{
			bRankType = false;
			DestroyRank();
			SetRank();
		}
	}
	
	public void OnLastWeekClick()
	{
		// Scales the popup's X and Y to zero over 0.15 s; when the tween finishes it calls
		// OnDestroyLastWeek on this object by name, so that string must match the method.
		TweenScale Tween = TweenScale.Begin(LastWeekPopupObject, 0.15f, new Vector3(0.0f, 0.0f, 1.0f));
		Tween.method = UITweener.Method.EaseOut;
		Tween.eventReceiver = gameObject;
        Tween.callWhenFinished = "OnDestroyLastWeek";
	}
	
	public void OnDestroyLastWeek()
	{
		GUIManagerScript.OnDestroyLastWeekPopup();
	}
	
	/// <summary>
	/// Throws if no active object has the given name.
	/// </summary>
	UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject DataObject = GameObject.Find(ObjectName);
		return DataObject.GetComponent<UISprite>();
	}
	
	UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject DataObject = GameObject.Find(ObjectName);
		return DataObject.GetComponent<UILabel>();
	}
	
	// 스프라이트 오브젝트를 해제한다.
	public void DestroyLastRankPage()
	{
		// After this the sprite fields are null, so SetRank must not run again until
		// SetLastRankPage has found them again.
		DestroyRank();
		
		LastGroupTitleSprite = null;
		LastGroupTitleStarSprite = null;
		LastGroupBackSprite = null;
		LastWeekAllSprite = null;
		LastWeekFriendSprite = null;
	}
	
	public void SetLastRankPage()
	{
		// 스프라이트를 초기화한다.
		LastGroupTitleSprite = GetSpriteObjectComponent("LastGroupTitleSprite");
		LastGroupTitleStarSprite = GetSpriteObjectComponent("LastGroupTitleStarSprite");
		LastGroupBackSprite = GetSpriteObjectComponent("LastGroupBackSprite");
		LastWeekAllSprite = GetSpriteObjectComponent("LastWeekAllSprite");
		LastWeekFriendSprite = GetSpriteObjectComponent("LastWeekFriendSprite");
		
		// Both tabs are first set to off, then only the active one is switched on.
		LastWeekAllSprite.spriteName = "allrank_tab";
		LastWeekFriendSprite.spriteName = "friendrank_tab";
		
		// 두 버튼 모두 Down일 경우는 없고, 둘 중 1개는 Down 상태이다.
		if(bRankType == true)
		{
			LastWeekAllSprite.spriteName = "allrank_tab_on";
		}
		else
		{
			LastWeekFriendSprite.spriteName = "friendrank_tab_on";
		}
		
		LastWeekAllSprite.MakePixelPerfect();
		LastWeekFriendSprite.MakePixelPerfect();
		// Enables the tabs' colliders and sprites so both can be seen and clicked.
		LastWeekAllSprite.collider.enabled = true;
		LastWeekAllSprite.enabled = true;
		LastWeekFriendSprite.collider.enabled = true;
		LastWeekFriendSprite.enabled = true;
		
		// 유저 리스트 관련 오브젝트 로드
		DragLastWeekUIObject = GameObject.Find("DragLastWeekUIObject");
		LastWeekPopupObject = GameObject.Find("LastWeekPopupObject");
		
		SetRank();
	}
}
