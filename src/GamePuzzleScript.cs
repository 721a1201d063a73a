/*
 * Drives one board tile: it shows the sprite chosen by PuzzleID, draws a four-sided border when
 * the tile is selected or hinted, marks time items, and plays a grow-then-shrink animation when
 * the tile is cleared. Start caches the child sprites by name and finds the MainRoot and
 * PuzzleManager components, so callers should wait until it has run before using the border or
 * destroy methods. Each frame, Update reads PuzzleManager's selected or hinted positions and hides
 * the border sides shared with those positions, so a group of tiles reads as one outline. A
 * cleared tile is reused by calling SetPuzzleID, which undoes the destroy state.
 */
using UnityEngine;
public class GamePuzzleScript : MonoBehaviour{
	/// <summary>
	/// Member order matters: PuzzleID is cast to this enum and the member name becomes the sprite
	/// name, so ID 0 gives "menu_Burger" and ID 2 gives "menu_Frenchfries"; reordering members
	/// changes the sprite every ID shows.
	/// </summary>
	enum PuzzleTextureNameList{
		menu_Burger,
		menu_Coke,
		menu_Frenchfries,
		menu_OnionRings,
		menu_Chicken,
		menu_IceCream,
		TotalCount
	};
	private MainRoot MainRootScript;
	private PuzzleManager PuzzleManagerScript;
	private UISprite PuzzleSprite;
	private UISprite SelectedLineBottom;
	private UISprite SelectedLineLeft;
	private UISprite SelectedLineRight;
	private UISprite SelectedLineTop;
	private UISprite UIPuzzleItemSprite;
	/// <summary>
	/// True while the tile is selected; Update gives it precedence over the hint state.
	/// </summary>
	private bool bSelectedPuzzle;
	private enum SelectedTextureList{
		Selected_none = 0,
		Selected_left,
		Selected_right,
		Selected_top,
		Selected_bottom,
		TotalCount
	};
	public int PuzzleID;
	public int PositionID;
	public Vector3 vcLastPositon;
	public bool FeverTime;
	private float FeverDealyTime;
	/// <summary>
	/// Set while the clear animation runs; it stops Update from redrawing the border and tells
	/// OnPuzzleOrgScale not to restore the sprite size.
	/// </summary>
	private bool bDestroy;
	private bool bHintPuzzle;
	private float fHintDealySec;
	public bool TimeItem;
	public bool GoldItem;
	void Start () {
		GameObject MainRootObj = GameObject.Find("MainRoot");
		MainRootScript = MainRootObj.GetComponent<MainRoot>();
		
		GameObject PuzzleManagerObj = GameObject.Find("PuzzleManager");
		PuzzleManagerScript = PuzzleManagerObj.GetComponent<PuzzleManager>();

		// Children are matched by exact GameObject name; a child sprite with any other name is
		// ignored, and a missing one leaves its field null.
		UISprite[] UISprites = GetComponentsInChildren<UISprite>();
		for(int n=0;n<UISprites.Length;n++){
			if(UISprites[n].name == "UIPuzzleSprite"){
				PuzzleSprite = UISprites[n];
				PuzzleSprite.MakePixelPerfect();
	        }else if(UISprites[n].name == "UISelectedLineBottom"){
				SelectedLineBottom = UISprites[n];
				SelectedLineBottom.enabled = false;
	        }else if(UISprites[n].name == "UISelectedLineLeft"){
				SelectedLineLeft = UISprites[n];
				SelectedLineLeft.enabled = false;
	        }else if(UISprites[n].name == "UISelectedLineRight"){
				SelectedLineRight = UISprites[n];
				SelectedLineRight.enabled = false;
	        }else if(UISprites[n].name == "UISelectedLineTop"){
				SelectedLineTop = UISprites[n];
				SelectedLineTop.enabled = false;
	        }else if(UISprites[n].name == "UIPuzzleItemSprite"){
				UIPuzzleItemSprite = UISprites[n];
				UIPuzzleItemSprite.enabled = false;
	        }
		}
		// TimeItem and GoldItem may be set before Start runs; they are applied here once the item
		// sprite has been found.
		if(TimeItem){
			SetTimeItem();
		}
		if(GoldItem){
			SetGoldItem();
		}
		CreatePuzzleTexture();
		FeverDealyTime = 0.02f;
	}
	//----------------------- Puzzle Destroy Effect --------------------------
	public void PuzzleDestroy(){
		SelectedReleasePuzzle();
		TimeItem = false;
		GoldItem = false;
		UIPuzzleItemSprite.enabled = false;
		// Disabling the collider stops the tile taking input while it animates; SetPuzzleID turns
		// it back on.
		this.collider.enabled = false;
		bDestroy = true;
		// Example: a sprite scaled 80 x 80 grows to 96 x 96 over 0.15 s, then OnPuzzleDestroyScale
		// shrinks it to zero over another 0.15 s.
		Vector3 vcScale = PuzzleSprite.transform.localScale;
		vcScale.x = vcScale.x * 1.2f;
		vcScale.y = vcScale.y * 1.2f;
		
		TweenScale Scale = TweenScale.Begin(PuzzleSprite.transform.gameObject, 0.15f, vcScale);
		Scale.method = UITweener.Method.EaseOut;
		Scale.eventReceiver = this.transform.gameObject;
		// The tween calls this method by its string name on the tile's GameObject, so renaming
		// OnPuzzleDestroyScale or OnPuzzleOrgScale breaks the chain without a compile error.
		Scale.callWhenFinished = "OnPuzzleDestroyScale";
	}
	public void OnPuzzleDestroyScale(){
		TweenScale Scale = TweenScale.Begin(PuzzleSprite.transform.gameObject, 0.15f, new Vector3(0,0,0));
		Scale.method = UITweener.Method.EaseOut;
		Scale.eventReceiver = this.transform.gameObject;
		Scale.callWhenFinished = "OnPuzzleOrgScale";
	}
	/// <summary>
	/// Runs after the shrink; if SetPuzzleID has reused the tile meanwhile, bDestroy is false and
	/// the sprite is brought back to its pixel-perfect size, otherwise it stays at zero scale.
	/// </summary>
	public void OnPuzzleOrgScale(){
		if(!bDestroy){
			PuzzleSprite.MakePixelPerfect();
		}
	}
	

