/*
 * Plays a one-shot 16-frame bubble sprite animation, then destroys its own GameObject. nType picks
 * the sprite set: 0 uses the first name list and any other value uses the second. The enum member
 * names are the sprite names, so frame n is enum value n turned into a string. Start finds the
 * child sprite named UIBubbleEffect and shows frame 0. Update then advances one frame per elapsed
 * interval, but only while MainRoot reports the main game scene.
 */
using UnityEngine;

public class PuzzleEffectScript : MonoBehaviour
{
    /// <summary>
    /// Member order is frame order. TotalCount equals the frame count (16) and only marks the end.
    /// </summary>
    private enum PuzzleBubbleTextureNameList
    {
        fx_a_dd0000, fx_a_dd0001, fx_a_dd0002, fx_a_dd0003,
        fx_a_dd0004, fx_a_dd0005, fx_a_dd0006, fx_a_dd0007,
        fx_a_dd0008, fx_a_dd0009, fx_a_dd0010, fx_a_dd0011,
        fx_a_dd0012, fx_a_dd0013, fx_a_dd0014, fx_a_dd0015,

        TotalCount
    }

    private enum PuzzleBubbleTextureNameList_1
    {
        fx_a_d0000, fx_a_d0001, fx_a_d0002, fx_a_d0003,
        fx_a_d0004, fx_a_d0005, fx_a_d0006, fx_a_d0007,
        fx_a_d0008, fx_a_d0009, fx_a_d0010, fx_a_d0011,
        fx_a_d0012, fx_a_d0013, fx_a_d0014, fx_a_d0015,

        TotalCount
    }

    private MainRoot MainRootScript;
    private UISprite BubbleEffectSprite; 
    /// <summary>
    /// Set just before Destroy, so Update returns early from then on.
    /// </summary>
    private bool bDestroy;
    private int nDrawTexture;
    private float AniDealyTime; //에니매이션 지연 시간
    private float fDealySec;

    public int nType;

    void Start()
    {
        GameObject MainRoot = GameObject.Find("MainRoot");        
        MainRootScript = MainRoot.GetComponent<MainRoot>();

        UISprite[] Container = base.GetComponentsInChildren<UISprite>();

        for(int nIndex = 0; nIndex < Container.Length; ++nIndex)
        {
            if(Container[nIndex].name == "UIBubbleEffect")
            {
                BubbleEffectSprite = Container[nIndex];
                BubbleEffectSprite.enabled = true;

                if(nType == 0)
                {
                    BubbleEffectSprite.spriteName = PuzzleBubbleTextureNameList.fx_a_dd0000.ToString();
                }
                else
                {
                    BubbleEffectSprite.spriteName = PuzzleBubbleTextureNameList_1.fx_a_d0000.ToString();
                }

                // MakePixelPerfect resets the scale to the sprite's native size, so the 1.2
                // enlargement has to be applied again after every sprite change.
                BubbleEffectSprite.MakePixelPerfect();
                Vector3 vecScale = BubbleEffectSprite.transform.localScale;
                vecScale.x *= 1.2f;
                vecScale.y *= 1.2f;

                BubbleEffectSprite.transform.localScale = vecScale;
            }
        }

        // At 0.02 s per frame, 15 advances show frames 1 to 15 and the 16th advance destroys the
        // object, about 0.32 s in all.
        AniDealyTime = 0.02f;
        fDealySec = 0.0f;
        nDrawTexture = 0;
    }

    void Update()
    {
        // No time accumulates outside the main game scene, so the animation pauses there instead
        // of skipping ahead.
        if(MainRootScript.MainSceneEventReason != MainRoot.SceneEventChangeReason.MainGameScene)
        {
            return;
        }

        if(bDestroy == true)
        {
            return;
        }

        fDealySec += Time.smoothDeltaTime;

        if(fDealySec >= AniDealyTime)
        {
            // Resetting to zero drops any overshoot, and at most one frame advances per Update.
            // The real interval is therefore never shorter than 0.02 s and stretches at low frame
            // rates.
            fDealySec = 0.0f;
        }
        else
        {
            return;
        }

        
        if(nType == 0)
        {
            ++nDrawTexture;
            // Example: at 15 the increment gives 16, which equals TotalCount, so the object is
            // destroyed before an out-of-range value would be cast to the enum.
            if((int)PuzzleBubbleTextureNameList.TotalCount <= nDrawTexture)
            {
                bDestroy = true;
                Destroy (this.transform.gameObject);
            }
            else
            {
                PuzzleBubbleTextureNameList ShowTexture = (PuzzleBubbleTextureNameList)nDrawTexture;
                BubbleEffectSprite.spriteName = ShowTexture.ToString();
                BubbleEffectSprite.MakePixelPerfect();
                Vector3 vecScale = BubbleEffectSprite.transform.localScale;
                vecScale.x *= 1.2f;
                vecScale.y *= 1.2f;

                BubbleEffectSprite.transform.localScale = vecScale;
            }
        }
        else
        {
            ++nDrawTexture;
            if((int)PuzzleBubbleTextureNameList_1.TotalCount <= nDrawTexture)
            {
                bDestroy = true;
                Destroy (this.transform.gameObject);
            }
            else
            {
                PuzzleBubbleTextureNameList_1 ShowTexture = (PuzzleBubbleTextureNameList_1)nDrawTexture;
                BubbleEffectSprite.spriteName = ShowTexture.ToString();
                BubbleEffectSprite.MakePixelPerfect();
                Vector3 vecScale = BubbleEffectSprite.transform.localScale;
                vecScale.x *= 1.2f;
                vecScale.y *= 1.2f;

                BubbleEffectSprite.transform.localScale = vecScale;
            }
        }
        
    }
}
