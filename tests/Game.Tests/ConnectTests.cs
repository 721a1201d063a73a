/*
 * Covers a player's connection to the server and how remote data is read. Db runs one
 * parameterised SQL statement against the database named in the environment and returns its scalar
 * result, and the tests use it both to check and to preset server rows. One test covers a new
 * player whose stored values come back on a second start, one a blocked player, and
 * RemoteDataTests checks how MSWResultParser turns response text into rows.
 */
using System.Collections.Generic;
using MySqlConnector;
using Xunit;

[Collection("game")]
public class ConnectTests
{
	public static object Db(string sql, params object[] values)
	{
		using (var connection = new MySqlConnection(GameServerHost.ConnectionStringFromEnvironment()))
		{
			connection.Open();
			using (var command = new MySqlCommand(sql, connection))
			{
				for (int i = 0; i < values.Length; i++)
					command.Parameters.AddWithValue("@p" + i, values[i]);
				return command.ExecuteScalar();
			}
		}
	}

	[Fact]
	public void NewPlayerIsCreatedShownOnTheStartMenuAndLoadedAgainOnTheNextStart()
	{
		// The other player is created first so it exists as a second ranked player.
		var other = new GameSession();
		other.ToStartMenu();

		var game = new GameSession();
		game.ToStartMenu();
		object userId = Db("SELECT UserID FROM BP_UserBaseTableInfo WHERE UniqueName = @p0", game.DeviceId);
		Assert.NotNull(userId);
		Assert.Equal(userId, Db("SELECT UserID FROM BP_ScoreTableInfo WHERE UniqueName = @p0", game.DeviceId));
		Assert.Equal(System.Convert.ToInt32(userId), GameSession.Root.UserID);
		// Presets values that the next start has to load from the server instead of from the local
		// data.
		Db("UPDATE BP_UserBaseTableInfo SET TotalGold = 1234, TotalCash = 56, TotalHeart = 3 WHERE UniqueName = @p0", game.DeviceId);
		// Both at the top of the weekly ranking, so both are in the first page that the menu shows.
		Db("UPDATE BP_ScoreTableInfo SET TotalScore = 2000000001 WHERE UniqueName = @p0", game.DeviceId);
		Db("UPDATE BP_ScoreTableInfo SET userNickName = 'Rival', TotalScore = 2000000000 WHERE UniqueName = @p0", other.DeviceId);
		// The finally block deletes both players' base rows even when StartAgain fails an
		// assertion.
		try
		{
			StartAgain(game);
		}
		finally
		{
			Db("DELETE FROM BP_UserBaseTableInfo WHERE UniqueName IN (@p0, @p1)", game.DeviceId, other.DeviceId);
		}
	}

	[Fact]
	public void BlockedPlayerGetsOnlyTheBlockedPopupWhoseOkClosesTheGame()
	{
		var game = new GameSession();
		// The blocked row exists before start-up, so the first load finds it. In this statement
		// pair, the SELECT returns the new id as the scalar.
		object id = Db("INSERT INTO BP_UserBaseTableInfo (userName, UniqueName, BlockUser, AttendanceCount) VALUES ('GuestPlayer', @p0, 1, 1); SELECT LAST_INSERT_ID()", game.DeviceId);
		Db("INSERT INTO BP_ScoreTableInfo (UserID, UniqueName, userNickName) VALUES (@p0, @p1, 'GuestPlayer')", id, game.DeviceId);
		game.ToStartMenu();
		MenuTests.Shows(game, "이용이 제한된 사용자입니다.");
		// Being blocked stops the start-up before any attendance text is set.
		Assert.True(string.IsNullOrEmpty(GameSession.Script<UILabel>("AttendanceCheckLabel").text));

		game.Type("MessagePopupGUI OnMessageOkClick");
		MenuTests.Shows(game, "SetExitGame()");
		Assert.True(UnityEngine.Engine.Exited);
	}

	/// <summary>
	/// Uses the same device id and data folder, the way a relaunch on the same device would, and
	/// waits for either gold formatting. The row count shows that the second start reused the
	/// player instead of creating another.
	/// </summary>
	static void StartAgain(GameSession game)
	{
		var again = new GameSession(game.DeviceId, game.DataPath);
		again.ToStartMenu();
		again.Until(() => GameSession.Script<UILabel>("GoldCountLabel").text == "1,234" || GameSession.Script<UILabel>("GoldCountLabel").text == "1234", 10);
		Assert.Equal(1L, Db("SELECT COUNT(*) FROM BP_UserBaseTableInfo WHERE UniqueName = @p0", game.DeviceId));
		Assert.Equal("56", GameSession.Script<UILabel>("CashCountLabel").text);
		Assert.Equal(3, GameSession.Root.TotalHeart);
		Assert.True(GameSession.Script<UISprite>("MainCoinSprite3").enabled);
		Assert.False(GameSession.Script<UISprite>("MainCoinSprite4").enabled);
		Assert.Contains(again.Log, line => line.Contains("Rival"));
	}
}

/// <summary>
/// Not in the game collection, because parsing needs neither the server nor a scene.
/// </summary>
public class RemoteDataTests
{
	[Fact]
	public void RowsAreReadInOrderByFieldNameAndAnythingElseReadsAsNoRows()
	{
		// The second row has no userNickName, so it reads as an empty string, which gives "8:".
		MSWRecordSet rows = new MSWResultParser("[{\"UserID\":\"7\",\"userNickName\":\"Kim\"},{\"UserID\":\"8\"}]").RecordSet;
		var seen = new List<string>();
		while (rows.Read())
			seen.Add(rows.Fields["UserID"] + ":" + rows.Fields["userNickName"]);
		Assert.Equal(new[] { "7:Kim", "8:" }, seen);
		Assert.Equal(7, System.Convert.ToInt32(new MSWResultParser("[{\"n\":\"7\"}]").RecordSet is MSWRecordSet r && r.Read() ? r.Fields["n"] : null));

		// Blank text, HTML and a JSON object that is not an array all produce a record set whose
		// first Read returns false.
		foreach (string text in new[] { "", "   ", "<html>error</html>", "{\"UserCount\":\"1\"}" })
			Assert.False(new MSWResultParser(text).RecordSet.Read());
	}
}
