/*
 * Plays the remaining-time warning on its own AudioSource, either once or on loop.
 * LeftTimeStopSound clears the loop flag and stops playback. Playing is gated on FX_Play from the
 * GameDataManager found in Start.
 */
using UnityEngine;

public class GUISubSound : MonoBehaviour {
	
	private GameDataManager DataManagerScript;
	public AudioSource audioSource;
	public AudioClip LeftTimeClip;
	public AudioClip LeftTimeLoopClip;

	// Use this for initialization
	void Start () {
		
		GameObject DataManager = GameObject.Find("GameDataManager");
		
		DataManagerScript = DataManager.GetComponent<GameDataManager>();	
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	public void LeftTimeStopSound()
	{
		// Stopping ignores FX_Play, so a loop started before effects were turned off can still be
		// ended.
		audioSource.loop = false;
		audioSource.Stop();	
	}
	
	public void LeftTimeSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		// The loop flag is cleared here because LeftTimeLoopSound may have left it set on this
		// same source.
		audioSource.loop = false;
		audioSource.clip = LeftTimeClip;
		audioSource.Play();			
	}
	
	public void LeftTimeLoopSound()
	{
		if(!DataManagerScript.FX_Play)
			return;
		
		audioSource.loop = true;
		audioSource.clip = LeftTimeLoopClip;
		audioSource.Play();				
	}
	
}
