using System;
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>The start menu's shops and pages, run by typed lines as a player would.</summary>
[Collection("game")]
public class MenuTests
{
	/// <summary>A returning player with that much rubies and gold, on the start menu.</summary>
	internal static GameSession Player(int cash, int gold)
	{
		var game = new GameSession();
		// The insert and LAST_INSERT_ID are one command, so the id is this row's; the score row
		// below is keyed to it.
		object id = ConnectTests.Db("INSERT INTO BP_UserBaseTableInfo (userName, UniqueName, TotalCash, TotalGold) VALUES ('GuestPlayer', @p0, @p1, @p2); SELECT LAST_INSERT_ID()", game.DeviceId, cash, gold);
		ConnectTests.Db("INSERT INTO BP_ScoreTableInfo (UserID, UniqueName, userNickName) VALUES (@p0, @p1, 'GuestPlayer')", id, game.DeviceId);
		game.ToStartMenu();
		return game;
	}

	/// <summary>
	/// The column name goes into the SQL text as it stands; only the row is chosen by parameter.
	/// </summary>
	internal static object User(GameSession game, string column)
	{
		return ConnectTests.Db("SELECT " + column + " FROM BP_UserBaseTableInfo WHERE UniqueName = @p0", game.DeviceId);
	}

	internal static void Shows(GameSession game, string text)
	{
		// The lock keeps lines added during the search from changing the list mid-search.
		game.Until(() => { lock (game.Log) return game.Log.Exists(line => line.Contains(text)); }, 10);
	}

	[Fact]
	public void GoldShopTradesRubiesForGold()
	{
		var game = Player(3, 0);
		game.Type("StartMenuGUI OnBuyGoldClick");
		// Trade 1 costs one ruby for 1000 gold: 3 rubies become 2.
		game.Type("GoldBuyGUI OnGoldBuyClick1");
		game.Type("MessagePopupGUI OnMessageYesClick");
		Shows(game, "코인을 구매하였습니다.");
		Assert.Equal(2, User(game, "TotalCash"));
		Assert.Equal(1000, User(game, "TotalGold"));
	}

	[Fact]
	public void GoldShopWithoutRubiesSaysSoAndBuysNothing()
	{
		var game = Player(0, 0);
		game.Type("StartMenuGUI OnBuyGoldClick");
		game.Type("GoldBuyGUI OnGoldBuyClick1");
		game.Type("MessagePopupGUI OnMessageYesClick");
		Shows(game, "루비가 부족합니다. 루비 구매 창으로 이동하시겠습니까?");
		// Gives a purchase, had one been made, a second to reach the database before the checks.
		game.Type("wait 1");
		Assert.Equal(0, User(game, "TotalGold"));
		Assert.Equal(0, User(game, "TotalCash"));
	}

	[Fact]
	public void HeartShopTradesRubiesForHearts()
	{
		var game = Player(1, 0);
		game.Type("StartRankGUI OnCoinBuyClick");
		// Trade 1 takes the one ruby, and the hearts end at 10.
		game.Type("StartCoinBuyGUI OnCoinBuyClick1");
		game.Type("MessagePopupGUI OnMessageYesClick");
		Shows(game, "버거를 구매하였습니다.");
		Assert.Equal(0, User(game, "TotalCash"));
		Assert.Equal(10, User(game, "TotalHeart"));
	}

	[Fact]
	public void RubyShopIsRefusedByUnpaidBillingAndTheGameSaysSo()
	{
		var game = Player(0, 0);
		game.Type("StartMenuGUI OnBuyCashClick");
		game.Type("CashBuyGUI OnCashBuyClick1");
		// The billing answers that the purchase was cancelled, so no rubies are added.
		Shows(game, "ShowDefaultPopup(사용자 요청에 의해 구매를 취소했습니다.)");
		Assert.Equal(0, User(game, "TotalCash"));
	}

	[Fact]
	public void UpgradeSpendsGoldAndWeekPassIsSavedOnlyWhenThePhoneAnswersPaid()
	{
		var game = Player(0, 1000);
		game.Type("StartMenuGUI OnUpgradeClick");
		game.Type("UpgradeGUI OnUpgradeClick1");
		// 1000 gold buys ten fever upgrades and leaves nothing.
		game.Until(() => Convert.ToInt32(User(game, "FeverUpgradeCount")) == 10, 10);
		Assert.Equal(0, User(game, "TotalGold"));

		// The phone answers unpaid, and a typed paid answer is refused; only the test's own call pays.
		game.Type("UpgradeGUI OnWeekFreePassClick");
		Shows(game, "결제 요청을 처리할 수 없습니다. 잠시 후 다시 시도해 주세요.");
		game.Type("JavaManager OnPhrchaseCompleteSendMessage 0901206961");
		game.Type("wait 1");
		Assert.Equal(0L, User(game, "LeftWeekFreepassTime"));
		// Called on the script directly, not typed.
		GameSession.Script<JavaManager>("JavaManager").OnPhrchaseCompleteSendMessage("0901206961");
		Shows(game, "일주일 무제한 이용권을 구매하였습니다.");
		Assert.NotEqual(0L, User(game, "LeftWeekFreepassTime"));
	}

