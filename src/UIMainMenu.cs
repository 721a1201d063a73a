/*
 * Drives the pause-menu popup's four buttons: resume, restart, return to the start scene and help.
 * Each button squashes on press and bounces back to full size on release. On click, a button plays
 * the UI sound, switches off every menu collider, and shrinks an object to zero scale. That tween
 * then calls OnDestroyMainMenuPopup, which defers to the GUI manager, and the click carries out
 * its own action. SetMainMenuPage must cache the objects by name before any handler runs;
 * DestroyMainMenuPage clears them again.
 */
using UnityEngine;

public class UIMainMenu : MonoBehaviour
{
	private MainRoot MainRootScript;
	private GameGUIManager GUIManagerScript;
	
	/// <summary>
	/// Root of the popup. Resume, scene and restart clicks shrink it to zero before teardown.
	/// </summary>
	private GameObject MainMenuPopupObject;
	
	private GameObject MainMenuRestartObject;
	private GameObject MainMenuResumeObject;
	private GameObject MainMenuSceneObject;
	private GameObject MainMenuHelpObject;
	
	/// <summary>
	/// Its collider is switched off on every click, along with the four button colliders.
	/// </summary>
	private GameObject MainMenuPopCollider;
	
	/// <summary>
	/// The manager and root are looked up by fixed names, so both objects must be active when this
	/// component starts.
	/// </summary>
	void Start()
	{
		GameObject GUIManager = GameObject.Find ("BugerpangGUIManager");
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager>();
		
		GameObject Root = GameObject.Find ("MainRoot");
		MainRootScript = Root.GetComponent<MainRoot>();
	}
	public void OnResumePress()
	{
		// The press squashes the button to 0.6 by 0.8 over 0.15 s; the matching release returns it
		// to 1 by 1 over 0.3 s with a bounce.
		TweenScale SelectTween = TweenScale.Begin(MainMenuResumeObject, 0.15f, new Vector3(0.6f, 0.8f, 1f));
		SelectTween.method = UITweener.Method.EaseOut;	
	}
	public void OnResumeRelease()
	{
		TweenScale SelectTween = TweenScale.Begin(MainMenuResumeObject, 0.3f, new Vector3(1.0f, 1.0f, 1f));
		SelectTween.method = UITweener.Method.BounceIn;	
		
	}		
	public void OnResumeClick()
	{
		GameObject GUISOUNDObject = GameObject.Find ("GUISound");
		GUISound GUISoundScript = GUISOUNDObject.GetComponent<GUISound>();
		GUISoundScript.UIButtonSound();
		
		// Disabling all five colliders before the close tween keeps a second click from starting
		// another action while the popup closes.
		MainMenuPopCollider.collider.enabled = false;
		
		MainMenuRestartObject.collider.enabled = false;
		MainMenuResumeObject.collider.enabled = false;
		MainMenuSceneObject.collider.enabled = false;
		MainMenuHelpObject.collider.enabled = false;
				
		TweenScale PopupTween = TweenScale.Begin(MainMenuPopupObject, 0.15f, new Vector3(0f, 0f, 1f));
		PopupTween.method = UITweener.Method.EaseOut;	
		
		// NGUI calls OnDestroyMainMenuPopup on this object once the 0.15 s shrink finishes.
		PopupTween.eventReceiver = transform.gameObject;
        PopupTween.callWhenFinished = "OnDestroyMainMenuPopup";

		// Resume only records the reason on the root and makes no scene-change call, unlike the
		// scene and restart buttons.
		MainRootScript.MainSceneEventReason = MainRoot.SceneEventChangeReason.MainGameScene;
	}	
	
