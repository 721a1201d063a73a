/*
 * Shows a text notice popup whose text comes from MainRoot.strNoticeInfo. SetNoticePage binds the
 * widgets by scene name and opens the popup, keeping the label hidden until OnSetNotice runs.
 * OnNoticeClick shrinks the popup and then asks the GUI manager to destroy it. A check box stores
 * today's day of the month, or -1, under NoticeDay in the game option XML.
 */
using UnityEngine;

public class UINotice : MonoBehaviour {

    private MainRoot MainRootScript;
    private GameGUIManager GUIManagerScript;

	private GameObject NoticePopupObject = null;
	private UILabel NoticeInfoLabel = null;
	private UISprite NoticeTodaySprite = null;
	private bool bNoticePopup = false;
	private int RandUrl;
    // Use this for initialization
    void Start()
    {
        GameObject MainRootObj = GameObject.Find("MainRoot");
        MainRootScript = MainRootObj.GetComponent<MainRoot>();

        GameObject GUIManagerObj = GameObject.Find("BugerpangGUIManager");
        GUIManagerScript = GUIManagerObj.GetComponent<GameGUIManager>();

		RandUrl = Random.Range(0,2);
    }

	public void OnNoticeClick()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();	
				
		// Closing scales x and y to zero. OnDestroyNotice, named in callWhenFinished, runs when
		// the tween ends.
		TweenScale TScale = TweenScale.Begin(NoticePopupObject, 0.15f, new Vector3(0f, 0f, 1f));
		TScale.method = UITweener.Method.EaseOut;
		TScale.eventReceiver = this.transform.gameObject;
		TScale.callWhenFinished = "OnDestroyNotice";
	}
	
	/// <summary>
	/// The sprite's enabled state is the check box state. Checking it on the 14th stores 14, and
	/// unchecking stores -1, which no day of the month can equal. The box starts unchecked on every
	/// SetNoticePage.
	/// </summary>
	public void OnTodayCheckClick()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();
	
		if(NoticeTodaySprite.enabled == false)
		{
			NoticeTodaySprite.enabled = true;
			int CurrDay = System.DateTime.Now.Day;
			MainRootScript.ModifyXml("/root/GameOption", "NoticeDay", CurrDay);
		}
		else
		{
			NoticeTodaySprite.enabled = false;
			MainRootScript.ModifyXml("/root/GameOption", "NoticeDay", -1);
		}
	}
	
	
	public void OnDestroyNotice()
	{		
		GUIManagerScript.OnDestroyNoticePopup();	
	}

	
	public void OnSetNotice()
	{
		NoticeInfoLabel.enabled = true;
	}
	
	

	private UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject TargetSpriteObj = GameObject.Find(ObjectName);
		return TargetSpriteObj.GetComponent<UISprite>();
	}
	
	private UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject TargetLabelObj = GameObject.Find(ObjectName);
		return TargetLabelObj.GetComponent<UILabel>();
	}
	
	
	/// <summary>
	/// Clears the widget references bound in SetNoticePage, so SetNoticePage must run again before
	/// the handlers are used.
	/// </summary>
	public void DestroyNoticePage()
	{
		NoticeInfoLabel = null;

		NoticePopupObject = null;
		NoticeInfoLabel = null;
		NoticeTodaySprite = null;
	}
		
	public void SetNoticePage()
	{
		NoticeTodaySprite = GetSpriteObjectComponent("NoticeTodaySprite");
		NoticeTodaySprite.enabled = false;
		
		NoticeInfoLabel = GetLabelObjectComponent("NoticeInfoLabel");
		NoticeInfoLabel.text = MainRootScript.strNoticeInfo;
		// The label stays hidden while the popup grows. OnSetNotice shows it, either from the
		// tween's callback or by a direct call.
		NoticeInfoLabel.enabled = false;
		
		// The GUI manager's flag makes the open animation play only once. After that the popup
		// is set to full scale and the label is shown at once.
		bNoticePopup = GUIManagerScript.bNoticePopup;
		NoticePopupObject = GameObject.Find("NoticePopupObject");
		if(bNoticePopup == false)
		{
			TweenScale TScale = TweenScale.Begin(NoticePopupObject, 0.15f, new Vector3(1f, 1f, 1f));
			TScale.method = UITweener.Method.EaseOut;
			TScale.eventReceiver = this.transform.gameObject;
			TScale.callWhenFinished = "OnSetNotice";	

			GUIManagerScript.bNoticePopup = true;	
		}
		else
		{
			NoticePopupObject.transform.localScale = new Vector3(1f, 1f, 1f);
			OnSetNotice();
		}
	}
}
