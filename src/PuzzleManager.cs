using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board: the 4x4 pieces, the order the player links them to fill, scoring, combos, fever,
/// hints, the items and the end of the round.
/// Positions run 0 to 15, four to a column from the top (GamePuzzleScript's neighbours): +1 is the
/// piece below, +4 the piece to the right.
/// </summary>
public class PuzzleManager : MonoBehaviour
{
	//------------------------------------------------------------------------------
	//------------------------------------------------------------------------------
	
	private MainRoot				MainRootScript;			// Main Root Script 
	private GameDataManager			DataManagerScript;		// Game Data Manager 
	private UserScoreTableScript	ScoreTableScript;		// Score Table (LinkScoreList) 
	private UIMainGame				UIMainGameScript;		// UI Main Game Script 
	private UIItemSelect			UIItemSelectScript;		// UI Item Select Script 
	private GUISound				GUISoundScript;			// GUI Sound Script 
	private GUIExtraSound			GUIExtraSoundScript;	// GUI Extra Sound Script 
	
	// Prefab 
	public GameObject				PuzzlePiecePrefab;		// GamePuzzleScript with its child sprites 
	public GameObject				PuzzleEffectPrefab;		// PuzzleEffectScript (bubble pop) 
	public GameObject				PuzzleItemEffectPrefab;	// PuzzleItemEffectScript (gold, time) 
	
	// Board layout: position 0 sits at (PuzzleStartX, PuzzleStartY), the others a cell apart.
	public float					PuzzleStartX		= -150.0f;
	public float					PuzzleStartY		= 100.0f;
	public float					PuzzleCellSize		= 100.0f;
	
	public int						MinOrderCount		= 2;		// Shortest order 
	public int						MaxOrderCount		= 5;		// Longest order (UIMainGame shows 2 to 5) 
	public float					HintCheckSec		= 5.0f;		// Seconds without a touch before the hint 
	public float					HintUpgradeCheckSec	= 3.0f;		// The same with the hint upgrade 
	public float					DestroyReleaseSec	= 0.3f;		// Destroy effect before the refill 
	public float					LastOrderSec		= 6.0f;		// Time for the last order (UIMainGame's full bar) 
	public float					GoldItemRate		= 0.1f;		// Chance of a new piece carrying gold 
	public int						GoldItemValue		= 10;		// Gold of one gold piece 
	
	//------------------------------------------------------------------------------
	//------------------------------------------------------------------------------
	
	public bool bDestroyRelease = false;	// Linked pieces are being destroyed; the refill is due 
	public bool bFever = false;
	public bool bFeverItem = false;
	public bool bHintItem = false;
	public int nFeverCount = 0;				// Pieces gathered toward the next fever 
	public int nFeverType = 0;				// 0 none, 1 fever, 2 double, 3 triple (GetEarnScore's type) 
	/// <summary>
	/// Counts down. In play it is the time left before the hint; in the last order it is 20 plus
	/// the time left, since UIMainGame draws the bonus bar from the part above 20.
	/// </summary>
	public float fLastSelectedCheckSec = 0.0f;
	
	public int FeverUpgradeEnable = 0;
	public int HintUpgradeEnable = 0;
	public int GoldUpgradeEnable = 0;
	public int ExpUpgradeEnable = 0;
	public int GameTimeUpgradeEnable = 0;
	public int ScoreUpgradeEnable = 0;
	public int ScorePlusUpgradeEnalbe = 0;
	
	public List<int> HintPuzzleIDList = new List<int>();		// The order: piece kinds, in order 
	public List<int> HintPuzzlePosIDList = new List<int>();		// Positions of a path that fills it 
	public List<int> DestroyPositionIDList = new List<int>();	// Positions linked by the touch 
	
	//------------------------------------------------------------------------------
	//------------------------------------------------------------------------------
	
	private const int				PuzzleKindCount		= 6;	// GamePuzzleScript's PuzzleTextureNameList 
	
	private const int				PuzzleCount			= 16;
	private const int				TimeItemTotal		= 3;	// The time item's pieces a round (UIItemSelect's text) 
	private GamePuzzleScript[]		PuzzleList			= new GamePuzzleScript[PuzzleCount];
	private UILabel					InGameEarnGoldLabel;
	
