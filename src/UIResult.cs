/*
 * Runs the end-of-game result popup. SetResultPopupPage caches labels and sprites, computes the
 * level bonus and final score, and switches on Update. After a 0.2 s delay, Update counts gold,
 * experience, the total score and, once it is beaten, the best score up toward their targets a
 * step at a time. When gold and experience finish, a chain of tween callbacks (OnResultGoldExp,
 * OnResultPositionGoldExp, OnResultPositionEnd) pops, moves and hides the gold and star icons,
 * then credits the earned gold. DestroyResultPopupPage commits whatever that chain did not reach.
 */
using UnityEngine;
using System.Text;

public class UIResult : MonoBehaviour 
{
	private MainRoot			MainRootScript;
	private GameDataManager		DataManagerScript;
	private GameGUIManager		GUIManagerScript;	
	private UIStartMenu			UIStartMenuScript;
	private PuzzleManager 		PuzzleManagerScript;
	
	/// <summary>
	/// Set true at the end of SetResultPopupPage and false in DestroyResultPopupPage; Update does
	/// nothing while it is false.
	/// </summary>
	private bool				bResultPopupUpdate	= false;
	
	/// <summary>
	/// These n-prefixed counters hold encoded values behind the properties at the end of the class,
	/// which convert them on every read and write.
	/// </summary>
	private int					nResultExp;
	private int					nAddExp				= 0;
	private int					nDrawAddExp			= 0;
	private int					nLevelBonus			= 0;
	private int					nLevelBonusScore	= 0;
	private int					nResultScore		= 0;
	private int					nDrawCurrentScore	= 0;
	private int					nAddGold			= 0;
	private int					nDrawAddGold		= 0;
	
	/// <summary>
	/// Countdown before any counting starts; SetResultPopupPage resets it to 0.2.
	/// </summary>
	private float				fUpdateResultScoring = 0.2f;
	
	private float				fResultExpUpdateDeltaTime	= 0.0f;
	private float				fAddExpUpdateDeltaTime		= 0.0f;
	private float				fAddGoldUpdateDeltaTime		= 0.0f;
	private float				fAddLevelBonusScoreUpdateDeltaTime = 0.0f;
	private float				fAddHighScoreUpdateDeltaTime	= 0.0f;
	/// <summary>
	/// Set by OnResultPositionEnd once gold has been added to TotalGold and the experience update
	/// requested; DestroyResultPopupPage checks them so neither is applied twice.
	/// </summary>
	private bool				bUpdateGold			= false;
	private bool				bUpdateExp			= false;
	
	/// <summary>
	/// Raised when each count-up reaches its target, or at setup when the target is 0. When both
	/// are up, Update starts the icon tweens and clears them, so those tweens start once.
	/// </summary>
	private bool				bGoldEnd			= false;
	private bool				bExpEnd				= false;
	
	private float				fShineUpdateSec		= 0;
	private int					nShineDraw			= 0;
	
	/// <summary>
	/// Makes the best-score sounds and pop animation run once per popup.
	/// </summary>
	private bool				bBestSprite			= false;
	
	private GameObject			ResultGoldObject		= null;
	private GameObject			ResultLevelStarObject	= null;
	private GameObject			ResultBestObject		= null;
	
	private UISprite			ResultBestSprite;
	private UISprite			ShineSprite;
	private UISprite			ResultGoldSprite;
	private UISprite			ResultLevelStarSprite;
	private UISprite			ResultAddExpSprite;
	
	private UILabel				AddExpLabel;
	private UILabel				AddGoldLabel;
	private UILabel				HighScoreLabel;
	private UILabel				LevelBonusLabel;
	private UILabel				TotalScoreLabel;
	
	public GameObject PuzzleItemEffectPrefab;
	
