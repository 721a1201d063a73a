/*
 * Runs a three-page help popup. SetMainHelpPage finds the popup's objects by name, hides the
 * arrows and page dots, and resets to page 0. SetHelp then draws the current page image, arrow
 * visibility and indicator dots, so it must run after setup because it uses those cached sprites.
 * Next and Prev keep the index within 0..2 before redrawing. OnHelpClose shrinks the popup and,
 * once the tween ends, hands teardown to the GUI manager; DestroyMainHelpPage clears the cached
 * references.
 */
using UnityEngine;

public class UIMainHelp : MonoBehaviour
{
	private MainRoot MainRootScript;
	private GameGUIManager GUIManagerScript;
	private GameObject MainHelpPopupObject;
	private GameObject MainHelpPopCollider;
	private UISprite HelpNextSprite;
	private UISprite HelpPrevSprite;
	private UISprite MainHelpSprite;
	/// <summary>
	/// Index of the shown page. It is reset to 0 both on setup and on teardown.
	/// </summary>
	private int nCurrentPage;

	/// <summary>
	/// One indicator sprite per page, filled from objects named MainHelpPage0 to MainHelpPage2.
	/// </summary>
	private UISprite[] MainHelpPage = new UISprite[3];

	void Start()
	{
		GameObject GUIManager = GameObject.Find ("BugerpangGUIManager");
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager>();

		GameObject Root = GameObject.Find ("MainRoot");
		MainRootScript = Root.GetComponent<MainRoot>();
	}

	void Update () 
	{	
	}
	public void OnHelpClose()
	{
		// Switching the collider off first stops further taps while the popup shrinks over 0.15 s.
		MainHelpPopCollider.collider.enabled = false;

		TweenScale PopupTween = TweenScale.Begin(MainHelpPopupObject, 0.15f, new Vector3(0f, 0f, 1f));
		PopupTween.method = UITweener.Method.EaseOut;	
		
		// NGUI sends "OnDestroyMainHelpPopup" to this object when the tween finishes, so teardown
		// waits for the animation.
		PopupTween.eventReceiver = transform.gameObject;
        PopupTween.callWhenFinished = "OnDestroyMainHelpPopup";

		MainRootScript.MainSceneEventReason = MainRoot.SceneEventChangeReason.MainGameScene;
	
	}	
	public void OnDestroyMainHelpPopup()
	{
		GUIManagerScript.OnDestroyMainHelpPopup();
	}
	public void OnNextClick()
	{	
		// At page 2 a Next click leaves the index at 2 and only redraws.
		if(nCurrentPage < 2)
			nCurrentPage++;
		SetHelp();
	}
	public void OnPrevClick()
	{
		if(nCurrentPage > 0)
			nCurrentPage--;
		SetHelp();
	}
	
	public void SetHelp()
	{
		// Page 0 hides Prev, page 2 hides Next, and page 1 shows both. Each collider follows its
		// sprite, so a hidden arrow cannot be tapped.
		switch(nCurrentPage)
		{
			case 0:
				HelpNextSprite.enabled = true;
				HelpNextSprite.collider.enabled = true;

				HelpPrevSprite.enabled = false;
				HelpPrevSprite.collider.enabled = false;
				
				MainHelpSprite.spriteName = "help01";
				MainHelpSprite.MakePixelPerfect();
			break;
			case 1:
				HelpNextSprite.enabled = true;
				HelpNextSprite.collider.enabled = true;
				
				HelpPrevSprite.enabled = true;
				HelpPrevSprite.collider.enabled = true;
				
				MainHelpSprite.spriteName = "help02";
				MainHelpSprite.MakePixelPerfect();
			break;
			case 2:
				HelpNextSprite.enabled = false;
				HelpNextSprite.collider.enabled = false;
				
				HelpPrevSprite.enabled = true;
				HelpPrevSprite.collider.enabled = true;
				
				MainHelpSprite.spriteName = "help03";
				MainHelpSprite.MakePixelPerfect();
			break;
		}		
	
		// The dots are enabled here because setup left them hidden. For example, page 1 gives out,
		// in, out.
		for (int i=0;i<3;i++)
		{
			MainHelpPage[i].enabled = true;
			if (i == nCurrentPage)
			{
				MainHelpPage[i].spriteName = "help_inpage";
				MainHelpPage[i].MakePixelPerfect();
			}
			else
			{
				MainHelpPage[i].spriteName = "help_outpage";
				MainHelpPage[i].MakePixelPerfect();
			}
		}	
		
				
	}
	/// <summary>
	/// GameObject.Find returns null for a missing or inactive object, and the GetComponent call
	/// then throws.
	/// </summary>
	private UISprite  GetSpriteObjectComponent(string ObjectName)
	{
		GameObject TargetObject = GameObject.Find(ObjectName);
		return TargetObject.GetComponent<UISprite>();
	}
	public void DestroyMainHelpPage()
	{
		nCurrentPage = 0;
		
		MainHelpPopupObject = null;
		MainHelpPopCollider = null;
		
		HelpNextSprite = null;
		HelpPrevSprite = null;
		MainHelpSprite = null;	
	
		for (int i=0;i<3;i++)
		{
			MainHelpPage[i] = null;
		}	
	}
	public void SetMainHelpPage()
	{
		nCurrentPage = 0;
		
		MainHelpPopupObject = GameObject.Find("MainHelpPopupObject");
		MainHelpPopCollider = GameObject.Find("MainHelpPopCollider");
		
		HelpNextSprite = GetSpriteObjectComponent("HelpNextSprite");
		HelpNextSprite.enabled = false;
	
		HelpPrevSprite = GetSpriteObjectComponent("HelpPrevSprite");
		HelpPrevSprite.enabled = false;

		MainHelpSprite = GetSpriteObjectComponent("MainHelpSprite");

		
		for (int i=0;i<3;i++)
		{
			string SpriteObjectName = "MainHelpPage" + i.ToString();
			MainHelpPage[i] = GetSpriteObjectComponent(SpriteObjectName);	
			MainHelpPage[i].enabled = false;
		}	
	}
}