	[Fact]
	public void ItemChosenBeforeAGameIsPaidInGoldWhenTheGameStarts()
	{
		var game = Player(0, 500);
		game.Type("StartRankGUI OnStartGameClick");
		game.Type("ItemSelectGUI OnItemFeverClick");
		game.Type("StartRankGUI OnStartGameClick");
		// The fever item is paid when the round starts: 500 - 150 = 350.
		game.Until(() => Convert.ToInt32(User(game, "TotalGold")) == 350, 10);
		Assert.Equal(4, User(game, "TotalHeart"));
		Assert.Equal(1, User(game, "PlayGameCount"));
	}

	[Fact]
	public void HelpShowsItsPagesBeforeTheFirstGameAndClosesIntoTheGame()
	{
		var game = Player(0, 0);
		game.Type("StartRankGUI OnStartGameClick");
		game.Type("StartRankGUI OnStartGameClick");
		// Before a first round, help opens on help01 and the scene is paused.
		game.Until(() => GameSession.Script<UISprite>("MainHelpSprite").spriteName == "help01", 10);
		Assert.Equal(MainRoot.SceneEventChangeReason.PauseGameMenuScene, GameSession.Root.MainSceneEventReason);
		// Three forward and one back land on page 2, shown as help02.
		foreach (string click in new[] { "OnNextClick", "OnNextClick", "OnNextClick", "OnPrevClick" })
			game.Type("MainHelpGUI " + click);
		Assert.Equal("help02", GameSession.Script<UISprite>("MainHelpSprite").spriteName);
		UISprite marker = GameSession.Script<UISprite>("MainHelpPage1");
		Assert.True(marker.enabled && marker.spriteName == "help_inpage");
		game.Type("MainHelpGUI OnHelpClose");
		Assert.Equal(MainRoot.SceneEventChangeReason.MainGameScene, GameSession.Root.MainSceneEventReason);
		Assert.Contains("<HELP>0</HELP>", File.ReadAllText(Path.Combine(game.DataPath, "Compass_BPdataScript.xml")));
	}

	[Fact]
	public void HeartsGrownWhileAwayKeepTheTimeAlreadyWaitedTowardTheNextHeart()
	{
		var game = new GameSession();
		// 150 seconds ago: one heart at two minutes, with 30 seconds left over.
		long since = DateTime.Now.AddSeconds(-150).ToBinary();
		object id = ConnectTests.Db("INSERT INTO BP_UserBaseTableInfo (userName, UniqueName, TotalHeart, LeftHeartTime) VALUES ('GuestPlayer', @p0, 2, @p1); SELECT LAST_INSERT_ID()", game.DeviceId, since);
		ConnectTests.Db("INSERT INTO BP_ScoreTableInfo (UserID, UniqueName, userNickName) VALUES (@p0, @p1, 'GuestPlayer')", id, game.DeviceId);
		game.ToStartMenu();
		// A heart comes every two minutes: the 30 seconds past the last one count toward the next.
		game.Until(() => Convert.ToInt32(User(game, "TotalHeart")) == 3, 10);
		// The stored time moves forward by one 120 s interval, not to now, so the 30 s carry over.
		// One second of slack is allowed.
		Assert.InRange((DateTime.FromBinary(Convert.ToInt64(User(game, "LeftHeartTime"))) - DateTime.FromBinary(since)).TotalSeconds, 120, 121);

		// The same growth runs on resume, reading strLeftHeartTime from memory rather than the
		// database.
		since = DateTime.Now.AddSeconds(-150).ToBinary();
		GameSession.Root.strLeftHeartTime = since.ToString();
		// false means the app is resuming, not pausing.
		GameObject.Find("StartRankGUI").SendMessage("OnApplicationPause", false);
		// The 3 hearts from before, plus one.
		Assert.Equal(4, GameSession.Root.TotalHeart);
		Assert.InRange((DateTime.FromBinary(Convert.ToInt64(GameSession.Root.strLeftHeartTime)) - DateTime.FromBinary(since)).TotalSeconds, 120, 121);
	}

	[Fact]
	public void NoticeShowsItsTextEachTimeItOpens()
	{
		var game = Player(0, 0);
		GameSession.Root.strNoticeInfo = "공지";
		// Opened twice so that reopening must show the text too.
		for (int open = 0; open < 2; open++)
		{
			game.Type("NoticeGUI SetNoticePage");
			game.Type("wait 0.5");
			Assert.True(GameSession.Script<UILabel>("NoticeInfoLabel").enabled);
			// A scale of 1 means the popup is fully open after half a second.
			Assert.Equal(1f, GameObject.Find("NoticePopupObject").transform.localScale.x);
			game.Type("NoticeGUI OnNoticeClick");
			game.Type("wait 0.5");
		}
	}

