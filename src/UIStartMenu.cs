/*
 * Drives the start-menu header. Gold, cash and experience counters step toward the values held by
 * MainRoot, badge sprites on the mailbox and power buttons bounce on a timer, ads are shown and
 * hidden on a cycle, and button handlers open popups through GameGUIManager. Start caches
 * references to other scene objects, SetStartMenuPage finds the labels and sprites and snaps the
 * counters, and each MainSceneUpdate call advances every animation. DestoryStartMenuPage drops the
 * label references so that later updates skip drawing. The displayed counters live in XOR-masked
 * fields and are reached only through the Draw* properties.
 */
using UnityEngine;
using System;

public class UIStartMenu : MonoBehaviour {
	
		
	GameGUIManager GUIManagerScript;
	MainRoot MainRootScript;
	UserHeartMessageTableScript HeartMessageTableScript;
	GameDataManager DataManagerScript;
	UIStartRank UIStartRankScript;
	UIMailbox UIMailboxScript;
	UIItemSelect UIItemSelectScript;
	
	UIFilledSprite CurrentExpSprite;
    public UISprite MissionNewSprite;
	public UISprite PowerNewSprite;
	public UISprite MailboxNewSprite;
	
	UILabel CurrentExpLabel;
	UILabel CurrentLevelLabel;
	UILabel GoldCountLabel;
	UILabel CashCountLabel;

	bool bMissionNew = false;
	float fMissionNewDealySec;
	/// <summary>
	/// When true, the mailbox badge bounce starts on the next MainSceneUpdate. Both the 4 s timer
	/// and SetStartMenuPage set it.
	/// </summary>
	bool bMailboxNew = false;
	float fMailboxNewDealySec;
	bool bPowerNew = false;
	
	float fPowerNewDealySec;
	
	/// <summary>
	/// While this is true, UpdateScoringExp animates the bar. It clears itself once the shown exp
	/// settles on MainRoot.CurrentExp.
	/// </summary>
	public bool bUpdateExp;
	
	/// <summary>
	/// These backing fields hold each value XORed with MainRoot.KeyCode. Read and write them only
	/// through the matching Draw* property, or the value comes out masked.
	/// </summary>
	int nDrawCurrentTotalGold;
	float fGoldUpdateDeltaTime;
	
	int nDrawCurrentTotalCash;
	float fCashUpdateDeltaTime;
	
	int nDrawCurrentExp;
	int nPrevDrawCurrentExp;
	int nDrawCurrentLevel;
	int nPrevDrawCurrentLevel;
	
	float fExpUpdateDeltaTime;
	
	/// <summary>
	/// fAdDelayTime and nShowAd drive the ad cycle in MainSceneUpdate. For nShowAd, 0 means not yet
	/// shown, 1 means shown and 2 means hidden again.
	/// </summary>
	public float fAdDelayTime;
	public int nShowAd;
	
	
	// Use this for initialization
	void Start ()
	{
		GameObject gameObject;
		
		gameObject = GameObject.Find("MainRoot");
		MainRootScript = gameObject.GetComponent<MainRoot>();
		
		gameObject = GameObject.Find("GameDataManager");
		DataManagerScript = gameObject.GetComponent<GameDataManager>();
		HeartMessageTableScript = gameObject.GetComponent<UserHeartMessageTableScript>();

        gameObject = GameObject.Find("BugerpangGUIManager");
        GUIManagerScript = gameObject.GetComponent<GameGUIManager>();
		
		gameObject = GameObject.Find("StartRankGUI");
		UIStartRankScript = gameObject.GetComponent<UIStartRank>();

		gameObject = GameObject.Find("ItemSelectGUI");
		UIItemSelectScript = gameObject.GetComponent<UIItemSelect>();
		
		gameObject = GameObject.Find("MailboxGUI");
		UIMailboxScript = gameObject.GetComponent<UIMailbox>();
	}

