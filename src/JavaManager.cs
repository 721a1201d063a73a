/*
 * Receives string messages sent from the Android side by method name and turns them into game
 * actions. Start caches MainRoot, the GUI screens and the data tables by GameObject name, so each
 * handler relies on Start having run. The startup handlers step MainRoot through its scene states:
 * StartGameMessage leads either straight to database connection or through user info, friend
 * ranking and friend invite lists before reaching ConnectDatabaseScene. Other handlers update
 * friend and score table entries with invite and message results, and route purchase completions
 * to the upgrade, gift or cash shop screen by product code.
 */
using System;
using UnityEngine;

public class JavaManager : MonoBehaviour {

	private MainRoot MainRootScript;
	private GameGUIManager GUIManagerScript;
	private GameDataManager DataManagerScript;
	private SqlTableEditor SqlTableScript;
	private UIConnect UIConnectScript;
	private UICashBuy UICashBuyScript;
	private UIUpgrade UIUpgradeScript;
	private UIMyInfo UIProfileScript;
	private UIGiftPopup UIGiftScript;
	private UserScoreTableScript ScoreTableScript;
	private UserFriendTableScript FriendTableScript;
	private ProfileImageListScript ImageListScript;

	
	void Start () {
		GameObject gobjMainRoot = GameObject.Find("MainRoot");
		MainRootScript = gobjMainRoot.GetComponent<MainRoot>();
		SqlTableScript = gobjMainRoot.GetComponent<SqlTableEditor>();
		
		GameObject gobjConnectGUI = GameObject.Find("ConnectGUI");
		UIConnectScript = gobjConnectGUI.GetComponent<UIConnect>();
		
		GameObject gobjDataManager = GameObject.Find("GameDataManager");
		DataManagerScript = gobjDataManager.GetComponent<GameDataManager>();
		ScoreTableScript = gobjDataManager.GetComponent<UserScoreTableScript>();
		FriendTableScript = gobjDataManager.GetComponent<UserFriendTableScript>();
		ImageListScript = gobjDataManager.GetComponent<ProfileImageListScript>();
		
		GameObject gobjGUIManager = GameObject.Find("BugerpangGUIManager");
		GUIManagerScript = gobjGUIManager.GetComponent<GameGUIManager>();

		GameObject gobjCashBuyGUI = GameObject.Find("CashBuyGUI");
		UICashBuyScript = gobjCashBuyGUI.GetComponent<UICashBuy>();
		
		GameObject UpgradeGUIObj = GameObject.Find("UpgradeGUI");
		UIUpgradeScript = UpgradeGUIObj.GetComponent<UIUpgrade>();
		
		GameObject gobjProfileGUI = GameObject.Find("MyInfoGUI");
		UIProfileScript = gobjProfileGUI.GetComponent<UIMyInfo>();
		
		GameObject gobjGiftGUI = GameObject.Find("GiftGUI");
		UIGiftScript = gobjGiftGUI.GetComponent<UIGiftPopup>();
	}
	
