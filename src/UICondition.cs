/*
 * Closes the condition popup on click, after clearing the ConditionPage flag and saving Condition
 * as 0 under /root/GameOption through MainRoot.ModifyXml.
 */
using UnityEngine;

public class UICondition : MonoBehaviour {
    MainRoot MainRootScript;
    GameGUIManager GUIManagerScript;
    GameDataManager DataManagerScript;
	// Use this for initialization
	void Start () {
        GameObject Root = GameObject.Find("MainRoot");
        MainRootScript = Root.GetComponent<MainRoot>();
        GameObject GUIObject = GameObject.Find("BugerpangGUIManager");
        GUIManagerScript = GUIObject.GetComponent<GameGUIManager>();
        GameObject DataManager = GameObject.Find("GameDataManager");
        DataManagerScript = DataManager.GetComponent<GameDataManager>();
    }
    public void OnConditionClick()
    {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        // The in-memory flag and the saved option are both cleared before the popup is destroyed.
        DataManagerScript.ConditionPage = false;
        MainRootScript.ModifyXml("/root/GameOption", "Condition", 0);
        GUIManagerScript.OnDestroyConditionPopup();
    }
}