    /// <summary>
    /// Timers here advance by frame time on each call, so the pacing below assumes one call per
    /// frame. Start and SetStartMenuPage must have run first, because the Draw* properties read
    /// MainRootScript.
    /// </summary>
    public void MainSceneUpdate()
    {
		UpdateScoringGold();
		UpdateScoringCash();
		UpdateScoringExp();
		
		// After 4 s of accumulated time, the badge tweens down to 51.6 x 42.4. When that tween
		// ends, OnMailboxScale bounces it back to 82 x 51, and the timer starts again.
		if(!bMailboxNew)
		{
			fMailboxNewDealySec += Time.smoothDeltaTime;
			if(4.0f <= fMailboxNewDealySec)
				bMailboxNew = true;
		}
		if(bMailboxNew)
		{
			bMailboxNew = false;
			fMailboxNewDealySec = 0;
			
			if(null != MailboxNewSprite)
			{
				TweenScale tweenScale = TweenScale.Begin(MailboxNewSprite.transform.gameObject, 0.6f, new Vector3(51.6f,42.4f,1.0f));
				tweenScale.method = UITweener.Method.BounceIn;
				tweenScale.eventReceiver = transform.gameObject;
				tweenScale.callWhenFinished = "OnMailboxScale";
			}
		}
		
		// The power badge follows the same 4 s cycle, and OnPowerScale is its completion handler.
		if(!bPowerNew)
		{
			fPowerNewDealySec += Time.smoothDeltaTime;
			if(4.0f <= fPowerNewDealySec)
				bPowerNew = true;
		}
		if(bPowerNew)
		{
			bPowerNew = false;
			fPowerNewDealySec = 0;
			
			if(null != PowerNewSprite)
			{
				TweenScale tweenScale = TweenScale.Begin(PowerNewSprite.transform.gameObject, 0.6f, new Vector3(51.6f,42.4f,1.0f));
				tweenScale.method = UITweener.Method.BounceIn;
				tweenScale.eventReceiver = transform.gameObject;
				tweenScale.callWhenFinished = "OnPowerScale";				
			}
		}
		
		// Traced from fAdDelayTime 0: the first call shows ads and sets state 1. Hiding happens
		// once 5 s have passed (state 2). At 10 s the time and state reset, so the next call shows
		// the ads again.
		fAdDelayTime += Time.smoothDeltaTime;
		if(0.0f <= fAdDelayTime && nShowAd == 0)
		{
			nShowAd = 1;
			AdvertisementHandler.ShowAds();
		}
		else if (5.0f <= fAdDelayTime && nShowAd == 1)
		{
			nShowAd = 2;
			AdvertisementHandler.HideAds();
		}
		else if(10.0f <= fAdDelayTime)
		{
			fAdDelayTime = 0.0f;
			nShowAd = 0;
		}
	}
	
	/// <summary>
	/// Completion handlers that NGUI calls by the names given in callWhenFinished. Each one bounces
	/// its badge back to 82 x 51.
	/// </summary>
	public void OnMissionScale()
	{
		TweenScale tweenScale = TweenScale.Begin(MissionNewSprite.transform.gameObject, 0.6f, new Vector3(82.0f,51.0f,1.0f));
		tweenScale.method = UITweener.Method.BounceIn;
	}
	
	public void OnMailboxScale()
	{
		TweenScale tweenScale = TweenScale.Begin(MailboxNewSprite.transform.gameObject, 0.6f, new Vector3(82.0f,51.0f,1.0f));
		tweenScale.method = UITweener.Method.BounceIn;	
	}
	
	public void OnPowerScale()
    {
		TweenScale tweenScale = TweenScale.Begin(PowerNewSprite.transform.gameObject, 0.6f, new Vector3(82.0f,51.0f,1.0f));
		tweenScale.method = UITweener.Method.BounceIn;			
	}

