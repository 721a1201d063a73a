/*
 * Drives one row of the friend-invite list, reading everything from UserFriendInfo, which must be
 * assigned before Start runs. Start finds shared scene objects and its child widgets by name. It
 * puts the friend's name in the invite label and greys out the invite button when the friend
 * cannot be invited or already was. It also routes child buttons to this object. A picture that
 * finishes downloading later arrives through SetTextureImage. A click records the friend in the
 * shared friend table and opens a yes/no popup.
 */
using UnityEngine;

public class UIUserFriend : MonoBehaviour {

	private MainRoot MainRootScript;
	private UserFriendTableScript FriendTableScript;
	private GameGUIManager GUIManagerScript;
	
	private UILabel InviteMessageLabel;
	private UITexture UserImageSprite;
	private UISprite FriendInviteBackSprite;
	
	public UserFriendTable UserFriendInfo;
	
	public int nUserPos;
	// Use this for initialization
	void Start () {
		
		GameObject goMainRoot = GameObject.Find("MainRoot");
		MainRootScript = goMainRoot.GetComponent<MainRoot>();
		
		GameObject goGUIManager = GameObject.Find("BugerpangGUIManager");
		GUIManagerScript = goGUIManager.GetComponent<GameGUIManager>();
		
		GameObject goDataTable = GameObject.Find("GameDataManager");
		FriendTableScript = goDataTable.GetComponent<UserFriendTableScript>();
		
		UILabel[] LabelArray= GetComponentsInChildren<UILabel>();
		for(int i=0;i<LabelArray.Length;i++)
		{
			if(LabelArray[i].name == "InviteMessageLabel")
			{
				InviteMessageLabel = LabelArray[i];
				// The bracketed hex code and [-] are NGUI colour tags that tint only the enclosed
				// part of the text.
				InviteMessageLabel.text = string.Format("{0}님\n초대하고 [FE8600]버거[-]받기",UserFriendInfo.userName);
			}
		}
		
		UITexture[] TextureArray= GetComponentsInChildren<UITexture>();
		for(int i=0;i<TextureArray.Length;i++)
		{
			if(TextureArray[i].name == "UserImageSprite")
			{
				UserImageSprite = TextureArray[i];
			}
		}
		
		UISprite[] SpriteArray= GetComponentsInChildren<UISprite>();
		for(int i=0;i<SpriteArray.Length;i++)
		{
			if(SpriteArray[i].name == "FriendInviteBackSprite")
			{
				FriendInviteBackSprite = SpriteArray[i];
				
				// Both "not invitable" and "already invited" end in the same state: the collider
				// is switched off so clicks are ignored, and the sprite gets a grey tint of 0.59
				// per channel.
				if(UserFriendInfo.bInvitation == false)
				{
					FriendInviteBackSprite.collider.enabled = false;
					FriendInviteBackSprite.color = new Color(0.59f,0.59f,0.59f);
				}
				else		
				{
					if(UserFriendInfo.bInvited == true)
					{
						FriendInviteBackSprite.collider.enabled = false;
						FriendInviteBackSprite.color = new Color(0.59f,0.59f,0.59f);
					}
				}
				
			}
		}
		
		// The texture may still be downloading at this point; if it is null here, SetTextureImage
		// applies it once the download coroutine finishes.
		if(UserFriendInfo.UserImageTexture != null)
		{
			UserImageSprite.mainTexture = UserFriendInfo.UserImageTexture;
		}
		
		UIButtonMessage[] UIButtonArray = GetComponentsInChildren<UIButtonMessage>();	
		for(int i=0,imax = UIButtonArray.Length ; i < imax ; ++i)
		{
			UIButtonArray[i].target = gameObject;
		}
	}
	
	/// <summary>
	/// Applies the same disabled look as Start, so Start must already have run to set
	/// FriendInviteBackSprite.
	/// </summary>
	public void DisableInvate()
	{
		FriendInviteBackSprite.collider.enabled = false;
		FriendInviteBackSprite.color = new Color(0.59f,0.59f,0.59f);
	}
	
	/// <summary>
	/// Unlinks the data entry from this row and drops the row's own references, so it should be the
	/// last call made on the row.
	/// </summary>
	public void Release()
	{
		UserFriendInfo.Release();
		UserFriendInfo = null;
		UserImageSprite = null;
	}
	
	public void SetTextureImage()
	{
		if(UserFriendInfo.UserImageTexture != null)
		{
			UserImageSprite.mainTexture = UserFriendInfo.UserImageTexture;
		}
	}
	
	public void OnFriendInviteClick()
	{
		// Same condition Start used to disable the button, so a click reaching here in either
		// state does nothing.
		if(UserFriendInfo.bInvitation == false || UserFriendInfo.bInvited == true)
		{
			return;
		}
		
		GameObject goGUISound = GameObject.Find("GUISound");
		GUISound GUISoundScript = goGUISound.GetComponent<GUISound>();
		GUISoundScript.UIButtonSound();
		
		// The popup only receives text, so the target friend is left in these fields on the shared
		// friend table.
		FriendTableScript.inviteFriendID = UserFriendInfo.UserID;
		FriendTableScript.inviteFriendMdn = UserFriendInfo.UserMDN;
		
		string Message = string.Format("{0}님을 초대하고 버거를 받으시겠습니까?",UserFriendInfo.userName);
		
		GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.FRIEND_INVITE,
			UIMessagePopup.PopupStyle.POPUP_YESNO,
			0,
			0, Message);		
	}	
}
