using UnityEngine;

/// <summary>
/// Pre-game info screen; only the shared button sound is handled here.
/// </summary>
public class UIGameInfo : MonoBehaviour
{
    GameGUIManager GUIManagerScript;
    // Use this for initialization
    void Start()
    {
        // Root GameObject find and get component setting
        GameObject GUIManagerObject = GameObject.Find("BugerpangGUIManager");
        GUIManagerScript = GUIManagerObject.GetComponent<GameGUIManager>();
        
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Plays the button sound only; closing the popup is left to whatever else is wired to the same
    /// button.
    /// </summary>
    public void OnPopupClose()
    {
        // SoundPlay
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
    }
}
