/*
 * Plays voice and effect clips through one shared AudioSource. Each public method swaps in its
 * clip and plays it, but only while the FX_Play flag on the scene's GameDataManager is set.
 * Because every method reads that flag through the reference Start resolves, Start must have run
 * before any of them is called.
 */
using UnityEngine;

public class GUIExtraSound : MonoBehaviour {
	
	
	private GameDataManager DataManagerScript;
	public AudioSource audioSource;
	public AudioClip StartFeverClip;
	public AudioClip HintVoiceClip;
	public AudioClip PerfectVoiceClip;
	public AudioClip BestScoreVoiceClip;
	public AudioClip ScoreVoiceClip;
	public AudioClip WrongVoiceClip;
	public AudioClip LevelUpVoiceClip;
	public AudioClip LastVoiceClip;
	public AudioClip LeftTimeVoiceClip;
	
	// Use this for initialization
	void Start () {
		
		// The object is found by name. If no object has that name, Find returns null and the
		// GetComponent call below throws.
		GameObject DataManager = GameObject.Find("GameDataManager");
		
		DataManagerScript = DataManager.GetComponent<GameDataManager>();	
	}
	

	
	public void StartFeverSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		// Only this method stops the source before swapping clips. A fever start therefore cuts
		// off whatever voice was still playing on it.
		audioSource.Stop();
		audioSource.clip = StartFeverClip;
		audioSource.Play();
	}
	
	public void HintVoiceSound()
	{
		// With effects off the call does nothing, and the clip already on the source is left in
		// place.
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = HintVoiceClip;
		audioSource.Play();
	}
	
	public void PerfectVoiceSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = PerfectVoiceClip;
		audioSource.Play();
	}
	
	public void BestScoreVoiceSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = BestScoreVoiceClip;
		audioSource.Play();		
	}
	
	public void ScoreVoiceSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = ScoreVoiceClip;
		audioSource.Play();
	}
	
	public void WrongVoiceSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = WrongVoiceClip;
		audioSource.Play();
	}
	
	public void LevelUpVoiceSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = LevelUpVoiceClip;
		audioSource.Play();
	}
	
	
	public void LastOrderVoiceSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = LastVoiceClip;
		audioSource.Play();		
	}
	
	public void LeftTimeVoiceSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.clip = LeftTimeVoiceClip;
		audioSource.Play();				
	}
}