	/// <summary>
	/// Reuses a cleared tile: clearing bDestroy and re-enabling the collider reverse PuzzleDestroy,
	/// and MakePixelPerfect resets the scale the shrink tween left at zero.
	/// </summary>
	public void SetPuzzleID(int nID){
		bDestroy = false;
		this.collider.enabled = true;
		PuzzleID = nID;	
		PuzzleSprite.enabled = true;
		PuzzleTextureNameList eTexture = (PuzzleTextureNameList)PuzzleID;
		PuzzleSprite.spriteName  = eTexture.ToString();
		PuzzleSprite.MakePixelPerfect();
	}
	
	public void ShowPuzzleSprite(){
		PuzzleSprite.enabled = true;
	}
	void CreatePuzzleTexture(){
		PuzzleTextureNameList eTexture = (PuzzleTextureNameList)PuzzleID;
		PuzzleSprite.spriteName  = eTexture.ToString();
		PuzzleSprite.MakePixelPerfect();
	}
	/// <summary>
	/// Only recolours the border; the lines are switched on by UpdateSelected on the next frame.
	/// </summary>
	public void SelectedPuzzle(){
		bSelectedPuzzle = true;
		SelectedLineBottom.color = new Color(0.741f,0.949f,0.188f,1);
		SelectedLineLeft.color = new Color(0.741f,0.949f,0.188f,1);
		SelectedLineRight.color = new Color(0.741f,0.949f,0.188f,1);
		SelectedLineTop.color = new Color(0.741f,0.949f,0.188f,1);
	}
	public void SelectedReleasePuzzle(){
		SelectedLineBottom.enabled = false;
		SelectedLineLeft.enabled = false;
		SelectedLineRight.enabled = false;
		SelectedLineTop.enabled = false;
		bSelectedPuzzle = false;
	}
	/// <summary>
	/// Starts a 0.3 s ping-pong between the yellow hint colour and white on each side; the tweens
	/// keep running until DisableHintPuzzle replaces them.
	/// </summary>
	public void SetHintPuzzle(){
		bHintPuzzle = true;
		SelectedLineBottom.enabled = true;
		SelectedLineLeft.enabled = true;
		SelectedLineRight.enabled = true;
		SelectedLineTop.enabled = true;
		SelectedLineBottom.color = new Color(0.98f,0.9f,0.274f,1);
		SelectedLineLeft.color = new Color(0.98f,0.9f,0.274f,1);
		SelectedLineRight.color = new Color(0.98f,0.9f,0.274f,1);
		SelectedLineTop.color = new Color(0.98f,0.9f,0.274f,1);
		
		TweenColor TColor = TweenColor.Begin(SelectedLineBottom.transform.gameObject, 0.3f, Color.white);
		TColor.method = UITweener.Method.EaseInOut;
		TColor.style = UITweener.Style.PingPong;
		
		TColor = TweenColor.Begin(SelectedLineLeft.transform.gameObject, 0.3f, Color.white);
		TColor.method = UITweener.Method.EaseInOut;
		TColor.style = UITweener.Style.PingPong;
		
		TColor = TweenColor.Begin(SelectedLineRight.transform.gameObject, 0.3f, Color.white);
		TColor.method = UITweener.Method.EaseInOut;
		TColor.style = UITweener.Style.PingPong;
		
		TColor = TweenColor.Begin(SelectedLineTop.transform.gameObject, 0.3f, Color.white);
		TColor.method = UITweener.Method.EaseInOut;
		TColor.style = UITweener.Style.PingPong;
	}
	public void DisableHintPuzzle(){
		bHintPuzzle = false;
		SelectedLineBottom.enabled = false;
		SelectedLineLeft.enabled = false;
		SelectedLineRight.enabled = false;
		SelectedLineTop.enabled = false;
		// A zero-duration tween replaces the ping-pong tween and sets the green selection colour
		// at once, so the border stops cycling and is ready for a later selection.
		TweenColor.Begin(SelectedLineBottom.transform.gameObject, 0f, new Color(0.741f,0.949f,0.188f,1));
		TweenColor.Begin(SelectedLineLeft.transform.gameObject, 0f, new Color(0.741f,0.949f,0.188f,1));
		TweenColor.Begin(SelectedLineRight.transform.gameObject, 0f, new Color(0.741f,0.949f,0.188f,1));
		TweenColor.Begin(SelectedLineTop.transform.gameObject, 0f, new Color(0.741f,0.949f,0.188f,1));
	}
	public void SetTimeItem(){
		TimeItem = true;
		// Null until Start has cached the child sprite; in that case only the flag is stored and
		// Start shows the icon.
		if(UIPuzzleItemSprite != null){
			UIPuzzleItemSprite.enabled = true;
			UIPuzzleItemSprite.spriteName = "timeitem_on";
			UIPuzzleItemSprite.MakePixelPerfect();
		}
	}
	public void DisableTimeItem(){
		TimeItem = false;
		if(UIPuzzleItemSprite != null){
			UIPuzzleItemSprite.enabled = false;
		}
	}
	/// <summary>
	/// Only records the flag; no icon is shown for it.
	/// </summary>
	public void SetGoldItem(){
		GoldItem = true;
	}
	void Update () {
		// Border updates run only during the main game scene.
		if(MainRootScript.MainSceneEventReason != MainRoot.SceneEventChangeReason.MainGameScene)
			return;
		if(!bDestroy){
			if(bSelectedPuzzle){	// Selected라인 처리 
				UpdateSelected(false);
			}else if(bHintPuzzle){
				UpdateSelected(true);
			}
		}
	}
	/// <summary>
	/// Turns all four sides on, then hides each side that faces a position in the PuzzleManager
	/// list, so adjacent selected or hinted tiles share one outline. Positions are numbered so that
	/// ±1 is the tile above or below and ±4 the tile left or right.
	/// </summary>
	void UpdateSelected(bool bHint){
		SelectedLineBottom.enabled = true;
		SelectedLineLeft.enabled = true;
		SelectedLineRight.enabled = true;
		SelectedLineTop.enabled = true;
		int nCount = 0;
		if(bHint){
			nCount = PuzzleManagerScript.HintPuzzlePosIDList.Count;
		}else{
			nCount = PuzzleManagerScript.DestroyPositionIDList.Count;
		}
		// Without the hint item, only the first hint position is compared.
		if(bHint && !PuzzleManagerScript.bHintItem)	
			nCount = 1;
		for(int n=0;n<nCount;n++){
			int checkPosID = 0;
			if(bHint){
				checkPosID = PuzzleManagerScript.HintPuzzlePosIDList[n];
			}else{
				checkPosID = PuzzleManagerScript.DestroyPositionIDList[n];
			}
			// Each case leaves out the comparisons for the edges that position sits on; position
			// 0, for example, checks only below (+1) and right (+4). Example: at position 5
			// (default case), a list holding 6 hides the bottom line and one holding 1 hides the
			// left line.
			switch(PositionID){
			case 0:
				if(PositionID + 1 == checkPosID)
					SelectedLineBottom.enabled = false;
				if(PositionID + 4 == checkPosID)
					SelectedLineRight.enabled = false;
				break;
			case 1:
			case 2:
				if(PositionID - 1 == checkPosID)
					SelectedLineTop.enabled = false;
				if(PositionID + 4 == checkPosID)
					SelectedLineRight.enabled = false;
				if(PositionID + 1 == checkPosID)
					SelectedLineBottom.enabled = false;
				break;
			case 3:
				if(PositionID - 1 == checkPosID)
					SelectedLineTop.enabled = false;
				if(PositionID + 4 == checkPosID)
					SelectedLineRight.enabled = false;
				break;
			case 4:
			case 8:
			case 12:
				if(PositionID + 1 == checkPosID)
					SelectedLineBottom.enabled = false;
				if(PositionID - 4 == checkPosID)
					SelectedLineLeft.enabled = false;
				if(PositionID + 4 == checkPosID)
					SelectedLineRight.enabled = false;
				break;
			case 7:
			case 11:
				if(PositionID - 1 == checkPosID)
					SelectedLineTop.enabled = false;
				if(PositionID - 4 == checkPosID)
					SelectedLineLeft.enabled = false;
				if(PositionID + 4 == checkPosID)
					SelectedLineRight.enabled = false;
				break;
			case 13:
			case 14:
				if(PositionID - 1 == checkPosID)
					SelectedLineTop.enabled = false;
				if(PositionID + 1 == checkPosID)
					SelectedLineBottom.enabled = false;
				if(PositionID - 4 == checkPosID)
					SelectedLineLeft.enabled = false;
				break;
			default :
				if(PositionID - 1 == checkPosID)
					SelectedLineTop.enabled = false;
				if(PositionID + 1 == checkPosID)
					SelectedLineBottom.enabled = false;
				if(PositionID - 4 == checkPosID)
					SelectedLineLeft.enabled = false;
				if(PositionID + 4 == checkPosID)
					SelectedLineRight.enabled = false;
				break;
			}
		}
	}
}