	private bool					bStartPuzzle;			// A round's board is up 
	private bool					bTouch;					// A link is being drawn 
	private bool					bHintPuzzle;			// The hint is showing 
	private bool					bTimeItem;				// The time item keeps a time piece on the board 
	private bool					bTimeItemRefill;		// The next refill brings a time piece 
	private int						nTimeItemCount;			// Time pieces brought this round 
	private bool					bLastOrder;				// SetLastOrder has run 
	private bool					bEndGame;				// SetEndGame has been called 
	private bool					bComboLink;				// The last order was right and in time 
	private int						nComboCount;
	private int						nBoomScore;
	private float					fDestroyReleaseSec;
	private float					fOrderSec;				// Seconds since the order was shown 
	private MainRoot.MainGameEventChangeReason	PrevGameEventReason;
	
	void Start()
	{
		GameObject MainRootObject 				= GameObject.Find("MainRoot");
		MainRootScript 							= MainRootObject.GetComponent<MainRoot>();
		
		GameObject GameDataManagerObject		= GameObject.Find("GameDataManager");
		DataManagerScript						= GameDataManagerObject.GetComponent<GameDataManager>();
		ScoreTableScript						= GameDataManagerObject.GetComponent<UserScoreTableScript>();
		
		GameObject MainGameObject				= GameObject.Find("MainGameGUI");
		UIMainGameScript						= MainGameObject.GetComponent<UIMainGame>();
		
		GameObject ItemSelectObject 			= GameObject.Find("ItemSelectGUI");
		UIItemSelectScript 						= ItemSelectObject.GetComponent<UIItemSelect>();
		
		GameObject GUISoundObject				= GameObject.Find("GUISound");
		GUISoundScript							= GUISoundObject.GetComponent<GUISound>();
		
		GameObject GUIExtraSoundObject			= GameObject.Find("GUIExtraSound");
		GUIExtraSoundScript						= GUIExtraSoundObject.GetComponent<GUIExtraSound>();
	}
	
	void Update()
	{
		if(MainRootScript.MainSceneEventReason != MainRoot.SceneEventChangeReason.MainGameScene)
		{
			// The round is over (EndGameScene) or left from the pause menu (StartMenuScene).
			if(MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.EndGameScene ||
				MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene)
			{
				if(bStartPuzzle == true)
				{
					ClearPuzzle();
				}
			}
			
			// Between rounds the flags follow the upgrade counts, so UIMainGame.SetMainGamePage
			// reads GameTimeUpgradeEnable before StartPuzzle. From the round to the end query they
			// stay as the round had them (GetAddExp reads ExpUpgradeEnable).
			if(bStartPuzzle == false && MainRootScript.MainSceneEventReason != MainRoot.SceneEventChangeReason.EndGameScene)
			{
				SetUpgradeEnable();
			}
			return;
		}
		
		if(bStartPuzzle == false)
		{
			return;
		}
		
		MainRoot.MainGameEventChangeReason GameEventReason = MainRootScript.MainGameEventReason;
		if(GameEventReason != PrevGameEventReason)
		{
			if(GameEventReason == MainRoot.MainGameEventChangeReason.StartGame)
			{
				GUISoundScript.InGameGoSound();
			}
			else if(GameEventReason == MainRoot.MainGameEventChangeReason.LastPangGame)
			{
				// Time is up: the link in hand and the hint go; SetLastOrder brings the last order.
				ReleaseLink();
				DisableHint();
			}
			PrevGameEventReason = GameEventReason;
		}
		
		if(bDestroyRelease == true)
		{
			fDestroyReleaseSec -= Time.smoothDeltaTime;
			if(fDestroyReleaseSec <= 0)
			{
				RefillPuzzle();
			}
			return;
		}
		
		if(GameEventReason == MainRoot.MainGameEventChangeReason.StartGame)
		{
			fOrderSec += Time.smoothDeltaTime;
			
			// A combo holds while the next order is filled within GetComboDealy of its showing.
			if(bComboLink == true && fOrderSec > DataManagerScript.GetComboDealy(nComboCount))
			{
				bComboLink = false;
				nComboCount = 0;
			}
			
			if(bTouch == false && bHintPuzzle == false)
			{
				fLastSelectedCheckSec -= Time.smoothDeltaTime;
				if(fLastSelectedCheckSec <= 0)
				{
					fLastSelectedCheckSec = 0;
					SetHint();
				}
			}
			
			UpdateTouch();
		}
		else if(GameEventReason == MainRoot.MainGameEventChangeReason.LastPangGame)
		{
			if(bLastOrder == true && bEndGame == false)
			{
				fLastSelectedCheckSec -= Time.smoothDeltaTime;
				if(fLastSelectedCheckSec <= 20.0f)
				{
					fLastSelectedCheckSec = 20.0f;
					ReleaseLink();
					SetEndGame();
				}
				else
				{
					UpdateTouch();
				}
			}
		}
	}
	
