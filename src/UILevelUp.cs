/*
 * Runs the level-up popup. SetLevelUpPage slides the top and bottom scene parts apart, applies the
 * reward (hearts raised to at least 5, plus one cash), fills in the level and the exp bonus
 * percent, starts the shine and plays the sounds. While bResultShine is set, Update swaps the
 * shine sprite between two frames every 0.2 s. DestroyLevelUpPage slides the parts back, drops the
 * component references and stops the shine.
 */
using UnityEngine;

public class UILevelUp : MonoBehaviour {
	// Link Main root Script
	private MainRoot MainRootScript;
	
	// Link GameData Manager Script
	private GameDataManager DataManagerScript;
	
	// Link GameGUI Manager Script
	private GameGUIManager GUIManagerScript;
	
	// Link Start Rank GUI Script
	private UIStartRank UIStartRankScript;
	
	// 메인화면 결과 테이블 스프라이트
	private UISprite LevelUpShineSprite;
	
	/// <summary>
	/// Found by name in SetLevelUpPage and cleared in DestroyLevelUpPage.
	/// </summary>
	private UILabel LevelUpUserLabel;
	private UILabel LevelExpBonusLabel;
	
	// 결과 화면 반짝거림을 보여줄 플래그
	private bool bResultShine = false;
	
	// 결과화면 반짝거림을 그릴 플래그
	private int nDrawShine = 0;
	/// <summary>
	/// Time gathered since the last shine swap, compared against 0.2 s.
	/// </summary>
	private float fShineSec = 0.0f;
	
	void Start()
	{
		// Get Mainroot Data
		GameObject MainRoot = GameObject.Find("MainRoot");
		MainRootScript = MainRoot.GetComponent<MainRoot>();
		
		GameObject GUIManager = GameObject.Find("BugerpangGUIManager");
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager>();
		
		GameObject DataManager = GameObject.Find("GameDataManager");
		DataManagerScript = DataManager.GetComponent<GameDataManager>();
		
		GameObject StartRankGUIManager = GameObject.Find("StartRankGUI");
		UIStartRankScript = StartRankGUIManager.GetComponent<UIStartRank>();
	}
	
	void Update()
	{
		if(bResultShine == true)
		{
			// nDrawShine is 0 or 1 and names the frame shown now; each branch switches to the
			// other frame and resets the timer.
			if(nDrawShine == 0)
			{
				fShineSec += Time.smoothDeltaTime;
				// The timer is set to zero rather than reduced by 0.2, so any time past the limit
				// is dropped and swaps never come closer than 0.2 s.
				if(fShineSec >= 0.2f)
				{
					nDrawShine = 1;
					fShineSec = 0.0f;
					
					LevelUpShineSprite.spriteName = "score_back02";
					LevelUpShineSprite.MakePixelPerfect();
				}
			}
			else // 2nd Shine
			{
				fShineSec += Time.smoothDeltaTime;
				if(fShineSec >= 0.2f)
				{
					nDrawShine = 0;
					fShineSec = 0.0f;
					
					LevelUpShineSprite.spriteName = "score_back01";
					LevelUpShineSprite.MakePixelPerfect();
				}
			}
		}
	}
	
	UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject DataObject = GameObject.Find(ObjectName);
		return DataObject.GetComponent<UISprite>();
	}
	
	UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject DataObject = GameObject.Find(ObjectName);
		return DataObject.GetComponent<UILabel>();
	}
	
	public void DestroyLevelUpPage()
	{
		// 상단 위치 조정
		GameObject MainSceneTopObject = GameObject.Find("MainSceneTopObject");
		// Returns both scene parts to y 0 over 0.15 s, undoing the offsets set in SetLevelUpPage.
		TweenPosition TopTween = TweenPosition.Begin(MainSceneTopObject, 0.15f, new Vector3(0.0f, 0.0f, -1.0f));
		TopTween.method = UITweener.Method.EaseOut;
		
		// 하단 위치 조정
		GameObject MainSceneBottomObject = GameObject.Find("MainSceneBottomObject");
		TweenPosition BottomTween = TweenPosition.Begin(MainSceneBottomObject, 0.15f, new Vector3(0.0f, 0.0f, -1.0f));
		BottomTween.method = UITweener.Method.EaseOut;
	
		// Clearing the references with bResultShine set false in the same call means Update never
		// reaches a null sprite.
		LevelUpShineSprite = null;
		
		LevelUpUserLabel = null;
		LevelExpBonusLabel = null;
	
		bResultShine = false;
	}
	
	public void SetLevelUpPage()
	{
		// 상단 위치 조정
		GameObject MainSceneTopObject = GameObject.Find("MainSceneTopObject");
		// Moves the top part up 100 and the bottom part down 150 over 0.15 s to make room for the
		// popup.
		TweenPosition TopTween = TweenPosition.Begin(MainSceneTopObject, 0.15f, new Vector3(0.0f, 100.0f, -1.0f));
		TopTween.method = UITweener.Method.EaseOut;
		
		// 하단 위치 조정
		GameObject MainSceneBottomObject = GameObject.Find("MainSceneBottomObject");
		TweenPosition BottomTween = TweenPosition.Begin(MainSceneBottomObject, 0.15f, new Vector3(0.0f, -150.0f, -1.0f));
		BottomTween.method = UITweener.Method.EaseOut;
		
		// 레벨업 보상 룰
		if(MainRootScript.TotalHeart < 5)
		{
			MainRootScript.TotalHeart = 5;
		}
		
		MainRootScript.TotalCash++;
		
		// Update user heart, time
		MainRootScript.strLeftGameTime = "0";
		UIStartRankScript.SetHeartSprite(); // Update heart
		
		LevelUpUserLabel = GetLabelObjectComponent("LevelUpUserLabel");
		LevelExpBonusLabel = GetLabelObjectComponent("LevelExpBonusLabel");
		LevelUpShineSprite = GetSpriteObjectComponent("LevelUpShineSprite");
		
		LevelUpUserLabel.text = MainRootScript.CurrentLevel.ToString();
		
		// The bonus comes back as a fraction and is shown as a whole percent: 0.25 gives 25. The
		// int cast truncates, so any fraction of a percent is dropped rather than rounded.
		float fExpBonus = DataManagerScript.CurrentLevelExpBonus();
		
		fExpBonus *= 100.0f;
		int nExpBonusPercent = (int)fExpBonus;
		
		LevelExpBonusLabel.text = nExpBonusPercent.ToString();
		// Resets the shine state so the first swap comes a full 0.2 s after the popup opens.
		bResultShine = true;
		nDrawShine = 0;
		fShineSec = 0.0f;
		
		// Voice sound
		GameObject GUIExtraSoundObject = GameObject.Find("GUIExtraSound");
		GUIExtraSound GUIExtraSoundScript = GUIExtraSoundObject.GetComponent<GUIExtraSound>();
		GUIExtraSoundScript.LevelUpVoiceSound();
		
		// Effect sound
		GameObject GUISoundObject = GameObject.Find("GUISound");
		GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
		GUISoundScript.ResultPopupSound();
	}
}
