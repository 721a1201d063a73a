/*
 * Keeps the mailbox entries keyed by InviteCountID and handles taking all received hearts at once.
 * GetAllTakeHeart builds a DELETE for every invite record of the current user whose Invited is 1
 * or more, shows a connect screen and posts the statement. When the request ends, the local
 * entries are released and the mailbox GUI is reset and rebuilt. The connect screen's busy flag is
 * then cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class UserMailboxTable{
	public MailboxAddHeart UIMailboxHeartScript;
	
	public long InviteCountID;
	public string UniqueName = string.Empty;
	public string SendUniqueName = string.Empty;
	public int GiftCashType;
	public int GiftCash;
	public int GiftGold;	
	public int GiftCoin;
	public int Invited;	
	public string LeftInviteTime = string.Empty;
	
	public void Release()
	{
		UIMailboxHeartScript = null;
	}
}

public class UserHeartMessageTableScript : MonoBehaviour {

	private MainRoot MainRootScript;
	private UIMailbox UIMailboxScript;
	private UIConnect UIConnectScript;
	
	
	public Dictionary<long,UserMailboxTable> dicMailboxTableList = new Dictionary<long , UserMailboxTable>();
	
	void Awake()
	{
		
		GameObject goMainRoot = GameObject.Find("MainRoot");
		MainRootScript = goMainRoot.GetComponent<MainRoot>();
		GameObject goMailbox = GameObject.Find("MailboxGUI");
		UIMailboxScript = goMailbox.GetComponent<UIMailbox>();
		
		
		GameObject goConnect = GameObject.Find("ConnectGUI");
		UIConnectScript = goConnect.GetComponent<UIConnect>();
	}
	
	public void Release()
	{
		if(dicMailboxTableList.Count > 0)
		{
			foreach (KeyValuePair<long, UserMailboxTable> kvp in dicMailboxTableList)
			{
				kvp.Value.Release();
			}
		}
		
		dicMailboxTableList.Clear();
	}
	
	/// <summary>
	/// Doubles backslashes, then single quotes, so the value a'b\ becomes a''b\\ inside the quoted
	/// literal; null is returned unchanged.
	/// </summary>
	private string EscapeQueryValue(string value)
	{
		if(value == null)
		{
			return value;
		}
		
		return value.Replace("\\", "\\\\").Replace("'", "''");
	}
	
	public void GetAllTakeHeart()
	{
		// Only records with Invited of 1 or more are deleted, and the connect screen is shown
		// before the request starts.
		string query = string.Format("DELETE FROM BP_InviteFriendTableInfo WHERE UniqueName='{0}' AND Invited>=1",EscapeQueryValue(MainRootScript.UniqueName));
		UIConnectScript.UpdateConnectPage(UIConnect.ConnectFlag.MailboxAllAddHeartSuccess);		
		StartCoroutine(SetAllSendMessageQuery(query));
	}
	
	public IEnumerator SetAllSendMessageQuery(string strQuery)
	{
		string RemoteScriptUrl = "http://www.gameserver.example/xe/BPGame/v10/selectupdatequerywrapper.php";
		WWWForm PostForm = new WWWForm();
		PostForm.AddField("mswtype","singlequery");
		PostForm.AddField("mswdatabase", "compass2012" );
		PostForm.AddField("mswstatement", strQuery );
		PostForm.AddField("mswdata", "n.d.");
		
		WWW wwwRequest = new WWW( RemoteScriptUrl, PostForm );
		yield return wwwRequest;

		// After the yield the request has finished, whether or not it succeeded, so the local list
		// is released and the mailbox rebuilt in both cases.
		if( wwwRequest.isDone)
		{
			Release();
			UIMailboxScript.SetHeartMessageRelease();
			UIMailboxScript.SetMailbox();
						
			UIConnectScript.isCalculating = false;
		}
		
	}
	
}
