/*
 * Keeps the session's shared state: the current scene, game and database-connection steps with
 * their change events, the player's profile and counters, the background music with timed fades,
 * and an options XML file in persistent storage. Awake draws a random key and finds the sibling
 * scripts. Start resets everything, loads or creates the options file and raises
 * StartLoadingScene. While the scene is ConnectDatabaseScene, Update steps through the database
 * requests, and other code moves the sequence on by setting ConnectEventReason. Android requests
 * are sent by calling named methods on the current Unity player activity.
 */
using UnityEngine;
using System;
using System.Xml;

public class MainRoot : MonoBehaviour
{
	[HideInInspector]
	public SceneEventChangeReason		MainSceneEventReason;
		
	/// <summary>
	/// Holds the reason that was active before the last OnActiveSceneEventChanged call.
	/// </summary>
	[HideInInspector]
	public SceneEventChangeReason		PrevMainSceneEventReason;
	
	[HideInInspector]
	public MainGameEventChangeReason	MainGameEventReason;

	/// <summary>
	/// Step of the database connection sequence run by Update; other code assigns the next step
	/// when a request finishes.
	/// </summary>
	[HideInInspector]
	public ConnectDatabaseEventChangeReason	ConnectEventReason;

	private	GameDataManager		DataManagerScript;
	private	SqlTableEditor		SqlTableScript;
	private	UserScoreTableScript	ScoreTableScript;
	private	UserFriendTableScript	FriendTableScript;
	

	[HideInInspector]
	public 	string		strLeftRankTime		= string.Empty;

	[HideInInspector]
	public	string		strNoticeInfo		= string.Empty;
	
	[HideInInspector]
	public	string		strImageNoticeUrl	= string.Empty;
	
	[HideInInspector]
	public	string		strImageNoticeUrl1	= string.Empty;
	
	public	int			CurrentGameVersion	= 0;
	public	int			GameTestState		= 0;
	
	
	public	Camera		MainCamera;
	public	AudioSource	audioSource;
	public	AudioClip	LobbyClip;
	public	AudioClip	InGameClip;

	/// <summary>
	/// Only one of the two fade flags is set at a time, because SetFadeOutBGM and PlayBGM each
	/// clear the other.
	/// </summary>
	private bool	bFadeOutBGM = false;
	private	bool	bFadeOnBGM	= false;	
	private	float	fFadeSec		= 0.0f;
	/// <summary>
	/// Timer shared by both fades: the seconds gathered since the last volume step, compared
	/// against fFadeSec.
	/// </summary>
	private float 	fCurrentDealyTime	= 0.0f;

	[HideInInspector]
	public	int		ServerGameVersion		= 0;
	[HideInInspector]
	public	int		UserID					= 0;
	[HideInInspector]
	public	bool	Inspect					= false;

	/// <summary>
	/// Backing fields for the counter properties below. Each holds the real value XORed with
	/// nKeyCode, so it must only be read and written through its property.
	/// </summary>
	private	int		nHeartBonusMinute				= 0;
	private	int		nSendFriendMessageMinute				= 0;
	private	int		nTotalHeart				= 0;
	private	int 	nEarnGold				= 0;
	private	int		nCurrentScore			= 0;
	
	private	int		nTotalScore				= 0;
	private	int		nHighScore				= 0;	
	private	int		nTotalCash				= 0;
	private	int		nPlayGameCount			= 0;
	private	int		nInviteCount			= 0;
	private	int		nBlockUser				= 0;
	private 	int		nGameReview				= 0;
	

	[HideInInspector]
	public	string 	userName				= "GuestPlayer";
	[HideInInspector]
	public	string 	userMDN					= string.Empty;
	[HideInInspector]
	public	string 	userURL					= string.Empty;
	[HideInInspector]
	public	string 	userMessageYn				= string.Empty;
	[HideInInspector]
	public	string 	UniqueName					= string.Empty;
	[HideInInspector]
	public	string		strLeftHeartTime			= string.Empty;
	[HideInInspector]
	public	string		strLeftGameTime			= string.Empty;
	[HideInInspector]
	public	int		PurchaseCash			= 0;
	private	int		nTotalGold				= 0;
	private	int		nCurrentLevel			= 0;
	private	int		nCurrentExp				= 0;
	/// <summary>
	/// Random key drawn in Awake. Changing it after values are stored would make every counter
	/// property decode to a different number.
	/// </summary>
	private	int		nKeyCode				= 0;
	
