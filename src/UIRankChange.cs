/*
 * Shows the rank-change popup comparing the player with a friend. A caller fills the four public
 * fields and then calls SetRankChangePage, which slides the bottom menu away, fills two panels
 * from UserScoreTableScript's friend table, and scales the popup open. When that tween ends,
 * OnSetRankChange slides the two panels apart. While the popup is open, Update blinks the shine
 * sprite. A click shrinks the popup and then hands off to GameGUIManager.OnDestroyRankChangePopup;
 * DestroyRankChangePage stops the blinking and drops the cached objects.
 */
using UnityEngine;
using System.Text;

public class UIRankChange : MonoBehaviour 
{
	/// <summary>
	/// These are the keys into dicFriendTableList and the ranks shown by SetRankChangePage: the
	/// "my" pair fills RankChangeObject and the friend pair fills RankChangeObject2, so they must
	/// be set before that call.
	/// </summary>
	public string				strMyUserID			= string.Empty;
	public string				strFriendUserID		= string.Empty;
	public int					nMyRank				= -1;
	public int					nFriendRank			= -1;
	
	private bool				bResultPopupUpdate	= false;
	
	private MainRoot			MainRootScript;
	private GameGUIManager		GUIManagerScript;
	private GameDataManager		DataManagerScript;
	private UserScoreTableScript ScoreTableScript;

	private GameObject			RankChangeObject	= null;
	private GameObject			RankChangeObject2	= null;
	private GameObject			RankChangePopupObject	= null;
	
	private UISprite			RankShineSprite;
	
	private float				fShineUpdateSec		= 0;
	private int					nShineDraw			= 0;
		
	/// <summary>
	/// True from the start of the open tween until DestroyRankChangePage; it gates Update and keeps
	/// a second SetRankChangePage call from restarting the open tween.
	/// </summary>
	private bool				bRankChangePopup	= false;

	// Use this for initialization
	void Start () 
	{
		GameObject MainRootObject = GameObject.Find ("MainRoot");
		MainRootScript = MainRootObject.GetComponent<MainRoot>();
		
		GameObject GuiManagerObject = GameObject.Find ("BugerpangGUIManager");
		GUIManagerScript = GuiManagerObject.GetComponent<GameGUIManager>();
		
		GameObject DataManagerObject = GameObject.Find ("GameDataManager");
		DataManagerScript = DataManagerObject.GetComponent<GameDataManager>();
		
		ScoreTableScript = DataManagerObject.GetComponent<UserScoreTableScript>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( false == bRankChangePopup )
			return;
		
		// Every 0.2 s of smoothed frame time the shine swaps image. When nShineDraw is 0 it shows
		// rank_back and sets 1; when it is 1 it shows rank_back02 and sets 0. The first swap after
		// setup is therefore to rank_back.
		fShineUpdateSec += Time.smoothDeltaTime;
		if( fShineUpdateSec >= 0.2f )
		{
			fShineUpdateSec = 0.0f;
			if( 0 < nShineDraw ) 
			{
				nShineDraw = 0;
				RankShineSprite.spriteName = "rank_back02";
				RankShineSprite.MakePixelPerfect();
			}
			else 
			{
				nShineDraw = 1;
				RankShineSprite.spriteName = "rank_back";
				RankShineSprite.MakePixelPerfect();
			}
		}
	}
	
	public void OnRankChangeClick()
	{
		GameObject SoundObject = GameObject.Find ("GUISound");
		GUISound GuiSoundScript = SoundObject.GetComponent<GUISound>();
		GuiSoundScript.UIButtonSound();
		
		// Shrinks the popup to zero over 0.15 s; NGUI calls the method named in callWhenFinished
		// on eventReceiver, so teardown waits until the popup has vanished.
		TweenScale TweenComponent = TweenScale.Begin(RankChangePopupObject, 0.15f, new Vector3(0.0f, 0.0f, 1.0f));
		TweenComponent.method = UITweener.Method.EaseOut;
		TweenComponent.eventReceiver = transform.gameObject;
		TweenComponent.callWhenFinished = "OnDestroyRankChange";
	}
	
	public void OnDestroyRankChange()
	{
		GUIManagerScript.OnDestroyRankChangePopup();
	}
	
	public void OnSetRankChange()
	{
		// Runs after the open tween finishes; it moves the player's panel to (-30, 100) and the
		// friend's panel to (20, -100) over 0.6 s.
		TweenPosition TweenComponent = TweenPosition.Begin(RankChangeObject, 0.6f, new Vector3(-30.0f, 100.0f, 0));
		TweenComponent.method = UITweener.Method.EaseOut;
		TweenPosition TweenComponent2 = TweenPosition.Begin(RankChangeObject2, 0.6f, new Vector3(20.0f, -100.0f, 0));
		TweenComponent2.method = UITweener.Method.EaseOut;
	}
	
