using UnityEngine;
using System;

public class UIUpgrade : MonoBehaviour
{
	GameDataManager DataManagerScript;
	UILabel FeverCountLabel;
	UILabel HintCountLabel;
	UILabel GoldUpgradeCountLabel;
	UILabel ScoreCountLabel;
	UILabel ExpCountLabel;
	UILabel TimeCountLabel;
	UILabel ScorePlusCountLabel;
	UILabel DayFreePassCountLabel;
	UILabel WeekFreePassCountLabel;

	UISprite FeverPriceSprite;
	UISprite HintPriceSprite;
	UISprite GoldUpgradePriceSprite;
	UISprite ScorePriceSprite;
	UISprite ExpPriceSprite;
	UISprite TimePriceSprite;
	UISprite ScorePlusPriceSprite;
	UISprite DayFreePassPriceSprite;
	UISprite WeekFreePassPriceSprite;

	GameObject FreePassObject;
	GameObject WeekFreePassObject;

	public bool bLoading;

	private int nFeverUpgradePrice;
	private int nHintUpgradePrice;
	private int nGoldUpgradePrice;
	private int nScoreUpgradePrice;
	private int nExpUpgradePrice;
	private int nGameTimeUpgradePrice;
	private int nScorePlusUpgradePrice;

	GameObject[] UpgradeBuyObject = new GameObject[7];
	
	MainRoot MainRootScript;
	GameGUIManager GUIManagerScript;

	[HideInInspector]
	public string [] Freepass_pID = new string[2];

	public int SelectedUpgradeState = -1;	// 0 : Fever, 1 : HINT, 2 : GOLD, 3 : SCORE, 4 : TIME,	5 : SCOREPLUD, 6 : EXP

	// Use this for initialization
	void Start () {
		GameObject MainRootObject = GameObject.Find ("MainRoot");
		MainRootScript = MainRootObject.GetComponent<MainRoot>();

		GameObject GUIManagerObject = GameObject.Find ("BugerpangGUIManager");
		GUIManagerScript = GUIManagerObject.GetComponent<GameGUIManager>();

		GameObject DataManagerObject = GameObject.Find ("GameDataManager");
		DataManagerScript = DataManagerObject.GetComponent<GameDataManager>();

		FeverUpgradePrice 		= 	1000;
		HintUpgradePrice		=	1200;
		GoldUpgradePrice		= 	1000;
		ScoreUpgradePrice		= 	1300;
		ExpUpgradePrice			= 	1200;
		GameTimeUpgradePrice	= 	1800;
		ScorePlusUpgradePrice	= 	2000;

			Freepass_pID[0] = "0901206960";
			Freepass_pID[1] = "0901206961"; 
	}
	
	public void SetPurchaseQuestion(string item, string price)
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject java_obg = jc.GetStatic<AndroidJavaObject>("currentActivity");


