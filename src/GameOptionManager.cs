using UnityEngine;

/// <summary>
/// Option flags hidden from the Inspector. The sound components read GameDataManager.FX_Play, not
/// this.
/// </summary>
public class GameOptionManager : MonoBehaviour {
	
	[HideInInspector]
	public bool BGM_Play;
	[HideInInspector]
	public bool FX_Play;
	[HideInInspector]
	public bool Vibration;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