	//---------------------------------------------------------------------------------
	//--- Round 
	//---------------------------------------------------------------------------------
	
	/// <summary>
	/// Sets up the board for a round: called when the MainGameScene starts, after
	/// UIMainGame.SetMainGamePage.
	/// </summary>
	public void StartPuzzle()
	{
		if(bStartPuzzle == true)
		{
			ClearPuzzle();
		}
		
		SetUpgradeEnable();
		
		bFeverItem = false;
		bHintItem = false;
		bTimeItem = false;
		for(int i = 0; i < 3; i++)
		{
			UIItemSelect.ItemType itemType = UIItemSelectScript.GameItemType[i];
			if(itemType == UIItemSelect.ItemType.item_fever)
			{
				bFeverItem = true;
			}
			else if(itemType == UIItemSelect.ItemType.item_hint)
			{
				bHintItem = true;
			}
			else if(itemType == UIItemSelect.ItemType.item_time)
			{
				bTimeItem = true;
			}
		}
		
		bFever = false;
		nFeverCount = 0;
		nFeverType = 0;
		bDestroyRelease = false;
		bTouch = false;
		bHintPuzzle = false;
		bTimeItemRefill = false;
		bLastOrder = false;
		bEndGame = false;
		bComboLink = false;
		nComboCount = 0;
		nBoomScore = 0;
		DestroyPositionIDList.Clear();
		
		InGameEarnGoldLabel = GameObject.Find("InGameEarnGoldLabel").GetComponent<UILabel>();
		
		// GamePuzzleScript.Start draws each piece from the fields set here.
		for(int nPos = 0; nPos < PuzzleCount; nPos++)
		{
			GameObject PuzzleObject = (GameObject)Instantiate(PuzzlePiecePrefab);
			PuzzleObject.name = "Piece" + nPos.ToString();
			PuzzleObject.transform.parent = transform;
			PuzzleObject.transform.localPosition = GetPuzzlePosition(nPos);
			
			GamePuzzleScript PuzzleScript = PuzzleObject.GetComponent<GamePuzzleScript>();
			PuzzleScript.PositionID = nPos;
			PuzzleScript.PuzzleID = Random.Range(0, PuzzleKindCount);
			PuzzleScript.GoldItem = (Random.Range(0.0f, 1.0f) < GoldItemRate);
			PuzzleList[nPos] = PuzzleScript;
		}
		
		if(bTimeItem == true)
		{
			PuzzleList[Random.Range(0, PuzzleCount)].TimeItem = true;
			nTimeItemCount = 1;
		}
		
		UIMainGameScript.SetBoomGage(nBoomScore);
		SetNewOrder();
		
		PrevGameEventReason = MainRootScript.MainGameEventReason;
		bStartPuzzle = true;
	}
	
	/// <summary>
	/// Takes the pieces and any effects still playing (all children of this object) away.
	/// </summary>
	private void ClearPuzzle()
	{
		for(int n = 0; n < transform.childCount; n++)
		{
			Destroy(transform.GetChild(n).gameObject);
		}
		for(int nPos = 0; nPos < PuzzleCount; nPos++)
		{
			PuzzleList[nPos] = null;
		}
		
		HintPuzzleIDList.Clear();
		HintPuzzlePosIDList.Clear();
		DestroyPositionIDList.Clear();
		bTouch = false;
		bHintPuzzle = false;
		bDestroyRelease = false;
		bStartPuzzle = false;
	}
	