    /// <summary>
    /// Moves the shown gold one step toward MainRoot.TotalGold when more than 0.02 s has built up.
    /// The step is the largest power of ten, up to 1,000,000, that is strictly below the remaining
    /// gap, otherwise 1, so it never overshoots. For example, a gap of 1,500 takes one 1,000 step,
    /// four 100 steps, nine 10 steps and ten 1 steps: 24 steps in all.
    /// </summary>
    void UpdateScoringGold()
    {
        if (DrawCurrentTotalGold == MainRootScript.TotalGold)
        {
            return;
        }

        if (DrawCurrentTotalGold > MainRootScript.TotalGold)
        {
            // The timer is zeroed rather than reduced by 0.02, so at most one step happens per
            // call. At low frame rates the count takes longer.
            fGoldUpdateDeltaTime += Time.deltaTime;
            if (0.02f < fGoldUpdateDeltaTime)
            {
                fGoldUpdateDeltaTime = 0;
                int nDivideTotalGold = DrawCurrentTotalGold - MainRootScript.TotalGold;
                if (1000000 < nDivideTotalGold)
                {
                    DrawCurrentTotalGold -= 1000000;
                }
                else if (100000 < nDivideTotalGold)
                {
                    DrawCurrentTotalGold -= 100000;
                }
                else if (10000 < nDivideTotalGold)
                {
                    DrawCurrentTotalGold -= 10000;
                }
                else if (1000 < nDivideTotalGold)
                {
                    DrawCurrentTotalGold -= 1000;
                }
                else if (100 < nDivideTotalGold)
                {
                    DrawCurrentTotalGold -= 100;
                }
                else if (10 < nDivideTotalGold)
                {
                    DrawCurrentTotalGold -= 10;
                }
                else
                {
                    DrawCurrentTotalGold -= 1;
                }
            }
        }
        else if (MainRootScript.TotalGold > DrawCurrentTotalGold)
        {
            fGoldUpdateDeltaTime += Time.deltaTime;
            if (0.02f < fGoldUpdateDeltaTime)
            {
                fGoldUpdateDeltaTime = 0;
                int nDivideTotalGold = MainRootScript.TotalGold - DrawCurrentTotalGold;
                if (1000000 < nDivideTotalGold)
                {
                    DrawCurrentTotalGold += 1000000;
                }
                else if (100000 < nDivideTotalGold)
                {
                    DrawCurrentTotalGold += 100000;
                }
                else if (10000 < nDivideTotalGold)
                {
                    DrawCurrentTotalGold += 10000;
                }
                else if (1000 < nDivideTotalGold)
                {
                    DrawCurrentTotalGold += 1000;
                }
                else if (100 < nDivideTotalGold)
                {
                    DrawCurrentTotalGold += 100;
                }
                else if (10 < nDivideTotalGold)
                {
                    DrawCurrentTotalGold += 10;
                }
                else
                {
                    DrawCurrentTotalGold += 1;
                }
            }
        }
        else
        {
        	DrawCurrentTotalGold = MainRootScript.TotalGold;
        }

        // Separators are inserted from the right so that earlier insertion points stay valid. For
        // "1234567" (n = 7), a comma goes in at index 4 and then at index 1, giving "1,234,567".
        // Negative values are shown without separators.
        if (GoldCountLabel != null)
        {
            string tmp = DrawCurrentTotalGold.ToString();
            int isMinus = tmp.IndexOf("-");
            if (isMinus < 0)
            {
                int n = tmp.Length;
                for (int i = n; i > 0; i -= 3)
                {
                    if (i - 3 > 0)
                    {
                        tmp = tmp.Insert(i - 3, ",");
                    }
                }
                GoldCountLabel.text = tmp;
            }
            else
            {
                GoldCountLabel.text = tmp;
			}
		}
	}
	
