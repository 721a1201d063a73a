using UnityEngine;
using System.Collections;

/// <summary>
/// Notice popup with a downloaded image. The download starts only after the opening scale animation
/// finishes.
/// </summary>
public class UINoticeImage : MonoBehaviour {

    private MainRoot MainRootScript;
    private GameGUIManager GUIManagerScript;

	private GameObject NoticeImagePopupObject = null;
	private UISprite NoticeImageTodaySprite = null;
	private UITexture NoticeImageSprite = null;

	private Texture2D NoticeImage;
	
	private bool bImageNoticePopup = false;
	private int RandUrl;
	private string NoticeImageURL = string.Empty;
    // Use this for initialization
    void Start()
    {
        GameObject MainRootObj = GameObject.Find("MainRoot");
        MainRootScript = MainRootObj.GetComponent<MainRoot>();

        GameObject GUIManagerObj = GameObject.Find("BugerpangGUIManager");
        GUIManagerScript = GUIManagerObj.GetComponent<GameGUIManager>();

		RandUrl = Random.Range(0,2);
    }

    // Update is called once per frame
    void Update()
    {

    }
	
	public void OnImageNoticeClick()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();	
				
		TweenScale TScale = TweenScale.Begin(NoticeImagePopupObject, 0.15f, new Vector3(0f, 0f, 1f));
		TScale.method = UITweener.Method.EaseOut;
		TScale.eventReceiver = this.transform.gameObject;
		TScale.callWhenFinished = "OnDestroyImageNotice";
	}
	
	/// <summary>
	/// Same rule as the text notice, stored under ImageNoticeDay: today's day of the month when
	/// checked, -1 when cleared.
	/// </summary>
	public void OnImageTodayCheckClick()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();
	
		if(NoticeImageTodaySprite.enabled == false)
		{
			NoticeImageTodaySprite.enabled = true;			
			int CurrDay = System.DateTime.Now.Day;
			
			MainRootScript.ModifyXml("/root/GameOption", "ImageNoticeDay", CurrDay);
		}
		else
		{
			NoticeImageTodaySprite.enabled = false;
			MainRootScript.ModifyXml("/root/GameOption", "ImageNoticeDay", -1);
		}
	}
	
	public void OnNoticeWebClick()
	{
		Application.OpenURL("http://cafe.example/gamecommunity");
	}
	
	public void OnDestroyImageNotice()
	{
		GUIManagerScript.OnDestroyNoticeImagePopup();	
	}

	
	public void OnSetImageNotice()
	{
		StartCoroutine(SetNoticeTexture());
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
	
	
	public void DestroyNoticeImagePage()
	{
		NoticeImagePopupObject = null;
		NoticeImageTodaySprite = null;
		NoticeImageSprite = null;	
	}
	
	/// <summary>
	/// A failed request leaves the popup as it was. The texture's pixel size is used as the
	/// widget's local scale, so an image of 300x200 is drawn 300 by 200 units. The previous open's
	/// texture and each request are released.
	/// </summary>
	public  IEnumerator SetNoticeTexture(){
       WWW wwwRequest = new WWW(NoticeImageURL);
 
      yield return wwwRequest;
 
       if (wwwRequest.isDone && wwwRequest.error == null) {
			Destroy(NoticeImage);
			NoticeImage = wwwRequest.texture;
			NoticeImageSprite.transform.localScale = new Vector3(NoticeImage.width, NoticeImage.height, 0);
			NoticeImageSprite.mainTexture = NoticeImage;
		}
		wwwRequest.Dispose();
	}
		
	
	public void SetNoticeImagePage()
	{
		NoticeImageTodaySprite = GetSpriteObjectComponent("NoticeImageTodaySprite");
		NoticeImageTodaySprite.enabled = false;
		
		NoticeImageSprite = GameObject.Find("NoticeImageSprite").GetComponent<UITexture>();	
		
		bImageNoticePopup = GUIManagerScript.bImageNoticePopup;
		NoticeImagePopupObject = GameObject.Find("NoticeImagePopupObject");
		
		// With both addresses set, the opens take turns, from a random one; RandUrl flips between 0 and 1.
		if(MainRootScript.strImageNoticeUrl.Length > 1 && MainRootScript.strImageNoticeUrl1.Length > 1)
		{
			if(RandUrl == 0)
			{
				RandUrl++;			
				NoticeImageURL = MainRootScript.strImageNoticeUrl;
			}
			else
			{
				RandUrl = 0;
				NoticeImageURL = MainRootScript.strImageNoticeUrl1;
			}
		}
		else
		{
			NoticeImageURL = MainRootScript.strImageNoticeUrl;
		}
			
		// Unlike the text notice, this method never sets the manager's bImageNoticePopup flag, so
		// whether the animation plays depends on what the manager holds. Without it the popup is
		// set to full scale and the image loads at once.
		if(bImageNoticePopup == false)
		{
			TweenScale TScale = TweenScale.Begin(NoticeImagePopupObject, 0.15f, new Vector3(1f, 1f, 1f));
			TScale.method = UITweener.Method.EaseOut;
			TScale.eventReceiver = this.transform.gameObject;
			TScale.callWhenFinished = "OnSetImageNotice";		
		}
		else
		{
			NoticeImagePopupObject.transform.localScale = new Vector3(1f, 1f, 1f);
			OnSetImageNotice();
		}
	}
}