		java_obg.Call("SetPurchaseQuestion",item,price);
		#endif
	}

	public void SetPurchaseitem(string PurchaseID)
	{
		if(PurchaseID == "0901206960")	// 일일
			GUIManagerScript.PurchaseDayFreeQuery();
		else if(PurchaseID == "0901206961")	// 주간
			GUIManagerScript.PurchaseWeekFreeQuery();
		
	}

	void Update()
	{
		if(bLoading == false)
			return;
		
		if(DataManagerScript.LeftTodayFreepass == true)
		{
			TimeSpan time2 = new TimeSpan(0, 0, (int)DataManagerScript.TodayFreepassTotalSeconds);
                int Days = time2.Days;
                int Hours = time2.Hours;
                int Minutes = time2.Minutes;
                int Seconds = time2.Seconds;

            if(DayFreePassCountLabel != null)
            {
	                if(Days > 0)
	                {
			                DayFreePassCountLabel.text = string.Format("{0}일 {1}시간", Days, Hours);
	                }
	                else
	                {
		                if(Hours > 0)                   
		                {
				                DayFreePassCountLabel.text = string.Format("{0}시간 {1}분", Hours, Minutes);
		                }
		                else
		                {
			                if(Minutes > 0)
					                {
					                DayFreePassCountLabel.text = string.Format("{0}분 {1}초", Minutes, Seconds);
			                }
				                else
				                {
					                DayFreePassCountLabel.text = string.Format("{0}초 남음", Seconds);
				                }
		                }
	                }
            }
		}

		if(DataManagerScript.LeftWeekFreepass == true)
		{
			TimeSpan time2 = new TimeSpan(0, 0, (int)DataManagerScript.WeekFreepassTotalSeconds);
            int Days = time2.Days;
            int Hours = time2.Hours;
            int Minutes = time2.Minutes;
            int Seconds = time2.Seconds;
            
            if(WeekFreePassCountLabel != null)
            {
            if(Days > 0)
            {
	                    WeekFreePassCountLabel.text = string.Format("{0}일 {1}시간", Days, Hours);
            }
            else
            {
                    if(Hours > 0)                   
                    {
                            WeekFreePassCountLabel.text = string.Format("{0}시간 {1}분", Hours, Minutes);
                    }
                    else
                    {
                            if(Minutes > 0)
                            {
                                    WeekFreePassCountLabel.text = string.Format("{0}분 {1}초", Minutes, Seconds);
                            }
                            else
                            {
                                    WeekFreePassCountLabel.text = string.Format("{0}초 남음", Seconds);
                            }
                    }
            }
            }
		}
	}

	public void OnDayFreePassClick()
	{
		if(DataManagerScript.LeftTodayFreepass == true)
			return;
		
		GameObject GUISoundObj = GameObject.Find("GUISound");
		GUISound SoundScript = GUISoundObj.GetComponent<GUISound>();
		SoundScript.UIButtonSound();

		SetPurchaseQuestion(Freepass_pID[0], "4900");
	}

	public void OnWeekFreePassClick()
	{
		if(DataManagerScript.LeftWeekFreepass == true)
			return;

		GameObject GUISoundObj = GameObject.Find("GUISound");
		GUISound SoundScript = GUISoundObj.GetComponent<GUISound>();
		SoundScript.UIButtonSound();

		SetPurchaseQuestion(Freepass_pID[1], "19800");
	}

	public void SetUpgrade()
	{
		switch(SelectedUpgradeState)
		{
			case 0:
				if(MainRootScript.TotalGold - FeverUpgradePrice >= 0)
				{
					GUIManagerScript.CharacUpgradeQuery();
				}
				else
				{
					GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GOLDSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");
				}
			break;

			case 1:
				if(MainRootScript.TotalGold - HintUpgradePrice >= 0)
				{
					GUIManagerScript.CharacUpgradeQuery();
				}
				else
				{
					GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GOLDSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");
				}
			break;

			case 2:
				if(MainRootScript.TotalGold - GoldUpgradePrice >= 0)
				{
					GUIManagerScript.CharacUpgradeQuery();
				}
				else
				{
					GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GOLDSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");
				}
			break;

			case 3:
				if(MainRootScript.TotalGold - ScoreUpgradePrice >= 0)
				{
					GUIManagerScript.CharacUpgradeQuery();
				}
				else
				{
					GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GOLDSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");
				}
			break;

			case 4:
				if(MainRootScript.TotalGold - GameTimeUpgradePrice >= 0)
				{
					GUIManagerScript.CharacUpgradeQuery();
				}
				else
				{
					GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GOLDSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");
				}
			break;

			case 5:
				if(MainRootScript.TotalGold - ScorePlusUpgradePrice >= 0)
				{
					GUIManagerScript.CharacUpgradeQuery();
				}
				else
				{
					GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GOLDSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");
				}
			break;

			case 6:
				if(MainRootScript.TotalGold - ExpUpgradePrice >= 0)
				{
					GUIManagerScript.CharacUpgradeQuery();
				}
				else
				{
					GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GOLDSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "골드가 부족합니다. 골드 구매 창으로 이동하시겠습니까?");
				}
			break;
			
		}
	
	}	

	public void OnUpgradeClick1()
	{
	    if(DataManagerScript.FeverUpgradeCount == 0)
	    {
			GameObject GUISoundObj = GameObject.Find("GUISound");
			GUISound SoundScript = GUISoundObj.GetComponent<GUISound>();
			SoundScript.UIButtonSound();

			SelectedUpgradeState = 0;
				
			string text = string.Empty; 
						
			if (MainRootScript.LocalizeType == 0)
				text = string.Format("피버 지속 시간이 증가됩니다. {0}골드를 소모하여 파워업 하시겠습니까?", FeverUpgradePrice.ToString());
            else
				text = string.Format("13% increases the fever-maintaining time. {0}Gold", HintUpgradePrice.ToString());

			SetUpgrade();
	    }
	}

	public void OnUpgradeClick2()
	{
	    if(DataManagerScript.HintUpgradeCount == 0)
	    {
			GameObject GUISoundObj = GameObject.Find("GUISound");
			GUISound SoundScript = GUISoundObj.GetComponent<GUISound>();
			SoundScript.UIButtonSound();

			SelectedUpgradeState = 1;
			
            string text = string.Empty;    

			if (MainRootScript.LocalizeType == 0)
				text = string.Format("힌트 아이템 알림 시간을 단축합니다. {0}골드를 소모하여 파워업 하시겠습니까?", HintUpgradePrice.ToString());
            else
				text = string.Format("It lets you know the hint at a very fast speed. {0}Gold", HintUpgradePrice.ToString());
			
			SetUpgrade();
	    }
	}

	public void OnUpgradeClick3()
	{
	    if(DataManagerScript.GoldUpgradeCount == 0)
	    {
			GameObject GUISoundObj = GameObject.Find("GUISound");
			GUISound SoundScript = GUISoundObj.GetComponent<GUISound>();
			SoundScript.UIButtonSound();

			SelectedUpgradeState = 2;
			
            string text = string.Empty; 
              
			if (MainRootScript.LocalizeType == 0)
				text = string.Format("코인 획득량을 40% 증가 시킵니다. {0}골드를 소모하여 파워업 하시겠습니까?", GoldUpgradePrice.ToString());
            else
				text = string.Format("40% increases the Coin gaining quantity. {0}Gold", HintUpgradePrice.ToString());
			
			SetUpgrade();
	    }
	}

	public void OnUpgradeClick4()
	{
	    if(DataManagerScript.ScoreUpgradeCount == 0)
	    {
			GameObject GUISoundObj = GameObject.Find("GUISound");
			GUISound SoundScript = GUISoundObj.GetComponent<GUISound>();
			SoundScript.UIButtonSound();

			SelectedUpgradeState = 3;

            string text = string.Empty; 
            
			if (MainRootScript.LocalizeType == 0)
				text = string.Format("메뉴 한개당 추가로 100점을 얻습니다. {0}골드를 소모하여 파워업 하시겠습니까?", ScoreUpgradePrice.ToString());
            else
				text = string.Format("Additional points 100 points per menu. {0}Gold", HintUpgradePrice.ToString());
			
			SetUpgrade();
	    }
	}

	public void OnUpgradeClick5()
	{
	    if(DataManagerScript.GameTimeUpgradeCount == 0)
	    {
			GameObject GUISoundObj = GameObject.Find("GUISound");
			GUISound SoundScript = GUISoundObj.GetComponent<GUISound>();
			SoundScript.UIButtonSound();

			SelectedUpgradeState = 4;
              
            string text = string.Empty; 

			if (MainRootScript.LocalizeType == 0)
				text = string.Format("게임 시간을 늘려줍니다. {0}골드를 소모하여 파워업 하시겠습니까?", GameTimeUpgradePrice.ToString());
            else
				text = string.Format("10sec increases the game limit time.  {0}Gold", HintUpgradePrice.ToString());
			
			SetUpgrade();
	    }
	}

	public void OnUpgradeClick6()
	{
	    if(DataManagerScript.ScorePlusUpgradeCount == 0)
	    {
			GameObject GUISoundObj = GameObject.Find("GUISound");
			GUISound SoundScript = GUISoundObj.GetComponent<GUISound>();
			SoundScript.UIButtonSound();

			SelectedUpgradeState = 5;

            string text = string.Empty; 
            
			if (MainRootScript.LocalizeType == 0)
				text = string.Format("메뉴 한개당 추가로 240점을 얻습니다. {0}골드를 소모하여 파워업 하시겠습니까?", ScorePlusUpgradePrice.ToString());
            else
				text = string.Format("Additional points 240 points per menu. {0}Gold", HintUpgradePrice.ToString());			
			
			SetUpgrade();
	    }
	}

	public void OnUpgradeClick7()
	{
	    if(DataManagerScript.ExpUpgradeCount == 0)
	    {
			GameObject GUISoundObj = GameObject.Find("GUISound");
			GUISound SoundScript = GUISoundObj.GetComponent<GUISound>();
			SoundScript.UIButtonSound();

			SelectedUpgradeState = 6;

            string text = string.Empty; 
            
			if (MainRootScript.LocalizeType == 0)
				text = string.Format("경험치 획득량이 2배로 증가합니다. {0}골드를 소모하여 파워업 하시겠습니까?", ExpUpgradePrice.ToString());
            else
				text = string.Format("Doubled experience. {0}Gold", HintUpgradePrice.ToString());
			
			SetUpgrade();
	    }

	}
	
	public void SetUpgradeInfo()
	{
		if(DataManagerScript.LeftTodayFreepass == true)
		{
			DayFreePassCountLabel.enabled = true;
			DayFreePassPriceSprite.enabled = false;
			FreePassObject.collider.enabled = false;
		}
		else
		{
			DayFreePassCountLabel.text = "$ 4.99";
			DayFreePassCountLabel.enabled = true;
			DayFreePassPriceSprite.enabled = false;
			FreePassObject.collider.enabled = true;
		}

		if(DataManagerScript.LeftWeekFreepass == true)
		{
			WeekFreePassCountLabel.enabled = true;
			WeekFreePassPriceSprite.enabled = false;
			WeekFreePassObject.collider.enabled = false;
		}
		else
		{
			WeekFreePassCountLabel.text = "$ 19.99";
			WeekFreePassCountLabel.enabled = true;
			WeekFreePassPriceSprite.enabled = false;
			WeekFreePassObject.collider.enabled = true;
		}

	   	if(DataManagerScript.LeftTodayFreepass == true  || DataManagerScript.LeftWeekFreepass == true)
	   	{
			FreePassObject.collider.enabled = false;
			WeekFreePassObject.collider.enabled = false;
			
			string UpgradeLeftTimeText = string.Format("Unlimited");

			FeverCountLabel.text = UpgradeLeftTimeText;
			FeverPriceSprite.enabled = false;
			FeverCountLabel.enabled = true;

			HintCountLabel.text = UpgradeLeftTimeText;
			HintPriceSprite.enabled = false;
			HintCountLabel.enabled = true;

			GoldUpgradeCountLabel.text = UpgradeLeftTimeText;
			GoldUpgradePriceSprite.enabled = false;
			GoldUpgradeCountLabel.enabled = true;

			ScoreCountLabel.text = UpgradeLeftTimeText;
			ScorePriceSprite.enabled = false;
			ScoreCountLabel.enabled = true;

			ExpCountLabel.text = UpgradeLeftTimeText;
			ExpPriceSprite.enabled = false;
			ExpCountLabel.enabled = true;

			TimeCountLabel.text = UpgradeLeftTimeText;
			TimePriceSprite.enabled = false;
			TimeCountLabel.enabled = true;

			ScorePlusCountLabel.text = UpgradeLeftTimeText;
			ScorePlusPriceSprite.enabled = false;
			ScorePlusCountLabel.enabled = true;

			for (int i = 0, ArrayLength = UpgradeBuyObject.Length; i < ArrayLength; ++i)
			{
				UpgradeBuyObject[i].collider.enabled = false;
			}
		}
		else
		{
		
			if(DataManagerScript.FeverUpgradeCount > 0)
			{
				FeverCountLabel.text = string.Format("{0} times", DataManagerScript.FeverUpgradeCount.ToString());
				FeverPriceSprite.enabled = false;
				FeverCountLabel.enabled = true;

				UpgradeBuyObject[0].collider.enabled = false;
			}
			else
			{
				UpgradeBuyObject[0].collider.enabled = true;
				FeverCountLabel.text = string.Format("1000 Gold", DataManagerScript.FeverUpgradeCount.ToString());
				FeverCountLabel.enabled = true;
			}
	
			if(DataManagerScript.HintUpgradeCount > 0)
			{
				HintCountLabel.text = string.Format("{0} times", DataManagerScript.HintUpgradeCount.ToString());
				HintPriceSprite.enabled = false;
				HintCountLabel.enabled = true;

				UpgradeBuyObject[1].collider.enabled = false;
			}
			else
			{
				UpgradeBuyObject[1].collider.enabled = true;
				HintCountLabel.text = string.Format("1200 Gold", DataManagerScript.HintUpgradeCount.ToString());
				HintCountLabel.enabled = true;
			}
		
			if(DataManagerScript.GoldUpgradeCount > 0)
			{
				GoldUpgradeCountLabel.text = string.Format("{0} times", DataManagerScript.GoldUpgradeCount.ToString());
				GoldUpgradePriceSprite.enabled = false;
				GoldUpgradeCountLabel.enabled = true;

				UpgradeBuyObject[2].collider.enabled = false;
			}
			else
			{
				UpgradeBuyObject[2].collider.enabled = true;
				GoldUpgradeCountLabel.text = string.Format("1000 Gold", DataManagerScript.GoldUpgradeCount.ToString());
				GoldUpgradeCountLabel.enabled = true;
			}
		
			if(DataManagerScript.ScoreUpgradeCount > 0)
			{
				ScoreCountLabel.text = string.Format("{0} times", DataManagerScript.ScoreUpgradeCount.ToString());
				ScorePriceSprite.enabled = false;
				ScoreCountLabel.enabled = true;

				UpgradeBuyObject[3].collider.enabled = false;
			}
			else
			{
				UpgradeBuyObject[3].collider.enabled = true;
				ScoreCountLabel.text = string.Format("1300 Gold", DataManagerScript.ScoreUpgradeCount.ToString());
				ScoreCountLabel.enabled = true;
			}
		
			if(DataManagerScript.ExpUpgradeCount > 0)
			{
				ExpCountLabel.text = string.Format("{0} times", DataManagerScript.ExpUpgradeCount.ToString());
				ExpPriceSprite.enabled = false;
				ExpCountLabel.enabled = true;

				UpgradeBuyObject[6].collider.enabled = false;
			}
			else
			{
				UpgradeBuyObject[6].collider.enabled = true;
				ExpCountLabel.text = string.Format("1200 Gold", DataManagerScript.ExpUpgradeCount.ToString());
				ExpCountLabel.enabled = true;
			}
	
			if(DataManagerScript.GameTimeUpgradeCount > 0)
			{
				TimeCountLabel.text = string.Format("{0} times", DataManagerScript.GameTimeUpgradeCount.ToString());
				TimePriceSprite.enabled = false;
				TimeCountLabel.enabled = true;

				UpgradeBuyObject[4].collider.enabled = false;
			}
			else
			{
				UpgradeBuyObject[4].collider.enabled = true;
				TimeCountLabel.text = string.Format("1800 Gold", DataManagerScript.GameTimeUpgradeCount.ToString());
				TimeCountLabel.enabled = true;
			}
		
			if(DataManagerScript.ScorePlusUpgradeCount > 0)
			{
				ScorePlusCountLabel.text = string.Format("{0} times", DataManagerScript.ScorePlusUpgradeCount.ToString());
				ScorePlusPriceSprite.enabled = false;
				ScorePlusCountLabel.enabled = true;

				UpgradeBuyObject[5].collider.enabled = false;
			}
			else
			{
				UpgradeBuyObject[5].collider.enabled = true;
				ScorePlusCountLabel.text = string.Format("2000 Gold", DataManagerScript.ScorePlusUpgradeCount.ToString());
				ScorePlusCountLabel.enabled = true;
			}
		}

	}

	public void OnDestroyUpgradePopup() 
	{
		
	}
	
	UISprite GetSpriteObjectComponent(string ObjectName)
	{	
		GameObject ButtonObject= GameObject.Find(ObjectName);
		return (UISprite)ButtonObject.GetComponent("UISprite");
	}
	
	UILabel GetLabelObjectComponent(string ObjectName)
	{	
		GameObject ButtonObject= GameObject.Find(ObjectName);
		return (UILabel)ButtonObject.GetComponent("UILabel");
	}
	
	public void DestroyUpgradePopupPage()
	{		
	    bLoading = false;

	    FeverCountLabel = null;
	    HintCountLabel = null;
	    GoldUpgradeCountLabel = null;
	    ScoreCountLabel = null;
	    TimeCountLabel = null;
	    ScorePlusCountLabel = null;
	    DayFreePassCountLabel = null;
	    WeekFreePassCountLabel = null;

	    FeverPriceSprite = null;
	    HintPriceSprite = null;
	    GoldUpgradePriceSprite = null;
	    ScorePriceSprite = null;
	    ExpPriceSprite = null;
	    TimePriceSprite = null;
	    ScorePlusPriceSprite = null;
	    DayFreePassPriceSprite = null;
	    WeekFreePassPriceSprite = null;

	    FreePassObject = null;
	    WeekFreePassObject = null;

        for(int i=0; i<6; ++i)
            UpgradeBuyObject[i] = null;
	}
		
	public void SetUpgradePopupPage()
	{		
	    SelectedUpgradeState = -1;

	    FeverCountLabel = GetLabelObjectComponent("FeverCountLabel");
	    HintCountLabel = GetLabelObjectComponent("HintCountLabel");
	    GoldUpgradeCountLabel = GetLabelObjectComponent("GoldUpgradeCountLabel");
	    ScoreCountLabel = GetLabelObjectComponent("ScoreCountLabel");
	    ExpCountLabel = GetLabelObjectComponent("ExpCountLabel");
	    TimeCountLabel = GetLabelObjectComponent("TimeCountLabel");
	    ScorePlusCountLabel = GetLabelObjectComponent("ScorePlusCountLabel");
	    DayFreePassCountLabel = GetLabelObjectComponent("DayFreePassCountLabel");
	    WeekFreePassCountLabel = GetLabelObjectComponent("WeekFreePassCountLabel");

	    FeverPriceSprite = GetSpriteObjectComponent("FeverPriceSprite");
	    FeverPriceSprite.enabled = false;

	    HintPriceSprite = GetSpriteObjectComponent("HintPriceSprite");
	    HintPriceSprite.enabled = false;
	    
	    GoldUpgradePriceSprite = GetSpriteObjectComponent("GoldUpgradePriceSprite");
	    GoldUpgradePriceSprite.enabled = false;
	    
	    ScorePriceSprite = GetSpriteObjectComponent("ScorePriceSprite");
	    ScorePriceSprite.enabled = false;
	    
	    ExpPriceSprite = GetSpriteObjectComponent("ExpPriceSprite");
	    ExpPriceSprite.enabled = false;
	    
	    TimePriceSprite = GetSpriteObjectComponent("TimePriceSprite");
	    TimePriceSprite.enabled = false;
	    
	    ScorePlusPriceSprite = GetSpriteObjectComponent("ScorePlusPriceSprite");
	    ScorePlusPriceSprite.enabled = false;
	    
	    DayFreePassPriceSprite = GetSpriteObjectComponent("DayFreePassPriceSprite");
	    DayFreePassPriceSprite.enabled = false;
	    
	    WeekFreePassPriceSprite = GetSpriteObjectComponent("WeekFreePassPriceSprite");
	    WeekFreePassPriceSprite.enabled = false;
	    
	    FreePassObject = GameObject.Find("FreePassObject");
	    WeekFreePassObject = GameObject.Find("WeekFreePassObject");
		
		for(int i=0; i < 7; ++i)
		{
			string gameObjName = "UpgradeBuyObject"+(i+1).ToString();
			UpgradeBuyObject[i] = GameObject.Find(gameObjName);
		}

		SetUpgradeInfo();
	    
		bLoading = true;
	}
	
	public int FeverUpgradePrice
	{
		set { nFeverUpgradePrice = value ^ MainRootScript.KeyCode; }
		get { return nFeverUpgradePrice ^ MainRootScript.KeyCode; }
	}

	public int HintUpgradePrice
	{
		set { nHintUpgradePrice = value ^ MainRootScript.KeyCode; }
		get { return nHintUpgradePrice ^ MainRootScript.KeyCode; }
	}

	public int GoldUpgradePrice
	{
		set { nGoldUpgradePrice = value ^ MainRootScript.KeyCode; }
		get { return nGoldUpgradePrice ^ MainRootScript.KeyCode; }
	}

	public int ScoreUpgradePrice
	{
		set { nScoreUpgradePrice = value ^ MainRootScript.KeyCode; }
		get { return nScoreUpgradePrice ^ MainRootScript.KeyCode; }
	}

	public int ExpUpgradePrice
	{
		set { nExpUpgradePrice = value ^ MainRootScript.KeyCode; }
		get { return nExpUpgradePrice ^ MainRootScript.KeyCode; }
	}

	public int GameTimeUpgradePrice
	{
		set { nGameTimeUpgradePrice = value ^ MainRootScript.KeyCode; }
		get { return nGameTimeUpgradePrice ^ MainRootScript.KeyCode; }
	}

	public int ScorePlusUpgradePrice
	{
		set { nScorePlusUpgradePrice = value ^ MainRootScript.KeyCode; }
		get { return nScorePlusUpgradePrice ^ MainRootScript.KeyCode; }
	}

}