	/// <summary>
	/// Cash steps the same way as gold, but the steps go only up to 1,000 and no separators are
	/// added.
	/// </summary>
	void UpdateScoringCash()
	{
		if(DrawCurrentTotalCash == MainRootScript.TotalCash)
		{
			return;
		}
		
		if(DrawCurrentTotalCash > MainRootScript.TotalCash)
		{
			fCashUpdateDeltaTime += Time.deltaTime;
			if(0.02f < fCashUpdateDeltaTime)
			{
				fCashUpdateDeltaTime = 0;
				int nDivideTotalCash = DrawCurrentTotalCash - MainRootScript.TotalCash;
				if(1000 < nDivideTotalCash)
				{
					DrawCurrentTotalCash -= 1000;
				}
				else if(100 < nDivideTotalCash)
				{
					DrawCurrentTotalCash -= 100;
				}
				else if(10 < nDivideTotalCash)
				{
					DrawCurrentTotalCash -= 10;
				}
				else
				{
					DrawCurrentTotalCash -= 1;
				}
			}
		}
		else if(MainRootScript.TotalCash > DrawCurrentTotalCash)
		{
			fCashUpdateDeltaTime += Time.deltaTime;
			if(0.02f < fCashUpdateDeltaTime)
			{
				fCashUpdateDeltaTime = 0;
				int nDivideTotalCash = MainRootScript.TotalCash - DrawCurrentTotalCash;
				if(1000 < nDivideTotalCash)
				{
					DrawCurrentTotalCash += 1000;
				}
				else if(100 < nDivideTotalCash)
				{
					DrawCurrentTotalCash += 100;
				}
				else if(10 < nDivideTotalCash)
				{
					DrawCurrentTotalCash += 10;
				}
				else
				{
					DrawCurrentTotalCash += 1;
				}
			}
		}
		else
		{
			DrawCurrentTotalCash = MainRootScript.TotalCash;
		}
	   	
	   	if(CashCountLabel != null)
		{
			CashCountLabel.text = DrawCurrentTotalCash.ToString();
		}
	}
	
	/// <summary>
	/// Runs only while bUpdateExp is set. While the shown level differs from DrawCurrentLevel, the
	/// bar fills to PrevLevelExp of the shown level, then the level goes up by one and exp restarts
	/// at 0. Once the levels match, the bar fills to MainRoot.CurrentExp and stops.
	/// </summary>
	void UpdateScoringExp()
	{
		if(!bUpdateExp)
			return;
		
		if(DrawCurrentLevel != PrevDrawCurrentLevel)
		{
			// UP Level !!!
			
			int nLevelStartExp;
			nLevelStartExp = DataManagerScript.PrevLevelExp(PrevDrawCurrentLevel);
			
			fExpUpdateDeltaTime += Time.deltaTime;
			if(0.02f < fExpUpdateDeltaTime)
			{
				fExpUpdateDeltaTime = 0;
				// Steps are 10 while more than 10 remain and 1 otherwise. Reaching the threshold
				// (>=) moves the shown level up by one and empties the bar.
				int nDivideExp = nLevelStartExp - DrawCurrentExp;
				if(10 < nDivideExp)
				{
					DrawCurrentExp += 10;
				}
				else
				{
					DrawCurrentExp += 1;
				}
				
				if(DrawCurrentExp >= nLevelStartExp)
				{
					PrevDrawCurrentLevel++;
					DrawCurrentExp = 0;
				}
			}
			
	        if (CurrentExpLabel != null)
	        {
				int nCurExpGauge;			
				// The percentage is truncated: 45 of 200 exp gives 22.5, which casts to 22, shows
				// as "22%" and sets fillAmount to 0.22.
				nCurExpGauge = (int)(((float)DrawCurrentExp/(float)nLevelStartExp)*100);
				
				CurrentExpLabel.text = nCurExpGauge.ToString() + "%";
				CurrentLevelLabel.text = PrevDrawCurrentLevel.ToString();
				
				CurrentExpSprite.fillAmount = (float)nCurExpGauge * 0.01f;
			}
			
			
			
		}
		else
		{
			
			if(DrawCurrentExp != MainRootScript.CurrentExp)
			{
				fExpUpdateDeltaTime += Time.deltaTime;
				if(0.02f < fExpUpdateDeltaTime)
				{
					fExpUpdateDeltaTime = 0;
					int nDivideExp = MainRootScript.CurrentExp - DrawCurrentExp;
					if(10 < nDivideExp)
					{
						DrawCurrentExp += 10;
					}
					else
					{
						DrawCurrentExp += 1;
					}
					
					// If CurrentExp is below the shown value, the first +1 already meets this
					// check and the bar snaps down. PrevDrawCurrentExp keeps the settled value
					// that SetStartMenuPage starts from.
					if(DrawCurrentExp >= MainRootScript.CurrentExp)
					{
						DrawCurrentExp = MainRootScript.CurrentExp;
						PrevDrawCurrentExp = MainRootScript.CurrentExp;
						bUpdateExp = false;
					}
				}
				
		        if (CurrentExpLabel != null)
		        {

					int nCurExpGauge;
					int nLevelTotalExp;
					nLevelTotalExp = DataManagerScript.PrevLevelExp(PrevDrawCurrentLevel);					
					nCurExpGauge = (int)(((float)DrawCurrentExp/(float)nLevelTotalExp)*100);

					CurrentExpLabel.text = nCurExpGauge.ToString() + "%";
					CurrentLevelLabel.text = PrevDrawCurrentLevel.ToString();
					
					CurrentExpSprite.fillAmount = (float)nCurExpGauge * 0.01f;			
				}
			
			}		
		}
	}
	
