/*
 * Sets up a "more games" button: on start it gives the background child sprite a fixed image and
 * hides the MoreGameSprite child. On click it plays the button sound and, only when MoreAdState is
 * 0, calls SetMoreGameAd2 on the current Android activity.
 */
using UnityEngine;

public class UIMoreGame : MonoBehaviour {
	GameDataManager DataManagerScript;			//Game Data

	// Use this for initialization
	void Start () {
		GameObject Object_DataManager = GameObject.Find("GameDataManager");
		DataManagerScript = Object_DataManager.GetComponent<GameDataManager>();		
		
		UISprite[] sprites = GetComponentsInChildren<UISprite>();
		for ( int i=0, imax=sprites.Length ; i < imax ; ++i)
		{
			// Either MoreAdState value gets the same sprite, resized to its pixel size.
			if( sprites[i].name == "MoreGameBackSprite" )
			{
				if( DataManagerScript.MoreAdState == 0 )
				{
					sprites[i].spriteName = "aqua_ad";
					sprites[i].MakePixelPerfect();
				}
				else
				{
					sprites[i].spriteName = "aqua_ad";					
					sprites[i].MakePixelPerfect();
				}
			}
			else if ( sprites[i].name == "MoreGameSprite")
			{
				sprites[i].enabled = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnMoreGameClick()
	{
		GameObject ObjGUISound = GameObject.Find("GUISound");
		GUISound	SoundScript = ObjGUISound.GetComponent<GUISound>();
		SoundScript.UIButtonSound();				

		// Other MoreAdState values make the click only play the sound.
		if( DataManagerScript.MoreAdState == 0 )
		{
       		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        	AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("SetMoreGameAd2");
		}
	}
}