	// Use this for initialization
	void Start () 
	{
		GameObject MainRootObject = GameObject.Find ("MainRoot");
		MainRootScript = MainRootObject.GetComponent<MainRoot>();
		
		GameObject GuiManagerObject = GameObject.Find ("BugerpangGUIManager");
		GUIManagerScript = GuiManagerObject.GetComponent<GameGUIManager>();
		
		GameObject DataManagerObject = GameObject.Find ("GameDataManager");
		DataManagerScript = DataManagerObject.GetComponent<GameDataManager>();
		
		GameObject StartMenuObject = GameObject.Find ("StartMenuGUI");
		UIStartMenuScript = StartMenuObject.GetComponent<UIStartMenu>();
		
		GameObject PuzzleManagerObject = GameObject.Find ("PuzzleManager");
		PuzzleManagerScript = PuzzleManagerObject.GetComponent<PuzzleManager>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( false == bResultPopupUpdate )
			return;
		
		// Blinks the shine between score_back01 and score_back02 every 0.2 s of smoothed frame
		// time, starting with score_back01.
		fShineUpdateSec += Time.smoothDeltaTime;
		if( fShineUpdateSec >= 0.2f )
		{
			fShineUpdateSec = 0.0f;
			if( 0 < nShineDraw ) 
			{
				nShineDraw = 0;
				ShineSprite.spriteName = "score_back02";
				ShineSprite.MakePixelPerfect();
			}
			else 
			{
				nShineDraw = 1;
				ShineSprite.spriteName = "score_back01";
				ShineSprite.MakePixelPerfect();
			}
		}
		
		fUpdateResultScoring -= Time.smoothDeltaTime;
		if( fUpdateResultScoring > 0 )
			return;
		
		// Pinned at -1 once the delay has passed, so it stops drifting lower; any value at or
		// below zero lets counting go on every frame.
		fUpdateResultScoring = -1;
		
		if( (null != AddGoldLabel) && (AddGold != DrawAddGold) )
		{
			fAddGoldUpdateDeltaTime += Time.smoothDeltaTime;
			// Each step waits more than 0.02 s and adds 10 while more than 10 remain, then 1 at a
			// time; for example, AddGold 25 shows 10, 20, 21 and so on up to 25.
			if( fAddGoldUpdateDeltaTime > 0.02f )
			{
				fAddGoldUpdateDeltaTime = 0;
				
				int nCalc = AddGold - DrawAddGold;
				if( nCalc > 10 )
				{
					DrawAddGold += 10;
				}
				else 
				{
					DrawAddGold += 1;
				}
				
				// Reaching the target raises bGoldEnd, which the combined gold-and-experience
				// check below waits for.
				if( DrawAddGold >= AddGold )
				{
					bGoldEnd = true;
					DrawAddGold = AddGold;
				}

				AddGoldLabel.text = DrawAddGold.ToString();
			}
		} 
		
		// Experience counts up the same way as gold, on its own timer.
		if( (null != AddExpLabel) && (AddExp != DrawAddExp) )
		{
			fAddExpUpdateDeltaTime += Time.smoothDeltaTime;
			if( fAddExpUpdateDeltaTime > 0.02f )
			{
				fAddExpUpdateDeltaTime = 0;
				
				int nCalc = AddExp - DrawAddExp;
				if( nCalc > 10 )
				{
					DrawAddExp += 10;
				}
				else 
				{
					DrawAddExp += 1;
				}
				
				if( DrawAddExp >= AddExp )
				{
					bExpEnd = true;
					DrawAddExp = AddExp;
				}
				
				AddExpLabel.text = DrawAddExp.ToString();
			}
		}
		
		if( (true == bGoldEnd) && (true == bExpEnd) )
		{
			bGoldEnd = false;
			bExpEnd = false;
			
			ResultGoldSprite.enabled = true;
			// Both icons appear and grow to 1.2 in 0.15 s; only the star tween gets the callback,
			// so OnResultGoldExp fires once.
			TweenScale TweenComponent = TweenScale.Begin(ResultGoldObject, 0.15f, new Vector3(1.2f, 1.2f, 1));
			TweenComponent.method = UITweener.Method.EaseOut;
			ResultLevelStarSprite.enabled = true;
			TweenComponent = TweenScale.Begin(ResultLevelStarObject, 0.15f, new Vector3(1.2f, 1.2f, 1));
			TweenComponent.method = UITweener.Method.EaseOut;
			TweenComponent.eventReceiver = transform.gameObject;
			TweenComponent.callWhenFinished = "OnResultGoldExp";
		}
		
		// Counts MainRoot.CurrentScore itself up to ResultScore (score plus level bonus). Each
		// step is the largest power of ten, up to 100000, that the remaining gap exceeds; for
		// example, a gap of 12345 goes +10000, then +1000 twice, then +100 steps.
		if( (null != TotalScoreLabel) && (ResultScore != MainRootScript.CurrentScore) )
		{
			fAddLevelBonusScoreUpdateDeltaTime += Time.smoothDeltaTime;
			if( fAddLevelBonusScoreUpdateDeltaTime > 0.02f )
			{
				fAddLevelBonusScoreUpdateDeltaTime = 0;
				
				int nCalc = ResultScore - MainRootScript.CurrentScore;
				
				if( nCalc > 100000 )
				{
					MainRootScript.CurrentScore += 100000;
				}
				else if( nCalc > 10000 )
				{
					MainRootScript.CurrentScore += 10000;
				}
				else if( nCalc > 1000 )
				{
					MainRootScript.CurrentScore += 1000;
				}
				else if( nCalc > 100 )
				{
					MainRootScript.CurrentScore += 100;
				}
				else if( nCalc > 10 )
				{
					MainRootScript.CurrentScore += 10;
				}
				else 
				{
					MainRootScript.CurrentScore += 1;
				}
				
				// Keeps the shared score from passing ResultScore.
				if( MainRootScript.CurrentScore > ResultScore )
				{
					MainRootScript.CurrentScore = ResultScore;
				}
				
				StringBuilder BuilderString = new StringBuilder(MainRootScript.CurrentScore.ToString());
					
				// Comma every three digits from the right, for example 1234567 becomes 1,234,567;
				// inserting right to left keeps the remaining positions valid.
				int nLength = BuilderString.Length;
				for( int i = nLength - 3 ; i > 0 ; i = i - 3)
				{
					if( i > 0 )
						BuilderString.Insert(i, ',');
				}
				 	
				TotalScoreLabel.text = BuilderString.ToString();
			}
		}
		
		// Once the counting score passes MainRoot.TotalScore, the value shown in HighScoreLabel,
		// the best badge pops in once with its voice and sound. TotalScore then counts up behind
		// CurrentScore with the same power-of-ten steps, never passing it.
		if( MainRootScript.CurrentScore > MainRootScript.TotalScore )
		{
			if( false == bBestSprite )
			{
				bBestSprite = true;
				ResultBestSprite.enabled = true;
				
				GameObject SoundObject = GameObject.Find("GUIExtraSound");
				GUIExtraSound ExtraSoundScript = SoundObject.GetComponent<GUIExtraSound>();
				ExtraSoundScript.BestScoreVoiceSound();
				
				SoundObject = GameObject.Find ("GUISound");
				GUISound SoundScript = SoundObject.GetComponent<GUISound>();
				SoundScript.BestScoreSound();
			
				// The badge starts enlarged at 1.6 and eases back to 1.0 over 0.3 s.
				ResultBestObject.transform.localScale = new Vector3(1.6f, 1.6f, 1);
				TweenScale TweenComponent = TweenScale.Begin(ResultBestObject, 0.3f, new Vector3(1.0f, 1.0f, 1));
				TweenComponent.method = UITweener.Method.EaseOut;
				TweenComponent.eventReceiver = transform.gameObject;
			}
			
			fAddHighScoreUpdateDeltaTime += Time.smoothDeltaTime;
			if( fAddHighScoreUpdateDeltaTime > 0.02f )
			{
				fAddHighScoreUpdateDeltaTime = 0;
				
				int nCalc = MainRootScript.CurrentScore - MainRootScript.TotalScore;
				
				if( nCalc > 100000 )
				{
					MainRootScript.TotalScore += 100000;
				}
				else if( nCalc > 10000 )
				{
					MainRootScript.TotalScore += 10000;
				}
				else if( nCalc > 1000 )
				{
					MainRootScript.TotalScore += 1000;
				}
				else if( nCalc > 100 )
				{
					MainRootScript.TotalScore += 100;
				}
				else if( nCalc > 10 )
				{
					MainRootScript.TotalScore += 10;
				}
				else 
				{
					MainRootScript.TotalScore += 1;
				}
				
				if( MainRootScript.TotalScore > MainRootScript.CurrentScore )
				{
					MainRootScript.TotalScore = MainRootScript.CurrentScore;
				}
				
				StringBuilder BuilderString = new StringBuilder(MainRootScript.TotalScore.ToString());
				
				int nLength = BuilderString.Length;
				for( int i = nLength - 3 ; i > 0 ; i = i - 3)
				{
					if( i > 0 )
						BuilderString.Insert(i, ',');
				}
				 	
				HighScoreLabel.text = BuilderString.ToString();
			}
		}
	}
	