	public	bool	bGameCenterUser			= false;
	[HideInInspector]
	public	string 	APP_ID					;
	[HideInInspector]
	public	int 	BP_PORT					;

	public	int		LocalizeType			= 2;

	public enum SceneEventChangeReason
	{
		None					= 0 ,
		StartLoadingScene			,
		ConnectGameCenter			,
		RequestUserInfo				,
		RequestFriend				,
		InviteTargetFriend		,
		DefaultImageList		,
		ConnectDatabaseScene		,
		StartMenuScene			,
		MainGameScene			,
		PauseGameMenuScene			,
		EndGameScene			,
		PopupEventScene			,
		SelectFacebook, LogoScene, GoogleConnectScene, ConnectScene, StartRankScene,
		
	}
	
	/// <summary>
	/// Raised by OnActiveSceneEventChanged with the new reason, after MainSceneEventReason has been
	/// updated.
	/// </summary>
	public delegate void SceneEventHandler(object sender, SceneEventChangeReason reason);
	public event SceneEventHandler ActiveSceneEventChanged;
	
	public enum MainGameEventChangeReason
	{
		None					= 0 ,
		StartWait				,
		StartGame				,
		LastPangGame			,
		EndGame					,
	}
	
	public delegate void MainGameEventHandler(object sender, MainGameEventChangeReason reason);
	public event MainGameEventHandler ActiveMainGameEventChanged;
	
	/// <summary>
	/// Steps of the connection sequence. Done means a request is in flight, and Update waits.
	/// </summary>
	public enum ConnectDatabaseEventChangeReason
	{
		None					= 0 ,
		SelectedUser			,
		CreateUser				,
		GetGameDatabase				,
		GetUserDatabase			,
		GetScoreDatabase			,
		GetFriendMessage		,
		SetUserInfo					,
		Done						,
		Success						,
	}

	// Use this for initialization
	void Start () 
	{
		// Start runs after Awake, so nKeyCode is already set when Release writes the counters
		// through their properties.
		Debug.Log(Screen.height);
		Debug.Log(Screen.width);
		
		Release();
		
		// The options file is read when it exists and otherwise written with default values;
		// ReadXml copies its settings into GameDataManager.
		if( System.IO.File.Exists(GetDataPath()) )
			ReadXml();
		else
			CreateXml();

		OnActiveSceneEventChanged(SceneEventChangeReason.StartLoadingScene);
		return;
	}

	/// <summary>
	/// Stops the music and returns every state step, profile string and counter to its starting
	/// value. SendFriendMessageMinute starts at 60, HeartBonusMinute at 2, and the rest at zero or
	/// empty.
	/// </summary>
	public void Release()
	{
		audioSource.Stop();

		MainSceneEventReason	= SceneEventChangeReason.None;
		PrevMainSceneEventReason= SceneEventChangeReason.None;
		MainGameEventReason		= MainGameEventChangeReason.None;
		ConnectEventReason		= ConnectDatabaseEventChangeReason.None;

		userName				= "GuestPlayer";
		ServerGameVersion		= 0;
		UserID					= 0;
		Inspect					= false;
		bGameCenterUser			= false;
		userMDN					= string.Empty;
		strLeftRankTime			= string.Empty;
		strNoticeInfo			= string.Empty;
		userURL					= string.Empty;
		userMessageYn				= string.Empty;
		UniqueName					= string.Empty;
		strLeftHeartTime			= string.Empty;
		strLeftGameTime			= string.Empty;
		
		SendFriendMessageMinute	= 60;
		HeartBonusMinute		= 2;
		CurrentExp				= 0;
		TotalScore				= 0;
		TotalHeart				= 0;
		EarnGold				= 0;
		CurrentScore			= 0;
		TotalCash				= 0;
		BlockUser				= 0;
		PlayGameCount			= 0;
		InviteCount				= 0;
		PurchaseCash			= 0;
		TotalGold				= 0;
		HighScore				= 0;
		CurrentLevel			= 0;
	}