	/// <summary>
	/// An upgrade is on while it has uses left (the start query spends one) or a free pass runs.
	/// </summary>
	private void SetUpgradeEnable()
	{
		bool bFreepass = DataManagerScript.LeftTodayFreepass || DataManagerScript.LeftWeekFreepass;
		
		FeverUpgradeEnable		= (bFreepass || DataManagerScript.FeverUpgradeCount > 0) ? 1 : 0;
		HintUpgradeEnable		= (bFreepass || DataManagerScript.HintUpgradeCount > 0) ? 1 : 0;
		GoldUpgradeEnable		= (bFreepass || DataManagerScript.GoldUpgradeCount > 0) ? 1 : 0;
		ExpUpgradeEnable		= (bFreepass || DataManagerScript.ExpUpgradeCount > 0) ? 1 : 0;
		GameTimeUpgradeEnable	= (bFreepass || DataManagerScript.GameTimeUpgradeCount > 0) ? 1 : 0;
		ScoreUpgradeEnable		= (bFreepass || DataManagerScript.ScoreUpgradeCount > 0) ? 1 : 0;
		ScorePlusUpgradeEnalbe	= (bFreepass || DataManagerScript.ScorePlusUpgradeCount > 0) ? 1 : 0;
	}
	
	/// <summary>
	/// Called by UIMainGame when the bonus phase starts: one more order, LastOrderSec to fill it.
	/// </summary>
	public void SetLastOrder()
	{
		if(bStartPuzzle == false)
		{
			return;
		}
		if(bDestroyRelease == true)
		{
			RefillPuzzle();
		}
		ReleaseLink();
		DisableHint();
		
		// Time no longer counts, so the time pieces go.
		bTimeItem = false;
		bTimeItemRefill = false;
		for(int nPos = 0; nPos < PuzzleCount; nPos++)
		{
			if(PuzzleList[nPos].TimeItem == true)
			{
				PuzzleList[nPos].DisableTimeItem();
			}
		}
		
		// The last order starts no combo of its own.
		bComboLink = false;
		nComboCount = 0;
		
		bLastOrder = true;
		SetNewOrder();
		fLastSelectedCheckSec = 20.0f + LastOrderSec;
	}
	
	private void SetEndGame()
	{
		if(bEndGame == true)
		{
			return;
		}
		bEndGame = true;
		UIMainGameScript.DestroyMenuItem();
		UIMainGameScript.SetEndGame();
	}
	
	/// <summary>
	/// Called by UIMainGame.DisableFever when the fever time runs out or the round time ends.
	/// </summary>
	public void DisableFever()
	{
		bFever = false;
		nFeverCount = 0;
		nFeverType = 0;
	}
	
	//---------------------------------------------------------------------------------
	//--- Order 
	//---------------------------------------------------------------------------------
	
	/// <summary>
	/// Picks a path of MinOrderCount to MaxOrderCount neighbouring pieces; their kinds, in path
	/// order, are the order shown.
	/// </summary>
	private void SetNewOrder()
	{
		DisableHint();
		
		int nOrderCount = Random.Range(MinOrderCount, MaxOrderCount + 1);
		List<int> PathList = new List<int>();
		List<int> NextList = new List<int>();
		
		while(PathList.Count < nOrderCount)
		{
			if(PathList.Count == 0)
			{
				PathList.Add(Random.Range(0, PuzzleCount));
				continue;
			}
			
			NextList.Clear();
			int nLastPos = PathList[PathList.Count - 1];
			for(int nPos = 0; nPos < PuzzleCount; nPos++)
			{
				if(IsNeighborPuzzle(nLastPos, nPos) && PathList.Contains(nPos) == false)
				{
					NextList.Add(nPos);
				}
			}
			
			if(NextList.Count == 0)
			{
				PathList.Clear();
			}
			else
			{
				PathList.Add(NextList[Random.Range(0, NextList.Count)]);
			}
		}
		
		HintPuzzlePosIDList.Clear();
		HintPuzzleIDList.Clear();
		for(int n = 0; n < PathList.Count; n++)
		{
			HintPuzzlePosIDList.Add(PathList[n]);
			HintPuzzleIDList.Add(PuzzleList[PathList[n]].PuzzleID);
		}
		
		UIMainGameScript.SetMenuItem();
		
		fOrderSec = 0;
		if(HintUpgradeEnable == 1)
		{
			fLastSelectedCheckSec = HintUpgradeCheckSec;
		}
		else
		{
			fLastSelectedCheckSec = HintCheckSec;
		}
	}
	
