/*
 * Animates an item icon (gold, time or fever star) that bobs at its spawn point, then moves to a
 * fixed target and destroys itself. Start finds the child PuzzleItemEffectObject and its
 * UIPuzzleItemEffect sprite, shrinks the child to 0.6, and runs the setup for each flag that is
 * set. Each setup picks a sprite, starts a ping-pong bob 48 units down, and grows the child to
 * 1.2. When that scale tween ends, OnScaleEnd moves the object to vecLastPos and shrinks the child
 * back, and the end of that move destroys the object.
 */
using UnityEngine;

public class PuzzleItemEffectScript : MonoBehaviour {

    private GameObject PuzzleItemObject;
    private UISprite UIPuzzleItemEffect;

    private Vector3 vecLastPos;

    public bool bGold;
    public bool bTime;
    public bool bFever;

    private bool bUpFever;
    private int nCurrentFeverType;
    private int nCurrentFeverCount;

	// Use this for initialization
	void Start () 
    {
        // Only direct children are checked. One named PuzzleItemEffectObject must exist, because
        // the line after the loop uses it without a check.
        for(int nIndex = 0, nTotalCount = this.transform.GetChildCount(); nIndex < nTotalCount; ++nIndex)
        {
            Transform tr = this.transform.GetChild(nIndex);

            if(tr.gameObject.name == "PuzzleItemEffectObject")
            {
                PuzzleItemObject = tr.gameObject;

                UISprite[] ItemSprite = PuzzleItemObject.GetComponentsInChildren<UISprite>();

                for(int nSprite = 0; nSprite < ItemSprite.Length; ++nSprite)
                {
                    if(ItemSprite[nSprite].name == "UIPuzzleItemEffect")
                    {
                        UIPuzzleItemEffect = ItemSprite[nSprite];
                    }
                }
            }
        }

        PuzzleItemObject.transform.localScale = new Vector3 (0.6f, 0.6f, 1.0f);

        // Each flag is checked on its own. If more than one is set, every matching setup runs, and
        // the last one to run decides the sprite and vecLastPos.
        if(bGold == true)
        {
            SetGoldItem();
        }

        if(bTime == true)
        {
            SetTimeItem();
        }

        if(bFever == true)
        {
            SetFeverStar();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetFeverStar()
    {
        UIPuzzleItemEffect.enabled = true;
        UIPuzzleItemEffect.spriteName = "level_star";

        Vector3 vecSize = new Vector3 (36f, 36f, 1f);
        UIPuzzleItemEffect.transform.localScale = vecSize;

        Vector3 vecPos = this.transform.localPosition;
        vecPos.y -= 48; 

        // The PingPong bob repeats until OnScaleEnd calls Begin on the same object with a new
        // target and the Once style.
        TweenPosition PosAni = TweenPosition.Begin(this.gameObject, 0.3f, vecPos);
        PosAni.style = UITweener.Style.PingPong;
        PosAni.method = UITweener.Method.EaseInOut;

        TweenScale ScaleAni = TweenScale.Begin(PuzzleItemObject, 0.4f, new Vector3(1.2f, 1.2f, 1f));
        ScaleAni.method = UITweener.Method.EaseOut;
        ScaleAni.eventReceiver = this.gameObject;
        // The callback is found by name, so renaming OnScaleEnd without changing these strings
        // stops both the move and the destroy.
        ScaleAni.callWhenFinished = "OnScaleEnd";

        if(bUpFever == true) //올리는 경우
        {
            // nCurrentFeverCount picks one of five x slots, and the direction picks y 374 or -340.
            // For example, an upward star with count 3 goes to (-4.5, 374, -2). A count outside 1
            // to 5 leaves vecLastPos unchanged.
            switch(nCurrentFeverCount)
            {
                case 1:
                    vecLastPos = new Vector3 (-159.5f, 374, -2);
                break;
                case 2:
                    vecLastPos = new Vector3 (-82.5f, 374, -2);
                break;
                case 3:
                    vecLastPos = new Vector3 (-4.5f, 374, -2);
                break;
                case 4:
                    vecLastPos = new Vector3 (73.5f, 374, -2);
                break;
                case 5:
                    vecLastPos = new Vector3 (148.5f, 374, -2);
                break;
            }
        }
        else //내리는 경우
        {
            switch(nCurrentFeverCount)
            {
                case 1:
                    vecLastPos = new Vector3 (-159.5f, -340, -2);
                break;
                case 2:
                    vecLastPos = new Vector3 (-82.5f, -340, -2);
                break;
                case 3:
                    vecLastPos = new Vector3 (-4.5f, -340, -2);
                break;
                case 4:
                    vecLastPos = new Vector3 (73.5f, -340, -2);
                break;
                case 5:
                    vecLastPos = new Vector3 (148.5f, -340, -2);
                break;
            }
        }
    }

    public void SetGoldItem()
    {
        UIPuzzleItemEffect.enabled = true;
        UIPuzzleItemEffect.spriteName = "main_popup_gold";

        Vector3 vecSize = new Vector3 (35f, 36f, 1f);
        UIPuzzleItemEffect.transform.localScale = vecSize;

        Vector3 vecPos = this.transform.localPosition;
        vecPos.y -= 48; 

        TweenPosition PosAni = TweenPosition.Begin(this.gameObject, 0.3f, vecPos);
        PosAni.style = UITweener.Style.PingPong;
        PosAni.method = UITweener.Method.EaseInOut;

        TweenScale ScaleAni = TweenScale.Begin(PuzzleItemObject, 0.4f, new Vector3(1.2f, 1.2f, 1f));
        ScaleAni.method = UITweener.Method.EaseOut;
        ScaleAni.eventReceiver = this.gameObject;
        ScaleAni.callWhenFinished = "OnScaleEnd";

        vecLastPos = new Vector3 (-215, 350, -2);
    }

    public void SetTimeItem()
    {
        UIPuzzleItemEffect.enabled = true;
        UIPuzzleItemEffect.spriteName = "sand_clock";
        // This item uses the sprite's own pixel size instead of the fixed scale that gold and the
        // star get.
        UIPuzzleItemEffect.MakePixelPerfect();

        Vector3 vecPos = this.transform.localPosition;
        vecPos.y -= 48; 

        TweenPosition PosAni = TweenPosition.Begin(this.gameObject, 0.3f, vecPos);
        PosAni.style = UITweener.Style.PingPong;
        PosAni.method = UITweener.Method.EaseInOut;

        TweenScale ScaleAni = TweenScale.Begin(PuzzleItemObject, 0.4f, new Vector3(1.2f, 1.2f, 1f));
        ScaleAni.method = UITweener.Method.EaseOut;
        ScaleAni.eventReceiver = this.gameObject;
        ScaleAni.callWhenFinished = "OnScaleEnd";

        // The time item's target has y -367, while gold goes to y 350.
        vecLastPos = new Vector3 (0f, -367f, -2f);
    }


    /// <summary>
    /// This only stores the values; the star is set up later in Start because bFever is now true.
    /// </summary>
    public void SetFeverStar(int nFeverType, int nFeverCount, bool bUpStar)
    {
        // Only the parameterless SetFeverStar reads these values, using the count for the x slot
        // and the direction for the y target.
        bFever = true;
        nCurrentFeverType = nFeverType;
        nCurrentFeverCount = nFeverCount;
        bUpFever = bUpStar;
    }

    public void OnScaleEnd()
    {        
        // The object moves over 0.4 s from wherever the bob left it to vecLastPos, while the child
        // shrinks back to 0.6 over the same time.
        TweenPosition PosAni = TweenPosition.Begin(this.gameObject, 0.4f, vecLastPos);
        PosAni.style = UITweener.Style.Once;
        PosAni.method = UITweener.Method.EaseInOut;
        PosAni.eventReceiver = this.gameObject;
        PosAni.callWhenFinished = "OnPositionMovingDestroy";

        TweenScale.Begin(PuzzleItemObject, 0.4f, new Vector3(0.6f, 0.6f, 1f));
    }

    public void OnPositionMovingDestroy()
    {
        // Destroys the whole object, child sprite included.
        Destroy (this.transform.gameObject);
    }
}