	/// <summary>
	/// When the popup opens, the start sprite is hidden, item prices are reset if item select was
	/// open, and the rank flag is cleared. The flag must be tested before it is set to None. When
	/// the popup does not open, the rank view is closed instead.
	/// </summary>
	public void OnBuyGoldClick()
	{
		if(GUIManagerScript.OpenBuyGoldPopup())
		{
		    UIStartRankScript.SetStartSpriteEnable(false);
		    if(UIStartRankScript.enStartFalg == UIStartRank.StartFlag.ItemSelect)
				UIItemSelectScript.ResetItemPrice();
 
			UIStartRankScript.enStartFalg = UIStartRank.StartFlag.None;
		    	
			GameObject gameObject;
			gameObject = GameObject.Find("GUISound");
			
			GUISound GUISoundScript;
			GUISoundScript = gameObject.GetComponent<GUISound>();
			GUISoundScript.UIButtonSound();		
		}
		else
			UIStartRankScript.OnMainRankClose();
		
	}
	
	public void OnBuyCashClick()
	{
		if(GUIManagerScript.OpenUICashPopup())
		{
		    UIStartRankScript.SetStartSpriteEnable(false);
		    if(UIStartRankScript.enStartFalg == UIStartRank.StartFlag.ItemSelect)
				UIItemSelectScript.ResetItemPrice();
            
			UIStartRankScript.enStartFalg = UIStartRank.StartFlag.None;
		    	
			GameObject gameObject;
			gameObject = GameObject.Find("GUISound");
			
			GUISound GUISoundScript;
			GUISoundScript = gameObject.GetComponent<GUISound>();
			GUISoundScript.UIButtonSound();		
		}
		else
			UIStartRankScript.OnMainRankClose();
	}
	
	public void OnAddFriendClick()
	{
		GameObject gameObject;
		gameObject = GameObject.Find("GUISound");
		
		GUISound GUISoundScript;
		GUISoundScript = gameObject.GetComponent<GUISound>();
		GUISoundScript.UIButtonSound();		
	}
	
	public void OnMailBoxClick()
	{
		if(GUIManagerScript.OpenMailboxPopup())
		{
		    UIStartRankScript.SetStartSpriteEnable(false);
		    if(UIStartRankScript.enStartFalg == UIStartRank.StartFlag.ItemSelect)
				UIItemSelectScript.ResetItemPrice();
            
			UIStartRankScript.enStartFalg = UIStartRank.StartFlag.None;
		    	
			GameObject gameObject;
			gameObject = GameObject.Find("GUISound");
			
			GUISound GUISoundScript;
			GUISoundScript = gameObject.GetComponent<GUISound>();
			GUISoundScript.UIButtonSound();		
		}
		else
			UIStartRankScript.OnMainRankClose();			
	}

	/// <summary>
	/// The result of the open call is not checked here, so the cleanup and the sound always run.
	/// </summary>
	public void OnUpgradeClick()
	{
		GUIManagerScript.OpenUpgradePopup();
		UIStartRankScript.SetStartSpriteEnable(false);
		if(UIStartRankScript.enStartFalg == UIStartRank.StartFlag.ItemSelect)
			UIItemSelectScript.ResetItemPrice();
        
		UIStartRankScript.enStartFalg = UIStartRank.StartFlag.None;
		    	
		GameObject gameObject;
		gameObject = GameObject.Find("GUISound");
		
		GUISound GUISoundScript;
		GUISoundScript = gameObject.GetComponent<GUISound>();
		GUISoundScript.UIButtonSound();		
	}
	