	/// <summary>
	/// Without the hint item the first piece of the path is marked; with it, the whole path.
	/// </summary>
	private void SetHint()
	{
		bHintPuzzle = true;
		for(int n = 0; n < HintPuzzlePosIDList.Count; n++)
		{
			if(n > 0 && bHintItem == false)
			{
				break;
			}
			PuzzleList[HintPuzzlePosIDList[n]].SetHintPuzzle();
		}
		
		GUISoundScript.HintSound();
		GUIExtraSoundScript.HintVoiceSound();
	}
	
	private void DisableHint()
	{
		if(bHintPuzzle == false)
		{
			return;
		}
		bHintPuzzle = false;
		for(int n = 0; n < HintPuzzlePosIDList.Count; n++)
		{
			PuzzleList[HintPuzzlePosIDList[n]].DisableHintPuzzle();
		}
	}
	
	//---------------------------------------------------------------------------------
	//--- Touch 
	//---------------------------------------------------------------------------------
	
	private void UpdateTouch()
	{
		if(Input.GetMouseButtonDown(0))
		{
			GamePuzzleScript PuzzleScript = GetTouchPuzzle(Input.mousePosition);
			if(PuzzleScript != null)
			{
				SelectPuzzle(PuzzleScript);
			}
		}
		else if(Input.GetMouseButton(0) && bTouch == true)
		{
			GamePuzzleScript PuzzleScript = GetTouchPuzzle(Input.mousePosition);
			if(PuzzleScript != null)
			{
				LinkPuzzle(PuzzleScript);
			}
		}
		
		if(Input.GetMouseButtonUp(0) && bTouch == true)
		{
			CheckOrder();
		}
	}
	
	/// <summary>
	/// The piece whose position is nearest, within half a cell; null if none.
	/// </summary>
	private GamePuzzleScript GetTouchPuzzle(Vector3 vcTouchPos)
	{
		GamePuzzleScript TouchPuzzle = null;
		float fNearest = PuzzleCellSize * 0.5f;
		
		for(int nPos = 0; nPos < PuzzleCount; nPos++)
		{
			Vector3 vcPos = PuzzleList[nPos].transform.position;
			float fX = vcPos.x - vcTouchPos.x;
			float fY = vcPos.y - vcTouchPos.y;
			float fDistance = Mathf.Sqrt(fX * fX + fY * fY);
			if(fDistance <= fNearest)
			{
				fNearest = fDistance;
				TouchPuzzle = PuzzleList[nPos];
			}
		}
		return TouchPuzzle;
	}
	
	private void SelectPuzzle(GamePuzzleScript PuzzleScript)
	{
		ReleaseLink();
		DisableHint();
		if(bLastOrder == false)
		{
			fLastSelectedCheckSec = (HintUpgradeEnable == 1) ? HintUpgradeCheckSec : HintCheckSec;
		}
		
		bTouch = true;
		DestroyPositionIDList.Add(PuzzleScript.PositionID);
		PuzzleScript.SelectedPuzzle();
		GUISoundScript.InGameBubbleDownSound(false);
	}
	
	/// <summary>
	/// The link grows by a piece next to its last one that it does not hold yet.
	/// </summary>
	private void LinkPuzzle(GamePuzzleScript PuzzleScript)
	{
		int nLastPos = DestroyPositionIDList[DestroyPositionIDList.Count - 1];
		if(DestroyPositionIDList.Contains(PuzzleScript.PositionID) || IsNeighborPuzzle(nLastPos, PuzzleScript.PositionID) == false)
		{
			return;
		}
		
		DestroyPositionIDList.Add(PuzzleScript.PositionID);
		PuzzleScript.SelectedPuzzle();
		GUISoundScript.InGameBubbleDownSound(DestroyPositionIDList.Count >= 3);
	}
	
	private void ReleaseLink()
	{
		if(bTouch == false)
		{
			return;
		}
		bTouch = false;
		for(int n = 0; n < DestroyPositionIDList.Count; n++)
		{
			PuzzleList[DestroyPositionIDList[n]].SelectedReleasePuzzle();
		}
		DestroyPositionIDList.Clear();
	}
	