	/// <summary>
	/// Returns the best badge to scale 1.0 over 0.3 s.
	/// </summary>
	public void OnResultBestEnd()
	{
		TweenScale.Begin(ResultBestObject, 0.3f, new Vector3(1.0f, 1.0f, 1));
	}
	
	/// <summary>
	/// Second step of the icon chain: shrink both icons back to 1.0, then call
	/// OnResultPositionGoldExp.
	/// </summary>
	public void OnResultGoldExp()
	{
		TweenScale TweenComponent = TweenScale.Begin(ResultGoldObject, 0.15f, new Vector3(1.0f, 1.0f, 1));
		TweenComponent.method = UITweener.Method.EaseOut;
		TweenComponent = TweenScale.Begin(ResultLevelStarObject, 0.15f, new Vector3(1.0f, 1.0f, 1));
		TweenComponent.method = UITweener.Method.EaseOut;
		TweenComponent.eventReceiver = transform.gameObject;
		TweenComponent.callWhenFinished = "OnResultPositionGoldExp";
	}
	
	public void OnResultPositionGoldExp()
	{
		// Third step: both icons move to fixed points near y 365 over 0.6 s, then
		// OnResultPositionEnd is called.
		TweenPosition TweenComponent = TweenPosition.Begin(ResultGoldObject, 0.6f, new Vector3(16.0f, 365.0f, 1));
		TweenComponent.method = UITweener.Method.EaseOut;
		TweenComponent = TweenPosition.Begin(ResultLevelStarObject, 0.6f, new Vector3(155.0f, 365.0f, 0));
		TweenComponent.method = UITweener.Method.EaseOut;
		TweenComponent.eventReceiver = transform.gameObject;
		TweenComponent.callWhenFinished = "OnResultPositionEnd";
	}
	
