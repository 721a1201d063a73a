/*
 * Renders one row of a ranking list from a stUserScoreTable entry, either for the current week or,
 * with bLastWeekScore set, for last week. In last week's mode the invite and gift buttons are
 * hidden and no cooldown runs. Start resolves shared scene objects, then walks its child labels,
 * sprites and textures by name to set rank, level, name, score, medal and button states. For other
 * players the invite button shows a send, sent or off state. Update counts down the cooldown set
 * by SetLeftInviteTime and calls QueryLeftInviteTime at zero. On the user's own row the same
 * button toggles message reception instead.
 */
using UnityEngine;
using System.Collections;

public class UIUserRank : MonoBehaviour {

	private MainRoot MainRootScript;
	private UserScoreTableScript ScoreTableScript;
	private GameDataManager DataManagerScript;
	private GameGUIManager GUIManagerScript;
	
	private UITexture UserImageSprite;
	private UISprite InviteBackSprite;
	private UISprite GiftBackSprite;
	private UILabel UserLeftInviteLabel;
	private UILabel RankLabel;
	/// <summary>
	/// Seconds left before this row's invite cooldown ends; zero or below means no countdown is
	/// running.
	/// </summary>
	private double difTotalSeconds = 0.0;	
	public stUserScoreTable UserScoreInfo;
	
	/// <summary>
	/// Copied from UserScoreInfo in Start and compared with MainRoot.UserID to tell the user's own
	/// row from others.
	/// </summary>
	public int nUserID = -1;
	/// <summary>
	/// Zero-based list position: displayed as position + 1, and the values 0 to 2 select medal
	/// sprites.
	/// </summary>
	public int nCurrentPosition = -1;
	public bool bLastWeekScore = false;
	// Use this for initialization
	
