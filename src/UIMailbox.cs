/*
 * Shows the mailbox of received gifts as one row per entry in the shared mailbox table.
 * SetMailboxPage finds the row container, sets bLoading and builds the rows. MailboxAddHeart
 * removes one row, grants its reward locally, then starts a request that deletes the message on
 * the server; when it returns, that entry is dropped from the table and all rows are rebuilt.
 * AllTakeHeart grants every entry's reward at once and hands the rest to a query popup. bLoading
 * and InviteID are the state that connects these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMailbox : MonoBehaviour {
	// Link Main root Script
	private MainRoot MainRootScript;
	
	// Link GameGUI Manager Script
	private GameGUIManager GUIManagerScript;
	
	// Link GameData Manager Script
	private GameDataManager DataManagerScript;
	
	// Link Start Rank GUI Script
	private UIStartRank UIStartRankScript;
	
	// Link Friend Message Manager Script
	private UserHeartMessageTableScript HeartMessageTableScript;

	/// <summary>
	/// Handoff from MailboxAddHeart to SetUserSendMessageQuery. StartCoroutine runs the body up to
	/// its first yield at once, so the copy is taken before a later claim can overwrite the field.
	/// </summary>
	private long InviteID;
	
	// Draggable Object
	private UIDraggablePanel MailboxDragPanel;

	/// <summary>
	/// Parent for the message rows, found in SetMailboxPage and cleared in DestroyMailboxPage.
	/// </summary>
	private GameObject HeartMessageObject;
	
	// 메세지 오브젝트
	public GameObject HeartMessagePrefab;
	
	// 메일박스 대기중 플래그
	public bool bLoading = false;
	
	// 친구 도움 하트 리스트 컨테이너
	private Dictionary<int, GameObject> CurrentHeartMessageList = new Dictionary<int, GameObject>(); // 리스트를 보여주고 있는 오브젝트 컨테이너
	
	/// <summary>
	/// Holds the count XORed with MainRootScript.KeyCode and never the plain value; the property
	/// below does both directions.
	/// </summary>
	private int nHeartMessageCount;
	
	/// <summary>
	/// XOR undoes itself: setting 3 with KeyCode 5 stores 6, and reading gives 6 ^ 5 = 3. KeyCode
	/// must stay the same between set and get, and before any set the getter returns KeyCode
	/// itself.
	/// </summary>
	public int HeartMessageCount
	{
		get
		{
			int Temp = nHeartMessageCount ^ MainRootScript.KeyCode;
			return Temp;
		}
		set
		{
			nHeartMessageCount = value ^ MainRootScript.KeyCode;
		}
	}
	
	void Start()
	{
		// Get HeartMessageTable Data
		GameObject DataManagerObject = GameObject.Find("GameDataManager");
		HeartMessageTableScript = DataManagerObject.GetComponent<UserHeartMessageTableScript>();	
		
		// 메인루트 스크립트를 가져온다.
		GameObject MainRootObject = GameObject.Find("MainRoot");
		MainRootScript = MainRootObject.GetComponent<MainRoot>();
		
		// Find Link Script
		GameObject GameDataManagerObject = GameObject.Find("GameDataManager");
		DataManagerScript = GameDataManagerObject.GetComponent<GameDataManager>();
		
		GameObject GUIManagerObject = GameObject.Find("BugerpangGUIManager");
		GUIManagerScript = GUIManagerObject.GetComponent<GameGUIManager>();
		
		GameObject StartRankObject = GameObject.Find("StartRankGUI");
		UIStartRankScript = StartRankObject.GetComponent<UIStartRank>();
	}
	
	/// <summary>
	/// nPos is the row's MessagePos from SetMailbox, so it matches a key in
	/// CurrentHeartMessageList. An unknown nPos does nothing. For invite type 3 the reward is the
	/// first positive value in the order cash, gold, coin, and otherwise one heart.
	/// </summary>
	public void MailboxAddHeart(int nPos, long nInviteID, int GiftType, int InviteType)
	{
		if(CurrentHeartMessageList.ContainsKey(nPos))
		{
			GameObject Object = CurrentHeartMessageList[nPos];
			MailboxAddHeart HeartScript = Object.GetComponent<MailboxAddHeart>();
			HeartScript.Release();
			Destroy(Object);
			Object = null;
			CurrentHeartMessageList.Remove(nPos); // 리스트에서 하트 제거
			
			// 리워드 처리
			if(InviteType == 3)
			{
				// 현금 보상
				if(HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftCash > 0)
				{
					MainRootScript.TotalCash += HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftCash;
					
					// Server Query
					InviteID = nInviteID;
					GUIManagerScript.OpenGiftQueryPopup(0, HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftCash);
					StartCoroutine(SetUserSendMessageQuery());
				}
				// 골드 보상
				else if(HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftGold > 0)
				{
					MainRootScript.TotalGold += HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftGold;
					
					// Server Query
					InviteID = nInviteID;
					GUIManagerScript.OpenGiftQueryPopup(1, HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftGold);
					StartCoroutine(SetUserSendMessageQuery());
				}
				// 코인 보상
				else if(HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftCoin > 0)
				{
					int TempVal = MainRootScript.TotalHeart;
					TempVal += HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftCoin;
					MainRootScript.TotalHeart = TempVal;
					
					// Server Query
					InviteID = nInviteID;
					GUIManagerScript.OpenGiftQueryPopup(2, HeartMessageTableScript.dicMailboxTableList[nInviteID].GiftCoin);
					StartCoroutine(SetUserSendMessageQuery());
					
					// 하트 갯수 업데이트
					UIStartRankScript.SetHeartSprite();
				}
				// 하트 1개 있는 기존 선물하기
				else
				{
					int TempVal = MainRootScript.TotalHeart;
					TempVal++;
					MainRootScript.TotalHeart = TempVal;
					
					// Server Query
					InviteID = nInviteID;
					GUIManagerScript.OpenGiftQueryPopup(2, 1);
					StartCoroutine(SetUserSendMessageQuery());
					
					// 하트 갯수 업데이트
					UIStartRankScript.SetHeartSprite();
				}
			}
			// 캐쉬 선물 옵션
			else if(GiftType > 0)
			{
				// A gift with a cash type is passed to the GUI manager, and the mailbox entry is
				// still deleted on the server.
				GUIManagerScript.GetGiftCashQuery(GiftType);
				
				// MailBox에서 받은 메세지를 서버에서 지운다. 예약 명령
				InviteID = nInviteID;
				StartCoroutine(SetUserSendMessageQuery());
			}
			else
			{
				// 하트나 기타 영구선물들은 여기서 갱신
				int TempVal = MainRootScript.TotalHeart;
				TempVal++;
				MainRootScript.TotalHeart = TempVal;
				
				// 서버에 저장된 메세지를 삭제.
				InviteID = nInviteID;
				StartCoroutine(SetUserSendMessageQuery());
				GUIManagerScript.HeartQuery();
				
				UIStartRankScript.SetHeartSprite();
			}
		}
	}
	
	// 친구의 하트를 받은 경우 서버의 DB를 Update한다.
	public IEnumerator SetUserSendMessageQuery()
	{
		// Query 1
		long nInviteID = InviteID;
		string RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/selectupdatequerywrapper.php";
		WWWForm PostForm = new WWWForm();
		
		string query = string.Format("DELETE FROM BP_InviteFriendTableInfo WHERE InviteCountID={0}", nInviteID);
		
		PostForm.AddField("mswtype", "singlequery");
        PostForm.AddField("mswdatabase", "gamedb2012");
		PostForm.AddField("mswstatement", query);
		PostForm.AddField("mswdata", "n.d.");
		
		// Post the URL to the site and create a download object to get the result.
		WWW wwwRequest = new WWW(RemoteScriptUrl, PostForm);
		
		// The coroutine waits here for the request; the entry removal and the rebuild below happen
		// only once it has finished.
		yield return wwwRequest;

		if(wwwRequest.isDone)
		{
			// The entry may already be gone, so removal is guarded and the rebuild still happens.
			if(HeartMessageTableScript.dicMailboxTableList.ContainsKey(nInviteID) == true)
			{
				// 리워드를 얻은 후 맵에서 삭제한다.
				HeartMessageTableScript.dicMailboxTableList[nInviteID].Release();
				HeartMessageTableScript.dicMailboxTableList.Remove(nInviteID);
			}
			
			// 지워진 메세지를 해제한다.
			SetHeartMessageRelease();
			
			// 다시 메세지를 읽는다. 새로고침
			SetMailbox();
		}
	}
	
	// 한번에 선물 받기
	public void AllTakeHeart()
	{
		// Button Sound
		GameObject GUISoundObject = GameObject.Find("GUISound");
		GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
		GUISoundScript.UIButtonSound();
		
		// 현재 수신받은 선물이 없을 경우에는 메세지가 없다고 Message Popup을 보낸다.
		if(HeartMessageTableScript.dicMailboxTableList.Count <= 0)
		{
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, 
											  UIMessagePopup.PopupStyle.POPUP_OK, 
											  0, 0, "수신함에 메세지가 없습니다.");
			return;
		}
		
		// Grants only the local totals; no entry is removed here.
		foreach(KeyValuePair<long, UserMailboxTable> List in HeartMessageTableScript.dicMailboxTableList)
		{
			UserMailboxTable TempMailbox = List.Value;

			// Uses the same order as MailboxAddHeart: cash, then gold, then coin, and otherwise
			// one heart.
			if(TempMailbox.Invited == 3)
			{
				if(TempMailbox.GiftCash > 0)
				{
					MainRootScript.TotalCash += TempMailbox.GiftCash;
				}
				else if(TempMailbox.GiftGold > 0)
				{
					MainRootScript.TotalGold += TempMailbox.GiftGold;
				}
				else if(TempMailbox.GiftCoin > 0)
				{
					int TempVal = MainRootScript.TotalHeart;
					TempVal += TempMailbox.GiftCoin;
					MainRootScript.TotalHeart = TempVal;
				}
				else
				{
					int TempVal = MainRootScript.TotalHeart;
					TempVal++;
					MainRootScript.TotalHeart = TempVal;
				}
			}
			else if(TempMailbox.GiftCashType > 0)
			{
				// Types 1 to 4 each add their GiftCash value from the data manager and raise
				// PurchaseCash by a fixed amount: 1100, 5500, 11000 or 33000. Any other positive
				// type grants nothing.
				if(TempMailbox.GiftCashType == 1)
				{
					MainRootScript.TotalCash += DataManagerScript.GiftCash1;
					
					int TempGiftCash = MainRootScript.PurchaseCash + 1100;
					MainRootScript.PurchaseCash = TempGiftCash;
				}
				else if(TempMailbox.GiftCashType == 2)
				{
					MainRootScript.TotalCash += DataManagerScript.GiftCash2;
					
					int TempGiftCash = MainRootScript.PurchaseCash + 5500;
					MainRootScript.PurchaseCash = TempGiftCash;
				}
				else if(TempMailbox.GiftCashType == 3)
				{
					MainRootScript.TotalCash += DataManagerScript.GiftCash3;
					
					int TempGiftCash = MainRootScript.PurchaseCash + 11000;
					MainRootScript.PurchaseCash = TempGiftCash;
				}
				else if(TempMailbox.GiftCashType == 4)
				{
					MainRootScript.TotalCash += DataManagerScript.GiftCash4;
					
					int TempGiftCash = MainRootScript.PurchaseCash + 33000;
					MainRootScript.PurchaseCash = TempGiftCash;
				}
			}
			else
			{
				int TempVal = MainRootScript.TotalHeart;
				TempVal++;
				MainRootScript.TotalHeart = TempVal;
			}
		}
		
		// The follow-up for the whole batch is handed to the query popup under the
		// MailboxAllAddHeart flag.
		GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.MailboxAllAddHeart);
		
		UIStartRankScript.SetHeartSprite();
	}
	
	public void SetHeartMessageRelease()
	{
		// 나온 하트를 제거한다.
		foreach(KeyValuePair<int, GameObject> itemFind in CurrentHeartMessageList)
		{
			GameObject Object = itemFind.Value;
			MailboxAddHeart HeartScript = Object.GetComponent<MailboxAddHeart>();
			HeartScript.Release();
			Destroy(Object);
			Object = null;
		}
		// Clear comes after the loop, since changing a dictionary during foreach throws.
		CurrentHeartMessageList.Clear(); // 리스트 비우기(GUI)
	}
	
	private void ResetHeartObjectPosition()
	{

	}
	
	public void DestroyMailboxPage()
	{
		// 나온 하트를 제거한다.
		foreach(KeyValuePair<int, GameObject> itemFind in CurrentHeartMessageList)
		{
			GameObject Object = itemFind.Value;
			MailboxAddHeart HeartScript = Object.GetComponent<MailboxAddHeart>();
			HeartScript.Release();
			Destroy(Object);
			Object = null;
		}
		CurrentHeartMessageList.Clear(); // 리스트 비우기(GUI)
		
		// Hides the start screen's MainMoreBurgerSprite when it exists.
		if(UIStartRankScript.MainMoreBurgerSprite != null)
		{
			UIStartRankScript.MainMoreBurgerSprite.enabled = false;
		}
		
		HeartMessageObject = null;
		
		// Clearing bLoading makes a later SetMailbox call from a pending request return without
		// building rows.
		bLoading = false;
	}
	
	public void SetMailbox()
	{
		if(bLoading == false)
			return;
		
		// The first row is at y 175 and each next row is 74 lower, so the third row sits at 175 -
		// 2*74 = 27. Rows follow the dictionary's enumeration order.
		float size = 175.0f;
		Vector3 TempScale = new Vector3(1.0f, 1.0f, 1.0f);
		if(HeartMessageTableScript.dicMailboxTableList.Count > 0)
		{
			int nTempCount = 0;
			foreach(KeyValuePair<long, UserMailboxTable> List in HeartMessageTableScript.dicMailboxTableList)
			{
				Vector3 TempPos = new Vector3(0.0f, size, 0.0f);
			
				// Create Heart Message Object
				GameObject MailboxObject = (GameObject)GameObject.Instantiate(HeartMessagePrefab);
				MailboxObject.transform.parent = HeartMessageObject.transform;
				MailboxObject.transform.localScale = TempScale;
				MailboxObject.transform.localPosition = TempPos;
				MailboxAddHeart HeartScript = MailboxObject.GetComponent<MailboxAddHeart>();
				// The row index becomes MessagePos and also the key below; MailboxAddHeart later
				// receives it as nPos.
				HeartScript.MessagePos = nTempCount;
				HeartScript.bTestHeart = false;
				HeartScript.GiftCashType = List.Value.GiftCashType;
				List.Value.UIMailboxHeartScript = HeartScript;
				HeartScript.UserTableInfo = List.Value;
				HeartScript.InviteCountID = List.Key;
				size -= 74.0f;
				
				// Dictionary.Add throws on a duplicate key, so the row list must be empty before
				// each build, as SetHeartMessageRelease and DestroyMailboxPage leave it.
				CurrentHeartMessageList.Add(nTempCount, MailboxObject); // 현재 리스트에 추가한다.
				nTempCount++;
			}
		}
	}
	
	public void SetMailboxPage()
	{
		// The container must be found before bLoading is set and SetMailbox parents rows to it.
		HeartMessageObject = GameObject.Find("DragUIObject");
		bLoading = true;
		SetMailbox();
	}
}