	//----------------------------- SendMessage from Android To Unity3D  -------------------------------
	public void DisableGameCenterMessage(string message){
		// Both roots are released before the scene state is set to None.
		MainRootScript.Release();
		GUIManagerScript.Release();
		MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.None);
	}
	public void ReStartGameMessage(string message){
		MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.StartLoadingScene);
	}
	public void StartGameMessage(string message){
		// "0" is the only value that skips the user-info request; any other string is treated as a
		// Game Center start.
		if(message == "0"){
			MainRootScript.bGameCenterUser = false;
			MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.ConnectDatabaseScene);
		}else{						// Game Center
			MainRootScript.bGameCenterUser = true;
			MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.RequestUserInfo);
			MainRootScript.StartUserInfo();
		}
	}
	public void UserInfoMessage(string message){
		// Replies arriving in any other scene state are dropped, so a late or repeated reply
		// cannot restart the friend request chain.
		if(MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.RequestUserInfo){
			MainRootScript.SetUserInfo(message);
			MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.RequestFriend);
			MainRootScript.StartRequestFriend();
		}
	}
	public void FriendRankMessage(string message){
		// A message of zero or one character carries no data and is skipped, but the scene still
		// advances to the invite step.
		if(message.Length > 1){
			ScoreTableScript.SetFriendScoreInfo(message);
		}
		MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.InviteTargetFriend);
		MainRootScript.StartInviteFriend();
	}
	public void FriendInviteListMessage(string message){
		if(message.Length > 1){
			FriendTableScript.SetFriendState(message);
		}
		MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.ConnectDatabaseScene);
	}
	public void ImageListMessage(string message){
		if(message.Length > 1){
			ImageListScript.SetDefaultImageState(message);
		}
	}
	public void SetGalleryMessage(string message){
		ImageListScript.SetGalleryImage(message);
	}
	public void CloseNamePopupMessage(string message){
		MainRootScript.userName = message;
		ScoreTableScript.SetMyNickname();
	}
	public void InviteFriendMessage(string friendMdn){
		// Keys not in the friend table are ignored; success and failure both mark the friend
		// invited and disable the invite button, and differ only in the flag passed to
		// SetFriendInviteQuery.
		if(FriendTableScript.dicFriendTableList.ContainsKey(friendMdn)){
			UserFriendTable nowTable = FriendTableScript.dicFriendTableList[friendMdn];
			nowTable.bInvited = true;
			if(nowTable.UIUserFriendScript != null){
				nowTable.UIUserFriendScript.DisableInvate();
			}
			UIConnectScript.SetFriendInviteQuery(true);
		}
	}
	public void FailedInviteFriendMessage(string friendMdn){
		if(FriendTableScript.dicFriendTableList.ContainsKey(friendMdn)){
			UserFriendTable nowTable = FriendTableScript.dicFriendTableList[friendMdn];
			nowTable.bInvited = true;
			if(nowTable.UIUserFriendScript != null){
				nowTable.UIUserFriendScript.DisableInvate();
			}
			UIConnectScript.SetFriendInviteQuery(false);
		}
	}
	public void SendFriendMessage(string accountID){
		// Results are ignored unless UIConnect is currently waiting for a send-friend-message
		// reply.
		if(UIConnectScript.CurrentFlag == UIConnect.ConnectFlag.SendFriendMessage){
			if(ScoreTableScript.dicScoreTableList.ContainsKey(accountID)){
				stUserScoreTable nowTable = ScoreTableScript.dicScoreTableList[accountID];
				nowTable.Invited = true;
				// The send time is stored as DateTime.ToBinary in text form; the failure path
				// stores "0" instead and sets userMessageYn to "N".
				nowTable.LeftInviteTime = DateTime.Now.ToBinary().ToString();
				if(nowTable.UIUserRankScript != null){
					nowTable.UIUserRankScript.SetLeftInviteTime();
					nowTable.UIUserRankScript.DisableMessage();
				}
				UIConnectScript.SetSendFriendMessageQuery(true);
			}
		}
	}
	public void FailedSendFriendMessage(string accountID){
		if(UIConnectScript.CurrentFlag == UIConnect.ConnectFlag.SendFriendMessage){
			if(ScoreTableScript.dicScoreTableList.ContainsKey(accountID)){
				stUserScoreTable nowTable = ScoreTableScript.dicScoreTableList[accountID];
				nowTable.Invited = true;
				nowTable.LeftInviteTime = "0";
				nowTable.userMessageYn = "N";
				if(nowTable.UIUserRankScript != null){
					nowTable.UIUserRankScript.SetLeftInviteTime();
					nowTable.UIUserRankScript.DisableMessage();
				}
				UIConnectScript.SetSendFriendMessageQuery(false);
			}
		}
	}
	public void OnPhrchaseCompleteSendMessage(string message){
		// Two codes go to the upgrade screen and four to the gift screen; every other code is
		// treated as a cash shop item.
		if(message == "0901206960"|| message == "0901206961"){
			UIUpgradeScript.SetPurchaseitem(message);
		}else if(message == "0901213740"|| message == "0901213741" || message == "0901213742" || message == "0901213743"){
			UIGiftScript.SetPurchaseitem(message);
		}else{
        	UICashBuyScript.SetPurchaseitem(message);
		}
    }
	public void OnPurchaseCancelSendMessage(){
		string strMessage = "결제 요청을 처리할 수 없습니다. 잠시 후 다시 시도해 주세요.";
		// Opens the default popup with only an OK button and a fixed message.
		GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE,UIMessagePopup.PopupStyle.POPUP_OK,0,0, strMessage);
	}
	public void UserNameSendMessage(string message){
	}
}