	private bool IsNeighborPuzzle(int nPos1, int nPos2)
	{
		int nColumn1 = nPos1 / 4;
		int nRow1 = nPos1 % 4;
		int nColumn2 = nPos2 / 4;
		int nRow2 = nPos2 % 4;
		
		return Mathf.Abs(nColumn1 - nColumn2) + Mathf.Abs(nRow1 - nRow2) == 1;
	}
	
	private Vector3 GetPuzzlePosition(int nPos)
	{
		return new Vector3(PuzzleStartX + (nPos / 4) * PuzzleCellSize, PuzzleStartY - (nPos % 4) * PuzzleCellSize, 0);
	}
	
	/// <summary>
	/// On release: one piece is no link; the kinds in link order must equal the order.
	/// </summary>
	private void CheckOrder()
	{
		if(DestroyPositionIDList.Count < 2)
		{
			ReleaseLink();
			GUISoundScript.InGameBubbleCancelSound();
			return;
		}
		
		bool bRightOrder = (DestroyPositionIDList.Count == HintPuzzleIDList.Count);
		for(int n = 0; bRightOrder && n < DestroyPositionIDList.Count; n++)
		{
			if(PuzzleList[DestroyPositionIDList[n]].PuzzleID != HintPuzzleIDList[n])
			{
				bRightOrder = false;
			}
		}
		
		if(bRightOrder == true)
		{
			SetRightOrder();
		}
		else
		{
			SetWrongOrder();
		}
	}
	
	private void SetWrongOrder()
	{
		ReleaseLink();
		bComboLink = false;
		nComboCount = 0;
		
		UIMainGameScript.SetWrongface();
		GUISoundScript.WrongSound();
		GUIExtraSoundScript.WrongVoiceSound();
	}
	
	/// <summary>
	/// Scores the order (GetEarnScore, then LinkScoreList's bonus for the link's length), counts
	/// the combo and the fever, takes the items and destroys the linked pieces.
	/// </summary>
	private void SetRightOrder()
	{
		bTouch = false;
		int nLinkCount = DestroyPositionIDList.Count;
		
		// Combo: 0 for the first order, +1 for each order filled within GetComboDealy.
		if(bComboLink == true)
		{
			nComboCount++;
		}
		else
		{
			nComboCount = 0;
		}
		bComboLink = true;
		
		// GetEarnScore's stars: 3 (x3) from the second combo, 2 (x2) for the first, else 1.
		int nComboType = 2;
		if(nComboCount >= 2)
		{
			nComboType = 0;
		}
		else if(nComboCount == 1)
		{
			nComboType = 1;
		}
		
		List<int> PuzzleIDList = new List<int>();
		for(int n = 0; n < nLinkCount; n++)
		{
			PuzzleIDList.Add(PuzzleList[DestroyPositionIDList[n]].PuzzleID);
		}
		
		int nEarnScore = DataManagerScript.GetEarnScore(ref PuzzleIDList, nComboType, bFever, nFeverType);
		
		int nLinkIndex = Mathf.Min(nLinkCount, ScoreTableScript.LinkScoreList.Length - 1);
		LinkScoreData LinkScore = ScoreTableScript.LinkScoreList[nLinkIndex];
		nEarnScore = (int)(nEarnScore * LinkScore.MultiplyScore) + LinkScore.AddScore;
		
		MainRootScript.CurrentScore += nEarnScore;
		
		nBoomScore += LinkScore.BoomScore;
		UIMainGameScript.SetBoomGage(nBoomScore);
		
		GamePuzzleScript LastPuzzle = PuzzleList[DestroyPositionIDList[nLinkCount - 1]];
		UIMainGameScript.SetLinkObject(nLinkCount, LastPuzzle.transform.localPosition, nComboType, nEarnScore);
		if(nComboCount > 0)
		{
			UIMainGameScript.SetComboObject(nComboCount);
		}
		UIMainGameScript.SetSuccessface();
		GUISoundScript.ReleaseSound(bFever, nLinkCount);
		if(nComboType == 0)
		{
			GUIExtraSoundScript.PerfectVoiceSound();
		}
		else
		{
			GUIExtraSoundScript.ScoreVoiceSound();
		}
		
		SetFeverCount(nLinkCount);
		
		// Items on the linked pieces, then the pieces go.
		int nEarnGold = 0;
		for(int n = 0; n < nLinkCount; n++)
		{
			GamePuzzleScript PuzzleScript = PuzzleList[DestroyPositionIDList[n]];
			if(PuzzleScript.TimeItem == true)
			{
				UIMainGameScript.IncreaseGameTime();
				SetItemEffect(PuzzleScript, false);
				bTimeItemRefill = bTimeItem && nTimeItemCount < TimeItemTotal;
			}
			if(PuzzleScript.GoldItem == true)
			{
				nEarnGold += GoldItemValue;
				SetItemEffect(PuzzleScript, true);
			}
			
			GameObject EffectObject = (GameObject)Instantiate(PuzzleEffectPrefab);
			EffectObject.transform.parent = transform;
			EffectObject.transform.localPosition = PuzzleScript.transform.localPosition;
			EffectObject.GetComponent<PuzzleEffectScript>().nType = bFever ? 1 : 0;
			
			PuzzleScript.PuzzleDestroy();
		}
		
		if(nEarnGold > 0)
		{
			// The gold upgrade gives 40% more.
			if(GoldUpgradeEnable == 1)
			{
				nEarnGold = (int)(nEarnGold * 1.4f);
			}
			MainRootScript.EarnGold += nEarnGold;
			InGameEarnGoldLabel.text = MainRootScript.EarnGold.ToString();
		}
		
		UIMainGameScript.DestroyMenuItem();
		bDestroyRelease = true;
		fDestroyReleaseSec = DestroyReleaseSec;
		
		if(bLastOrder == true)
		{
			SetEndGame();
		}
	}
	
