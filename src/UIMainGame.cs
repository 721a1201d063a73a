/*
 * Drives the in-game HUD of a timed puzzle round through a state machine read from MainRoot:
 * StartWait plays the Ready and Go intro, StartGame counts down the clock and runs fever mode,
 * LastPangGame runs a short final phase, and EndGame hands control to the end-game scene.
 * SetMainGamePage must run first: it resets the round's state, looks up the scene's labels,
 * sprites and objects by name, and enters StartWait. Update then advances timers and states every
 * frame. PuzzleManager and other scripts push events in through public methods such as SetFever,
 * SetLinkObject, SetSuccessface and SetEndGame. NGUI tweens chain their follow-up steps by naming
 * callback methods of this class in callWhenFinished.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMainGame : MonoBehaviour {

	//------------------------------------------------------------------------------
	//------------------------------------------------------------------------------
	
	private MainRoot			MainRootScript;			// Main Root Script 
	/// <summary>
	/// Manager references found by object name in Start. MainRootScript must be set before
	/// GameTimer or GameDealyTimeValue are touched, because both properties read
	/// MainRootScript.KeyCode.
	/// </summary>
	private PuzzleManager		PuzzleManagerScript;	// Puzzle Manager Script 
	private GameDataManager		GameDataManagerScript;	// Game Data Manager 
	private GameGUIManager		GUIManagerScript;		// GUI Manager Script 
	private UIItemSelect		UIItemSelectScript;		// UI Item Select Script 
	private GUISound			GUISoundScript;			// GUI Sound Script 
	
	// MainGame Label Object 
	private UILabel 			LeftTimeLabel;			// Left Time Label 
	private UILabel 			CurrentScoreLabel;		// Current Score Label 
	
	// MainGame Extra Puzzle Sprites 
	private UISprite[]			PuzzleMenuSprite = 
								new UISprite[(int)PuzzleTextureNameList.TotalCount-1]; 
	/// <summary>
	/// Three inventory slot sprites, filled left to right by SetMainGamePage. The PuzzleMenuSprite
	/// array above holds five sprites, one fewer than the six menu names in PuzzleTextureNameList.
	/// </summary>
	private UISprite[]			ItemSlotSprite = new UISprite[3];
	
	// MainGame GameObject 
	private GameObject			InGameGoObject;			// InGame Go Object 
	private GameObject			InGameReadyObject;		// InGame Ready Object
	private GameObject			InGameTimeOverObject;	// InGame Time Over Object
	private GameObject			InGameLastOrderObject;	// InGame Last Order Object
	private GameObject			InGameOkObject;			// InGame Ok Object
	private GameObject			InGameFeverObject;		// InGame Fever Object
	private GameObject			GamePauseObject;		// Game Pause Object 
	private GameObject			InGameComboObject;		// InGame Combo Object
	private GameObject			EarnScoreObject;		// Earn Score Object 
	
	// Sprite Object 
	private UILabel				InGameComboLabel;		// InGame Combo Label
	private UILabel				EarnScoreLabel;			// Earn Score Label 
	private UILabel				InGameLinkLabel;		// InGame Link Label 
	private UILabel				InGameEarnGoldLabel;	// InGame Earn Gold Label 
	private UISprite			InGameComboSprite;		// InGame Combo Sprite
	private UISprite			InGameGoSprite;			// InGame Go Sprite 
	private UISprite			InGameReadySprite;		// InGame Ready Sprite
	private UISprite			InGameTimeOverSprite;	// InGame Time Over Sprite 
	private UISprite			InGameLastSprite;		// InGame Last Sprite
	private UISprite			FeverSprite;			// Fever Sprite 
	private UISprite			FeverStarSprite;		// Fever Star Sprite 
	private UISprite			GirlFaceSprite;			// Girl Face Sprite 
	private UISprite			InGameOkSprite;			// InGame ok Sprite 
	private UISprite			InGameTakeSprite;		// InGame take Sprite 
	private UISprite			InGameFeverSprite;		// InGame Fever Sprite 
	private UISprite			InGameFeverScoreSprite;	// InGame Fever Score Sprite 
	private UIFilledSprite		FeverTimeBarSprite;		// Fever Time Bar Sprite 
	private UIFilledSprite		DoubleFeverTimeBarSprite;// Double Fever Time Bar Sprite 
	private UIFilledSprite		TripleFeverTimeBarSprite;// Triple Fever Time Bar Sprite 
	private UISprite			LeftTimeBarSprite;		// Left Time Sprite 
	private UISprite			InGameBomeBarSprite;	// InGame Bome Bar Sprite 
	
	// MainGame Logic Variable 
	private float				fMainGameTimer;			// Main Game Timer 
	/// <summary>
	/// fMainGameTimer counts down in seconds and includes the GameDealyTimeValue offset, so the
	/// time shown to the player is fMainGameTimer minus that offset. bFeverMessage keeps the fever
	/// banners visible until fFeverMessageTime runs out.
	/// </summary>
	private bool				bFeverMessage;
	
	//------------------------------------------------------------------------------
	//------------------------------------------------------------------------------

		bool							bLastPangStart;							// Last Pang Start 
		/// <summary>
		/// Last-phase flags. bLastPangStart makes the last-order setup run once. bEndGame is set by
		/// SetEndGame and starts the countdown to EndGame.
		/// </summary>
		bool							bEndGame;								// End Game Start 
		
		bool							bLink;									// Link show 
		float							fLinkShowSec;							// Link show sec 		
	
		bool							bCombo;									// Combo show 
		float							fComboShowSec;							// Combo show sec 		
	
		bool							bFever;									// Fever 
		float 							fFeverTimeSec;
		float							fFeverDrawSec;
		int 							nFeverDrawType;
		
		bool 							bDecreaseFeverTime;
		float							fDecreaseFeverSec;
		
		int								DrawCurrentTotalScore;					// Draw Current Total Score 
		int								DrawCurrentEarnGold;					// Draw Current Earn Gold 	
		
		float							fAddGoldUpdateDeltaTime;				// Add Gold Update Delta Time 
		
		/// <summary>
		/// Playable length of the round, without the delay offset. It is the denominator for the
		/// width of the time bar.
		/// </summary>
		float							fMaxMainGameTimer;						// Max Main Game Timer 
		/// <summary>
		/// Countdown shared by every state: the intro wait in StartWait and StartGame, the 1.5 s
		/// pause before the last phase, and the 2 s time-over pause.
		/// </summary>
		float							fWaitElaspeTime;						// Wait Elaspe Time 
		
		bool							bInGameHelp;							// InGame Help 
		
		bool 							bReadyGame;								// Ready Game 
		
		bool 							bLeftGameTimeSound ;					// Left Time Sound 
		
		float							fFeverMessageTime = 1.0f;				// Fever Message Time 
		public float					WaitTime = 3;							// Wait Time 

		/// <summary>
		/// bDrawFeverBar is true while the fever bar's displayed fill (fPrevFeverCount) is still
		/// stepping toward the target fill (fCurrentFeverCount). fFeverBarSec spaces the steps.
		/// </summary>
		bool							bDrawFeverBar;							// Draw Fever Bar 
		float							fFeverBarSec;							// Fever Bar Sec 
		float							fPrevFeverCount;						// Prev Fever Count 
		float							fCurrentFeverCount;						// Current Fever Count 
		
		bool							bItemFever;								// Item Fever 
	
		bool							bTakeOk;								// Take Ok 
		float							fTakeShowSec;							// Take Show Sec 
		
		bool							bSuccessface;							// Success face
		bool							bWrongface;								// Wrong face 
		float							fDealyfaceSec;							// Dealy face Sec 	
		/// <summary>
		/// nDrawface chooses the next idle face: 0 shows girl01 next, and above 0 shows girl02
		/// next.
		/// </summary>
		int								nDrawface;								// Draw face 

	/// <summary>
	/// Backing fields hold the value XORed with MainRootScript.KeyCode. Reading XORs again, so a
	/// get returns the value last set as long as KeyCode has not changed in between.
	/// </summary>
	private int nGameTimer;
	private int nGameDealyTimeValue;

    /// <summary>
    /// Remaining whole seconds on the clock, written each StartGame frame and shown in
    /// LeftTimeLabel.
    /// </summary>
    public int GameTimer
    {
        get
        {
            int nCode = nGameTimer ^ MainRootScript.KeyCode;
            return nCode;
        }
        set
        {
            nGameTimer = value ^ MainRootScript.KeyCode;
        }
    }

    /// <summary>
    /// Seconds added to fMainGameTimer beyond the playable time. Start sets it to 20. Every
    /// remaining-time check subtracts it, so the round ends when fMainGameTimer reaches 20.
    /// </summary>
    public int GameDealyTimeValue
    {
        get
        {
            int nCode = nGameDealyTimeValue ^ MainRootScript.KeyCode;
            return nCode;
        }
        set
        {
            nGameDealyTimeValue = value ^ MainRootScript.KeyCode;
        }
    }
	
	//---------------------------------------------------------------------------------
	//--- Game Puzzle Texture Name List 
	//---------------------------------------------------------------------------------
	private enum PuzzleTextureNameList
	{
		/// <summary>
		/// Enum names double as sprite names: SetMenuItem casts a puzzle ID to this enum and calls
		/// ToString, so ID 2 draws the sprite "menu_Frenchfries". TotalCount sizes the
		/// PuzzleMenuSprite array.
		/// </summary>
		menu_Burger,			// 0
		menu_Coke,				// 1
		menu_Frenchfries,		// 2
		menu_OnionRings,		// 3
		menu_Chicken,			// 4
		menu_IceCream,			// 5
		TotalCount
	};
	
	/// <summary>
	/// Caches manager components by object name. SetMainGamePage uses these and GameDealyTimeValue,
	/// so it must not run before Start.
	/// </summary>
	void Start()
	{
		GameObject MainRootObject 				= GameObject.Find("MainRoot");
		MainRootScript 							= MainRootObject.GetComponent<MainRoot>();
		
		GameObject ItemSelectObject 			= GameObject.Find("ItemSelectGUI");
		UIItemSelectScript 						= ItemSelectObject.GetComponent<UIItemSelect>();
	
		GameObject GameGuiManager 	 			= GameObject.Find("BugerpangGUIManager");
		GUIManagerScript 	 					= GameGuiManager.GetComponent<GameGUIManager>();
		
		GameObject GameDataManager				= GameObject.Find("GameDataManager");
		GameDataManagerScript					= GameDataManager.GetComponent<GameDataManager>();
		
		GameObject PuzzleManager				= GameObject.Find("PuzzleManager");
		PuzzleManagerScript						= PuzzleManager.GetComponent<PuzzleManager>();
		
		GameObject GUISoundObject				= GameObject.Find("GUISound");
		GUISoundScript							= GUISoundObject.GetComponent<GUISound>();

		GameDealyTimeValue 		 				= 20;
	}
	
	/// <summary>
	/// When the application is paused, opens the pause menu through OnPauseClick. That call only
	/// acts during StartGame, so pausing in other states does nothing here.
	/// </summary>
	void OnApplicationPause( bool boolean )
	{
		if(boolean == true)
		{
			OnPauseClick();		
		}
	}	
	
	/// <summary>
	/// Updates the per-frame HUD and runs the round's state machine. The early return keeps all of
	/// this idle outside the main game scene.
	/// </summary>
	void Update () {
			
		if( MainRootScript.MainSceneEventReason != MainRoot.SceneEventChangeReason.MainGameScene )
		{
			return;
		}


		// Redraws the score only when it changes. The null check skips this after
		// DestroyMainGamePage has cleared the label.
		if( CurrentScoreLabel != null )
		{
			if(MainRootScript.CurrentScore != DrawCurrentTotalScore)
			{
				DrawCurrentTotalScore = MainRootScript.CurrentScore;
			
				string DrawCurrentScoreText = DrawCurrentTotalScore.ToString();  
			
				// Inserts a comma every three digits from the right. For 1234567 the length is 7,
				// so i becomes 4 to give "1234,567", then 1 to give "1,234,567", then -2 and the
				// loop stops. For 123, i becomes 0 and no comma is added.
				int nTextLength = DrawCurrentScoreText.Length; 
				int i = nTextLength; 
				while(i > 0)
				{
					i = i -3; 
					if(i > 0)
					{
						DrawCurrentScoreText = DrawCurrentScoreText.Insert(i, ",");
					}
				}
			
				CurrentScoreLabel.text = DrawCurrentScoreText;
			}
		}
		
		
		// bLink
		if(bLink == true)
		{
			// Hides the link and score popup 0.8 s after SetLinkObject shows it.
			fLinkShowSec -= Time.smoothDeltaTime;
			
			if(fLinkShowSec <= 0)
			{
				bLink = false;
				InGameComboLabel.text = string.Empty;
				InGameComboLabel.enabled = false;
				EarnScoreLabel.text = string.Empty;
				EarnScoreLabel.enabled = false;
				InGameComboSprite.enabled = false;
			}
		}

		if(bTakeOk == true)
		{			
			// Hides the take and ok sprites once fTakeShowSec runs out.
			fTakeShowSec -= Time.smoothDeltaTime;
	
			if(fTakeShowSec <= 0)
			{
				bTakeOk = false;
				InGameTakeSprite.enabled = false;
				InGameOkSprite.enabled = false;
			}
		}

		// A success or wrong face shows for 0.5 s, then returns to girl01 with nDrawface at 0.
		// With fDealyfaceSec already at or below zero, the idle branch on the next frame starts a
		// fresh random wait.
		if(bSuccessface == true)
		{
			fDealyfaceSec -= Time.smoothDeltaTime;
	
			if(fDealyfaceSec <= 0)	
			{
				bSuccessface = false;
				GirlFaceSprite.spriteName = "girl01";
				GirlFaceSprite.MakePixelPerfect();
				nDrawface = 0;		
			}
		}
		else if(bWrongface == true)
		{
			fDealyfaceSec -= Time.smoothDeltaTime;
	
			if(fDealyfaceSec <= 0)	
			{
				bWrongface = false;
				GirlFaceSprite.spriteName = "girl01";
				GirlFaceSprite.MakePixelPerfect();
				nDrawface = 0;		
			}
		}
		else
		{
			// Idle faces alternate: girl01 for a random 1.0–2.5 s, then girl02 for 0.3 s, then
			// back again.
			fDealyfaceSec -= Time.smoothDeltaTime;
			if(fDealyfaceSec <= 0)
			{
				if(nDrawface > 0)
				{
					GirlFaceSprite.spriteName = "girl02";
					GirlFaceSprite.MakePixelPerfect();
					nDrawface = 0;		
					fDealyfaceSec = 0.3f;
				}
				else
				{
					GirlFaceSprite.spriteName = "girl01";
					GirlFaceSprite.MakePixelPerfect();
					nDrawface++;			
					fDealyfaceSec = Random.Range(1.0f, 2.5f);
				}
			}
		}
		
		if(bFeverMessage == true)
		{
			// Hides both fever banners once SetFever's 0.8 s message time runs out.
			fFeverMessageTime -= Time.smoothDeltaTime;
			if(fFeverMessageTime <= 0)
			{
				bFeverMessage = false;
				fFeverMessageTime = 0;
				InGameFeverScoreSprite.enabled = false;
				InGameFeverSprite.enabled = false;
			}
		}

		//---------------------------------------------------------------------------------
		//---------------------------------------------------------------------------------
		// MainGameEventStatus가 StartWait일 경우 
		if(MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartWait)
		{
			// When help is pending, opens the help popup once and clears the flag. On the next
			// frame the else branch starts the Ready intro, and only then does the wait begin
			// counting down.
			if(bInGameHelp == true)
			{
				bInGameHelp = false;
				GUIManagerScript.OpenMainHelpPopup();
			}
			else
			{
				// Starts the Ready pop-in if SetMainGamePage did not already start it. The sprite
				// grows to 1.2 over 0.3 s, then OnReadyStart settles it to 1.0.
				if(bReadyGame == false)
				{
					bReadyGame = true;

					InGameReadySprite.enabled = true;			
					TweenScale InGameReadyObjectTweenScale = InGameReadyObject.GetComponent<TweenScale>();
					InGameReadyObjectTweenScale.method = UITweener.Method.EaseOut;
					TweenScale ReadyScale = TweenScale.Begin(InGameReadyObject, 0.3f, new Vector3(1.2f, 1.2f, 1));
					ReadyScale.eventReceiver = gameObject;
					ReadyScale.callWhenFinished = "OnReadyStart";
					GUISoundScript.InGameReadySound();
				}
				
				fWaitElaspeTime -= Time.smoothDeltaTime;
				// With the default WaitTime of 3, Go appears after about 2 s and the state
				// switches to StartGame. The last second of the wait then runs in StartGame.
				// Because the state changes here, this block runs only once.
				if(fWaitElaspeTime <= 1.0f)
				{
					InGameReadySprite.enabled = false;
				
					InGameGoSprite.enabled = true;
					TweenScale InGameGoObjectTweenScale = InGameGoObject.GetComponent<TweenScale>();
					InGameGoObjectTweenScale.method = UITweener.Method.EaseOut;
					TweenScale GoScale = TweenScale.Begin(InGameGoObject, 0.15f, new Vector3(1.4f, 1.4f, 1));
					GoScale.eventReceiver = gameObject;
					GoScale.callWhenFinished = "OnGoStart";
					
					MainRootScript.OnActiveMainGameEventChanged(MainRoot.MainGameEventChangeReason.StartGame);
				}
			}
		}
		// MainGameEventReason가 StartGame일 경우   
		else if(MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame)
		{
			// ESC키값 
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				OnPauseClick();
			}
			
			// While fever is on, its timer counts down and the background flips between two sprite
			// pairs every 0.08 s.
			if(bFever == true)
			{
				// The fever countdown pauses while PuzzleManager's bDestroyRelease is true, so
				// that time is not spent from fever.
				if(PuzzleManagerScript.bDestroyRelease == false )
				{
					fFeverTimeSec -= Time.smoothDeltaTime;
				}
				
				if(fFeverTimeSec < 0)
				{
					DisableFever();
				}
				else
				{
					fFeverDrawSec += Time.smoothDeltaTime;
					if(fFeverDrawSec >= 0.08f)
					{
						fFeverDrawSec = 0;
						
						if(nFeverDrawType > 0)
						{
							nFeverDrawType = 0;
							FeverSprite.spriteName = "back_fever04";
							FeverSprite.MakePixelPerfect();
			
							FeverStarSprite.spriteName = "fever_back_up02";
							FeverStarSprite.MakePixelPerfect();							
						}
						else
						{
							nFeverDrawType = 1;
							FeverSprite.spriteName = "back_fever03";
							FeverSprite.MakePixelPerfect();			
							
							FeverStarSprite.spriteName = "fever_back_up01";
							FeverStarSprite.MakePixelPerfect();				
						}						
					}
				}
			}
			
			// Once the intro wait passes zero, the Go sprite is hidden and the wait is held at 0
			// on every later frame.
			fWaitElaspeTime -= Time.smoothDeltaTime;
			if(fWaitElaspeTime < 0)
			{
				InGameGoSprite.enabled = false;
				fWaitElaspeTime = 0;
				
				// A fever item starts fever once per round. Setting nFeverCount to 8 and
				// nFeverType to 1 makes UpdateFeverBar show the first bar full and the second bar
				// empty.
				if(PuzzleManagerScript.bFeverItem == true && bItemFever == false)
				{
					PuzzleManagerScript.nFeverCount 		= 		8;
					PuzzleManagerScript.nFeverType			=		1;
					PuzzleManagerScript.bFever 				= 		true;
					SetFever(0);
					bItemFever = true;
				}
			}
			
			if(fWaitElaspeTime >= -0.98f && fWaitElaspeTime <= 0.02f)
			{
				fMainGameTimer -= Time.smoothDeltaTime;
			}
			
			UpdateFeverBar();			
		
			// Update Left Time Bar Sprite
			Vector3 LeftTimeBarSpriteTransform = LeftTimeBarSprite.transform.localScale;

			// The bar width is 423 times the fraction of playable time left. With 50 s of playable
			// time and fMainGameTimer at 45 (25 s left), the width is 211.5. The clamp keeps
			// IncreaseGameTime from widening the bar past full.
			LeftTimeBarSpriteTransform.x = 423.0f * ((fMainGameTimer - GameDealyTimeValue) / fMaxMainGameTimer);
			
			if(LeftTimeBarSpriteTransform.x > 423.0f)
			{
				LeftTimeBarSpriteTransform.x = 423.0f;
			}
			
			LeftTimeBarSprite.transform.localScale = LeftTimeBarSpriteTransform; 
			
			// Update LeftTime Label 
			GameTimer = (int)fMainGameTimer - GameDealyTimeValue;

			// The label shows the integer part of fMainGameTimer minus the offset, so 45.7 with an
			// offset of 20 shows "25".
			LeftTimeLabel.text = GameTimer.ToString();

			if(bLeftGameTimeSound == false)
			{
				// Plays the low-time sound and voice once, when 10 or fewer playable seconds
				// remain. SetMainGamePage resets the flag for each round.
				if(fMainGameTimer -GameDealyTimeValue <= 10)
				{
					bLeftGameTimeSound = true;
					GameObject SoundObject 			= GameObject.Find("GUISubSound");
					GUISubSound GUISubSoundScript 		= SoundObject.GetComponent<GUISubSound>();
					GUISubSoundScript.LeftTimeSound();
					
					SoundObject 	= GameObject.Find("GUIExtraSound");
					GUIExtraSound GUIExtraSoundScript	= SoundObject.GetComponent<GUIExtraSound>();
					GUIExtraSoundScript.LeftTimeVoiceSound();
				
					
				}
			}
			
			// When playable time runs out, fever stops, the bar sprite switches to "bonustime",
			// and the last-order banner opens from (1.8, 0.1) to full scale. After a 1.5 s pause
			// the LastPangGame branch starts the final phase.
			if((fMainGameTimer - GameDealyTimeValue) <= 0)
			{
				GameObject SoundObject 			= GameObject.Find("GUISubSound");
				GUISubSound GUISubSoundScript 		= SoundObject.GetComponent<GUISubSound>();
				GUISubSoundScript.LeftTimeStopSound();
				
				fMainGameTimer = 0;
				DisableFever();
				
				bLastPangStart = false;
				bEndGame = false;
				fWaitElaspeTime = 1.5f;
		
				LeftTimeBarSprite.spriteName = "bonustime";
				InGameLastSprite.enabled = true;
	
				InGameLastOrderObject.transform.localScale = new Vector3(1.8f, 0.1f, 1);
				TweenScale LastOrderTweenScale = InGameLastOrderObject.GetComponent<TweenScale>();
				LastOrderTweenScale.method = UITweener.Method.EaseOut;
				TweenScale.Begin(InGameLastOrderObject, 0.3f, new Vector3(1, 1, 1));
				
				SoundObject 			= GameObject.Find("GUIExtraSound");
				GUIExtraSound GUIExtraSoundScript	= SoundObject.GetComponent<GUIExtraSound>();
				GUIExtraSoundScript.LastOrderVoiceSound();
				
				MainRootScript.OnActiveMainGameEventChanged(MainRoot.MainGameEventChangeReason.LastPangGame);
			}
		}
		// MainGameEventReason가 LastPangGame일 경우  
		else if(MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.LastPangGame)
		{
			// Update Left Time Bar Sprite
			Vector3 LeftTimeBarSpriteTransform = LeftTimeBarSprite.transform.localScale;

			float fLeftGameTimer;
			// In the last phase the bar and label follow PuzzleManager's fLastSelectedCheckSec
			// minus 20, on a 6 s scale. A value of 23 leaves 3, giving a width of 211.5 and the
			// label "3". Values below 20 show 0.
			fLeftGameTimer = PuzzleManagerScript.fLastSelectedCheckSec - 20.0f;
		
			if(fLeftGameTimer <= 0)
			{
				fLeftGameTimer = 0;
			}
			
			LeftTimeBarSpriteTransform.x = 423.0f * (fLeftGameTimer / 6.0f);
			if(LeftTimeBarSpriteTransform.x > 423.0f)
			{
				LeftTimeBarSpriteTransform.x = 423.0f;
			}
			
			LeftTimeBarSprite.transform.localScale = LeftTimeBarSpriteTransform; 
		
			// Update LeftTime Label 
			LeftTimeLabel.text = ((int)fLeftGameTimer).ToString();
			
			// SetEndGame sets bEndGame and a 2 s wait. When the wait runs out the time-over sprite
			// is hidden and the state moves to EndGame.
			if(bEndGame == true)
			{
				fWaitElaspeTime -= Time.smoothDeltaTime;
				if(fWaitElaspeTime <= 0)
				{
					InGameTimeOverSprite.enabled = false;
					MainRootScript.OnActiveMainGameEventChanged(MainRoot.MainGameEventChangeReason.EndGame);
				}				
			}
			else
			{			
				// LastGame ReStart 
				fWaitElaspeTime -= Time.smoothDeltaTime;
				if(fWaitElaspeTime <= 0)
				{
					fWaitElaspeTime = 0;
					
					// After the 1.5 s pause, runs the last-order setup once: it starts the loop
					// sound, calls SetLastOrder and squashes the banner back to (1.8, 0.1).
					// OnLastSaveEnd then hides it.
					if(bLastPangStart == false)
					{
						GameObject GUISubSoundObject 			= GameObject.Find("GUISubSound");
						GUISubSound GUISubSoundScript 		= GUISubSoundObject.GetComponent<GUISubSound>();
						GUISubSoundScript.LeftTimeLoopSound();
						
						PuzzleManagerScript.SetLastOrder();					
						bLastPangStart = true;			
						InGameLastSprite.enabled = true;		

						TweenScale InGameLastOrderObjectTweenScale = InGameLastOrderObject.GetComponent<TweenScale>();
						InGameLastOrderObjectTweenScale.method = UITweener.Method.EaseOut;
						TweenScale LastOrderScale = TweenScale.Begin(InGameLastOrderObject, 0.3f, new Vector3(1.8f, 0.1f, 1));
						LastOrderScale.eventReceiver = gameObject;
						LastOrderScale.callWhenFinished = "OnLastSaveEnd";
					}
				}
			}
		}
		// MainGameEventChangeReason.EndGame일 경우  
		else if(MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.EndGame)
		{			
			// fWaitElaspeTime arrives here from the LastPangGame branch already at or below zero,
			// so unless other code resets it, this leaves the main game on the first EndGame
			// frame.
			fWaitElaspeTime -= Time.smoothDeltaTime;			
			if(fWaitElaspeTime <= 0)
			{
				fWaitElaspeTime = 0;
				MainRootScript.OnActiveMainGameEventChanged(MainRoot.MainGameEventChangeReason.None);
				MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.EndGameScene);
			}
		}
	}
	
	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------
		
	private void UpdateFeverBar()
	{
		// Works out the target fill for the current fever tier. Tiers 0 and 1 have 8 steps each,
		// and tier 2 or higher has 9 steps after a base count of 16. For example, nFeverCount 12
		// at tier 1 gives (12-8)/8 = 0.5.
		if(bDrawFeverBar == false)
		{
			int nMaxFeverBarCount = 0;
			int nCurrentFeverBarCount = PuzzleManagerScript.nFeverCount;
						
			if(PuzzleManagerScript.nFeverType == 0)
			{
				nMaxFeverBarCount = 8;
			}
			else if(PuzzleManagerScript.nFeverType == 1)
			{
				nMaxFeverBarCount = 8;
				nCurrentFeverBarCount -= 8;
			}		
			else if(PuzzleManagerScript.nFeverType >= 2)
			{
				nMaxFeverBarCount = 9;
				nCurrentFeverBarCount -= 16;
			}
			
			fCurrentFeverCount = (float)nCurrentFeverBarCount / (float)nMaxFeverBarCount;
			if(fCurrentFeverCount != fPrevFeverCount)
			{
				bDrawFeverBar = true; 	
				// A new target starts the animation after a 0.02 s delay.
				fFeverBarSec = 0.02f;
			}
		}
		
		if(bDrawFeverBar == true)
		{
			fFeverBarSec -= Time.smoothDeltaTime;
			if(fFeverBarSec <= 0)			
			{
				// Each step moves the displayed fill 0.02 toward the target and snaps to it when
				// the step would pass it. Only one step can happen per call, so going from 0 to
				// 0.5 takes 25 steps, about 25 frames at 60 fps.
				fFeverBarSec = 0.01f;
				
				if(fCurrentFeverCount > fPrevFeverCount)
				{
					fPrevFeverCount += 0.02f;
					if(fCurrentFeverCount <= fPrevFeverCount)
					{
						fPrevFeverCount = fCurrentFeverCount;
					}
				}
				else if(fCurrentFeverCount < fPrevFeverCount)
				{
					fPrevFeverCount -= 0.02f;
					if(fCurrentFeverCount >= fPrevFeverCount)
					{
						fPrevFeverCount = fCurrentFeverCount;
					}
				}
			}
			
			// The snaps above make this exact float comparison succeed, which ends the animation.
			if(fCurrentFeverCount == fPrevFeverCount)
			{
				fPrevFeverCount = fCurrentFeverCount;
				bDrawFeverBar = false;
			}
		}
		
		// Lower tiers are drawn full and higher tiers empty, so only the current tier's bar shows
		// partial progress.
		if(PuzzleManagerScript.nFeverType == 0)
		{
			FeverTimeBarSprite.fillAmount = fPrevFeverCount;
			DoubleFeverTimeBarSprite.fillAmount = 0.0f;
			TripleFeverTimeBarSprite.fillAmount = 0.0f;
		}
		else if(PuzzleManagerScript.nFeverType == 1)
		{
			FeverTimeBarSprite.fillAmount = 1.0f;
			DoubleFeverTimeBarSprite.fillAmount = fPrevFeverCount;
			TripleFeverTimeBarSprite.fillAmount = 0.0f;
		}
		else if(PuzzleManagerScript.nFeverType >= 2)
		{
			FeverTimeBarSprite.fillAmount = 1.0f;
			DoubleFeverTimeBarSprite.fillAmount = 1.0f;
			TripleFeverTimeBarSprite.fillAmount = fPrevFeverCount;
		}
	}

	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------
	public void DestroyMenuItem()
	{
		// Fades the five menu sprites to transparent over 0.02 s. SetMenuItem fades the used ones
		// back in.
		for (int nCount = 0; nCount < 5; nCount++)
		{
			TweenAlpha.Begin(PuzzleMenuSprite[nCount].transform.gameObject, 0.02f, 0);
		}
	}
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	public void SetMenuItem()
	{
		// Hides all five slots, then lays out one sprite per hint ID in a row at y = 200. Start
		// and step are picked by count. For 3 IDs the x positions are -132, -62 and 8. For other
		// counts both are 0, so the sprites stack at x = 0. The five-slot array limits the list to
		// five entries.
		for (int nCount = 0; nCount < 5; nCount++)
		{
			PuzzleMenuSprite[nCount].enabled = false;	
		}

		int nMenuCount = PuzzleManagerScript.HintPuzzleIDList.Count;
		
		float fStartDrawX = 0;
		float fStepDrawX = 0;
	
		if(PuzzleManagerScript.HintPuzzleIDList.Count == 2)
		{
			fStartDrawX = -112;
			fStepDrawX = 97;
		}
		else if(PuzzleManagerScript.HintPuzzleIDList.Count == 3)
		{
			fStartDrawX = - 132;
			fStepDrawX = 70;
		}
		else if(PuzzleManagerScript.HintPuzzleIDList.Count == 4)
		{
			fStartDrawX = - 165;
			fStepDrawX = 69;
		}
		else if(PuzzleManagerScript.HintPuzzleIDList.Count == 5)
		{
			fStartDrawX = - 178;
			fStepDrawX = 60;
		}

		for (int nCount = 0; nCount < nMenuCount; nCount++)
		{
			int nTextureIndex = PuzzleManagerScript.HintPuzzleIDList[nCount];
			PuzzleTextureNameList eTextureNameList = (PuzzleTextureNameList)nTextureIndex;
			
			PuzzleMenuSprite[nCount].enabled = true;
			PuzzleMenuSprite[nCount].spriteName = eTextureNameList.ToString();
			PuzzleMenuSprite[nCount].MakePixelPerfect();
			
			PuzzleMenuSprite[nCount].transform.localPosition = new Vector3(fStartDrawX, 200, 0);
			
			// MakePixelPerfect resets the scale to the sprite's pixel size, so this 0.66 factor is
			// applied once per call and does not build up across calls.
			Vector3 v = PuzzleMenuSprite[nCount].transform.localScale;
			v.x *= 0.66f; 
			v.y *= 0.66f;
			PuzzleMenuSprite[nCount].transform.localScale = v;
			
			fStartDrawX += fStepDrawX; 
			
			TweenAlpha.Begin(PuzzleMenuSprite[nCount].transform.gameObject, 0.02f, 1);
		}
	}
	
	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------
	public void SetEndGame()
	{
		// Starts the time-over sequence. The last-phase branch of Update waits 2 s after this
		// before moving to EndGame. The banner grows to 1.2, then OnTimeoverStart settles it to
		// 1.0.
		GameObject GUISubSoundObject 			= GameObject.Find("GUISubSound");
		GUISubSound GUISubSoundScript 		= GUISubSoundObject.GetComponent<GUISubSound>();
		GUISubSoundScript.LeftTimeStopSound();
				
		InGameTimeOverSprite.enabled = true;

		TweenScale InGameTimeOverObjectTweenScale = InGameTimeOverObject.GetComponent<TweenScale>();
		InGameTimeOverObjectTweenScale.method = UITweener.Method.EaseOut;
		TweenScale TimeOverScale = TweenScale.Begin(InGameTimeOverObject, 0.15f, new Vector3(1.2f, 1.2f, 1));
		TimeOverScale.eventReceiver = gameObject;
		TimeOverScale.callWhenFinished = "OnTimeoverStart";
	
		GUISoundScript.InGameTimeOverSound();
		
		bEndGame = true;
		fWaitElaspeTime = 2.0f;				
	}
	
	public void OnLastSaveEnd()
	{
		InGameLastSprite.enabled = false;
	}
	
	/// <summary>
	/// Restarts the fever timer at 6 s, or 6.72 s with the upgrade, for tiers 0 and 1. Other tiers
	/// leave the timer as it is, and bFever is not changed.
	/// </summary>
	public void RenewalFeverTime(int nFeverType)
	{
		if(nFeverType == 0)
		{
			fFeverTimeSec = 6.0f;
			if(PuzzleManagerScript.FeverUpgradeEnable == 1)
			{
				float fUpgradeSec = fFeverTimeSec * 0.12f;
				fFeverTimeSec += fUpgradeSec;
			}
		}
		else if(nFeverType == 1)
		{
			fFeverTimeSec = 6.0f;
			if(PuzzleManagerScript.FeverUpgradeEnable == 1)
			{
				float fUpgradeSec = fFeverTimeSec * 0.12f;
				fFeverTimeSec += fUpgradeSec;
			}
		}
	}
	
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	public bool SetFever(int nFeverType)
	{		
		// Starts fever with a duration by tier: 6 s for tiers 0 and 1, and 14 s for tier 2. The
		// upgrade adds 12%, giving 6.72 s or 15.68 s. Returns false without changes when playable
		// time is gone or the tier is not 0–2.
		if(fMainGameTimer - GameDealyTimeValue <= 0)
		{
			return false;
		}
			
		if(nFeverType == 0)
		{
			fFeverTimeSec = 6.0f;			
		}		
		else if(nFeverType == 1)
		{	
			fFeverTimeSec = 6.0f;			
		}
		else if(nFeverType == 2)
		{	
			fFeverTimeSec = 14.0f;			
		}
		else
		{
			return false;
		}

		bFever = true;
		bDecreaseFeverTime = false;
		fDecreaseFeverSec = 0.0f;
		
		if(PuzzleManagerScript.FeverUpgradeEnable == 1)
		{
			float fUpgradeSec = fFeverTimeSec * 0.12f;
			fFeverTimeSec = fFeverTimeSec + fUpgradeSec;
		}

		fFeverDrawSec = 0.0f;
		nFeverDrawType = 0;
		
		FeverSprite.spriteName = "back_fever03";
		FeverSprite.MakePixelPerfect();

		FeverStarSprite.enabled = true;
		FeverStarSprite.spriteName = "fever_back_up01";
		FeverStarSprite.MakePixelPerfect();

        InGameFeverSprite.enabled = true;
		InGameFeverScoreSprite.enabled = true;
		
						
		// Tiers 0 and 1 reset the displayed fever fill to 0 so the new tier's bar animates from
		// empty. Tier 2 keeps its current fill.
		if(nFeverType == 0)
		{
			fPrevFeverCount = 0;
			InGameFeverScoreSprite.spriteName = "fever3";
			InGameFeverScoreSprite.MakePixelPerfect();
		}
		else if(nFeverType == 1)
		{
			fPrevFeverCount = 0;
			InGameFeverScoreSprite.spriteName = "fever5";
			InGameFeverScoreSprite.MakePixelPerfect();
		}
		else if(nFeverType >= 2)
		{
			InGameFeverScoreSprite.spriteName = "fever10";
			InGameFeverScoreSprite.MakePixelPerfect();
		}
					
		// The fever banner grows to 1.2 over 0.15 s, then OnFeverScale shrinks it back to 1.0.
		TweenScale FeverScale = TweenScale.Begin(InGameFeverObject, 0.15f, new Vector3(1.2f, 1.2f, 1));
		FeverScale.eventReceiver = gameObject;
		FeverScale.callWhenFinished = "OnFeverScale";
	
		bFeverMessage = true;
		fFeverMessageTime = 0.8f;
        
		GameObject GUIExtraSoundObject 			= GameObject.Find("GUIExtraSound");
		GUIExtraSound GUIExtraSoundScript 		= GUIExtraSoundObject.GetComponent<GUIExtraSound>();
		
		GUIExtraSoundScript.StartFeverSound();
		return true;
	}
	
	/// <summary>
	/// Stops fever and resets the timer to 6 s and the background sprite. PuzzleManager is told as
	/// well, so its fever state stays in step with this one.
	/// </summary>
	public void DisableFever()
	{
		bFever = false;
		fFeverTimeSec = 6.0f;	
		
		FeverSprite.spriteName = "back_fever03";
		FeverSprite.MakePixelPerfect();
		
		FeverStarSprite.enabled = false;

		PuzzleManagerScript.DisableFever();
	}
	
	/// <summary>
	/// Adds 5 s to the clock. The bar clamp at full width hides any time above the round's starting
	/// length.
	/// </summary>
	public void IncreaseGameTime()
	{
		fMainGameTimer += 5.0f;
	}	
	

	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	public void SetBoomGage(int nScore)
	{
	}

	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	public void SetSuccessface()
	{
		// Shows girl03 for 0.5 s and cancels a pending wrong face.
		bSuccessface = true;
		bWrongface = false;
		
		GirlFaceSprite.spriteName = "girl03";
		GirlFaceSprite.MakePixelPerfect();
		fDealyfaceSec = 0.5f;
	}
	
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	public void SetWrongface()
	{
		// Shows girl04 for 0.5 s and cancels a pending success face.
		bSuccessface = false;
		bWrongface = true;
		
		GirlFaceSprite.spriteName = "girl04";
		GirlFaceSprite.MakePixelPerfect();
		fDealyfaceSec = 0.5f;
	}
	
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	public void SetLinkObject(int nLinkCount, Vector3 vcLastPos, int nComboType, int nEarnScore)
	{
		// Clamps x to the range -110 to 93 so the popup stays on screen. The combo text goes 55
		// above the given point and the score 9.5 above it (55 - 45.5).
		Vector3 vcPos = vcLastPos;
		
		if(vcPos.x < -110)
		{
			vcPos.x = -110;
		}
		
		if(vcPos.x > 93)
		{
			vcPos.x = 93;
		}
		
		vcPos.y += 55;
		
		InGameComboObject.transform.localPosition = vcPos;

		vcPos.y -= 45.5f;
		
		EarnScoreObject.transform.localPosition = vcPos;
		
		// The combo pop starts from scale 1, grows to 1.2, then OnLinkScale, OnLinkEnd and
		// OnEventEnd shrink it back and float it up. The score label runs a matching chain through
		// OnEarnScale and OnEarnEnd.
		InGameComboObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		TweenScale scale = TweenScale.Begin(InGameComboObject, 0.15f, new Vector3(1.2f, 1.2f, 1.0f));
		scale.eventReceiver = gameObject;
		scale.callWhenFinished = "OnLinkScale";
			
		InGameComboSprite.spriteName = "excellent";
		InGameComboSprite.enabled = true;
		
		InGameComboLabel.enabled = true;
		InGameComboLabel.text = nLinkCount.ToString();
		
		EarnScoreLabel.enabled = true;
		EarnScoreLabel.text = "+" + nEarnScore.ToString();
				
		bLink = true;
		fLinkShowSec = 0.8f;
		
		scale = TweenScale.Begin(EarnScoreObject, 0.15f, new Vector3(1.4f, 1.4f, 1.0f));
		scale.eventReceiver = gameObject;
		scale.callWhenFinished = "OnEarnScale";		
	}
	
	/// <summary>
	/// Floats the combo object up 65 units over 0.4 s. It starts from wherever the object is, so
	/// SetLinkObject must set the position again before each new popup.
	/// </summary>
	public void OnEventEnd()
	{
		Vector3 vcPos = InGameComboObject.transform.localPosition;
		
		vcPos.y += 65;
		TweenPosition tpos = TweenPosition.Begin(InGameComboObject, 0.4f, vcPos);
		tpos.method = UITweener.Method.EaseOut;
	}
	
	public void SetComboObject(int nComboCount)
	{
	}
	
	
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public void OnFeverScale()
	{
		TweenScale.Begin(InGameFeverObject, 0.15f, new Vector3(1.0f, 1.0f, 1));				
	}

	/// <summary>
	/// Second step of the combo tween chain: shrinks back to 1.0 and then calls OnLinkEnd.
	/// </summary>
	public void OnLinkScale()
	{
		TweenScale scale = TweenScale.Begin(InGameComboObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
		scale.eventReceiver = gameObject;
		scale.callWhenFinished = "OnLinkEnd";	
	}

	public void OnLinkEnd()
	{
		OnEventEnd();
	}
	
	/// <summary>
	/// Second step of the score tween chain: shrinks back to 1.0 and then calls OnEarnEnd, which
	/// floats the label up 45 units.
	/// </summary>
	public void OnEarnScale()
	{
		TweenScale scale = TweenScale.Begin(EarnScoreObject, 0.15f, new Vector3(1.0f, 1.0f, 1.0f));
		scale.eventReceiver = gameObject;
		scale.callWhenFinished = "OnEarnEnd";			
	}
	
	public void OnEarnEnd()
	{
		Vector3 vcPos = EarnScoreObject.transform.localPosition;
		
		vcPos.y += 45;
		TweenPosition tpos = TweenPosition.Begin(EarnScoreObject, 0.4f, vcPos);
		tpos.method = UITweener.Method.EaseOut;		
	}	
	
	/// <summary>
	/// Tween callbacks for the ok sprite: scale to (96, 75), then hide it and ease the ok object to
	/// (310, 222).
	/// </summary>
	public void OnTakeScale()
	{
		TweenScale scale = TweenScale.Begin(InGameOkSprite.transform.gameObject, 0.15f, new Vector3(96, 75, 1.0f));
		scale.eventReceiver = gameObject;
		scale.callWhenFinished = "OnTakePos";			
	}
	
	public void OnTakePos()
	{
		InGameOkSprite.enabled = false;
	  	
		TweenPosition okpos = TweenPosition.Begin(InGameOkObject, 0.2f, new Vector3(310, 222, 0));
		okpos.method = UITweener.Method.EaseOut;			
	}	
	
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public void OnPauseClick()
	{
		// Opens the pause menu only while a round is actively playing (StartGame). The intro and
		// the last phase ignore the Escape key and application pause.
		if(MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene)
		{
			if(MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame)
			{
				GameObject GUISoundObject				= GameObject.Find("GUISound");
				GUISound GUISoundScript					= GUISoundObject.GetComponent<GUISound>();
				GUISoundScript.UIButtonSound();
		
				GUIManagerScript.OpenMainMenuPopup();
			}
		}
	}	

	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------
	
	private UISprite GetSpriteObjectComponent(string ObjectName)
	{
		// Name lookups through GameObject.Find, which only finds active objects. SetMainGamePage
		// depends on every named HUD object being active when it runs.
		GameObject GameObj = GameObject.Find(ObjectName);
		
		return GameObj.GetComponent<UISprite>();
	}
	
	private UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject GameObj = GameObject.Find(ObjectName);
		
		return GameObj.GetComponent<UILabel>();
	}


	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------
	
	public void DestroyMainGamePage()
	{
		// MainGame Label Object 
		LeftTimeLabel = null;
		// Clears the HUD references taken by SetMainGamePage when the page is torn down.
		// SetMainGamePage has to run again before a new round.
		CurrentScoreLabel = null;
	
		// MainGame GameObject 
		InGameGoObject = null;			// InGame Go Object 
		InGameReadyObject	= null;		// InGame Ready Object
		InGameTimeOverObject = null;	// InGame Time Over Object
		InGameLastOrderObject = null;	// InGame Last Order Object
		GamePauseObject = null;			// Game Pause Object 
		InGameComboObject = null;		// InGame Combo Object
		EarnScoreObject = null;			// Earn Score Object 
		InGameOkObject = null;			// InGame Ok Object
		InGameFeverObject = null;		// InGame Fever Object 	

		// Sprite Object 
		InGameComboLabel = null;		// InGame Combo Label
		EarnScoreLabel = null;			// Earn Score Label 
		InGameLinkLabel = null;			// InGame Link Label 
		InGameComboSprite = null;		// InGame Combo Sprite
		InGameGoSprite = null;			// InGame Go Sprite 
		InGameReadySprite = null;		// InGame Ready Sprite
		InGameLastSprite = null;		// InGame Last Sprite
		InGameTimeOverSprite = null;	// InGame Time Over Sprite 
		LeftTimeBarSprite = null;		// Left Time Sprite 

		for(int i = 0; i < 3; i++)
		{
			ItemSlotSprite[i] = null;
		}

		for(int i = 0; i < (int)PuzzleTextureNameList.TotalCount-1;i++)
		{
			PuzzleMenuSprite[i] = null; 
		}		
	}
	
	/// <summary>
	/// Tween callbacks for the intro and time-over banners: each settles its banner from its
	/// overshoot back to scale 1.0 with a bounce.
	/// </summary>
	public void OnReadyStart()
	{
		TweenScale.Begin(InGameReadyObject, 0.3f, new Vector3(1.0f, 1.0f, 1)).method = UITweener.Method.BounceIn;						
	}
	
	public void OnGoStart()
	{
		TweenScale.Begin(InGameGoObject, 0.3f, new Vector3(1.0f, 1.0f, 1)).method = UITweener.Method.BounceIn;				
	}
	
	public void OnTimeoverStart()
	{
		TweenScale.Begin(InGameTimeOverObject, 0.3f, new Vector3(1.0f, 1.0f, 1)).method = UITweener.Method.BounceIn;						
	}
	
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	public void SetMainGamePage()
	{
		// The help flag is used once: it is cleared in memory and HELP is written to 0 in the
		// option XML, so later rounds skip the help popup.
		if(GameDataManagerScript.HelpPage == true)
		{
			bInGameHelp = true;
			GameDataManagerScript.HelpPage = false;
			
			MainRootScript.ModifyXml("/root/GameOption", "HELP", 0);
		}
		else
		{
			bInGameHelp = false;
		}
		
		// Resets every per-round flag and timer so nothing from the previous round leaks into this
		// one.
		bReadyGame = false;
			
		bLeftGameTimeSound = false;			// Left Game Time Sound Check
		
		bFever = false;						
		bItemFever = false;					

		bDecreaseFeverTime = false;			
		fDecreaseFeverSec = 0;	
		
		fFeverTimeSec = 0;				
		fFeverDrawSec = 0;				
		nFeverDrawType = 0;
		fPrevFeverCount = 0;
		fCurrentFeverCount = 0;
	
		bLink = false;	

		bCombo = false;
		
		bSuccessface = false;
		bWrongface = false;
		
		fWaitElaspeTime = WaitTime;

		//--------------------------
		fMainGameTimer 					= GameDataManagerScript.DefaultGameTime;
		// The clock starts at DefaultGameTime plus 10 s with the time upgrade, and playable time
		// excludes the delay offset. A DefaultGameTime of 60 with the upgrade gives 70, with 50 s
		// shown to the player.
		if(PuzzleManagerScript.GameTimeUpgradeEnable == 1)
		{
			fMainGameTimer += 10;
		}
    	//--------------------------
		
		fMaxMainGameTimer				= fMainGameTimer - GameDealyTimeValue;
		
		DrawCurrentTotalScore 			= 0;
		DrawCurrentEarnGold				= 0;
		
		fAddGoldUpdateDeltaTime			= 0;
		
		// MainGame Label Object Get 	
		LeftTimeLabel = GetLabelObjectComponent("LeftTimeLabel");
		// Finds the HUD labels by name. InGameEarnGoldLabel is set to "0" at the start of each
		// round.
		CurrentScoreLabel = GetLabelObjectComponent("CurrentScoreLabel");

		InGameComboLabel = GetLabelObjectComponent("InGameComboLabel");	
  		EarnScoreLabel = GetLabelObjectComponent("EarnScoreLabel");		
		
		InGameEarnGoldLabel = GetLabelObjectComponent("InGameEarnGoldLabel");
		InGameEarnGoldLabel.text = "0";

		// MainGame Sprite Object Get 
		InGameGoSprite 					= GetSpriteObjectComponent("InGameGoSprite");
		// Finds the HUD sprites by name.
		InGameReadySprite 				= GetSpriteObjectComponent("InGameReadySprite");
		InGameTimeOverSprite 			= GetSpriteObjectComponent("InGameTimeOverSprite");
		InGameLastSprite 				= GetSpriteObjectComponent("InGameLastSprite");
		LeftTimeBarSprite 				= GetSpriteObjectComponent("LeftTimeBarSprite");
		InGameComboSprite 				= GetSpriteObjectComponent("InGameComboSprite");
		FeverSprite						= GetSpriteObjectComponent("FeverSprite");
		FeverStarSprite					= GetSpriteObjectComponent("FeverStarSprite");
		InGameFeverScoreSprite 			= GetSpriteObjectComponent("InGameFeverScoreSprite");
		InGameFeverSprite 				= GetSpriteObjectComponent("InGameFeverSprite");
		InGameOkSprite					= GetSpriteObjectComponent("InGameOkSprite");
		InGameTakeSprite				= GetSpriteObjectComponent("InGameTakeSprite");
		GirlFaceSprite					= GetSpriteObjectComponent("GirlFaceSprite");
		// ItemSlot
		for(int i = 0; i< 3; i++)
		{
			// The slot sprites are named InGameItemSlotSprite1 to InGameItemSlotSprite3 and start
			// hidden. Only selected items turn them on again.
			string SpriteName = "InGameItemSlotSprite"+(i+1).ToString(); 
			ItemSlotSprite[i] = GetSpriteObjectComponent(SpriteName);					
			ItemSlotSprite[i].enabled = false;		
		}		
		
		GameObject FeverTimeBarObject = GameObject.Find("FeverTimeBarSprite");
		FeverTimeBarSprite = FeverTimeBarObject.GetComponent<UIFilledSprite>();			
		
		FeverTimeBarObject = GameObject.Find("DoubleFeverTimeBarSprite");
		DoubleFeverTimeBarSprite = FeverTimeBarObject.GetComponent<UIFilledSprite>();		
		
		FeverTimeBarObject = GameObject.Find("TripleFeverTimeBarSprite");
		TripleFeverTimeBarSprite = FeverTimeBarObject.GetComponent<UIFilledSprite>();		
				
		// Render MainGame Extra Puzzle Texture
		for (int a = 0; a < (int)PuzzleTextureNameList.TotalCount-1;a++)
		{
			// The menu sprites are named PuzzleMenuSprite0 to PuzzleMenuSprite4 and start hidden
			// until SetMenuItem runs.
			string SpriteName = "PuzzleMenuSprite"+a.ToString(); 
			PuzzleMenuSprite[a] = GetSpriteObjectComponent(SpriteName);					
			PuzzleMenuSprite[a].enabled = false;	
		}		

		LeftTimeBarSprite.spriteName = "timebar";
		
		bDrawFeverBar = false;
		fFeverBarSec = 0;
		FeverTimeBarSprite.fillAmount = 0.0f;
		DoubleFeverTimeBarSprite.fillAmount = 0.0f;		
		TripleFeverTimeBarSprite.fillAmount = 0.0f;		
		//--------------------------------
		int nCurrentSlotIndex = 0;
		for(int i = 0; i < 3; i++)
		{
			UIItemSelect.ItemType itemType = UIItemSelectScript.GameItemType[i];
		
			if(itemType == UIItemSelect.ItemType.item_time)
			{
				ItemSlotSprite[nCurrentSlotIndex].enabled = true;
				ItemSlotSprite[nCurrentSlotIndex].spriteName = UIItemSelect.ItemType.item_time.ToString();
				nCurrentSlotIndex++;
			}
			else if(itemType == UIItemSelect.ItemType.item_hint)
			{
				ItemSlotSprite[nCurrentSlotIndex].enabled = true;
				ItemSlotSprite[nCurrentSlotIndex].spriteName = UIItemSelect.ItemType.item_hint.ToString();
				nCurrentSlotIndex++;
			}
			else if(itemType == UIItemSelect.ItemType.item_fever)
			{
				ItemSlotSprite[nCurrentSlotIndex].enabled = true;
				ItemSlotSprite[nCurrentSlotIndex].spriteName = UIItemSelect.ItemType.item_fever.ToString();
				nCurrentSlotIndex++;
			}
		}
		
		// MainGame Object Get 
		//----------------------------------- 
		Vector3 v2 = new Vector3(0, 0, 1);
		// Banners start at scale (0, 0, 1) so their pop-in tweens grow from nothing. The combo
		// object starts at 0.6.
		InGameGoObject					= GameObject.Find("InGameGoObject");		
		InGameReadyObject				= GameObject.Find("InGameReadyObject");		
		InGameTimeOverObject			= GameObject.Find("InGameTimeOverObject");
		InGameLastOrderObject 			= GameObject.Find("InGameLastOrderObject");		
		GamePauseObject 				= GameObject.Find("GamePauseObject");	
		InGameComboObject 				= GameObject.Find("InGameComboObject");		
		EarnScoreObject					= GameObject.Find("EarnScoreObject");		
		InGameOkObject					= GameObject.Find("InGameOkObject");
		InGameFeverObject				= GameObject.Find("InGameFeverObject");				
		InGameComboObject.transform.localScale 	= new Vector3(0.6f, 0.6f, 1);
		
		EarnScoreObject.transform.localScale 	= v2;
		InGameGoObject.transform.localScale 	= v2;
		InGameReadyObject.transform.localScale 	= v2;
		InGameTimeOverObject.transform.localScale = v2;		
		InGameOkObject.transform.localScale		= v2;
		InGameFeverObject.transform.localScale	= v2;
		InGameLastOrderObject.transform.localScale = v2;
		
		InGameGoSprite.enabled = false;
		InGameTimeOverSprite.enabled = false;

		// Without help, the Ready intro starts here and bReadyGame stops Update from starting it
		// again. With help pending, Update starts it after the help popup opens.
		if(bInGameHelp == false)
		{
			bReadyGame = true;
			InGameReadySprite.enabled = true;
		
			TweenScale InGameReadyObjectTweenScale = InGameReadyObject.GetComponent<TweenScale>();
			InGameReadyObjectTweenScale.method = UITweener.Method.EaseOut;
			TweenScale ReadyScale = TweenScale.Begin(InGameReadyObject, 0.3f, new Vector3(1.2f, 1.2f, 1));
			ReadyScale.eventReceiver = gameObject;
			ReadyScale.callWhenFinished = "OnReadyStart";
			GUISoundScript.InGameReadySound();
		}

		//----------------------------------
		
		// Update Current Score Label 
		CurrentScoreLabel.text = DrawCurrentTotalScore.ToString();

		// Initialize LeftTime Lable
		GameTimer =  (int)fMainGameTimer - GameDealyTimeValue;
		// Shows the starting playable time before entering StartWait, so the label is right during
		// the intro.
		LeftTimeLabel.text = GameTimer.ToString();	
		
		// MainGame Event 
		MainRootScript.OnActiveMainGameEventChanged(MainRoot.MainGameEventChangeReason.StartWait);
	}	
}