	public void OnScenePress()
	{
		TweenScale SelectTween = TweenScale.Begin(MainMenuSceneObject, 0.15f, new Vector3(0.6f, 0.8f, 1f));
		SelectTween.method = UITweener.Method.EaseOut;	
	}
	public void OnSceneRelease()
	{
		TweenScale SelectTween = TweenScale.Begin(MainMenuSceneObject, 0.3f, new Vector3(1.0f, 1.0f, 1f));
		SelectTween.method = UITweener.Method.BounceIn;	
		
	}		
	public void OnSceneClick()
	{
		GameObject GUISOUNDObject = GameObject.Find ("GUISound");
		GUISound GUISoundScript = GUISOUNDObject.GetComponent<GUISound>();
		GUISoundScript.UIButtonSound();
	
		MainMenuPopCollider.collider.enabled = false;
				
		MainMenuRestartObject.collider.enabled = false;
		MainMenuResumeObject.collider.enabled = false;
		MainMenuSceneObject.collider.enabled = false;
		MainMenuHelpObject.collider.enabled = false;
		
				
		TweenScale PopupTween = TweenScale.Begin(MainMenuPopupObject, 0.15f, new Vector3(0f, 0f, 1f));
		PopupTween.method = UITweener.Method.EaseOut;	
		
		PopupTween.eventReceiver = transform.gameObject;
        PopupTween.callWhenFinished = "OnDestroyMainMenuPopup";
       
		GameObject SUBSOUND = GameObject.Find ("GUISubSound");
		GUISubSound SUBSndScript = SUBSOUND.GetComponent<GUISubSound>();
		// The left-time sound is stopped before leaving the game scene, as restart also does.
		SUBSndScript.LeftTimeStopSound();

		// The scene button sets StartRankType to 0 and restart sets it to 1; both then pass
		// StartMenuScene, so this value is the only difference between them here.
		GUIManagerScript.StartRankType = 0;
		MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.StartMenuScene);
		
			
	}	


	public void OnRestartPress()
	{
		TweenScale SelectTween = TweenScale.Begin(MainMenuRestartObject, 0.15f, new Vector3(0.6f, 0.8f, 1f));
		SelectTween.method = UITweener.Method.EaseOut;	
	}
	public void OnRestartRelease()
	{
		TweenScale SelectTween = TweenScale.Begin(MainMenuRestartObject, 0.3f, new Vector3(1.0f, 1.0f, 1f));
		SelectTween.method = UITweener.Method.BounceIn;	
		
	}		
	public void OnRestartClick()
	{
		GameObject GUISOUNDObject = GameObject.Find ("GUISound");
		GUISound GUISoundScript = GUISOUNDObject.GetComponent<GUISound>();
		GUISoundScript.UIButtonSound();
		
		GameObject SUBSOUND = GameObject.Find ("GUISubSound");
		GUISubSound SUBSndScript = SUBSOUND.GetComponent<GUISubSound>();
		SUBSndScript.LeftTimeStopSound();


		MainMenuPopCollider.collider.enabled = false;
				
		MainMenuRestartObject.collider.enabled = false;
		MainMenuResumeObject.collider.enabled = false;
		MainMenuHelpObject.collider.enabled = false;
		MainMenuSceneObject.collider.enabled = false;
		
				
		TweenScale PopupTween = TweenScale.Begin(MainMenuPopupObject, 0.15f, new Vector3(0f, 0f, 1f));
		PopupTween.method = UITweener.Method.EaseOut;	
		
		PopupTween.eventReceiver = transform.gameObject;
        PopupTween.callWhenFinished = "OnDestroyMainMenuPopup";
       
		GUIManagerScript.StartRankType = 1;
		MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.StartMenuScene);
		
			
	}
	
	public void OnHelpPress()
	{
		TweenScale SelectTween = TweenScale.Begin(MainMenuHelpObject, 0.15f, new Vector3(0.6f, 0.8f, 1f));
		SelectTween.method = UITweener.Method.EaseOut;	
	}
	public void OnHelpRelease()
	{
		TweenScale SelectTween = TweenScale.Begin(MainMenuHelpObject, 0.3f, new Vector3(1.0f, 1.0f, 1f));
		SelectTween.method = UITweener.Method.BounceIn;	
		
	}		
	public void OnHelpClick()
	{
		GameObject GUISOUNDObject = GameObject.Find ("GUISound");
		GUISound GUISoundScript = GUISOUNDObject.GetComponent<GUISound>();
		GUISoundScript.UIButtonSound();
	
		MainMenuPopCollider.collider.enabled = false;
				
		MainMenuRestartObject.collider.enabled = false;
		MainMenuResumeObject.collider.enabled = false;
		MainMenuSceneObject.collider.enabled = false;
		MainMenuHelpObject.collider.enabled = false;
				
		// This tween shrinks the help button object, not the popup root, but its finish still
		// triggers OnDestroyMainMenuPopup.
		TweenScale PopupTween = TweenScale.Begin(MainMenuHelpObject, 0.15f, new Vector3(0f, 0f, 1f));
		PopupTween.method = UITweener.Method.EaseOut;	
		
		PopupTween.eventReceiver = transform.gameObject;
        PopupTween.callWhenFinished = "OnDestroyMainMenuPopup";		

		// The help popup opens at once, while the shrink is still running.
		GUIManagerScript.OpenMainHelpPopup();
	}	
	
	
	public void OnDestroyMainMenuPopup()
	{
		GUIManagerScript.OnDestroyMainMenuPopup();
	}
	
	/// <summary>
	/// After this call every handler that touches these fields needs SetMainMenuPage to run again.
	/// </summary>
	public void DestroyMainMenuPage()
	{
		MainMenuPopupObject = null;
		
		MainMenuRestartObject = null;
		MainMenuResumeObject = null;
		MainMenuSceneObject = null;
		MainMenuHelpObject = null;
		
		MainMenuPopCollider = null;
		
	}
	/// <summary>
	/// GameObject.Find skips inactive objects, so the popup must already be active when this runs.
	/// </summary>
	public void SetMainMenuPage()
	{
		MainMenuPopupObject = GameObject.Find("MainMenuPopupObject");
		
		MainMenuRestartObject = GameObject.Find("MainMenuRestartObject");
		MainMenuResumeObject = GameObject.Find("MainMenuResumeObject");
		MainMenuSceneObject = GameObject.Find("MainMenuSceneObject");
		MainMenuHelpObject = GameObject.Find("MainMenuHelpObject");
		
		MainMenuPopCollider = GameObject.Find("MainMenuPopCollider");
	}
}
