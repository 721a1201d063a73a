using UnityEngine;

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
	
	public void Release() { }
	
	public void OpenMessagePopup(UIMessagePopup.PopupType type, UIMessagePopup.PopupStyle style, int nValue1, int nValue2, string strMessage) { }
	public void OpenQueryPopup(UIConnect.ConnectFlag flag) { }
	public void OpenStartConnect() { }
	public void DestroyConnectPopup() { }
	public void ClosePrevMainPopup(bool bValue) { }
	
	public bool OpenBuyGoldPopup() { return false; }
	public void OpenCoinBuyPopup() { }
	public bool OpenUICashPopup() { return false; }
	public bool OpenMailboxPopup() { return false; }
	public bool OpenOptionPopup() { return false; }
	public void OpenGameInfoPopup() { }
	public void OpenGiftQueryPopup(int nValue1, int nValue2) { }
	public void OpenItemSelectPopup() { }
	public void OpenMainHelpPopup() { }
	public void OpenMainMenuPopup() { }
	public void OpenUIGiftPopup(string strFriendID) { }
	public void OpenUILevelUpPopup() { }
	public void OpenUIRankChangePopup() { }
	public void OpenUIResultPopup() { }
	public void OpenUpgradePopup() { }
	
	public void OnDestroyAttendancePopup() { }
	public void OnDestroyConditionPopup() { }
	public void OnDestroyGiftPopup() { }
	public void OnDestroyLastWeekPopup() { }
	public void OnDestroyMainHelpPopup() { }
	public void OnDestroyMainMenuPopup() { }
	public void OnDestroyMessagePopup() { }
	public void OnDestroyNoticeImagePopup() { }
	public void OnDestroyNoticePopup() { }
	public void OnDestroyProfilePopup() { }
	public void OnDestroyRankChangePopup() { }
	
	public void CharacUpgradeQuery() { }
	public void FriendInviteHeartQuery() { }
	public void GameReviewQuery() { }
	public void GetGiftCashQuery(int nPos) { }
	public void HeartQuery() { }
	public void MissionClearQuery() { }
	public void PurchaseCashQuery(int nPos) { }
	public void PurchaseCoinQuery() { }
	public void PurchaseDayFreeQuery() { }
	public void PurchaseGiftCashQuery(string strFriendID, string strValue) { }
	public void PurchaseGoldQuery() { }
	public void PurchaseWeekFreeQuery() { }
	public void SendFriendMessageQuery() { }
}