	void Start () {
		
		GameObject goConfig = GameObject.Find("MainRoot");
		MainRootScript = goConfig.GetComponent<MainRoot>();
		
		GameObject goGUIManager = GameObject.Find("BugerpangGUIManager");
		GUIManagerScript = goGUIManager.GetComponent<GameGUIManager>();
		
		GameObject goDataTable = GameObject.Find("GameDataManager");
		ScoreTableScript = goDataTable.GetComponent<UserScoreTableScript>();
		DataManagerScript = goDataTable.GetComponent<GameDataManager>();
		
		nUserID = UserScoreInfo.UserID;
		
		UILabel[] LabelArray= GetComponentsInChildren<UILabel>();
		for(int i=0;i<LabelArray.Length;i++)
		{
			// Chosen per label, but only the UserScoreLabel branch uses it, and only to test for
			// zero or below.
			int nScore = UserScoreInfo.TotalScore;
			if(bLastWeekScore)
			{
				nScore = UserScoreInfo.LastWeekScore;
			}
			
			if(LabelArray[i].name == "UserLevelLabel")				
			{
				int nUserLevel = UserScoreInfo.userLevel;
				LabelArray[i].text = nUserLevel.ToString();
			}
			else if(LabelArray[i].name == "UserLeftInviteLabel")
			{
				UserLeftInviteLabel = LabelArray[i];
				UserLeftInviteLabel.enabled = false;
			}
			else if(LabelArray[i].name == "RankLabel")
			{
				RankLabel = LabelArray[i];	
				LabelArray[i].text = (nCurrentPosition+1).ToString();	
			}
			else if(LabelArray[i].name == "UserNameLabel")
			{
				// The own row and friends show the real name; other players show their nickname
				// when one is set, falling back to the real name when it is empty.
				if(MainRootScript.UserID == nUserID)
				{
					LabelArray[i].text = UserScoreInfo.userName.ToString();
				}
				else
				{
					if(UserScoreInfo.bFriend == true)
					{
						LabelArray[i].text = UserScoreInfo.userName.ToString();
					}
					else
					{					
						if(UserScoreInfo.userNickName.Length > 0)
						{
							LabelArray[i].text = UserScoreInfo.userNickName.ToString();
						}
						else
						{
							LabelArray[i].text = UserScoreInfo.userName.ToString();
						}
					}
				}
			}
			else if(LabelArray[i].name == "UserScoreLabel")
			{
				// Scores of zero or below print as a plain 0, so the comma loop never sees a minus
				// sign.
				if(nScore <= 0)
				{
					LabelArray[i].text = "0";
				}
				else
				{
					if(bLastWeekScore == true)
					{
						string strData = UserScoreInfo.LastWeekScore.ToString();
						int iLen = strData.Length;
						// Inserts thousands separators from the right: for 1234567 (length 7), j
						// takes 4 then 1, giving 1234,567 then 1,234,567. Working right to left
						// keeps the earlier insert positions valid.
						for(int j=iLen-3;j>0;j=j-3)
						{
							if(j > 0)
							{
								strData = strData.Insert(j  , ",");
							}
						}
						LabelArray[i].text = strData;
					}
					else
					{
						string strData = UserScoreInfo.TotalScore.ToString();
						int iLen = strData.Length;
						for(int j=iLen-3;j>0;j=j-3)
						{
							if(j > 0)
							{
								strData = strData.Insert(j  , ",");
							}
						}
						LabelArray[i].text = strData;
					}					
				}
			}
		}
		
		UISprite[] SpriteArray= GetComponentsInChildren<UISprite>();
		for(int i=0;i<SpriteArray.Length;i++)
		{
			if(SpriteArray[i].name == "InviteBackSprite")
			{
				InviteBackSprite = SpriteArray[i];
				
				// On the user's own row this button is the message-reception toggle, shown only
				// for bGameCenterUser; its on or off look follows MainRoot.userMessageYn.
				if(MainRootScript.UserID == nUserID) //자신
				{
					if(MainRootScript.bGameCenterUser == true)
					{
						if(MainRootScript.userMessageYn == "N")
						{
							InviteBackSprite.spriteName = "rank_send_off";
						}	
						else
						{
							InviteBackSprite.spriteName = "rank_send_on";
						}
						
						InviteBackSprite.MakePixelPerfect();
					}
					else
					{
						InviteBackSprite.enabled = false;
					}
				}	
				else	//타인
				{
					// For other players only friends get the button: off when they refuse
					// messages, sent while an invite is pending, plain send otherwise.
					if(UserScoreInfo.bFriend == true)
					{
						if(UserScoreInfo.userMessageYn == "N")
						{
							InviteBackSprite.spriteName = "rank_send_off";
						}	
						else
						{
							if(UserScoreInfo.Invited == true)
							{
								InviteBackSprite.spriteName = "rank_send_ok";
							}
							else
							{
								InviteBackSprite.spriteName = "rank_send";
							}
						}
						
						InviteBackSprite.MakePixelPerfect();
					}
					else
					{
						InviteBackSprite.enabled = false;
					}
				}
				
				 
				// Last week's list takes no actions, so the button is hidden whatever was chosen
				// above.
				if(bLastWeekScore == true)
				{
					InviteBackSprite.enabled = false;
				}

			}
			else if(SpriteArray[i].name == "GiftBackSprite")
			{
				GiftBackSprite = SpriteArray[i];
				
				// The gift button shows only on a friend's row that is not the user's own, and
				// never on last week's list.
				if(UserScoreInfo.bFriend == true)
				{
					if(MainRootScript.UserID == nUserID) //자신
					{
						GiftBackSprite.enabled = false;
					}	
					else	//타인
					{
						GiftBackSprite.enabled = true;		
					}
				}
				else
				{
					GiftBackSprite.enabled = false;
				}
				
				if(bLastWeekScore == true)
				{
					GiftBackSprite.enabled = false;
				}
			}
			else if(SpriteArray[i].name == "RankSprite")
			{
				// Positions 0, 1 and 2 replace the number with a medal sprite. RankLabel comes
				// from the label loop above, so that loop must run first.
				if(nCurrentPosition == 0)
				{
					SpriteArray[i].enabled = true;
					RankLabel.enabled = false;
					SpriteArray[i].spriteName = "rank1";
					SpriteArray[i].MakePixelPerfect();
				}
				else if(nCurrentPosition == 1)
				{
					SpriteArray[i].enabled = true;
					RankLabel.enabled = false;
					SpriteArray[i].spriteName = "rank2";
					SpriteArray[i].MakePixelPerfect();
				}
				else if(nCurrentPosition == 2)
				{
					SpriteArray[i].enabled = true;
					RankLabel.enabled = false;
					SpriteArray[i].spriteName = "rank3";
					SpriteArray[i].MakePixelPerfect();
				}
				else
				{
					RankLabel.enabled = true;
					SpriteArray[i].enabled = false;
				}
			}
			else if(SpriteArray[i].name == "Sprite (bar_02)")
			{
				if(MainRootScript.UserID == nUserID) //자신
				{
					// The own row reports its one-based rank to the GUI manager; MakePixelPerfect
					// is skipped on last week's list in both branches.
					GUIManagerScript.nCurrentRank = nCurrentPosition + 1;
					SpriteArray[i].spriteName = "main_popup_bar1";
					
					if(bLastWeekScore == false)
					{
						SpriteArray[i].MakePixelPerfect();
					}
				}
				else
				{
					SpriteArray[i].spriteName = "main_popup_bar";
					
					if(bLastWeekScore == false)
					{
						SpriteArray[i].MakePixelPerfect();
					}
				}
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
		
		
		if(UserScoreInfo.UserImageTexture != null)
		{
			UserImageSprite.mainTexture = UserScoreInfo.UserImageTexture;
		}
		
		UIButtonMessage[] UIButtonArray = GetComponentsInChildren<UIButtonMessage>();	
		for(int i=0,imax = UIButtonArray.Length ; i < imax ; ++i)
		{
			UIButtonArray[i].target = gameObject;
		}
		
		// Only the current week's rows track the invite cooldown.
		if(bLastWeekScore == false)
		{
			SetLeftInviteTime();
		}
	}
	
	
	/// <summary>
	/// Counts down with Time.smoothDeltaTime. QueryLeftInviteTime fires once, on the frame the
	/// remainder crosses zero; after that the outer test stops further work.
	/// </summary>
	public void Update()
	{
		if(bLastWeekScore == true)
		{
			return;
		}
		
		if(difTotalSeconds > 0)
		{
			difTotalSeconds -= Time.smoothDeltaTime;
			if(difTotalSeconds <= 0)
			{
				QueryLeftInviteTime();
			}
		}
	}
	
	public void Release()
	{
		UserScoreInfo.Release();
		UserScoreInfo = null;
		UserImageSprite = null;
	}
	
	/// <summary>
	/// Refreshes the invite sprite from UserScoreInfo; a pending invite takes precedence and shows
	/// the sent state.
	/// </summary>
	public void DisableMessage()
	{
		if(UserScoreInfo.Invited == true)
		{
			InviteBackSprite.spriteName = "rank_send_ok";
			InviteBackSprite.MakePixelPerfect();
			return;
		}
		
		if(UserScoreInfo.userMessageYn == "N")
		{
			InviteBackSprite.spriteName = "rank_send_off";
		}	
		else
		{
			if(UserScoreInfo.Invited == true)
			{
				InviteBackSprite.spriteName = "rank_send_ok";
			}
			else
			{
				InviteBackSprite.spriteName = "rank_send";
			}
		}
		
		InviteBackSprite.MakePixelPerfect();
	}
	
	public void SetLeftInviteTime()
	{
		// LeftInviteTime holds a DateTime.ToBinary value as decimal text; strings of two
		// characters or fewer are treated as having no timestamp and only hide the countdown
		// label.
		if(UserScoreInfo.LeftInviteTime.Length > 2)
		{
			long stringTime = System.Convert.ToInt64(UserScoreInfo.LeftInviteTime); 
			System.DateTime oldDate = System.DateTime.FromBinary(stringTime);
			System.DateTime newDate = System.DateTime.Now;
			
			System.TimeSpan difference = newDate.Subtract(oldDate);
			
			int nMax = MainRootScript.SendFriendMessageMinute ;
			double nCurrent = difference.TotalSeconds;
			
			
			// Remaining time is the cooldown minutes × 60 minus elapsed seconds. For example, a
			// 60-minute cooldown with 1,500 s elapsed leaves 2,100 s for Update to count down. If
			// nothing remains, the reset happens at once.
			difTotalSeconds = (nMax*60) - nCurrent;
			
			if(difTotalSeconds > 0)
			{
			}
			else
			{
				QueryLeftInviteTime();
			}
		}
		else
		{
			UserLeftInviteLabel.enabled = false;
		}
	}
	
	/// <summary>
	/// Ends the cooldown locally: clears Invited, hides the countdown label and resets the sprite
	/// from userMessageYn, then starts the server-side delete for this entry's AutoID.
	/// </summary>
	public void QueryLeftInviteTime()
	{		
		UserScoreInfo.Invited	 = false;
		UserLeftInviteLabel.enabled = false;
		
		if(UserScoreInfo.userMessageYn == "N")
		{
			InviteBackSprite.spriteName = "rank_send_off";
		}	
		else
		{
			InviteBackSprite.spriteName = "rank_send";
		}
		
		InviteBackSprite.MakePixelPerfect();
		
		StartCoroutine(SetUserSendMessageQuery());	
	}
	
	/// <summary>
	/// Posts one DELETE statement for this entry's invite record through the server's query
	/// wrapper; the response is awaited but its content is not read.
	/// </summary>
	public IEnumerator SetUserSendMessageQuery()
	{
		string RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/selectupdatequerywrapper.php";
		WWWForm PostForm = new WWWForm();
		string query = string.Format("DELETE FROM BP_InviteFriendTableInfo WHERE InviteCountID={0}",UserScoreInfo.AutoID);
		PostForm.AddField("mswtype","singlequery");
		PostForm.AddField("mswdatabase", "compass2012" );
		PostForm.AddField("mswstatement", query );
		PostForm.AddField("mswdata", "n.d.");
		
		WWW wwwRequest = new WWW( RemoteScriptUrl, PostForm );
		yield return wwwRequest;

		if( wwwRequest.isDone)
		{
		}
	}
	
	public void SetTextureImage()
	{
		if(UserScoreInfo.UserImageTexture != null)
		{
			UserImageSprite.mainTexture = UserScoreInfo.UserImageTexture;
		}
	}
	
	/// <summary>
	/// The gift popup needs both bGameCenterUser and a friend row; on the user's own row and for
	/// non-friends the click does nothing.
	/// </summary>
	public void OnGiftClick()
	{
		if(bLastWeekScore == true)
		{
			return;	
		}
		
		if(MainRootScript.bGameCenterUser == true && UserScoreInfo.bFriend == true)
		{
			if(MainRootScript.UserID == nUserID) //자신
			{
			}
			else
			{
				GameObject goGUISound = GameObject.Find("GUISound");
				GUISound GUISoundScript = goGUISound.GetComponent<GUISound>();
				GUISoundScript.UIButtonSound();
				
				GUIManagerScript.OpenUIGiftPopup(UserScoreInfo.userAccountID);
			}
		}
		else
		{
		}
	}
	
	public void OnInviteClick()
	{
		if(bLastWeekScore == true)
		{
			return;	
		}
	
		if(MainRootScript.UserID == nUserID) //자신
		{
			GameObject goGUISound = GameObject.Find("GUISound");
			GUISound GUISoundScript = goGUISound.GetComponent<GUISound>();
			GUISoundScript.UIButtonSound();
			
			if(MainRootScript.bGameCenterUser == true)
			{
				// Flips Y to N, and anything else to Y. The new value goes into MainRoot, this
				// row's entry, and the user's entries in both score dictionaries, found by
				// UniqueName. The sprite is updated and the Android activity is told to disable or
				// enable game messages.
				if(UserScoreInfo.userMessageYn == "Y")
				{
					MainRootScript.userMessageYn = "N";
					UserScoreInfo.userMessageYn = "N";
					
					if(ScoreTableScript.dicScoreTableList.ContainsKey(MainRootScript.UniqueName) == true)
					{
						stUserScoreTable ScoreTable;
						ScoreTable = ScoreTableScript.dicScoreTableList[MainRootScript.UniqueName];
						ScoreTable.userMessageYn = "N";
					}
					
					if(ScoreTableScript.dicFriendTableList.ContainsKey(MainRootScript.UniqueName) == true)
					{
						stUserScoreTable ScoreTable;
						ScoreTable = ScoreTableScript.dicFriendTableList[MainRootScript.UniqueName];
						ScoreTable.userMessageYn = "N";
					}
					
					InviteBackSprite.spriteName = "rank_send_off";
					InviteBackSprite.MakePixelPerfect();
					
					AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");	
					currentActivity.Call("SetDisableReceiveGameMessage");
				}
				else
				{
					MainRootScript.userMessageYn = "Y";
					UserScoreInfo.userMessageYn = "Y";
					
					if(ScoreTableScript.dicScoreTableList.ContainsKey(MainRootScript.UniqueName) == true)
					{
						stUserScoreTable ScoreTable;
						ScoreTable = ScoreTableScript.dicScoreTableList[MainRootScript.UniqueName];
						ScoreTable.userMessageYn = "Y";
					}
					
					if(ScoreTableScript.dicFriendTableList.ContainsKey(MainRootScript.UniqueName) == true)
					{
						stUserScoreTable ScoreTable;
						ScoreTable = ScoreTableScript.dicFriendTableList[MainRootScript.UniqueName];
						ScoreTable.userMessageYn = "Y";
					}
					
					InviteBackSprite.spriteName = "rank_send_on";
					InviteBackSprite.MakePixelPerfect();
					
					AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");	
					currentActivity.Call("SetEnableReceiveGameMessage");
				}
			}
		}
		else //타인
		{
			// Sending needs the other player to accept messages, no pending invite, and
			// bGameCenterUser. The target is left in the score table's SendMessage fields because
			// the popup only receives text.
			if(UserScoreInfo.userMessageYn == "Y" && UserScoreInfo.Invited == false)
			{
				if(MainRootScript.bGameCenterUser == true)
				{
					GameObject goGUISound = GameObject.Find("GUISound");
					GUISound GUISoundScript = goGUISound.GetComponent<GUISound>();
					GUISoundScript.UIButtonSound();
					
					ScoreTableScript.SendMessageFriendID = UserScoreInfo.userAccountID;
					ScoreTableScript.SendMessageFriendMdn = UserScoreInfo.UserMDN;
					
					string Message = string.Format("{0}님에게 버거를 보내시겠습니까?",UserScoreInfo.userName) ;		
					GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_SENDHEART,
						UIMessagePopup.PopupStyle.POPUP_YESNO,
						0,
						0, Message);
				}				
			}
		}
	}
}
