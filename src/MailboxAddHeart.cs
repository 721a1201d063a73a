/*
 * Drives one mailbox entry. Start picks the text for its child label from UserTableInfo,
 * GiftCashType and the score tables on the GameDataManager object, and the button handler passes
 * the entry on to the mailbox UI. UserTableInfo, MessagePos and GiftCashType must be assigned
 * before Start. OnMailboxAddHeart reads UserTableInfo, so it must not run after Release.
 */
using UnityEngine;

public class MailboxAddHeart : MonoBehaviour 
{
	private UIMailbox	UIMailboxScript;
	private UILabel		heartMessageLabel;
	private	GameDataManager		DataManagerScript;
	private UserScoreTableScript	ScoreTableScript;
	public UserMailboxTable		UserTableInfo;

	public	long		InviteCountID;
	public	int			MessagePos;
	public	int			GiftCashType;
	public	bool		bTestHeart = false;

	void Start()
	{
		GameObject	gameDtManager	= GameObject.Find("GameDataManager");
		DataManagerScript			= gameDtManager.GetComponent<GameDataManager>();
		ScoreTableScript			= gameDtManager.GetComponent<UserScoreTableScript>();

		GameObject	gameObject	= GameObject.Find("MailboxGUI");
		UIMailboxScript			= gameObject.GetComponent<UIMailbox>();

		// Only the child label named heartMessageLabel is used; if there is none,
		// heartMessageLabel stays unset and no text is written.
		UILabel[]	labelList			= GetComponentsInChildren<UILabel>();
		for (int i = 0; i < labelList.Length; i++)
		{	
			if (labelList[i].name == "heartMessageLabel")
			{
				heartMessageLabel = labelList[i];

				if( bTestHeart )
					heartMessageLabel.text = "테스트 하트 받기";
				else
				{
					// Invited equal to 3 selects the operator-gift text. Its amount is chosen in
					// order GiftCash, then GiftGold, then GiftCoin, and falls back to a fixed
					// count of one when all of them are zero or less.
					if( UserTableInfo.Invited == 3 )
					{
						string strMessage			= string.Empty;
						if( UserTableInfo.GiftCash > 0 )
							strMessage		= string.Format("운영자로부터 {0}루비를 선물받았어요", UserTableInfo.GiftCash);
						else if( UserTableInfo.GiftGold > 0 )
							strMessage		= string.Format("운영자로부터 {0}골드를 선물받았어요", UserTableInfo.GiftGold);
						else if( UserTableInfo.GiftCoin > 0 )
							strMessage		= string.Format("운영자로부터 버거 {0}개를 선물받았어요", UserTableInfo.GiftCoin);
						else 
							strMessage		= string.Format("운영자로부터 버거 1개를 선물받았어요");
						heartMessageLabel.text		= strMessage;
					}
					else if( GiftCashType > 0 )
					{
						// The sender's display name comes from the friend table's userName first,
						// then the score table's userNickName, and otherwise the raw
						// SendUniqueName key.
						string		strNickName		= string.Empty;
						if( ScoreTableScript.dicFriendTableList.ContainsKey(UserTableInfo.SendUniqueName) )
						{
							stUserScoreTable	scoreTableInfo	= ScoreTableScript.dicFriendTableList[UserTableInfo.SendUniqueName];
							strNickName			= scoreTableInfo.userName;	
						}
						else if( ScoreTableScript.dicScoreTableList.ContainsKey(UserTableInfo.SendUniqueName) )
						{
							stUserScoreTable	scoreTableInfo	= ScoreTableScript.dicScoreTableList[UserTableInfo.SendUniqueName];
							strNickName			= scoreTableInfo.userNickName;
						}
						else 
							strNickName		= UserTableInfo.SendUniqueName;

						string		strMessage		= string.Empty;
						// GiftCashType 1 to 4 picks the matching GiftCash1 to GiftCash4 amount
						// from GameDataManager; a larger type leaves the message empty.
						if( GiftCashType == 1 )
						{
							strMessage		= string.Format("{0}님이 {1}루비를 선물하였습니다.", strNickName, DataManagerScript.GiftCash1);
						}
						else if( GiftCashType == 2 )
						{
							strMessage		= string.Format("{0}님이 {1}루비를 선물하였습니다.", strNickName, DataManagerScript.GiftCash2);
						}
						else if( GiftCashType == 3 )
						{
							strMessage		= string.Format("{0}님이 {1}루비를 선물하였습니다.", strNickName, DataManagerScript.GiftCash3);
						}
						else if( GiftCashType == 4 )
						{
							strMessage		= string.Format("{0}님이 {1}루비를 선물하였습니다.", strNickName, DataManagerScript.GiftCash4);
						}
						heartMessageLabel.text		= strMessage;

					}
					else if( ScoreTableScript.dicFriendTableList.ContainsKey(UserTableInfo.SendUniqueName))
					{
						// A gift without cash uses the same name lookup order as above: friend
						// table, then score table, then the raw key.
						stUserScoreTable	scoreTableInfo	= ScoreTableScript.dicFriendTableList[UserTableInfo.SendUniqueName];
						heartMessageLabel.text		= string.Format("{0}님이 선물한 버거가 도착했습니다.", scoreTableInfo.userName);
					}
					else if( ScoreTableScript.dicScoreTableList.ContainsKey(UserTableInfo.SendUniqueName) )
					{
						stUserScoreTable	scoreTableInfo	= ScoreTableScript.dicScoreTableList[UserTableInfo.SendUniqueName];
						heartMessageLabel.text		= string.Format("{0}님이 선물한 버거가 도착했습니다.", scoreTableInfo.userNickName);
					}
					else 
					{
						heartMessageLabel.text		= string.Format("{0}님이 선물한 버거가 도착했습니다.", UserTableInfo.SendUniqueName);
					}
				}
			}
		}
	}
	
	public void Release()
	{
		UserTableInfo.Release();
		UserTableInfo = null;
	}
	public void OnMailboxAddHeart()
	{
		GameObject	gameObjSound	= GameObject.Find("GUISound");
		GUISound	soundScript		= gameObjSound.GetComponent<GUISound>();
		soundScript.UIButtonSound();

		// The invite ID is read from UserTableInfo, not from this component's InviteCountID field,
		// and is sent together with the entry's Invited code.
		UIMailboxScript.MailboxAddHeart(MessagePos, UserTableInfo.InviteCountID, GiftCashType, UserTableInfo.Invited);
	}
}
