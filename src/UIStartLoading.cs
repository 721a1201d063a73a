/*
 * Plays the start-up splash in order: a logo fades in and holds, it fades out, the title image
 * fades in, and then a loading icon cycles until a short countdown raises the connect-database
 * scene event. SetStartLoadingPage starts the chain. Each TweenAlpha completion calls the next
 * step by method name, and that step sets timers that Update advances. bStartLoadingFlag,
 * bStartLoading and bStartConnect decide which phase Update runs, and DestroyStartLoadingPage
 * leaves Update idle.
 */
using UnityEngine;

public class UIStartLoading : MonoBehaviour {
		/// <summary>
		/// Members 1 to 3 must match sprite names, because Update builds the sprite name with
		/// ToString. None hides the icon, and TotalCount is the wrap point.
		/// </summary>
		enum StartLoadingTextureList
	{
		None,
		loading_burger01,
		loading_burger02,
		loading_burger03,
		TotalCount
	}
	

	
	MainRoot MainRootScript;
	UserFriendTableScript FriendTableScript;
	UserScoreTableScript ScoreTableScript;


	
	UISprite StartBackSprite;
	UISprite LoadingIconSprite;
	UISprite LoadingSpriteSprite;
	
	/// <summary>
	/// A single countdown serves two phases: the 1 s logo hold set by OnStartLoading and the 0.5 s
	/// wait before the connect event set by OnGamelogoAlpha.
	/// </summary>
	float fStartLoadingSec;
	bool bStartLoadingFlag = true;
	bool bStartLoading;
	bool bStartConnect;
	int	nDrawTexture;
	float fDrawDealySec;

