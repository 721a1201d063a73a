/*
 * Holds the friend list used for invites, keyed by UserMDN, and downloads each friend's picture.
 * SetFriendState parses a server result with MSWResultParser and turns each record into a
 * UserFriendTable, converting Y flags to true. It keeps the first entry per UserMDN, then tells
 * the add-friend GUI to rebuild its list. SetUserImage starts one download coroutine per entry; a
 * finished download pushes its texture into the linked row when one is attached. Awake must find
 * the MainRoot and AddFriendGUI objects before any of this runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using System.Security.Cryptography;

[System.Serializable]
public class UserFriendTable{
	public UserFriendTable(){}
	
	public UIUserFriend UIUserFriendScript;
	
	public string UserID;
	public string UserMDN;
	public string userName;
	public string UserImageUrl;
	public bool bInvitation;
	public bool bInvited;
	public Texture2D UserImageTexture;
	
	public IEnumerator SetUserTexture()
	{
		// Skips the download when a texture already exists or the URL has 10 characters or fewer,
		// so repeat calls after a finished download fetch nothing.
		if(UserImageTexture == null && UserImageUrl.Length > 10)
		{
			WWW wwwRequest = new WWW(UserImageUrl);
			yield return wwwRequest;
	        if(wwwRequest.isDone)
			{
				UserImageTexture = wwwRequest.texture;
				// When no row is linked yet, UIUserFriend.Start picks up the stored texture later
				// by checking UserImageTexture itself.
				if(UIUserFriendScript != null)
				{
					UIUserFriendScript.SetTextureImage();
				}
			}
		}
	}
	
	/// <summary>
	/// Only unlinks the row; the texture and other fields stay on the entry.
	/// </summary>
	public void Release()
	{
		UIUserFriendScript = null;
	}
}

public class UserFriendTableScript : MonoBehaviour {

	private MainRoot MainRootScript;
	private UIAddFriend UIAddFriendScript;
	public string inviteFriendID = string.Empty;
	public string inviteFriendMdn = string.Empty;
	
	public Dictionary<string,UserFriendTable> dicFriendTableList = new Dictionary<string , UserFriendTable>();
	
	void Awake()
	{
		GameObject goMainRoot = GameObject.Find("MainRoot");
		MainRootScript = goMainRoot.GetComponent<MainRoot>();
		
		GameObject goGUI = GameObject.Find("AddFriendGUI");
		UIAddFriendScript = goGUI.GetComponent<UIAddFriend>();
	}
	
	public void Release()
	{
		// Each entry is unlinked from its row before the dictionary is emptied.
		if(dicFriendTableList.Count > 0)
		{
			foreach (KeyValuePair<string, UserFriendTable> kvp in dicFriendTableList)
			{
				kvp.Value.Release();
			}
		}
		
		dicFriendTableList.Clear();
	}
	
	public void SetUserImage()
	{
		if(dicFriendTableList.Count > 0)
		{
			foreach (KeyValuePair<string, UserFriendTable> kvp in dicFriendTableList)
			{
				StartCoroutine(kvp.Value.SetUserTexture());
			}
		}
	}
	

	public void SetFriendState(string message)
	{		
		MSWResultParser mswResult = new MSWResultParser(message);
		MSWRecordSet recordSet = mswResult.RecordSet;
		
		while(recordSet.Read())
		{
			string UserID = recordSet.Fields["id"].ToString();
			
			UserFriendTable FriendTable = new UserFriendTable();
			FriendTable.UserID = UserID;
			FriendTable.userName = recordSet.Fields["name"].ToString();
			FriendTable.UserMDN = recordSet.Fields["mdn"].ToString();
			FriendTable.UserImageUrl = recordSet.Fields["imageUrl"].ToString();
			string bInvitation = recordSet.Fields["Invitation"].ToString();
			// Any value other than exactly Y, including an empty string, becomes false.
			if(bInvitation == "Y")
			{
				FriendTable.bInvitation = true;	
			}
			else
			{
				FriendTable.bInvitation = false;				
			}
			string bInvited = recordSet.Fields["invited"].ToString();
			if(bInvited == "Y")
			{
				FriendTable.bInvited = true;
			}
			else
			{
				FriendTable.bInvited = false;	
			}				
			
			// A duplicate UserMDN keeps the first record. Entries from earlier calls also remain,
			// since the dictionary is not cleared here.
			if(dicFriendTableList.ContainsKey(FriendTable.UserMDN) == false)
			{
				dicFriendTableList.Add(FriendTable.UserMDN , FriendTable);
			}
		}
		
		UIAddFriendScript.SetFriendList();
	}
	
}
