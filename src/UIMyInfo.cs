/*
 * Drives a profile page where the player picks one of nine preset pictures, asks the Android side
 * for a gallery picture, and edits a nickname. Start caches the shared game scripts. SetMyInfoPage
 * then binds the page's widgets by scene name and fills them, and DestroyMyInfoPage drops those
 * bindings, so the button handlers work only between those two calls. A preset choice goes to the
 * score table, the profile texture and the Android activity together. The name panel opens and
 * closes by scale tweens, and its sprite's collider is on while the panel is open and off once the
 * close tween ends.
 */
using UnityEngine;

public class UIMyInfo : MonoBehaviour {

	private MainRoot MainRootScript;	
	private GameGUIManager GUIManagerScript;
	private UserScoreTableScript ScoreTableScript;
	private ProfileImageListScript ImageListScript;

	private GameObject NameModifyObject;
	private GameObject ProfilePopupObject;
	
	private UILabel ModifyNameLabel;
	private UILabel UserNameLabel;

	private UITexture MyProfileImage;	
	/// <summary>
	/// One slot per preset picture, bound in SetMyInfoPage from objects named DefaultImage0 to
	/// DefaultImage8. The length 9 matches the nine click handlers and both loops that use i &lt;
	/// 9.
	/// </summary>
	private UITexture[] DefaultImage = new UITexture[9];
	private UISprite ImageChoiceSprite;
	private UISprite NameModifySprite;