	[Fact]
	public void OptionsSaveMusicAndEffectsInTheOptionFile()
	{
		var game = Player(0, 0);
		game.Type("StartMenuGUI OnOptionClick");
		game.Type("OptionGUI OnBgmClick");
		game.Type("OptionGUI OnFxClick");
		var xml = new XmlDocument();
		xml.Load(Path.Combine(game.DataPath, "Compass_BPdataScript.xml"));
		// One click each turns music and effects off, stored as 0.
		Assert.Equal("0", xml.SelectSingleNode("/root/GameOption/BGM").InnerText);
		Assert.Equal("0", xml.SelectSingleNode("/root/GameOption/FX").InnerText);
		Assert.Equal("option_checkbox", GameSession.Script<UISprite>("BgmCheckSprite").spriteName);
	}

	[Fact]
	public void GameInfoTakesThePlaceOfTheRankList()
	{
		var game = Player(0, 0);
		game.Type("StartMenuGUI OnGameInfoClick");
		game.Type("GameInfoGUI OnPopupClose");
		// While game info is open the rank rows are gone. Closing the rank page brings them back.
		Assert.Null(GameConsole.Resolve("UserRankRow(Clone)"));
		game.Type("StartRankGUI OnMainRankClose");
		game.Until(() => GameConsole.Resolve("UserRankRow(Clone)") != null, 5);
	}

	[Fact]
	public void TodaysMissionShowsTheRewardAndTheTimeLeftOfTodaysMission()
	{
		var game = Player(0, 0);
		game.Type("StartMenuGUI OnMissionClick");
		game.Type("BugerpangGUIManager OpenMissionPopup");
		// Twelve rewards, one per day in turn.
		int[] rewards = { 400, 500, 150, 400, 950, 100, 350, 250, 600, 350, 700, 800 };
		// Whole days since a fixed start, taken modulo 12, pick today's reward.
		int day = (DateTime.Now - new DateTime(2013, 3, 9)).Days % 12;
		Assert.EndsWith("(보상 " + rewards[day] + "코인)", GameSession.Script<UILabel>("MissionPopupLabel").text);
		string left = GameSession.Script<UILabel>("MissionLeftTimeLabel").text;
		game.Type("wait 2");
		// The time left counts down, so it changes within two seconds.
		Assert.NotEqual(left, GameSession.Script<UILabel>("MissionLeftTimeLabel").text);
	}

	[Fact]
	public void ReachingLevelThreeAsksForAReviewThatPaysGold()
	{
		var game = new GameSession();
		// Level 2 with 200 exp; one round is expected to reach level 3.
		object id = ConnectTests.Db("INSERT INTO BP_UserBaseTableInfo (userName, UniqueName, CurrentLevel, CurrentExp) VALUES ('GuestPlayer', @p0, 2, 200); SELECT LAST_INSERT_ID()", game.DeviceId);
		ConnectTests.Db("INSERT INTO BP_ScoreTableInfo (UserID, UniqueName, userNickName) VALUES (@p0, @p1, 'GuestPlayer')", id, game.DeviceId);
		game.ToStartMenu();
		game.Type("StartRankGUI OnStartGameClick");
		game.Type("StartRankGUI OnStartGameClick");
		game.Until(() => GameSession.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.PauseGameMenuScene, 10);
		game.Type("MainHelpGUI OnHelpClose");
		// The round runs at the default length, so up to 120 seconds is allowed for it to end.
		game.Until(() => GameSession.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene, 120);
		game.Until(() => Convert.ToInt32(User(game, "CurrentLevel")) == 3, 10);
		game.Type("wait 3");
		game.Type("StartRankGUI OnResultCloseClick");
		game.Type("StartRankGUI OnMainRankClose");
		Shows(game, "게임 리뷰를 남겨주시면 2000 코인을 드립니다. 리뷰를 작성하시겠습니까?");
		game.Type("MessagePopupGUI OnMessageYesClick");
		Shows(game, "소중한 의견 감사합니다. 2000 코인이 지급되었습니다.");
		Assert.Equal(1, User(game, "GameReview"));
		// The review's 2000 gold is the only gold this player has, starting from 0.
		Assert.Equal(2000, User(game, "TotalGold"));
	}

	[Fact]
	public void LastWeekShowsLastWeeksScores()
	{
		var game = new GameSession();
		object id = ConnectTests.Db("INSERT INTO BP_UserBaseTableInfo (userName, UniqueName) VALUES ('GuestPlayer', @p0); SELECT LAST_INSERT_ID()", game.DeviceId);
		// 2147483000 is near int.MaxValue (2147483647), so the label must carry a large score with
		// separators.
		ConnectTests.Db("INSERT INTO BP_ScoreTableInfo (UserID, UniqueName, userNickName, LastWeekScore) VALUES (@p0, @p1, 'Weekly', 2147483000)", id, game.DeviceId);
		game.ToStartMenu();
		game.Type("BugerpangGUIManager OpenLastWeekPopup");
		Shows(game, "UserScoreLabel: 2,147,483,000");

		// Only the tab shown is on.
		game.Type("LastWeekGUI OnRankFriendClick");
		Assert.Equal("allrank_tab", GameSession.Script<UISprite>("LastWeekAllSprite").spriteName);
		game.Type("LastWeekGUI OnRankAllClick");
		Assert.Equal("friendrank_tab", GameSession.Script<UISprite>("LastWeekFriendSprite").spriteName);
	}
}