	public void OnGameInfoClick()
	{
		GUIManagerScript.OpenGameInfoPopup();
		UIStartRankScript.SetStartSpriteEnable(false);
		if(UIStartRankScript.enStartFalg == UIStartRank.StartFlag.ItemSelect)
			UIItemSelectScript.ResetItemPrice();
       
		UIStartRankScript.enStartFalg = UIStartRank.StartFlag.None;
		    	
		GameObject gameObject;
		gameObject = GameObject.Find("GUISound");
		
		GUISound GUISoundScript;
		GUISoundScript = gameObject.GetComponent<GUISound>();
		GUISoundScript.UIButtonSound();		
	}
	
	public void OnOptionClick()
	{
		if(GUIManagerScript.OpenOptionPopup())
		{
		    UIStartRankScript.SetStartSpriteEnable(false);
		    if(UIStartRankScript.enStartFalg == UIStartRank.StartFlag.ItemSelect)
				UIItemSelectScript.ResetItemPrice();
           
			UIStartRankScript.enStartFalg = UIStartRank.StartFlag.None;
		    	
			GameObject gameObject;
			gameObject = GameObject.Find("GUISound");
			
			GUISound GUISoundScript;
			GUISoundScript = gameObject.GetComponent<GUISound>();
			GUISoundScript.UIButtonSound();		
		}
		else
			UIStartRankScript.OnMainRankClose();			
	}
	
	public void OnMissionClick()
	{
		GameObject gameObject;
		gameObject = GameObject.Find("GUISound");
		
		GUISound GUISoundScript;
		GUISoundScript = gameObject.GetComponent<GUISound>();
		GUISoundScript.UIButtonSound();	
	}
	
	
	UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject gameObject;
		
