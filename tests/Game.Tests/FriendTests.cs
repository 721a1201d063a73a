/*
 * Covers the friend features of a player who signs in with a phone account. Start types the
 * phone's answers as JavaManager messages before the start menu loads, and Other and Count set and
 * read rows on the server through ConnectTests.Db. Shared setup is built in layers:
 * WithRankedFriend opens the friends' ranking with one ranked friend, and AskToSendAHeart
 * continues from it up to the request sent to the phone. Tests then type the phone's reply, or
 * hold it back, and check the printed lines, the mailbox rows and the player's totals on the
 * server.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Friends, hearts, gifts and the mailbox of a phone-account (game center) player.</summary>
[Collection("game")]
public class FriendTests
{
	/// <summary>Another player on the server, with a score row.</summary>
	static void Other(string account, string name, int score)
	{
		// The base row's new id is reused as the UserID of the score row.
		object id = ConnectTests.Db("INSERT INTO BP_UserBaseTableInfo (userName, UniqueName) VALUES (@p0, @p1); SELECT LAST_INSERT_ID()", name, account);
		ConnectTests.Db("INSERT INTO BP_ScoreTableInfo (UserID, UniqueName, userNickName, TotalScore) VALUES (@p0, @p1, @p2, @p3)", id, account, name, score);
	}

	/// <summary>
	/// Start-up of a phone-account player: the phone's answers to the loading's requests (account,
	/// ranked friends, friends to invite) are typed while the logo shows.
	/// </summary>
	static GameSession Start(string account, string name, string friends = "", string invites = "")
	{
		var game = new GameSession();
		// One frame runs before the first answer is typed, and then the answers go in the order
		// the loading asks for them. Both lists are wrapped in brackets, so an empty argument
		// sends an empty JSON array.
		game.Frame();
		game.Type("JavaManager StartGameMessage 1");
		game.Type("JavaManager UserInfoMessage [{\"nickName\":\"" + name + "\",\"userMDN\":\"010\",\"imageUrl\":\"\",\"messageYn\":\"Y\",\"accountID\":\"" + account + "\"}]");
		game.Type("JavaManager FriendRankMessage [" + friends + "]");
		game.Type("JavaManager FriendInviteListMessage [" + invites + "]");
		game.ToStartMenu();
		return game;
	}

	static string Friend(string account, string name)
	{
		// The account is sent as the friend's id, and it is the value that the ranking rows and
		// the server rows are matched on.
		return "{\"id\":\"" + account + "\",\"name\":\"" + name + "\",\"mdn\":\"011\",\"imageUrl\":\"\",\"messageYn\":\"Y\"}";
	}

	/// <summary>The typed name of the ranking row of that account.</summary>
	static string RowOf(string account)
	{
		// Only an active row counts. The method returns null until the row is shown, so callers
		// can poll it with Until.
		foreach (GameObject go in Engine.Objects)
		{
			UIUserRank row = go.GetComponent<UIUserRank>();
			if (row != null && go.activeInHierarchy && row.UserScoreInfo.userAccountID == account)
				return GameConsole.NameOf(go);
		}
		return null;
	}

	static object Count(string where, params object[] values)
	{
		// where is pasted into the SQL as given, and its values bind as @p0 upward. COUNT comes
		// back as a long, which is why the assertions compare with 1L and 0L.
		return ConnectTests.Db("SELECT COUNT(*) FROM BP_InviteFriendTableInfo WHERE " + where, values);
	}

	static string Id()
	{
		// A fresh account per call keeps rows left by earlier runs from matching this test's
		// queries.
		return "acc-" + Guid.NewGuid().ToString("N").Substring(0, 10);
	}

	/// <summary>Kim on the start menu, showing the friends' ranking with the ranked friend Lee.</summary>
	static GameSession WithRankedFriend(string me, string friend)
	{
		// The friend's score row exists before start-up so that the friend appears in the friends'
		// ranking.
		Other(friend, "Lee", 1000);
		var game = Start(me, "Kim", Friend(friend, "Lee"));
		game.Type("StartRankGUI OnRankFriendClick");
		game.Until(() => RowOf(friend) != null, 5);
		return game;
	}

	/// <summary>Kim, with the ranked friend Lee, asks the phone to send Lee a heart.</summary>
	static GameSession AskToSendAHeart(string me, string friend)
	{
		var game = WithRankedFriend(me, friend);
		game.Type(RowOf(friend) + " OnInviteClick");
		MenuTests.Shows(game, "Lee님에게 버거를 보내시겠습니까?");
		game.Type("MessagePopupGUI OnMessageYesClick");
		// The printed request carries the friend's account and the number given by Friend.
		MenuTests.Shows(game, "SetSendMessageFriend(" + friend + ", 011, 버거배달 왔어요~!)");
		return game;
	}

	[Fact]
	public void HeartSentToARankedFriendArrivesInTheFriendsMailbox()
	{
		string me = Id(), friend = Id();
		var game = AskToSendAHeart(me, friend);
		// Typing the phone's confirmation is what lets the game send the heart to the server.
		game.Type("JavaManager SendFriendMessage " + friend);
		MenuTests.Shows(game, "친구에게 버거 1개를 선물하였습니다.");
		// One send leaves two rows: the sender's own record with Invited 0, and a row in the
		// friend's mailbox with Invited 1.
		Assert.Equal(1L, Count("UniqueName = @p0 AND SendUniqueName = @p1 AND Invited = 0", me, friend));
		Assert.Equal(1L, Count("UniqueName = @p0 AND SendUniqueName = @p1 AND Invited = 1", friend, me));

		// The friend starts as a separate session and finds the heart in their own mailbox.
		var other = Start(friend, "Lee");
		other.Type("StartMenuGUI OnMailBoxClick");
		MenuTests.Shows(other, "heartMessageLabel: Kim님이 선물한 버거가 도착했습니다.");
	}

	[Fact]
	public void HeartLostOnTheWayToTheServerIsReportedAsNotSent()
	{
		string me = Id(), friend = Id();
		var game = AskToSendAHeart(me, friend);
		string proxy = Environment.GetEnvironmentVariable("http_proxy");
		// The proxy is pointed at port 9 on the local host so the request to the server fails. The
		// previous value is restored in finally, so later tests reach the fixture server again.
		Environment.SetEnvironmentVariable("http_proxy", "http://localhost:9");
		try
		{
			game.Type("JavaManager SendFriendMessage " + friend);
			MenuTests.Shows(game, "친구에게 메세지 전송을 할 수 없습니다.");
		}
		finally
		{
			Environment.SetEnvironmentVariable("http_proxy", proxy);
		}
	}

	[Fact]
	public void MailboxTakesOneHeartThenAllTheRest()
	{
		string me = Id();
		Other(me, "Park", 0);
		// Two mailbox rows: a heart with Invited 1 and, after the update below, a cash gift with
		// Invited 2 and CashCount 1.
		ConnectTests.Db("INSERT INTO BP_InviteFriendTableInfo (UniqueName, SendUniqueName, Invited) VALUES (@p0, 'x', 1), (@p0, 'y', 2)", me);
		ConnectTests.Db("UPDATE BP_InviteFriendTableInfo SET CashCount = 1 WHERE UniqueName = @p0 AND Invited = 2", me);
		var game = Start(me, "Park");
		game.Type("StartMenuGUI OnMailBoxClick");
		MenuTests.Shows(game, "heartMessageLabel: x님이 선물한 버거가 도착했습니다.");
		// A CashCount of 1 is shown, and later credited, as 12 cash.
		MenuTests.Shows(game, "heartMessageLabel: y님이 12루비를 선물하였습니다.");
		game.Type("HeartMessageRow(Clone) OnMailboxAddHeart");
		MenuTests.Shows(game, "메세지함에서 버거 1개를 받았습니다.");
		// The taken heart's row is deleted on the server, so one row is left.
		game.Until(() => (long)Count("UniqueName = @p0", me) == 1, 5);
		Assert.Equal(6, ConnectTests.Db("SELECT TotalHeart FROM BP_UserBaseTableInfo WHERE UniqueName = @p0", me));

		game.Type("MessagePopupGUI OnMessageOkClick");
		// The all-take credits the remaining cash gift, leaving the mailbox empty and TotalCash at
		// 12.
		game.Type("StartRankGUI OnAllTakeClick");
		MenuTests.Shows(game, "메세지함에서 모든 메세지를 받았습니다.");
		Assert.Equal(0L, Count("UniqueName = @p0", me));
		Assert.Equal(12, ConnectTests.Db("SELECT TotalCash FROM BP_UserBaseTableInfo WHERE UniqueName = @p0", me));
	}

	[Fact]
	public void TwoHeartsTakenBeforeTheServerAnswersBothLeaveTheMailbox()
	{
		string me = Id();
		Other(me, "Park", 0);
		ConnectTests.Db("INSERT INTO BP_InviteFriendTableInfo (UniqueName, SendUniqueName, Invited) VALUES (@p0, 'x', 1), (@p0, 'y', 1)", me);
		var game = Start(me, "Park");
		game.Type("StartMenuGUI OnMailBoxClick");
		// Waits until the second row is on screen, so both clones can be resolved.
		MenuTests.Shows(game, "heartMessageLabel: y님이 선물한 버거가 도착했습니다.");
		MailboxAddHeart first = GameConsole.Resolve("HeartMessageRow(Clone)#1").GetComponent<MailboxAddHeart>();
		MailboxAddHeart second = GameConsole.Resolve("HeartMessageRow(Clone)#2").GetComponent<MailboxAddHeart>();
		// Both handlers are called with no frame between them, so the second take is made before
		// the server has answered the first.
		first.OnMailboxAddHeart();
		second.OnMailboxAddHeart();
		game.Until(() => (long)Count("UniqueName = @p0", me) == 0, 5);
		game.Type("wait 1");
		Assert.Null(GameConsole.Resolve("HeartMessageRow(Clone)"));
	}

	[Fact]
	public void CashGiftRefusedByThePhonesPaymentSaysSoAndSendsNothing()
	{
		string me = Id(), friend = Id();
		var game = WithRankedFriend(me, friend);
		game.Type(RowOf(friend) + " OnGiftClick");
		game.Type("GiftGUI OnCashGiftClick2");
		// No payment answer is typed after this request, and the failure message still follows
		// without any gift row reaching the friend.
		MenuTests.Shows(game, "SetPurchaseQuestion(0901213741, 5500)");
		MenuTests.Shows(game, "결제 요청을 처리할 수 없습니다. 잠시 후 다시 시도해 주세요.");
		Assert.Equal(0L, Count("UniqueName = @p0", friend));
	}

	[Fact]
	public void InvitingAPhoneFriendEarnsAHeart()
	{
		string me = Id();
		// One invitable friend, marked with Invitation Y and invited N.
		var game = Start(me, "Kim", "", "{\"id\":\"f1\",\"name\":\"Choi\",\"mdn\":\"012\",\"imageUrl\":\"\",\"Invitation\":\"Y\",\"invited\":\"N\"}");
		game.Type("StartMenuGUI OnAddFriendClick");
		game.Type("BugerpangGUIManager OpenAddFriendPopup");
		game.Type("InviteFriendRow(Clone) OnFriendInviteClick");
		MenuTests.Shows(game, "Choi님을 초대하고 버거를 받으시겠습니까?");
		game.Type("MessagePopupGUI OnMessageYesClick");
		MenuTests.Shows(game, "SetInviteTargetFriend(f1, 012)");
		// The phone's answer names the invited number, and the server then records the invite and
		// the heart.
		game.Type("JavaManager InviteFriendMessage 012");
		MenuTests.Shows(game, "친구를 초대하고 버거 1개를 받았습니다.");
		Assert.Equal(1, ConnectTests.Db("SELECT InviteCount FROM BP_UserBaseTableInfo WHERE UniqueName = @p0", me));
		Assert.Equal(6, ConnectTests.Db("SELECT TotalHeart FROM BP_UserBaseTableInfo WHERE UniqueName = @p0", me));
	}

	[Fact]
	public void PassingARankedFriendsScoreShowsTheRankChangeAfterTheResult()
	{
		string me = Id(), friend = Id();
		// The friend's low score of 100 lets one short round pass it.
		Other(friend, "Lee", 100);
		var game = Start(me, "Kim", Friend(friend, "Lee"));
		game.Type("wait 2");
		GameSession.Data.DefaultGameTime = 26;
		GameTests.StartGame(game);
		GameTests.PlayToTheResult(game);
		Assert.True(GameSession.Root.CurrentScore > 100);

		UIStartRank rank = GameSession.Script<UIStartRank>("StartRankGUI");
		game.Until(() => rank.bRankChanged, 10);
		// Read before closing, because a level-up adds a second result popup that also needs
		// closing before the rank change shows.
		bool levelUp = rank.bLevelUp;
		game.Type("StartRankGUI OnResultCloseClick");
		if (levelUp)
			game.Type("StartRankGUI OnResultCloseClick");
		// The popup's rows show the player above the passed friend; its shine blinks while it is open.
		UIRankChange popup = GameSession.Script<UIRankChange>("RankChangeGUI");
		// After the round, the player ranks first and the passed friend second.
		Assert.Equal((me, 1, friend, 2), (popup.strMyUserID, popup.nMyRank, popup.strFriendUserID, popup.nFriendRank));
		Func<string, string> name = row => GameObject.Find(row).transform.Find("UserNameLabel").GetComponent<UILabel>().text;
		Assert.Equal(("Kim", "Lee"), (name("RankChangeObject"), name("RankChangeObject2")));
		game.Type("wait 0.5");
		Assert.StartsWith("rank_back", GameSession.Script<UISprite>("RankShineSprite").spriteName);
	}

	[Fact]
	public void MyInfoTakesADefaultImageAndTheNameThePhoneAnswers()
	{
		var game = new GameSession();
		game.Frame();
		// Sent before the start menu, so this image list is already loaded by the time the profile
		// opens.
		game.Type("JavaManager ImageListMessage [{\"ImgId\":\"7\",\"ImgUrl\":\"http://img.example/face7.png\",\"ImgType\":\"1\"}]");
		game.ToStartMenu();
		game.Type("BugerpangGUIManager OpenMyInfoPopup");
		game.Type("MyInfoGUI OnDefaultImage0");
		// The default image is requested with the list's type 1 and id 7.
		MenuTests.Shows(game, "SetBasicImage(1, 7)");
		game.Type("MyInfoGUI OnProfileName");
		game.Type("MyInfoGUI OnNameModifyClick");
		MenuTests.Shows(game, "SetUserInfo(GuestPlayer)");
		// The phone answers with the new name, which the profile shows when it is opened again.
		game.Type("JavaManager CloseNamePopupMessage Park");
		game.Type("MyInfoGUI OnProfileClose");
		game.Type("BugerpangGUIManager OpenMyInfoPopup");
		Assert.Equal("Park", GameSession.Script<UILabel>("UserNameLabel").text);
	}
}