	private UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject uiObject = GameObject.Find(ObjectName);
		return uiObject.GetComponent<UISprite>();
	}
	
	private UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject uiObject = GameObject.Find(ObjectName);
		return uiObject.GetComponent<UILabel>();
	}
	
	public void DestroyRankChangePage()
	{
		bRankChangePopup = false;
		
		RankChangeObject		= null;
		RankChangeObject2		= null;
		RankChangePopupObject	= null;
		RankShineSprite			= null;
	}
	
	public void SetRankChangePage()
	{
		GameObject BottomMenuObject = GameObject.Find ("MainSceneBottomObject");
		TweenPosition TweenPos = TweenPosition.Begin(BottomMenuObject, 0.15f, new Vector3(0, -150.0f, -1.0f));
		TweenPos.method = UITweener.Method.EaseOut;
		
		RankChangeObject		= GameObject.Find ("RankChangeObject");
		RankChangeObject2		= GameObject.Find ("RankChangeObject2");
		RankChangePopupObject	= GameObject.Find ("RankChangePopupObject");
		
		RankShineSprite = GetSpriteObjectComponent("RankShineSprite");
		
		// Reset here so the blink starts from the same phase each time the page opens.
		fShineUpdateSec = 0.0f;
		nShineDraw = 0;
		
		if( null != RankChangeObject )
		{
			UILabel [] UiLabelArray = RankChangeObject.GetComponentsInChildren<UILabel>();
			UITexture [] UiTextureArray = RankChangeObject.GetComponentsInChildren<UITexture>();
			
			// Children are matched by GameObject name, so a label not named UserNameLabel,
			// UserScoreLabel or UserRankLabel is left unchanged.
			for( int i = 0 ; i < UiLabelArray.Length ; i++ )
			{
		    	UILabel uiLabel = UiLabelArray[i];
				if( "UserNameLabel" == uiLabel.name )
				{
					uiLabel.text = ScoreTableScript.dicFriendTableList[strMyUserID].userName;
				}
				if( "UserScoreLabel" == uiLabel.name )
				{
					StringBuilder BuilderString = new StringBuilder(ScoreTableScript.dicFriendTableList[strMyUserID].TotalScore.ToString());
					
					int nLength = BuilderString.Length;
					// Inserts a comma every three digits from the right; working right to left
					// keeps the positions still to be used valid. For example, 1234567 gets a
					// comma at 4, giving 1234,567, then at 1, giving 1,234,567.
					for( int j = nLength - 3 ; j > 0 ; j = j - 3)
					{
						if( j > 0 )
							BuilderString.Insert(j, ',');
					}
				 	
					uiLabel.text = BuilderString.ToString();
				}
				if( "UserRankLabel" == uiLabel.name )
				{
					uiLabel.text = nMyRank.ToString();
				}
			}
			
			for( int i = 0 ; i < UiTextureArray.Length ; i++ )
			{
		    	UITexture uiTexture = UiTextureArray[i];
				if( "UserImageSprite" == uiTexture.name )
				{
					// The texture is replaced only when an image is present; otherwise the panel
					// keeps the texture it already shows.
					if( ScoreTableScript.dicFriendTableList[strMyUserID].UserImageTexture != null )
						uiTexture.mainTexture = ScoreTableScript.dicFriendTableList[strMyUserID].UserImageTexture;
				}
			}
		}
		
		if( null != RankChangeObject2 )
		{
			// Same fill as above, but from the friend's entry and nFriendRank.
			UILabel [] UiLabelArray = RankChangeObject2.GetComponentsInChildren<UILabel>();
			UITexture [] UiTextureArray = RankChangeObject2.GetComponentsInChildren<UITexture>();
			
			for( int i = 0 ; i < UiLabelArray.Length ; i++ )
			{
		    	UILabel uiLabel = UiLabelArray[i];
				if( "UserNameLabel" == uiLabel.name )
				{
					uiLabel.text = ScoreTableScript.dicFriendTableList[strFriendUserID].userName;
				}
				if( "UserScoreLabel" == uiLabel.name )
				{
					StringBuilder BuilderString = new StringBuilder(ScoreTableScript.dicFriendTableList[strFriendUserID].TotalScore.ToString());
					
					int nLength = BuilderString.Length;
					for( int j = nLength - 3 ; j > 0 ; j = j - 3)
					{
						if( j > 0 )
							BuilderString.Insert(j, ',');
					}
				 	
					uiLabel.text = BuilderString.ToString();
				}
				if( "UserRankLabel" == uiLabel.name )
				{
					uiLabel.text = nFriendRank.ToString();
				}
			}
			
			for( int i = 0 ; i < UiTextureArray.Length ; i++ )
			{
		    	UITexture uiTexture = UiTextureArray[i];
				if( "UserImageSprite" == uiTexture.name )
				{
					if( ScoreTableScript.dicFriendTableList[strFriendUserID].UserImageTexture != null )
						uiTexture.mainTexture = ScoreTableScript.dicFriendTableList[strFriendUserID].UserImageTexture;
				}
			}
		}
	
		// The popup scales up to full size in 0.15 s, and then OnSetRankChange slides the panels.
		if( false == bRankChangePopup )
		{
			TweenScale TweenComponent = TweenScale.Begin(RankChangePopupObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
			TweenComponent.method = UITweener.Method.EaseOut;
			TweenComponent.eventReceiver = transform.gameObject;
			TweenComponent.callWhenFinished = "OnSetRankChange";
			
			bRankChangePopup = true;
		}
	}
}
