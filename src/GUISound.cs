/*
 * Plays the in-game and menu sound effects through a single AudioSource, choosing the clip from
 * the method called and, for two methods, from their arguments. Every method first checks FX_Play
 * on the GameDataManager found by name in Start, and returns silently when effects are off. All
 * methods share one source, so each call replaces the current clip and restarts playback. A new
 * sound therefore cuts off the previous one rather than layering over it. Start must run before
 * any play method, or the flag lookup hits a null reference.
 */
using UnityEngine;

public class GUISound : MonoBehaviour {
	
	private GameDataManager DataManagerScript;
	public AudioSource audioSource;
	public AudioClip ReadyClip;
	public AudioClip GoClip;
	public AudioClip TimeOverClip;
	public AudioClip HintSubClip;
	public AudioClip BestScoreClip;
	public AudioClip BubbleDownClip;
	public AudioClip BubbleDownManyClip;
	public AudioClip BubbleCancelClip;
	public AudioClip UIButtonClip;
	public AudioClip UIPurchaseClip;
	public AudioClip UIItemSelectClip;
	public AudioClip UIStartButtonClip;
	public AudioClip UrchinBoomClip;
	public AudioClip UrchinStartClip;
	public AudioClip ResultPopupClip;
	public AudioClip ItemInClip;
	public AudioClip ItemOutClip;
	public AudioClip TwoReleaseClip;
	public AudioClip ThreeReleaseClip;
	public AudioClip FourReleaseClip;
	public AudioClip FeverReleaseClip;
	public AudioClip WrongClip;
	
	// Use this for initialization
	void Start () {
		
		// The object is found by name. If no object has that name, Find returns null and the
		// GetComponent call below throws.
		GameObject DataManager = GameObject.Find("GameDataManager");
		
		DataManagerScript = DataManager.GetComponent<GameDataManager>();	
	}
	

	
	public void InGameReadySound()
	{
		// The gate returns before touching the source, so with effects off the previous clip stays
		// assigned but nothing new plays.
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = ReadyClip;
		audioSource.Play();
		
	}
	
	public void InGameGoSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = GoClip;
		audioSource.Play();		
	}
	
	public void InGameTimeOverSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = TimeOverClip;
		audioSource.Play();			
	}
	
	public void ResultPopupSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = ResultPopupClip;
		audioSource.Play();				
	}
	
	public void UIButtonSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = UIButtonClip;
		audioSource.Play();				
	}
	
	public void UIPurchaseSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = UIPurchaseClip;
		audioSource.Play();			
	}
	
	public void UIItemSelectSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = UIItemSelectClip;
		audioSource.Play();				
	}
	
	public void UIStartButtonSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = UIStartButtonClip;
		audioSource.Play();					
	}
	
	/// <summary>
	/// bMany only selects between the two drop clips; both paths share the single Play call below.
	/// </summary>
	public void InGameBubbleDownSound(bool bMany)
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		if(bMany)
			audioSource.clip = BubbleDownManyClip;
		else
			audioSource.clip = BubbleDownClip;
		
		audioSource.Play();	
	}
	
	public void InGameBubbleCancelSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = BubbleCancelClip;
		audioSource.Play();			
	}
	
	public void UrchinBoomSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = UrchinBoomClip;
		audioSource.Play();		
	}
	
	public void UrchinStartSound()
	{
		if(!DataManagerScript.FX_Play)
			return;		
		
		audioSource.clip = UrchinStartClip;
		audioSource.Play();				
	}

	public void ItemInSound()
	{
		if(!DataManagerScript.FX_Play)
			return;		
		
		audioSource.clip = ItemInClip;
		audioSource.Play();				
	}
	
	public void ItemOutSound()
	{
		if(!DataManagerScript.FX_Play)
			return;		
		
		audioSource.clip = ItemOutClip;
		audioSource.Play();					
	}
	
	/// <summary>
	/// Picks a clear sound from two inputs: the fever flag takes priority over the count.
	/// </summary>
	public void ReleaseSound(bool bFever, int nCount)
	{
		if(!DataManagerScript.FX_Play)
			return;		
		
		// In fever the count is ignored, so any nCount plays the fever clip.
		if(bFever)
		{
			audioSource.clip = FeverReleaseClip;
			audioSource.Play();			
		}
		else
		{
			// The count picks the clip: 2 plays the two clip and 3 the three clip. Every other
			// value, including 1, 4 or 10, falls to the default and plays the four clip.
			switch(nCount)
			{
				case 2: { audioSource.clip = TwoReleaseClip; } break;
				case 3: { audioSource.clip = ThreeReleaseClip; } break;
				default : { audioSource.clip = FourReleaseClip; } break;
				
			}	
			
			// One Play call serves all three switch branches, because each branch only assigns the
			// clip.
			audioSource.Play();
		}
	}
	
	public void WrongSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = WrongClip;
		audioSource.Play();					
	}
	
	
	public void HintSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = HintSubClip;
		audioSource.Play();
		
	}
	
	public void BestScoreSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = BestScoreClip;
		audioSource.Play();		
	}	
}
