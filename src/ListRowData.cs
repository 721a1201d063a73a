/*
 * Each struct pairs a friend or score table record with its list row ID and position.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;



public struct InviteFriendData
{
    public UserFriendTable FriendTable;
	public int nListID;
	public Vector3 ListPos;
}

public struct RankObjectData
{
	public stUserScoreTable ScoreTable;
	public int nListID;
	public Vector3 ListPos;
}