	public void OnResultPositionEnd()
	{
		// Last step: hide the icons, credit EarnGold to TotalGold, and ask the start menu to
		// update experience; the two flags tell DestroyResultPopupPage not to repeat this.
		ResultGoldSprite.enabled = false;
		ResultLevelStarSprite.enabled = false;
		
		bUpdateExp = true;
		bUpdateGold = true;
		MainRootScript.TotalGold += MainRootScript.EarnGold;
		UIStartMenuScript.bUpdateExp = true;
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

	public void DestroyResultPopupPage()
	{	
		// Commits the final score as the best if the count-up did not get there, for example when
		// the popup closes before counting ends.
		if( MainRootScript.TotalScore < ResultScore )
		{
			MainRootScript.TotalScore = ResultScore;
		}
		
		// Gold and experience are applied here only when the icon chain never reached
		// OnResultPositionEnd, so each is applied once per popup.
		if( false == bUpdateGold )
		{
			MainRootScript.TotalGold += MainRootScript.EarnGold;
		}
		if( false == bUpdateExp )
		{
			UIStartMenuScript.bUpdateExp = true;
		}
		
		bResultPopupUpdate = false;
		
		nAddExp					= 0;
		nDrawAddExp				= 0;
		ResultExp				= 0;
		nAddGold				= 0;
		nDrawAddGold			= 0;
		nLevelBonus				= 0;
		nLevelBonusScore		= 0;
		ResultScore				= 0;
		fResultExpUpdateDeltaTime = 0.0f;
		fAddExpUpdateDeltaTime	= 0.0f;
		fAddLevelBonusScoreUpdateDeltaTime = 0.0f;
		fUpdateResultScoring	= 0.0f;
		fAddHighScoreUpdateDeltaTime = 0.0f;
		
		AddExpLabel				= null;
		AddGoldLabel			= null;
		HighScoreLabel			= null;
		LevelBonusLabel			= null;
		TotalScoreLabel			= null;
		
		// Hides ads through AdvertisementHandler as the popup closes.
		AdvertisementHandler.HideAds();
	}
	
	public void SetResultPopupPage()
	{
		fUpdateResultScoring	= 0.2f;
		
		fResultExpUpdateDeltaTime = 0.0f;
		fAddExpUpdateDeltaTime	= 0.0f;
		fAddGoldUpdateDeltaTime	= 0.0f;
		fAddLevelBonusScoreUpdateDeltaTime = 0.0f;
		fAddHighScoreUpdateDeltaTime = 0.0f;
		
		bGoldEnd = false;
		bExpEnd = false;
		bUpdateGold = false;
		bUpdateExp = false;
		
		AddExpLabel			= GetLabelObjectComponent("AddExpLabel");
		AddGoldLabel		= GetLabelObjectComponent("AddGoldLabel");
		HighScoreLabel		= GetLabelObjectComponent("HighScoreLabel");
		LevelBonusLabel		= GetLabelObjectComponent("LevelBonusLabel");
		TotalScoreLabel		= GetLabelObjectComponent("TotalScoreLabel");
		
		ResultGoldObject	= GameObject.Find("ResultGoldObject");
		ResultLevelStarObject = GameObject.Find("ResultLevelStarObject");
		
		ResultGoldSprite	= GetSpriteObjectComponent("ResultGoldSprite");
		ResultLevelStarSprite = GetSpriteObjectComponent("ResultLevelStarSprite");
		
		ResultAddExpSprite = GetSpriteObjectComponent("ResultAddExpSprite");
		ResultAddExpSprite.enabled = false;
		
		ResultGoldSprite.enabled = false;
		ResultLevelStarSprite.enabled = false;
		
		bBestSprite = false;
		ResultBestObject	= GameObject.Find("ResultBestObject");
		ResultBestSprite	= GetSpriteObjectComponent("ResultBestSprite");
		ResultBestSprite.enabled = false;
		
		ShineSprite			= GetSpriteObjectComponent("ShineSprite");
		
		// The extra-experience sprite shows only when PuzzleManager.ExpUpgradeEnable is exactly 1.
		if( 1 == PuzzleManagerScript.ExpUpgradeEnable )
		{
			ResultAddExpSprite.enabled = true;
		}
		
		fShineUpdateSec = 0.0f;
		nShineDraw = 0;
		
		AddExp					= DataManagerScript.GetAddExp();
		AddGold					= MainRootScript.EarnGold;
		
		DrawAddGold				= 0;
		AddGoldLabel.text		= DrawAddGold.ToString();
		DrawAddExp				= 0;
		AddExpLabel.text		= DrawAddExp.ToString();
		
		// A zero reward has nothing to count, so its end flag is raised now; otherwise the icon
		// tweens in Update would never start.
		if( 0 == AddGold )
		{
			bGoldEnd = true;
		}
		
		if( 0 == AddExp )
		{
			bExpEnd = true;
		}
		
		StringBuilder BuilderString = new StringBuilder(MainRootScript.CurrentScore.ToString());
		
		int nLength = BuilderString.Length;
		for( int i = nLength - 3 ; i > 0 ; i = i - 3)
		{
			if( i > 0 )
				BuilderString.Insert(i, ',');
		}
		 
		DrawCurrentScore		= 0;
		TotalScoreLabel.text	= BuilderString.ToString();
		
		LevelBonusScore			= 0;
		// CurrentBonusPercent is used as a fraction, and the bonus applies only if it is at least
		// 1% after truncation. For example, 0.05 on a score of 12345 gives 617.25, truncated to
		// 617, while 0.004 gives 0.4% and no bonus.
		float fGetCurrentBonusPercent = DataManagerScript.CurrentBonusPercent();
		float fCurrentBonusPercent = fGetCurrentBonusPercent * 100.0f;
		int nCurrentBonusPercentCheck = (int)fCurrentBonusPercent;
		if( 0 != nCurrentBonusPercentCheck )
		{
			float fCalcLevelBonus = MainRootScript.CurrentScore * fGetCurrentBonusPercent;
			LevelBonusScore = (int)fCalcLevelBonus;
		}
		LevelBonusLabel.text	= LevelBonusScore.ToString();
		
		// Target for the total-score count-up in Update; until counting begins, the label above
		// shows the plain CurrentScore.
		ResultScore				= LevelBonusScore + MainRootScript.CurrentScore;
		
		// A best score of zero is shown as "0"; otherwise it gets the same comma grouping as the
		// score.
		if( 0 == MainRootScript.TotalScore )
		{
			HighScoreLabel.text	= "0";
		}
		else
		{
			StringBuilder BuilderString2 = new StringBuilder(MainRootScript.TotalScore.ToString());
			
			int nLength2 = BuilderString2.Length;
			for( int i = nLength2 - 3 ; i > 0 ; i = i - 3)
			{
				if( i > 0 )
					BuilderString2.Insert(i, ',');
			}
			 	
			HighScoreLabel.text	= BuilderString2.ToString();
		}
		
		bResultPopupUpdate = true;
	}
	
	/// <summary>
	/// Each property below stores its value XOR-ed with MainRootScript.KeyCode and XORs again on
	/// read, since (v ^ k) ^ k == v; MainRootScript must already be set by Start before any of them
	/// is used.
	/// </summary>
	public int ResultExp
	{
		get { 
			int KeyCode = MainRootScript.KeyCode;
			
			int nRealValue = nResultExp ^ KeyCode;
			
			return nRealValue; 
		}
		set { 
			int KeyCode = MainRootScript.KeyCode;
			
			nResultExp = value ^ KeyCode;
		}
	}
	
	public int AddExp
	{
		get { 
			int KeyCode = MainRootScript.KeyCode;
			
			int nRealValue = nAddExp ^ KeyCode;
			
			return nRealValue; 
		}
		set { 
			int KeyCode = MainRootScript.KeyCode;
			
			nAddExp = value ^ KeyCode;
		}
	}
	
	public int DrawAddExp
	{
		get { 
			int KeyCode = MainRootScript.KeyCode;
			
			int nRealValue = nDrawAddExp ^ KeyCode;
			
			return nRealValue; 
		}
		set { 
			int KeyCode = MainRootScript.KeyCode;
			
			nDrawAddExp = value ^ KeyCode;
		}
	}
	
	public int LevelBonus
	{
		get { 
			int KeyCode = MainRootScript.KeyCode;
			
			int nRealValue = nLevelBonus ^ KeyCode;
			
			return nRealValue; 
		}
		set { 
			int KeyCode = MainRootScript.KeyCode;
			
			nLevelBonus = value ^ KeyCode;
		}
	}
	
	public int LevelBonusScore
	{
		get { 
			int KeyCode = MainRootScript.KeyCode;
			
			int nRealValue = nLevelBonusScore ^ KeyCode;
			
			return nRealValue; 
		}
		set { 
			int KeyCode = MainRootScript.KeyCode;
			
			nLevelBonusScore = value ^ KeyCode;
		}
	}
	
	public int ResultScore
	{
		get { 
			int KeyCode = MainRootScript.KeyCode;
			
			int nRealValue = nResultScore ^ KeyCode;
			
			return nRealValue; 
		}
		set { 
			int KeyCode = MainRootScript.KeyCode;
			
			nResultScore = value ^ KeyCode;
		}
	}
	
	public int DrawCurrentScore
	{
		get { 
			int KeyCode = MainRootScript.KeyCode;
			
			int nRealValue = nDrawCurrentScore ^ KeyCode;
			
			return nRealValue; 
		}
		set { 
			int KeyCode = MainRootScript.KeyCode;
			
			nDrawCurrentScore = value ^ KeyCode;
		}
	}
	
	public int AddGold
	{
		get { 
			int KeyCode = MainRootScript.KeyCode;
			
			int nRealValue = nAddGold ^ KeyCode;
			
			return nRealValue; 
		}
		set { 
			int KeyCode = MainRootScript.KeyCode;
			
			nAddGold = value ^ KeyCode;
		}
	}
	
	public int DrawAddGold
	{
		get { 
			int KeyCode = MainRootScript.KeyCode;
			
			int nRealValue = nDrawAddGold ^ KeyCode;
			
			return nRealValue; 
		}
		set { 
			int KeyCode = MainRootScript.KeyCode;
			
			nDrawAddGold = value ^ KeyCode;
		}
	}
}
