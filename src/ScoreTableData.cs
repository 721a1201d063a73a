/*
 * Holds serializable records for a leaderboard row and for score-tuning values, plus two comparers
 * that put rows in descending order by total or last-week score. A row's SetUserTexture coroutine
 * downloads the image at userImageURL once, keeps it, and tells the linked rank widget to show it.
 * Release then clears that widget link.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class stUserScoreTable{
	public UIUserRank UIUserRankScript;
	
	public int UserID;
	public string userName = "GuestPlayer";
	public string userNickName = "GuestPlayer";
	public string userAccountID = string.Empty;
	public int TotalScore;
	public int LastWeekScore;
	public int userExp;
	public int userLevel;
	public bool bFriend;
	public string userImageURL = string.Empty;
	public Texture2D UserImageTexture;
	
	public string userMessageYn = string.Empty;
	public bool Invited;
	public string LeftInviteTime = string.Empty;
	public string UserMDN = string.Empty;
	
	public long AutoID;
	public string LeftGameTime = string.Empty;
	
	public IEnumerator SetUserTexture()
	{
		// Skips the download when a texture is already held or the URL has ten or fewer
		// characters, so an empty URL never starts a request.
		if(UserImageTexture == null && userImageURL.Length > 10)
		{
			WWW wwwRequest = new WWW(userImageURL);
			yield return wwwRequest;
			// If the download fails, the texture stays null and the widget is not told; the
			// request is disposed in both cases.
			if(wwwRequest.isDone && wwwRequest.error == null)
			{
				UserImageTexture = wwwRequest.texture;
				if(UIUserRankScript != null)
				{
					UIUserRankScript.SetTextureImage();
				}
			}
			wwwRequest.Dispose();
		}
	}
	
	public void Release()
	{
		UIUserRankScript = null;
	}
}

[System.Serializable]
public class GenericPuzzleData{
	public string PuzzleName;
	public int PuzzleScore;
}

[System.Serializable]
public class LevelExpData{
	public int LevelExp;
	public float PercentBonus;
}


[System.Serializable]
public class ComboScoreData{
	public int AddScore;
	public float MultiplyScore;
	public float ComboDealy;
}

[System.Serializable]
public class LinkScoreData{
	public int AddScore;
	public int BoomScore;
	public float MultiplyScore;
}

internal class UserScoreComparer: IComparer<stUserScoreTable>
{
	public int Compare(stUserScoreTable x,stUserScoreTable y)
	{
		// Comparing y to x gives descending order, so scores 300 and 100 sort as 300 first.
		// List.Sort is not stable, so rows with equal scores may come in any order.
		return (y.TotalScore.CompareTo(x.TotalScore));
	}
}

internal class UserLastScoreComparer: IComparer<stUserScoreTable>
{
	public int Compare(stUserScoreTable x,stUserScoreTable y)
	{
		// Uses the same descending order as above, keyed on LastWeekScore.
		return (y.LastWeekScore.CompareTo(x.LastWeekScore));
	}
}