	/// <summary>
	/// GameObject.Find returns null when no active object has the name, so each lookup here needs
	/// its object in the scene, or GetComponent throws. SetMyInfoPage and every handler rely on the
	/// four scripts cached here.
	/// </summary>
	void Start () {
	
		GameObject MainRootObj = GameObject.Find("MainRoot");
		MainRootScript = MainRootObj.GetComponent<MainRoot>();

		GameObject GUIManagerObj = GameObject.Find("BugerpangGUIManager");
		GUIManagerScript = GUIManagerObj.GetComponent<GameGUIManager>();
		
		GameObject GameDataManagerObj = GameObject.Find("GameDataManager");
		ScoreTableScript = GameDataManagerObj.GetComponent<UserScoreTableScript>();
		ImageListScript = GameDataManagerObj.GetComponent<ProfileImageListScript>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	#region OnDefaultImageClick
	/// <summary>
	/// Handles a click on preset slot 0, and OnDefaultImage1 to OnDefaultImage8 below do the same
	/// for their own index. Key 0 of dicImageTableList is tied to DefaultImage[0], the widget named
	/// DefaultImage0. When the key is missing or its texture is null, only the button sound plays
	/// and nothing else changes.
	/// </summary>
	public void OnDefaultImage0()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();

		if(ImageListScript.dicImageTableList.ContainsKey(0))
		{
			if(ImageListScript.dicImageTableList[0].DefaultImageTexture != null)
			{
				// Copying localPosition puts the choice marker over the clicked slot when the
				// marker and the slot sit under the same parent transform.
				ImageChoiceSprite.transform.localPosition = DefaultImage[0].transform.localPosition;
				ImageChoiceSprite.enabled = true;
				
				// The same texture goes to three places in turn: the score table, the profile
				// widget and, below, the Android activity with the entry's ImageType and ImageID.
				ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[0].DefaultImageTexture);
				MyProfileImage.mainTexture = ImageListScript.dicImageTableList[0].DefaultImageTexture;
				
				// The current Android activity is reached through UnityPlayer.currentActivity, and
				// its Java method SetBasicImage is called by name. The method name and the
				// argument order must match the Java side.
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject thisActivity  = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				thisActivity.Call ("SetBasicImage", ImageListScript.dicImageTableList[0].ImageType, ImageListScript.dicImageTableList[0].ImageID);	
			}
		}
	}
	
	/// <summary>
	/// Same steps as OnDefaultImage0, with index 1 in every place. In each of the nine handlers the
	/// dictionary key and the DefaultImage index must stay equal, or the marker and the chosen
	/// picture would point at different slots.
	/// </summary>
	public void OnDefaultImage1()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();
		
		if(ImageListScript.dicImageTableList.ContainsKey(1))
		{
			if(ImageListScript.dicImageTableList[1].DefaultImageTexture != null)
			{
				ImageChoiceSprite.transform.localPosition = DefaultImage[1].transform.localPosition;
				ImageChoiceSprite.enabled = true;
				
				ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[1].DefaultImageTexture);
				MyProfileImage.mainTexture = ImageListScript.dicImageTableList[1].DefaultImageTexture;
				
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject thisActivity  = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				thisActivity.Call ("SetBasicImage", ImageListScript.dicImageTableList[1].ImageType, ImageListScript.dicImageTableList[1].ImageID);	
			}
		}
	}
	
	public void OnDefaultImage2()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();
		
		if(ImageListScript.dicImageTableList.ContainsKey(2))
		{
			if(ImageListScript.dicImageTableList[2].DefaultImageTexture != null)
			{
				ImageChoiceSprite.transform.localPosition = DefaultImage[2].transform.localPosition;
				ImageChoiceSprite.enabled = true;
				
				ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[2].DefaultImageTexture);
				MyProfileImage.mainTexture = ImageListScript.dicImageTableList[2].DefaultImageTexture;
				
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject thisActivity  = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				thisActivity.Call ("SetBasicImage", ImageListScript.dicImageTableList[2].ImageType, ImageListScript.dicImageTableList[2].ImageID);	
			}
		}
	}
	
	public void OnDefaultImage3()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();
		
		if(ImageListScript.dicImageTableList.ContainsKey(3))
		{
			if(ImageListScript.dicImageTableList[3].DefaultImageTexture != null)
			{
				ImageChoiceSprite.transform.localPosition = DefaultImage[3].transform.localPosition;
				ImageChoiceSprite.enabled = true;
				
				ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[3].DefaultImageTexture);
				MyProfileImage.mainTexture = ImageListScript.dicImageTableList[3].DefaultImageTexture;
				
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject thisActivity  = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				thisActivity.Call ("SetBasicImage", ImageListScript.dicImageTableList[3].ImageType, ImageListScript.dicImageTableList[3].ImageID);	
			}
		}
	}
	
	public void OnDefaultImage4()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();
		
		if(ImageListScript.dicImageTableList.ContainsKey(4))
		{
			if(ImageListScript.dicImageTableList[4].DefaultImageTexture != null)
			{
				ImageChoiceSprite.transform.localPosition = DefaultImage[4].transform.localPosition;
				ImageChoiceSprite.enabled = true;
				
				ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[4].DefaultImageTexture);
				MyProfileImage.mainTexture = ImageListScript.dicImageTableList[4].DefaultImageTexture;
				
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject thisActivity  = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				thisActivity.Call ("SetBasicImage", ImageListScript.dicImageTableList[4].ImageType, ImageListScript.dicImageTableList[4].ImageID);	
			}
		}
	}
	
	public void OnDefaultImage5()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();
		
		if(ImageListScript.dicImageTableList.ContainsKey(5))
		{		
			if(ImageListScript.dicImageTableList[5].DefaultImageTexture != null)
			{
				ImageChoiceSprite.transform.localPosition = DefaultImage[5].transform.localPosition;
				ImageChoiceSprite.enabled = true;
				
				ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[5].DefaultImageTexture);
				MyProfileImage.mainTexture = ImageListScript.dicImageTableList[5].DefaultImageTexture;
				
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject thisActivity  = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				thisActivity.Call ("SetBasicImage", ImageListScript.dicImageTableList[5].ImageType, ImageListScript.dicImageTableList[5].ImageID);	
			}
		}
	}
	
	public void OnDefaultImage6()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();
		
		if(ImageListScript.dicImageTableList.ContainsKey(6))
		{
			if(ImageListScript.dicImageTableList[6].DefaultImageTexture != null)
			{
				ImageChoiceSprite.transform.localPosition = DefaultImage[6].transform.localPosition;
				ImageChoiceSprite.enabled = true;
				
				ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[6].DefaultImageTexture);
				MyProfileImage.mainTexture = ImageListScript.dicImageTableList[6].DefaultImageTexture;
				
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject thisActivity  = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				thisActivity.Call ("SetBasicImage", ImageListScript.dicImageTableList[6].ImageType, ImageListScript.dicImageTableList[6].ImageID);	
			}
		}
	}
	
	public void OnDefaultImage7()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();
		
		if(ImageListScript.dicImageTableList.ContainsKey(7))
		{
			if(ImageListScript.dicImageTableList[7].DefaultImageTexture != null)
			{
				ImageChoiceSprite.transform.localPosition = DefaultImage[7].transform.localPosition;
				ImageChoiceSprite.enabled = true;
				
				ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[7].DefaultImageTexture);
				MyProfileImage.mainTexture = ImageListScript.dicImageTableList[7].DefaultImageTexture;
				
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject thisActivity  = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				thisActivity.Call ("SetBasicImage", ImageListScript.dicImageTableList[7].ImageType, ImageListScript.dicImageTableList[7].ImageID);	
			}
		}
	}
	
	public void OnDefaultImage8()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();
		
		if(ImageListScript.dicImageTableList.ContainsKey(8))
		{
			if(ImageListScript.dicImageTableList[8].DefaultImageTexture != null)
			{
				ImageChoiceSprite.transform.localPosition = DefaultImage[8].transform.localPosition;
				ImageChoiceSprite.enabled = true;
				
				ScoreTableScript.SetMyImage(ImageListScript.dicImageTableList[8].DefaultImageTexture);
				MyProfileImage.mainTexture = ImageListScript.dicImageTableList[8].DefaultImageTexture;
				
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject thisActivity  = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				thisActivity.Call ("SetBasicImage", ImageListScript.dicImageTableList[8].ImageType, ImageListScript.dicImageTableList[8].ImageID);	
			}
		}
	}
	#endregion 
	
	/// <summary>
	/// Opens the name panel by tweening it over 0.15 seconds from the zero scale that SetMyInfoPage
	/// gives it up to full size.
	/// </summary>
	public void OnProfileName()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();		
		
		TweenScale TScale = TweenScale.Begin(NameModifyObject, 0.15f, new Vector3(1f, 1f, 1f));
		TScale.method = UITweener.Method.EaseOut;
		// The sprite's collider is on only while the panel is open. OnNameDestroyPopup turns it
		// off after the close tween.
		NameModifySprite.collider.enabled = true;
	}
	
	/// <summary>
	/// This handler only asks the Android activity to open its gallery and changes nothing on this
	/// page. SetMyImage is what shows ImageListScript.GalleryImageTexture.
	/// </summary>
	public void OnGalleryClick()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();
		
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject thisActivity  = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		thisActivity.Call ("SetInvokeGallery");
	}
	
	/// <summary>
	/// Shrinks the whole profile popup to zero width and height. When the tween ends, NGUI sends
	/// the message named in callWhenFinished to this object.
	/// </summary>
	public void OnProfileClose()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();		
		
		TweenScale TScale = TweenScale.Begin(ProfilePopupObject, 0.15f, new Vector3(0, 0, 1f));
		TScale.method = UITweener.Method.EaseOut;
		TScale.eventReceiver = gameObject;
		// This string must stay equal to the method name OnProfileDestroyPopup, since the tween
		// calls that method by name.
		TScale.callWhenFinished = "OnProfileDestroyPopup";

	}
	
	public void OnNameClose()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();

		StartNameClose();
	}

	/// <summary>
	/// Public and silent, so other code can close the name panel without the button sound. The
	/// edited text is committed before the panel closes, and the close tween runs even when nothing
	/// was committed.
	/// </summary>
	public void StartNameClose()
	{
		// Both labels are null after DestroyMyInfoPage and before SetMyInfoPage, and in that case
		// the commit is skipped.
		if(ModifyNameLabel != null && UserNameLabel != null)
		{
			// userName is assigned before SetMyNickname is called. The shown name label gets the
			// same text, so both match the edit field.
			MainRootScript.userName = ModifyNameLabel.text;
			UserNameLabel.text = ModifyNameLabel.text;
			ScoreTableScript.SetMyNickname();
		}

		TweenScale TScale = TweenScale.Begin(NameModifyObject, 0.15f, new Vector3(0, 0, 1f));
		TScale.method = UITweener.Method.EaseOut;
		TScale.eventReceiver = gameObject;
		// OnNameDestroyPopup runs when this tween ends and disables the panel's collider.
		TScale.callWhenFinished = "OnNameDestroyPopup";
	}
	
	#region OnNameModifyClick
	/// <summary>
	/// Sends the current edit-field text to the Android activity's SetUserInfo. The local name
	/// changes only later, in StartNameClose.
	/// </summary>
	public void OnNameModifyClick()
	{
		GameObject GameGUISoundObj = GameObject.Find("GUISound");
		GUISound GameGUISoundScript = GameGUISoundObj.GetComponent<GUISound>();
		GameGUISoundScript.UIButtonSound();
		
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject thisActivity  = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        thisActivity.Call ("SetUserInfo", ModifyNameLabel.text);
	}
	#endregion
	
	/// <summary>
	/// Shows the gallery texture held by ImageListScript in place of the profile picture, and does
	/// nothing while either one is null. The choice marker is hidden because the picture shown is
	/// not one of the preset slots.
	/// </summary>
	public void SetMyImage()
	{
		if(MyProfileImage != null && ImageListScript.GalleryImageTexture != null)
		{
			MyProfileImage.mainTexture = ImageListScript.GalleryImageTexture;
			ImageChoiceSprite.enabled = false;
		}
	}
	
	public void OnNameDestroyPopup()
	{
		NameModifySprite.collider.enabled = false;
	}
	
	public void OnProfileDestroyPopup()
	{
		GUIManagerScript.OnDestroyProfilePopup();
	}
	
	/// <summary>
	/// Each of these three helpers finds an object by name and returns one of its components. A
	/// missing object makes GetComponent throw, and a missing component gives null.
	/// </summary>
	private UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject TargetSpriteObj = GameObject.Find(ObjectName);
		return TargetSpriteObj.GetComponent<UISprite>();
	}
	
	private UITexture GetTextureObjectComponent(string ObjectName)
	{
		GameObject TargetTextureObj = GameObject.Find(ObjectName);
		return TargetTextureObj.GetComponent<UITexture>();
	}
		
	private UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject TargetLabelObj = GameObject.Find(ObjectName);
		return TargetLabelObj.GetComponent<UILabel>();
	}
	
	
	/// <summary>
	/// Drops the widget references bound by SetMyInfoPage. The scripts cached in Start stay set.
	/// </summary>
	public void DestroyMyInfoPage()
	{
		NameModifyObject = null;
		ProfilePopupObject = null;

		ModifyNameLabel = null;
		UserNameLabel = null;		
		
		for(int i=0; i<9; ++i)
		{
			DefaultImage[i] = null;
		}

		ImageChoiceSprite = null;
		NameModifySprite = null;		
	}	
	
	/// <summary>
	/// Must run after Start, since it reads MainRootScript, ImageListScript and ScoreTableScript.
	/// It must also run while the page's objects are active, since GameObject.Find skips inactive
	/// ones.
	/// </summary>
	public void SetMyInfoPage()
	{
		NameModifyObject = GameObject.Find("NameModifyObject");		
		ProfilePopupObject = GameObject.Find("ProfilePopupObject");
		
		ModifyNameLabel = GetLabelObjectComponent("ModifyNameLabel");
		UserNameLabel = GetLabelObjectComponent("UserNameLabel");
		// Both labels start from the stored user name, so the edit field opens holding the current
		// name.
		ModifyNameLabel.text = MainRootScript.userName;
		UserNameLabel.text = MainRootScript.userName;
		
		// Slot i is bound to the object named DefaultImage plus i, so i = 3 gives DefaultImage3.
		// It takes entry 3's texture when the dictionary has one and otherwise keeps the texture
		// it already had.
		for(int i=0; i<9; ++i)
		{
			DefaultImage[i] = GetTextureObjectComponent("DefaultImage"+i);
			if(ImageListScript.dicImageTableList.ContainsKey(i))
			{
				if(ImageListScript.dicImageTableList[i].DefaultImageTexture != null)
				{
					DefaultImage[i].mainTexture = ImageListScript.dicImageTableList[i].DefaultImageTexture;
				}
			}
		}
		
		MyProfileImage = GetTextureObjectComponent("MyProfileImage");
		
		// When the score table's image is not null, it replaces the profile widget's texture. When
		// it is null, the widget keeps whatever it shows.
		Texture2D MyImage = ScoreTableScript.GetMyImage();
		
		if(MyImage != null)
		{
			MyProfileImage.mainTexture = MyImage;
		}
		
		ImageChoiceSprite = GetSpriteObjectComponent("ImageChoiceSprite");
		NameModifySprite = GetSpriteObjectComponent("NameModifySprite");
		
		// The marker starts hidden even when the stored image is a preset, and it appears only
		// after a slot is clicked.
		ImageChoiceSprite.enabled = false;
		
		// The name panel starts collapsed in x and y with z left at 1. This matches the scale that
		// OnProfileName tweens from and StartNameClose tweens to.
		NameModifyObject.transform.localScale = new Vector3(0, 0, 1f);
		NameModifySprite.collider.enabled = false;
	}
}
