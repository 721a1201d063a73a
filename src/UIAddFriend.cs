/*
 * Shows the friend list as a scrolling column of row objects, but creates rows only for a window
 * near the current scroll position rather than one per friend. SetFriendList first fills
 * TotalInviteFriendList with every friend and a precomputed slot position. SetAddFriendPage then
 * finds the parent object and creates the first 20 rows. While bLoading is set, Update shifts the
 * window as the drag panel scrolls. CurrentInviteFriendList maps each live row's index to its
 * object, and DestroyAddFriendPage releases and destroys them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAddFriend : MonoBehaviour {
    GameGUIManager GUIManagerScript;
    UserFriendTableScript FriendTableScript;

    GameObject InviteFriendObject;
    public GameObject InviteFriendPrefab;

    UIStartRank UIStartRankScript;

    /// <summary>
    /// Live rows, keyed by their index in TotalInviteFriendList; a key exists only while that row's
    /// object exists, which is what keeps a row from being created twice.
    /// </summary>
    Dictionary<int,GameObject> CurrentInviteFriendList = new Dictionary<int,GameObject>();
    /// <summary>
    /// Every friend in list order with its slot position, filled by SetFriendList and read by index
    /// whenever a row is built.
    /// </summary>
    List<InviteFriendData> TotalInviteFriendList = new List<InviteFriendData>();

    /// <summary>
    /// The 10-row block the window was last shifted to; 0 means rows 0–19 are live.
    /// </summary>
    int nCurrentListPos;

    /// <summary>
    /// Set by SetAddFriendPage and cleared by DestroyAddFriendPage; Update does nothing while it is
    /// false.
    /// </summary>
    public bool bLoading;

    /// <summary>
    /// Each named object must exist in the scene when Start runs, because its result is used
    /// without a null check.
    /// </summary>
    void Start() {
        GameObject GUIObject = GameObject.Find("BugerpangGUIManager");
        GUIManagerScript = GUIObject.GetComponent<GameGUIManager>();
        GameObject DataManager = GameObject.Find("GameDataManager");
        FriendTableScript = DataManager.GetComponent<UserFriendTableScript>();
        GameObject GUIStartRank = GameObject.Find("StartRankGUI");
        UIStartRankScript = GUIStartRank.GetComponent<UIStartRank>();
    }
	// Update is called once per frame
	void Update () {
        if(bLoading) {
            // The rank screen's drag panel may not be assigned yet, so scrolling is not tracked
            // until it is.
            if (UIStartRankScript.DragPanel == null) return;
            UpdateFriendList();
        }
    }
    void UpdateFriendList() {
        // Each 660 units of scroll is one block of 10 rows at 66 units per row, and the cast
        // truncates, so y 700 gives block 1 and y 1400 gives block 2.
        int nUpdatePos = (int)(UIStartRankScript.DragPanel.transform.localPosition.y / 660f);
        if (nUpdatePos != nCurrentListPos) {
            if (nUpdatePos < 0) return;
            // Only one block is shifted per frame, so after a large jump the window catches up one
            // step each following frame.
            if (nUpdatePos > nCurrentListPos) {
                nCurrentListPos++;
                // Moving down to block n creates rows 20+(n-1)*10 through 10 more and drops block
                // n-1 from the top; for example, moving to block 1 creates rows 20–29 and destroys
                // rows 0–9, leaving 10–29 live.
                int nListStart = 20 + (nCurrentListPos-1) * 10;
                int nListEnd = nListStart + 10;
                int nCurrentStart = (nCurrentListPos-1) * 10;
                int nCurrentEnd = nCurrentStart + 10;
                if (nCurrentStart < 0) nCurrentStart = 0;

                // Near the end of the list, creation stops at the count and nCurrentEnd of 0 makes
                // the removal loop run zero times, so the top rows are kept when there are no new
                // rows below.
                if(nListEnd > TotalInviteFriendList.Count) {
                    nListEnd = TotalInviteFriendList.Count;
                    nCurrentEnd = 0;
                }
                
                Vector3 objScale = new Vector3(1, 1, 1);
                for (int i = nListStart; i < nListEnd; i++) {
                    if (!CurrentInviteFriendList.ContainsKey(i)) {
                        Vector3 objPos = TotalInviteFriendList[i].ListPos;
                        GameObject InviteFriend = (GameObject)Instantiate(InviteFriendPrefab);
                        InviteFriend.transform.parent = InviteFriendObject.transform;
                        InviteFriend.transform.localScale = objScale;
                        InviteFriend.transform.localPosition = objPos;
                        UIUserFriend UIUserInviteFriendScript = InviteFriend.GetComponent<UIUserFriend>();
                        UIUserInviteFriendScript.nUserPos = i;
                        // Links the row script and the shared friend-table entry (keyed by
                        // UserMDN) in both directions; the entry must still be in
                        // dicFriendTableList or the indexer throws.
                        FriendTableScript.dicFriendTableList[TotalInviteFriendList[i].FriendTable.UserMDN].UIUserFriendScript = UIUserInviteFriendScript;
                        UIUserInviteFriendScript.UserFriendInfo = FriendTableScript.dicFriendTableList[TotalInviteFriendList[i].FriendTable.UserMDN];
                        CurrentInviteFriendList.Add(i, InviteFriend);
                    }
                }
                for (int i = nCurrentStart; i < nCurrentEnd; i++) {
                    if (CurrentInviteFriendList.ContainsKey(i)) {
                        UIUserFriend UIUserInviteFriendScript = CurrentInviteFriendList[i].GetComponent<UIUserFriend>();
                        // Release runs on the row script before its object is destroyed, the same
                        // order DestroyAddFriendPage uses.
                        UIUserInviteFriendScript.Release();
                        Destroy(CurrentInviteFriendList[i]);
                        CurrentInviteFriendList[i] = null;
                        CurrentInviteFriendList.Remove(i);
                    }
                }
            }
            else if (nUpdatePos < nCurrentListPos) {
                nCurrentListPos--;
                // Moving up to block n re-creates rows n*10 to n*10+9 and destroys rows 20+n*10
                // onward; for example, going from block 1 to 0 creates rows 0–9 and destroys rows
                // 20–29.
                int nListStart = nCurrentListPos * 10;
                int nListEnd = nListStart + 10;
                if (nListStart < 0) nListStart = 0;
                if (nListEnd > TotalInviteFriendList.Count) nListEnd = TotalInviteFriendList.Count;

                int nCurrentStart = 20 + nCurrentListPos * 10;
                int nCurrentEnd = nCurrentStart + 10;
                // Keys at or past the list count were never created, so ContainsKey simply skips
                // them.
                if (nCurrentStart > TotalInviteFriendList.Count) nCurrentStart = TotalInviteFriendList.Count;

                Vector3 objScale = new Vector3(1, 1, 1);
                for (int i = nListStart; i < nListEnd; i++) {
                    if (!CurrentInviteFriendList.ContainsKey(i)) {
                        Vector3 objPos = TotalInviteFriendList[i].ListPos;
                        GameObject InviteFriend = (GameObject)Instantiate(InviteFriendPrefab);
                        InviteFriend.transform.parent = InviteFriendObject.transform;
                        InviteFriend.transform.localScale = objScale;
                        InviteFriend.transform.localPosition = objPos;
                        UIUserFriend UIUserInviteFriendScript = InviteFriend.GetComponent<UIUserFriend>();
                        UIUserInviteFriendScript.nUserPos = i;
                        FriendTableScript.dicFriendTableList[TotalInviteFriendList[i].FriendTable.UserMDN].UIUserFriendScript = UIUserInviteFriendScript;
                        UIUserInviteFriendScript.UserFriendInfo = FriendTableScript.dicFriendTableList[TotalInviteFriendList[i].FriendTable.UserMDN];
                        CurrentInviteFriendList.Add(i, InviteFriend);
                    }
                }
                for (int i = nCurrentStart; i < nCurrentEnd; i++) {
                    if (CurrentInviteFriendList.ContainsKey(i)) {
                        UIUserFriend UIUserInviteFriendScript = CurrentInviteFriendList[i].GetComponent<UIUserFriend>();
                        UIUserInviteFriendScript.Release();
                        Destroy(CurrentInviteFriendList[i]);
                        CurrentInviteFriendList[i] = null;
                        CurrentInviteFriendList.Remove(i);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Releases and destroys every live row, then clears the map and bLoading so Update stops;
    /// TotalInviteFriendList itself is kept.
    /// </summary>
    public void DestroyAddFriendPage() {
        foreach (KeyValuePair<int, GameObject> InviteFriend in CurrentInviteFriendList) {
            GameObject UserInviteFriendObject = InviteFriend.Value;
            UIUserFriend UIUserInviteFriendScript = UserInviteFriendObject.GetComponent<UIUserFriend>();
            UIUserInviteFriendScript.Release();
            Destroy(UserInviteFriendObject);
            UserInviteFriendObject = null;
        }
        CurrentInviteFriendList.Clear();
        InviteFriendObject = null;
        bLoading = false;
    }
    /// <summary>
    /// Appends one entry per friend in dictionary enumeration order, each 66 units below the
    /// previous one and starting at y 175; for example, index 2 sits at 175 - 2*66 = 43. Existing
    /// entries are not cleared, and an empty table adds nothing.
    /// </summary>
    public void SetFriendList() {
        float offsetPosY = 175f;
        Vector3 objScale = new Vector3(1, 1, 1);
        int UserPos = 0;
        if (FriendTableScript.dicFriendTableList.Count > 0) {
            foreach (KeyValuePair<string, UserFriendTable> UserData in FriendTableScript.dicFriendTableList) {
                Vector3 objPos = new Vector3(0f, offsetPosY, 0f);
                InviteFriendData friendData = new InviteFriendData();
                friendData.nListID = UserPos;
                friendData.ListPos = objPos;
                friendData.FriendTable = UserData.Value;
                TotalInviteFriendList.Add(friendData);
                UserPos++;
                offsetPosY -= 66f;
            }
        }
    }
    /// <summary>
    /// Creates rows from index 0 up to at most 19, which is the two-block window UpdateFriendList
    /// assumes at position 0; InviteFriendObject must already be set as the parent.
    /// </summary>
    public void SetGUIFriendList() {
        Vector3 objScale = new Vector3(1, 1, 1);
        if (TotalInviteFriendList.Count > 0) {
            int UserCount = TotalInviteFriendList.Count;
            for (int i = 0; i < UserCount; i++) {
                Vector3 objPos = TotalInviteFriendList[i].ListPos;
                GameObject InviteFriend = (GameObject)Instantiate(InviteFriendPrefab);
                InviteFriend.transform.parent = InviteFriendObject.transform;
                InviteFriend.transform.localScale = objScale;
                InviteFriend.transform.localPosition = objPos;
                UIUserFriend UIUserInviteFriendScript = InviteFriend.GetComponent<UIUserFriend>();
                UIUserInviteFriendScript.nUserPos = i;
                FriendTableScript.dicFriendTableList[TotalInviteFriendList[i].FriendTable.UserMDN].UIUserFriendScript = UIUserInviteFriendScript;
                UIUserInviteFriendScript.UserFriendInfo = FriendTableScript.dicFriendTableList[TotalInviteFriendList[i].FriendTable.UserMDN];
                CurrentInviteFriendList.Add(i, InviteFriend);
                // The break after index 19 caps the initial rows at 20 however long the list is.
                if (i >= 19) break;
            }
        }
    }
    /// <summary>
    /// Must run after SetFriendList. It resets the window to block 0 and builds the initial rows
    /// before scroll tracking is enabled.
    /// </summary>
    public void SetAddFriendPage() {
        // Every row created later is parented under this object.
        InviteFriendObject = GameObject.Find("DragUIObject");
        nCurrentListPos = 0;
        CurrentInviteFriendList.Clear();
        SetGUIFriendList();
        bLoading = true;
    }
}