	void StartAdMob()
	{
		AndroidJavaClass jcUPlayer		= new		AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject joActivity	= jcUPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		joActivity.Call("StartAdMob");
	}

	/// <summary>
	/// Stores APP_ID and BP_PORT in public fields and passes them to the activity's initIAP method.
	/// </summary>
	void StartTStoreIAP()
	{
		APP_ID	= "YOUR_TSTORE_APP_ID";
		BP_PORT	= 0;

		AndroidJavaClass jcUPlayer		= new		AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo2			= jcUPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		jo2.Call("initIAP", APP_ID, BP_PORT);
	}
	
	public void StartTStoreAuth()
	{
		AndroidJavaClass jcUPlayer		= new		AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo2			= jcUPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		jo2.Call("SetTstoreAuth");
	}

	public void StartUserInfo()
	{
		AndroidJavaClass jcUPlayer		= new		AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject joActivity	= jcUPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		joActivity.Call("SetRequestGetUserInfo");
	}
	public void StartRequestFriend()
	{
		AndroidJavaClass jcUPlayer		= new		AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject joActivity	= jcUPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		joActivity.Call("SetFriendRankingList");
	
	}
	
	public void StartInviteFriend()
	{
		AndroidJavaClass jcUPlayer		= new		AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject joActivity	= jcUPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		joActivity.Call("SetInviteTargetList");
	}
	
	public void SetBasicImageList()
	{
		AndroidJavaClass jcUPlayer		= new		AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject joActivity	= jcUPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		joActivity.Call("SetBasicImageList");
	}

	/// <summary>
	/// Like the methods above, calls a named method on the current activity, here with the target
	/// id and mdn.
	/// </summary>
	public void StartInviteFriendMessage(string id, string mdn)
	{
		AndroidJavaClass jcUPlayer		= new		AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject joActivity	= jcUPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		joActivity.Call("SetInviteTargetFriend", id, mdn);
	}
	
	public void StartSendMessageFriend(string id, string mdn, string message)
	{
		AndroidJavaClass jcUPlayer		= new		AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject joActivity	= jcUPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		joActivity.Call("SetSendMessageFriend", id, mdn, message);
	}

	/// <summary>
	/// Reads the user's profile from a result message. When the message holds several records the
	/// last one wins; with none, the profile fields keep their previous values.
	/// </summary>
	public void SetUserInfo(string message)
	{
		MSWResultParser		parser		= new MSWResultParser(message);
		MSWRecordSet		rs			= parser.RecordSet;
		
		while(rs.Read())
		{	
			userName	= rs.Fields["nickName"].ToString();
			userMDN		= rs.Fields["userMDN"].ToString();
			userURL		= rs.Fields["imageUrl"].ToString();
			userMessageYn	= rs.Fields["messageYn"].ToString();
			UniqueName	= rs.Fields["accountID"].ToString();
		}

		// The player's score table entry is keyed by accountID. An existing entry gets its profile
		// fields refreshed; otherwise a new entry is added with the current level, the total score
		// and a LastWeekScore of zero.
		if( ScoreTableScript.dicScoreTableList.ContainsKey(UniqueName) )
		{
			stUserScoreTable		scoreTableInfo		= ScoreTableScript.dicScoreTableList[UniqueName];
			scoreTableInfo.UserID			= UserID;
			scoreTableInfo.userImageURL		= userURL;
			scoreTableInfo.UserMDN			= userMDN;
			scoreTableInfo.userNickName		= userName;
			scoreTableInfo.userMessageYn	= userMessageYn;
		}		
		else
		{
			stUserScoreTable		scoreTableInfo		= new	stUserScoreTable();
			scoreTableInfo.UserID		= UserID;
			scoreTableInfo.userImageURL	= userURL;
			scoreTableInfo.userNickName	= userName;
			scoreTableInfo.UserMDN		= userMDN;
			scoreTableInfo.userAccountID	= UniqueName;
			scoreTableInfo.userMessageYn	= userMessageYn;
			scoreTableInfo.userLevel		= CurrentLevel;
			scoreTableInfo.TotalScore	= TotalScore;
			scoreTableInfo.LastWeekScore	= 0;
			scoreTableInfo.LeftGameTime		= strLeftGameTime;
			ScoreTableScript.dicScoreTableList.Add(UniqueName, scoreTableInfo);
		}
	}
	