	// Use this for initialization
	void Start ()
	{
		GameObject gameObject;
		
		gameObject = GameObject.Find("MainRoot");
		MainRootScript = gameObject.GetComponent<MainRoot>();
		
		gameObject = GameObject.Find("GameDataManager");
		FriendTableScript = gameObject.GetComponent<UserFriendTableScript>();
		ScoreTableScript = gameObject.GetComponent<UserScoreTableScript>();
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Outside these scene reasons, every timer and the icon cycle pause where they are.
		if(MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.SelectFacebook ||
			MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.LogoScene ||
		  	MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.GoogleConnectScene ||
			MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.ConnectScene ||
			MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.ConnectDatabaseScene ||
		  	MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene ||
			MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartRankScene)
		{
			if(!bStartLoadingFlag)
			{
				fStartLoadingSec -= Time.smoothDeltaTime;
				if(fStartLoadingSec <= 0.0f)
				{
					bStartLoadingFlag = true;
					TweenAlpha tweenAlpha = TweenAlpha.Begin(StartBackSprite.transform.gameObject, 1.0f, 0.0f);
					tweenAlpha.eventReceiver = transform.gameObject;
					// NGUI calls this method by name on eventReceiver when the fade ends, so
					// renaming OnlogoAlpha would break the chain.
					tweenAlpha.callWhenFinished = "OnlogoAlpha";
				}
			}
			else if(bStartLoading)
			{
				fDrawDealySec += Time.smoothDeltaTime;
				if(fDrawDealySec >= 0.2f)
				{
					fDrawDealySec = 0.0f;
				
					// The icon cycles None, burger01, burger02, burger03 at 0.2 s per step, or 0.8
					// s a round. At TotalCount (4) it wraps back to None, which gives one hidden
					// step. The timer is zeroed instead of reduced, so leftover time is dropped.
					nDrawTexture++;
					if((int)StartLoadingTextureList.TotalCount <= nDrawTexture)
						nDrawTexture = (int)StartLoadingTextureList.None;
					
					if(nDrawTexture == (int)StartLoadingTextureList.None)
						LoadingIconSprite.enabled = false;
					else
					{
						LoadingIconSprite.enabled = true;
						StartLoadingTextureList loadingTextureList = (StartLoadingTextureList)nDrawTexture;
						LoadingIconSprite.spriteName = loadingTextureList.ToString();
						LoadingIconSprite.MakePixelPerfect();
					}
				}
				
				// This runs alongside the icon cycle. The connect event is raised once, 0.5 s
				// after OnGamelogoAlpha, and the icon keeps cycling afterwards.
				if(!bStartConnect)
				{
					fStartLoadingSec -= Time.smoothDeltaTime;
					if(fStartLoadingSec <= 0.0f)
					{
						bStartConnect = true;
						MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.ConnectDatabaseScene);
					}
				}
			}
		}

	}
	
	/// <summary>
	/// Callback for the fade-in started by SetStartLoadingPage; it sets the 1 s hold on the logo.
	/// </summary>
	public void OnStartLoading()
	{
		fStartLoadingSec = 1.0f;
		bStartLoadingFlag = false;
		bStartLoading = false;
	}
	
	public void OnlogoAlpha()
	{
		StartBackSprite.spriteName = "title";
		StartBackSprite.MakePixelPerfect();
		
		TweenAlpha tweenAlpha = TweenAlpha.Begin(StartBackSprite.transform.gameObject, 2.0f, 1.0f);
		tweenAlpha.eventReceiver = transform.gameObject;
		tweenAlpha.callWhenFinished = "OnGamelogoAlpha";
	}
	
	/// <summary>
	/// Last callback: shows the loading sprite and starts the icon cycle on its hidden step, 0.5 s
	/// before the connect event.
	/// </summary>
	public void OnGamelogoAlpha()
	{
		LoadingIconSprite.enabled = false;
		LoadingSpriteSprite.enabled = true;
		
		bStartConnect = false;
		bStartLoading = true;
		fDrawDealySec = 0.0f;
		nDrawTexture = (int)StartLoadingTextureList.None;
		fStartLoadingSec = 0.5f;
	}
	
	/// <summary>
	/// GameObject.Find returns null for a missing or inactive object, so each named sprite must
	/// exist and be active.
	/// </summary>
	UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject gameObject;
		
		gameObject = GameObject.Find(ObjectName);
		return gameObject.GetComponent<UISprite>();
	}
	
	/// <summary>
	/// The null checks allow this to run before SetStartLoadingPage. The flags it sets give Update
	/// nothing to advance.
	/// </summary>
	public void DestroyStartLoadingPage()
	{
	    if(StartBackSprite != null)
			StartBackSprite.enabled = false;	
		
		if(LoadingIconSprite != null)
			LoadingIconSprite.enabled = false;
	
		if(LoadingSpriteSprite != null)
			LoadingSpriteSprite.enabled = false;
		
		fStartLoadingSec = 2.0f;
		bStartLoadingFlag = true;
		bStartLoading = false;
	}
	
	/// <summary>
	/// Shows logo02 at alpha 0 and fades it in over 1 s. Because bStartLoadingFlag is true and
	/// bStartLoading is false, Update stays idle until OnStartLoading fires.
	/// </summary>
	public void SetStartLoadingPage()
	{
		StartBackSprite = GetSpriteObjectComponent("StartBackSprite");
		LoadingIconSprite = GetSpriteObjectComponent("LoadingIconSprite");
		LoadingSpriteSprite = GetSpriteObjectComponent("LoadingSpriteSprite");
		
		LoadingIconSprite.enabled = false;
		LoadingSpriteSprite.enabled = false;
		
		StartBackSprite.enabled = true;
		StartBackSprite.spriteName = "logo02";
		StartBackSprite.MakePixelPerfect();
		StartBackSprite.alpha = 0.0f;
		TweenAlpha tweenAlpha = TweenAlpha.Begin(StartBackSprite.transform.gameObject, 1.0f, 1.0f);
		tweenAlpha.eventReceiver = gameObject;
		tweenAlpha.callWhenFinished = "OnStartLoading";
		bStartLoadingFlag = true;
		bStartLoading = false;
		fStartLoadingSec = 0.0f;
		bStartConnect = false;
		nDrawTexture = (int)StartLoadingTextureList.None;
		fDrawDealySec = 0.0f;
	}
}