		gameObject = GameObject.Find(ObjectName);
		return gameObject.GetComponent<UISprite>();
	}
	
	UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject gameObject;
		
		gameObject = GameObject.Find(ObjectName);
		return gameObject.GetComponent<UILabel>();
	}
	
	
	/// <summary>
	/// Nulling these makes the null checks in MainSceneUpdate skip all text and gauge drawing until
	/// SetStartMenuPage finds them again. The badge sprites are kept.
	/// </summary>
	public void DestoryStartMenuPage()
	{
		CurrentExpLabel = null;
		CurrentLevelLabel = null;
		GoldCountLabel = null;
		CashCountLabel = null;
		
		CurrentExpSprite = null;
	}
	
	/// <summary>
	/// Gold and cash snap to the current totals, so opening the page shows no count-up. Exp
	/// restarts from the last settled value, so a pending bUpdateExp animates from there.
	/// </summary>
	public void SetStartMenuPage()
	{
		fGoldUpdateDeltaTime = 0.0f;
		fCashUpdateDeltaTime = 0.0f;
		fExpUpdateDeltaTime = 0.0f;
		
		DrawCurrentTotalGold = MainRootScript.TotalGold;
		DrawCurrentTotalCash = MainRootScript.TotalCash;
		DrawCurrentExp = PrevDrawCurrentExp;
		
	
		
		MissionNewSprite = GetSpriteObjectComponent("MissionNewSprite");
		MissionNewSprite.MakePixelPerfect();
		
		MailboxNewSprite = GetSpriteObjectComponent("MailboxNewSprite");
		MailboxNewSprite.MakePixelPerfect();

        PowerNewSprite = GetSpriteObjectComponent("PowerNewSprite");
        PowerNewSprite.MakePixelPerfect();
        fPowerNewDealySec = 0.0f;
        // With these flags true, the first MainSceneUpdate bounces the mailbox and power badges at
        // once instead of after 4 s.
        bPowerNew = true;
        

        fMissionNewDealySec = 0.0f;
        bMissionNew = true;
        
        bMailboxNew = true;
		fMailboxNewDealySec = 0.0f;
        
		if(DataManagerScript.TodayMissionClear > 0)
			MissionNewSprite.enabled = false;
		else
			MissionNewSprite.enabled = true;
			
		MissionNewSprite.enabled = false;
			

		// The mailbox badge shows only when the heart-message mailbox table has entries.
		if(HeartMessageTableScript.dicMailboxTableList.Count > 0)
			MailboxNewSprite.enabled = true;
		else
			MailboxNewSprite.enabled = false;

		GameObject gameObject;
		
		gameObject = GameObject.Find("CurrentExpSprite");
		CurrentExpSprite = gameObject.GetComponent<UIFilledSprite>();
		
		CurrentExpLabel = GetLabelObjectComponent("CurrentExpLabel");
		CurrentLevelLabel = GetLabelObjectComponent("CurrentLevelLabel");
		GoldCountLabel = GetLabelObjectComponent("GoldCountLabel");
		CashCountLabel = GetLabelObjectComponent("CashCountLabel");

		
		int nLevelTotalExp = 0;
		int nCurExpGauge = 0;
		
		nLevelTotalExp = DataManagerScript.PrevLevelExp(PrevDrawCurrentLevel);
		// This uses the same truncated percentage as UpdateScoringExp, so the bar opens at the
		// value the animation would draw.
		nCurExpGauge = (int)(((float)DrawCurrentExp/(float)nLevelTotalExp) * 100);

		CurrentExpLabel.text = nCurExpGauge.ToString() + "%";
		CurrentLevelLabel.text = PrevDrawCurrentLevel.ToString();
		
		CurrentExpSprite.fillAmount = ((float)nCurExpGauge) * 0.01f;		

        // comma
        string tmp = DrawCurrentTotalGold.ToString();
        int isMinus = tmp.IndexOf("-");
        if (isMinus < 0)
        {
            int n = tmp.Length;
            for (int i = n; i > 0; i -= 3)
            {
                if (i - 3 > 0)
                {
                    tmp = tmp.Insert(i - 3, ",");
                }
            }
            GoldCountLabel.text = tmp;
        }
        else
            GoldCountLabel.text = tmp;

		CashCountLabel.text = DrawCurrentTotalCash.ToString();
	}
	/// <summary>
	/// The setter stores value XOR KeyCode and the getter XORs again, which restores the value
	/// because x ^ k ^ k equals x. MainRootScript must be set, and if KeyCode changes between a
	/// write and a read, the value read changes too. The other Draw* properties below work the same
	/// way.
	/// </summary>
	public int DrawCurrentTotalGold
	{
		get
		{
			int _Result = nDrawCurrentTotalGold ^ MainRootScript.KeyCode;
			return _Result;
		}
		
		set
		{
			nDrawCurrentTotalGold = value ^ MainRootScript.KeyCode;
		}	
	}
	
	public int DrawCurrentTotalCash
	{
		get
		{
			int _Result = nDrawCurrentTotalCash ^ MainRootScript.KeyCode;
			return _Result;
		}
		
		set
		{
			nDrawCurrentTotalCash = value ^ MainRootScript.KeyCode;
		}	
	}
	
	public int DrawCurrentExp
	{
		get
		{
			int _Result = nDrawCurrentExp ^ MainRootScript.KeyCode;
			return _Result;
		}
		
		set
		{
			nDrawCurrentExp = value ^ MainRootScript.KeyCode;
		}	
	}
    
	public int PrevDrawCurrentExp
	{
		get
		{
			int _Result = nPrevDrawCurrentExp ^ MainRootScript.KeyCode;
			return _Result;
		}
		
		set
		{
			nPrevDrawCurrentExp = value ^ MainRootScript.KeyCode;
		}	
	}
	
	public int DrawCurrentLevel
	{
		get
		{
			int _Result = nDrawCurrentLevel ^ MainRootScript.KeyCode;
			return _Result;
		}
		
		set
		{
			nDrawCurrentLevel = value ^ MainRootScript.KeyCode;
		}	
	}
    
	public int PrevDrawCurrentLevel
	{
		get
		{
			int _Result = nPrevDrawCurrentLevel ^ MainRootScript.KeyCode;
			return _Result;
		}
		
		set
		{
			nPrevDrawCurrentLevel = value ^ MainRootScript.KeyCode;
		}	
	}	
	
}