	void	Awake()
	{
		// Picks the key in the range 0 to 2147483646, since the integer form of Random.Range
		// excludes its upper bound.
		nKeyCode	= UnityEngine.Random.Range(0,2147483647);
		SqlTableScript			= gameObject.GetComponent<SqlTableEditor>();

		GameObject	gameDtManager	= GameObject.Find("GameDataManager");
		DataManagerScript			= gameDtManager.GetComponent<GameDataManager>();
		ScoreTableScript			= gameDtManager.GetComponent<UserScoreTableScript>();
		FriendTableScript			= gameDtManager.GetComponent<UserFriendTableScript>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// One request per step: each branch first moves ConnectEventReason to Done and then starts
		// its request, so later frames do nothing until the step is changed again.
		if( MainSceneEventReason == SceneEventChangeReason.ConnectDatabaseScene )
		{
			// From None, the sequence begins with the user lookup and waits in SelectedUser.
			if( ConnectEventReason == ConnectDatabaseEventChangeReason.None )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.SelectedUser;
				SqlTableScript.SelectUserInfomation();
			}
			if( ConnectEventReason == ConnectDatabaseEventChangeReason.CreateUser )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				SqlTableScript.CreateUserDatabase(string.Empty);
			}
			else if( ConnectEventReason == ConnectDatabaseEventChangeReason.GetGameDatabase )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				SqlTableScript.GetBaseTableInfo();

			}
			else if( ConnectEventReason == ConnectDatabaseEventChangeReason.GetUserDatabase )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				SqlTableScript.GetUserBaseTableInfo();
			}
			else if( ConnectEventReason == ConnectDatabaseEventChangeReason.GetScoreDatabase )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				SqlTableScript.GetScoreTableInfo();
			}
			else if( ConnectEventReason == ConnectDatabaseEventChangeReason.GetFriendMessage )
			{
				ConnectEventReason = ConnectDatabaseEventChangeReason.Done;
				SqlTableScript.GetUserFriendMessageInfo();
			}
			else if( ConnectEventReason == ConnectDatabaseEventChangeReason.SetUserInfo )
			{

				// The SetUserInfo step sends no SQL request: it fills the local tables and images,
				// then moves to Success.
				ScoreTableScript.SetMyInfo();
				ScoreTableScript.SetUserImage();
				FriendTableScript.SetUserImage();
				
				ConnectEventReason = ConnectDatabaseEventChangeReason.Success;
			}
			else if( ConnectEventReason == ConnectDatabaseEventChangeReason.Success )
			{
				// Raising StartMenuScene changes MainSceneEventReason, so this branch runs once
				// and Update skips the connection block on later frames.
				OnActiveSceneEventChanged(SceneEventChangeReason.StartMenuScene);
			}
		}
		

		// Both fade updates run every frame in any scene, but at most one changes the volume,
		// because only one flag is set.
		UpdateFadeOutBGM();
		UpdateFadeOnBGM();
	}

	/// <summary>
	/// Starts a fade-out in which the volume drops one step every fDealy seconds. The fade is
	/// skipped entirely while BGM_Play is false.
	/// </summary>
	public void SetFadeOutBGM(float fDealy)
	{
		
		bFadeOutBGM		= true;
		bFadeOnBGM		= false;
		fFadeSec		= fDealy;
	}
	
	void UpdateFadeOutBGM()
	{
		if( DataManagerScript.BGM_Play == false )
			return;
		
		if( bFadeOutBGM == false )
			return;

		// Example: with fFadeSec at 0 and frames of about 0.0167 seconds, each frame lowers the
		// volume by about 0.133, so a fade from 1 reaches 0 in about 8 frames. A larger fFadeSec
		// spaces the steps out.
		fCurrentDealyTime	+= Time.smoothDeltaTime;
		if( fCurrentDealyTime >= fFadeSec )
		{
			fCurrentDealyTime		= 0.0f;
			float	fVol	= audioSource.volume;
			fVol 	-= 8.0f * Time.smoothDeltaTime;
			// At zero the fade ends, and the volume is clamped so it never goes negative.
			if( fVol <= 0.0f )
			{
				bFadeOutBGM		= false;
				fVol		= 0.0f;
			}
			audioSource.volume 		= fVol;
		}
	}
	
	void UpdateFadeOnBGM()
	{
		if( DataManagerScript.BGM_Play == false )
			return;

		if( bFadeOnBGM == false )
			return;

		fCurrentDealyTime	+= Time.smoothDeltaTime;
		if( fCurrentDealyTime >= fFadeSec )
		{
			fCurrentDealyTime		= 0.0f;
			float	fVol			= audioSource.volume;
			fVol 					+= 8.0f * Time.smoothDeltaTime;
			// At 1 the fade-in stops, and the volume is clamped.
			if( fVol >= 1.0f )
			{
				bFadeOnBGM		= false;
				fVol		= 1.0f;
			}
			audioSource.volume 		= fVol;
		}
	}

	/// <summary>
	/// Clears the round's gold and score before switching to the game scene.
	/// </summary>
	public void SetStartGame()
	{
		EarnGold	= 0;
		CurrentScore	= 0;
		OnActiveSceneEventChanged(SceneEventChangeReason.MainGameScene);
	}
	
	public	void StopBGM()
	{
		audioSource.volume	= 0.0f;
	}
	
	public	void ResumeBGM()
	{
		audioSource.volume	= 1.0f;
	}
	
	/// <summary>
	/// Switches to the lobby or in-game clip, loops it and starts a fade-in stepped every fDealy
	/// seconds. With BGM_Play false the volume is set to 0 and the fade update never runs, so the
	/// clip plays silently.
	/// </summary>
	public	void PlayBGM(bool bLobby , float fDealy)
	{
		audioSource.loop			= true;
		fFadeSec					= fDealy;
		bFadeOnBGM					= true;
		bFadeOutBGM					= false;

		if( DataManagerScript.BGM_Play == false )
		{
			audioSource.volume		= 0.0f;
		}
		
		if( bLobby )
		{
			audioSource.clip 		= LobbyClip;
		}
		else
		{
			audioSource.clip 		= InGameClip;
		}
		
		audioSource.Play();

	}
		
	/// <summary>
	/// All options are kept in one XML file under the persistent data path, shared by ReadXml,
	/// CreateXml and the ModifyXml overloads.
	/// </summary>
	string GetDataPath()
	{
		return Application.persistentDataPath + "/Compass_BPdataScript.xml";
	}
		
	/// <summary>
	/// Writes the defaults under root/GameOption: both notice days set to -1, and the Condition,
	/// BGM, FX and HELP flags set to 1.
	/// </summary>
	void CreateXml()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes"));
		
		XmlElement root = xmlDoc.CreateElement("", "root", "");
		
		XmlElement gameOption = (XmlElement)CreateNode(xmlDoc, "GameOption", "");
		root.AppendChild(gameOption);
		{
			gameOption.AppendChild(CreateNode(xmlDoc, "NoticeDay", "-1"));
			gameOption.AppendChild(CreateNode(xmlDoc, "ImageNoticeDay", "-1"));
			gameOption.AppendChild(CreateNode(xmlDoc, "Condition", "1"));
			gameOption.AppendChild(CreateNode(xmlDoc, "BGM", "1"));
			gameOption.AppendChild(CreateNode(xmlDoc, "FX", "1"));
			gameOption.AppendChild(CreateNode(xmlDoc, "HELP", "1"));
		}
		xmlDoc.AppendChild(root);
		xmlDoc.Save(GetDataPath());
	}
	
	/// <summary>
	/// The value is assigned as InnerXml, so it is parsed as markup rather than stored as plain
	/// text.
	/// </summary>
	XmlNode CreateNode(XmlDocument xmlDoc, string name, string innerXml)
	{
		XmlNode node	= xmlDoc.CreateElement("", name, "");
		node.InnerXml	= innerXml;
		return node;
	}
	
	void ReadXml()
	{
		XmlDocument xmlDoc = new XmlDocument();
		// Clearing XmlResolver stops the loader from fetching external resources that the file
		// refers to.
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(GetDataPath());
		
		XmlNodeList gameOption = xmlDoc.SelectNodes("/root/GameOption");
		foreach (XmlNode xn in gameOption)
		{
			XmlNodeList gameList = xn.ChildNodes;
			foreach(XmlElement ele in gameList)
				{
				// Each flag element is parsed as an integer, and only 1 turns the option on. Text
				// that isn't an integer makes int.Parse throw.
				if(ele.Name == "BGM")
				{
					int nBGM		= int.Parse(ele.InnerText);
					
					if(nBGM == 1)
						DataManagerScript.BGM_Play		= true;
					else
						DataManagerScript.BGM_Play		= false;
				}
				else if(ele.Name == "FX")
				{
					int nFX		= int.Parse(ele.InnerText);
					
					if(nFX == 1)
						DataManagerScript.FX_Play		= true;
					else
						DataManagerScript.FX_Play		= false;
				}
				else if(ele.Name == "HELP")
				{
					int nHELP		= int.Parse(ele.InnerText);
					
					if(nHELP == 1)
						DataManagerScript.HelpPage		= true;
					else
						DataManagerScript.HelpPage		= false;
				}
				else if(ele.Name == "Condition")
				{
					int nCondition		= int.Parse(ele.InnerText);
					
					if(nCondition == 1)
						DataManagerScript.ConditionPage		= true;
					else
						DataManagerScript.ConditionPage		= false;

					DataManagerScript.ConditionPage		= false;
				}
				else if(ele.Name == "NoticeDay")
				{
					// Notice days are copied as stored numbers, so the -1 written by CreateXml
					// reaches GameDataManager unchanged.
					DataManagerScript.NoticeDay		= int.Parse(ele.InnerText);
				}
				else if(ele.Name == "ImageNoticeDay")
				{
					DataManagerScript.ImageNoticeDay		= int.Parse(ele.InnerText);
				}
			}
		}
	}
	
	/// <summary>
	/// ParentNode is an XPath such as /root/GameOption. Under each match, the first child element
	/// named ChildNode gets the new value, and the file is saved even when nothing matched.
	/// </summary>
	public	void	ModifyXml(string ParentNode, string ChildNode, int nValue)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(GetDataPath());
		
		XmlNodeList gameOption = xmlDoc.SelectNodes(ParentNode);
		foreach (XmlNode xn in gameOption)
		{
			XmlNodeList				gameList = xn.ChildNodes;
			foreach(XmlElement ele in gameList)
			{
				if(ele.Name == ChildNode)
				{
					ele.InnerText	= nValue.ToString();
					break;
				}
			}
		}
		xmlDoc.Save(GetDataPath());
	}
	
	/// <summary>
	/// Same as the integer overload, but writes the float with ToString, which follows the current
	/// culture's number format.
	/// </summary>
	public	void	ModifyXml(string ParentNode, string ChildNode, float fValue)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(GetDataPath());
		
		XmlNodeList gameOption = xmlDoc.SelectNodes(ParentNode);
		foreach (XmlNode xn in gameOption)
		{
			XmlNodeList				gameList = xn.ChildNodes;
			foreach(XmlElement ele in gameList)
			{
				if(ele.Name == ChildNode)
				{
					ele.InnerText	= fValue.ToString();
					break;
				}
			}
		}
		xmlDoc.Save(GetDataPath());
	}
	/// <summary>
	/// Same as the integer overload, but stores strValue as plain text.
	/// </summary>
	public	void	ModifyXml(string ParentNode, string ChildNode, string strValue)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(GetDataPath());
		
		XmlNodeList gameOption = xmlDoc.SelectNodes(ParentNode);
		foreach (XmlNode xn in gameOption)
		{
			XmlNodeList				gameList = xn.ChildNodes;
			foreach(XmlElement ele in gameList)
			{
				if(ele.Name == ChildNode)
				{
					ele.InnerText	= strValue;
					break;
				}
			}
		}
		xmlDoc.Save(GetDataPath());
	}

	/// <summary>
	/// Records the game step before notifying subscribers, so handlers read the new
	/// MainGameEventReason.
	/// </summary>
	public void OnActiveMainGameEventChanged(MainGameEventChangeReason  reason) 
	{
		MainGameEventReason = reason;
		if (ActiveMainGameEventChanged != null) 
		{
            ActiveMainGameEventChanged(this, reason);
        }
	}
		
	public void OnActiveSceneEventChanged(SceneEventChangeReason reason) 
	{
		// The previous reason is saved first, so PrevMainSceneEventReason holds the scene being
		// left.
		PrevMainSceneEventReason = MainSceneEventReason;
		MainSceneEventReason		= reason;
		if (ActiveSceneEventChanged != null) 
		{
            ActiveSceneEventChanged(this, reason);
        }
		
		
	}

	/// <summary>
	/// Every counter property below stores the value XOR nKeyCode and XORs it again on read. For
	/// example, with key 5, setting 60 stores 57, and reading gives 57 XOR 5 = 60.
	/// </summary>
	public	int		HeartBonusMinute
	{
		get
		{
			int Ret 	= nHeartBonusMinute ^ nKeyCode;
			return Ret;
		}
		set
		{
			nHeartBonusMinute	= value ^ nKeyCode;
		}
	}

	public	int		SendFriendMessageMinute
	{
		get
		{
			int Ret 	= nSendFriendMessageMinute ^ nKeyCode;
			return Ret;
		}
		set
		{
			nSendFriendMessageMinute	= value ^ nKeyCode;
		}
	}

	public	int 	TotalHeart
	{
		get
		{
			int Ret 	= nTotalHeart ^ nKeyCode;
			return Ret;
		}
		set
		{
			nTotalHeart	= value ^ nKeyCode;
		}
	}
	
	public	int 	EarnGold	
	{
		get
		{
			int Ret 	= nEarnGold ^ nKeyCode;
			return Ret;
		}
		set
		{
			nEarnGold	= value ^ nKeyCode;
		}
	}
	
	public	int 	CurrentScore	
	{
		get
		{
			int Ret 	= nCurrentScore ^ nKeyCode;
			return Ret;
		}
		set
		{
			nCurrentScore	= value ^ nKeyCode;
		}
	}
	
	public	int 	TotalScore
	{
		get
		{
			int Ret 	= nTotalScore ^ nKeyCode;
			return Ret;
		}
		set
		{
			nTotalScore	= value ^ nKeyCode;
		}
	}
	
	public	int 	HighScore
	{
		get
		{
			int Ret 	= nHighScore ^ nKeyCode;
			return Ret;
		}
		set
		{
			nHighScore	= value ^ nKeyCode;
		}
	}

	public	int		TotalCash
	{
		get
		{
			int Ret 	= nTotalCash ^ nKeyCode;
			return Ret;
		}
		set
		{
			nTotalCash	= value ^ nKeyCode;
		}
	}

	public	int		PlayGameCount
	{
		get
		{
			int Ret 	= nPlayGameCount ^ nKeyCode;
			return Ret;
		}
		set
		{
			nPlayGameCount	= value ^ nKeyCode;
		}
	}

	public	int		InviteCount
	{
		get
		{
			int Ret 	= nInviteCount ^ nKeyCode;
			return Ret;
		}
		set
		{
			nInviteCount	= value ^ nKeyCode;
		}
	}

	public	int		BlockUser
	{
		get
		{
			int Ret 	= nBlockUser ^ nKeyCode;
			return Ret;
		}
		set
		{
			nBlockUser	= value ^ nKeyCode;
		}
	}

	public	int		GameReview
	{
		get
		{
			int Ret 	= nGameReview ^ nKeyCode;
			return Ret;
		}
		set
		{
			nGameReview	= value ^ nKeyCode;
		}
	}

	public	int		TotalGold
	{
		get
		{
			int Ret 	= nTotalGold ^ nKeyCode;
			return Ret;
		}
		set
		{
			nTotalGold	= value ^ nKeyCode;
		}
	}

	public	int		CurrentLevel
	{
		get
		{
			int Ret 	= nCurrentLevel ^ nKeyCode;
			return Ret;
		}
		set
		{
			nCurrentLevel	= value ^ nKeyCode;
		}
	}
	
	public	int		CurrentExp
	{
		get
		{
			int Ret 		= nCurrentExp ^ nKeyCode;
			return Ret;
		}
		set
		{
			nCurrentExp	= value ^ nKeyCode;
		}
	}
	
	/// <summary>
	/// Returns the key itself, not a decoded counter.
	/// </summary>
	public	int		KeyCode
	{
		get
		{
			return nKeyCode;
		}
	}
	
}