	/// <summary>
	/// Each right order adds its pieces. FeverStartCount, DoubleFeverStartCount and
	/// TripleFeverStartCount start the three fevers (UIMainGame.SetFever 0, 1, 2); an order
	/// inside a fever that starts none renews its time.
	/// </summary>
	private void SetFeverCount(int nLinkCount)
	{
		nFeverCount += nLinkCount;
		if(nFeverCount > DataManagerScript.TripleFeverStartCount)
		{
			nFeverCount = DataManagerScript.TripleFeverStartCount;
		}
		
		int nNextFeverType = nFeverType;
		if(nFeverCount >= DataManagerScript.TripleFeverStartCount)
		{
			nNextFeverType = 3;
		}
		else if(nFeverCount >= DataManagerScript.DoubleFeverStartCount)
		{
			nNextFeverType = 2;
		}
		else if(nFeverCount >= DataManagerScript.FeverStartCount)
		{
			nNextFeverType = 1;
		}
		
		if(nNextFeverType > nFeverType)
		{
			if(UIMainGameScript.SetFever(nNextFeverType - 1) == true)
			{
				nFeverType = nNextFeverType;
				bFever = true;
			}
		}
		else if(bFever == true)
		{
			UIMainGameScript.RenewalFeverTime(nFeverType - 1);
		}
	}
	
	private void SetItemEffect(GamePuzzleScript PuzzleScript, bool bGold)
	{
		GameObject EffectObject = (GameObject)Instantiate(PuzzleItemEffectPrefab);
		EffectObject.transform.parent = transform;
		EffectObject.transform.localPosition = PuzzleScript.transform.localPosition;
		
		PuzzleItemEffectScript EffectScript = EffectObject.GetComponent<PuzzleItemEffectScript>();
		EffectScript.bGold = bGold;
		EffectScript.bTime = !bGold;
	}
	
	/// <summary>
	/// New pieces where the linked ones were, then the next order.
	/// </summary>
	private void RefillPuzzle()
	{
		bDestroyRelease = false;
		
		for(int n = 0; n < DestroyPositionIDList.Count; n++)
		{
			GamePuzzleScript PuzzleScript = PuzzleList[DestroyPositionIDList[n]];
			PuzzleScript.SetPuzzleID(Random.Range(0, PuzzleKindCount));
			if(Random.Range(0.0f, 1.0f) < GoldItemRate)
			{
				PuzzleScript.SetGoldItem();
			}
			if(bTimeItemRefill == true)
			{
				bTimeItemRefill = false;
				nTimeItemCount++;
				PuzzleScript.SetTimeItem();
			}
		}
		DestroyPositionIDList.Clear();
		
		if(bEndGame == false)
		{
			SetNewOrder();
		}
	}
}
