/*
 * Drives the options page. Start caches the scene managers by object name. SetOptionPage and
 * DestroyOptionPage bracket the time the page's sprites are held. The BGM and FX handlers flip the
 * flags on GameDataManager, save them as 1 or 0 through MainRoot.ModifyXml, and redraw the
 * matching checkbox. SetOptionPage draws both checkboxes from the stored flags and greys out the
 * logout and info-modify buttons. The two Android handlers call into the current Java activity.
 */
using UnityEngine;

public class UIOption : MonoBehaviour 
{
	private MainRoot MainRootScript;
	private GameDataManager DataManagerScript;
	private GameGUIManager GUIManagerScript;

	/// <summary>
	/// SetOptionPage fills these and DestroyOptionPage clears them, so the click handlers that
	/// redraw a checkbox need the page to be set first; otherwise the sprite reference is null.
	/// </summary>
	private UISprite BgmCheckSprite;
	private UISprite FxCheckSprite;
	private UISprite LogoutSprite;
	private UISprite InfoModifySprite;

	// Use this for initialization
	void Start () 
	{
		// GameObject.Find returns null when no active object has that name, so each of these
		// lookups throws if its manager is missing from the scene.
		GameObject MainRootObject = GameObject.Find ("MainRoot");
		MainRootScript = MainRootObject.GetComponent<MainRoot>();
		
		GameObject GuiManagerObject = GameObject.Find ("BugerpangGUIManager");
		GUIManagerScript = GuiManagerObject.GetComponent<GameGUIManager>();
		
		GameObject DataManagerObject = GameObject.Find ("GameDataManager");
		DataManagerScript = DataManagerObject.GetComponent<GameDataManager>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void OnBgmClick()
	{
		GameObject SoundObject = GameObject.Find ("GUISound");
		GUISound GuiSoundScript = SoundObject.GetComponent<GUISound>();
		GuiSoundScript.UIButtonSound();
		
		// The flag is flipped first, so the branches below read the new state: turning music on
		// resumes it and saves 1, and turning it off stops it and saves 0.
		DataManagerScript.BGM_Play = !DataManagerScript.BGM_Play;
		
		if( true == DataManagerScript.BGM_Play )
		{
			MainRootScript.ResumeBGM();
			
			MainRootScript.ModifyXml("/root/GameOption", "BGM", 1);
		}
		else
		{
			MainRootScript.StopBGM();
			
			MainRootScript.ModifyXml("/root/GameOption", "BGM", 0);
		}
		
		// option_checkon is drawn when the flag is on and option_checkbox when it is off;
		// MakePixelPerfect resizes the sprite to its new image.
		if( false == DataManagerScript.BGM_Play )
		{
			BgmCheckSprite.spriteName = "option_checkbox";	
			BgmCheckSprite.MakePixelPerfect();
		}
		else
		{
			BgmCheckSprite.spriteName = "option_checkon";	
			BgmCheckSprite.MakePixelPerfect();
		}
	}
	
	public void OnFxClick()
	{
		GameObject SoundObject = GameObject.Find ("GUISound");
		GUISound GuiSoundScript = SoundObject.GetComponent<GUISound>();
		GuiSoundScript.UIButtonSound();
		
		// Unlike the music toggle, only the flag and the saved value change here; nothing is
		// started or stopped.
		DataManagerScript.FX_Play = !DataManagerScript.FX_Play;
		
		if( true == DataManagerScript.FX_Play )
		{
			MainRootScript.ModifyXml("/root/GameOption", "FX", 1);
		}
		else
		{
			MainRootScript.ModifyXml("/root/GameOption", "FX", 0);
		}
		
		if( false == DataManagerScript.FX_Play )
		{
			FxCheckSprite.spriteName = "option_checkbox";	
			FxCheckSprite.MakePixelPerfect();
		}
		else
		{
			FxCheckSprite.spriteName = "option_checkon";	
			FxCheckSprite.MakePixelPerfect();
		}
	}
	
	public void OnModifyClick()
	{
		GameObject SoundObject = GameObject.Find ("GUISound");
		GUISound GuiSoundScript = SoundObject.GetComponent<GUISound>();
		GuiSoundScript.UIButtonSound();

		// Reaches the Java side through UnityPlayer.currentActivity and calls its StartSettingPage
		// method, so this only works when running on Android.
		AndroidJavaClass jClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = jClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("StartSettingPage");
	}

	public void OnLogoutClick()
	{
		GameObject SoundObject = GameObject.Find ("GUISound");
		GUISound GuiSoundScript = SoundObject.GetComponent<GUISound>();
		GuiSoundScript.UIButtonSound();

		AndroidJavaClass jClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = jClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("StartDisableGameCenter");
	}
	
	private UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject uiObject = GameObject.Find(ObjectName);
		return uiObject.GetComponent<UISprite>();
	}
	
	public void DestroyOptionPage()
	{
		BgmCheckSprite		= null;
		FxCheckSprite		= null;
		LogoutSprite		= null;
		InfoModifySprite	= null;
	}
	
	public void SetOptionPage()
	{
		BgmCheckSprite		= GetSpriteObjectComponent("BgmCheckSprite");
		FxCheckSprite		= GetSpriteObjectComponent("FxCheckSprite");
		LogoutSprite		= GetSpriteObjectComponent("LogoutSprite");
		InfoModifySprite	= GetSpriteObjectComponent("InfoModifySprite");
		
		// Both buttons lose their colliders so they take no clicks, and their alpha drops to
		// 128/255, about 0.5, so they look disabled.
		LogoutSprite.collider.enabled = false;
		float disableAlpha = 128.0f / 255.0f;
		LogoutSprite.alpha = disableAlpha;
		
		InfoModifySprite.collider.enabled = false;
		InfoModifySprite.alpha = disableAlpha;
		
		if( false == DataManagerScript.BGM_Play )
		{
			BgmCheckSprite.spriteName = "option_checkbox";	
			BgmCheckSprite.MakePixelPerfect();
		}
		else
		{
			BgmCheckSprite.spriteName = "option_checkon";	
			BgmCheckSprite.MakePixelPerfect();
		}
		
		if( false == DataManagerScript.FX_Play )
		{
			FxCheckSprite.spriteName = "option_checkbox";	
			FxCheckSprite.MakePixelPerfect();
		}
		else
		{
			FxCheckSprite.spriteName = "option_checkon";	
			FxCheckSprite.MakePixelPerfect();
		}
	}
}
