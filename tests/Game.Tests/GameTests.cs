using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>A whole game as a player plays it: typed clicks on the start menu, typed links on the board.</summary>
[Collection("game")]
public class GameTests
{
	static bool InGame
	{
		get { return GameSession.Root.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame; }
	}

	/// <summary>A connected player on the start menu, with the round shortened to this many seconds.</summary>
	static GameSession Player(int gameTime)
	{
		var game = new GameSession();
		game.ToStartMenu();
		game.Type("wait 2");
		Data.DefaultGameTime = gameTime;
		return game;
	}

	/// <summary>From the start menu into the round; the clicks are typed in the item select.</summary>
	internal static void StartGame(GameSession game, params string[] itemClicks)
	{
		game.Type("StartRankGUI OnStartGameClick");
		game.Type("wait 0.5");
		foreach (string click in itemClicks)
			game.Type(click);
		game.Type("StartRankGUI OnStartGameClick");
		game.Until(() => GameConsole.Resolve("Piece0") != null);
		game.Type("wait 1");
		game.Type("MainHelpGUI OnHelpClose");
		game.Until(() => InGame);
	}

	static void FillOrder(GameSession game)
	{
		game.Until(() => !Board.bDestroyRelease);
		game.Type("link " + string.Join(" ", Board.HintPuzzlePosIDList.ConvertAll(p => "Piece" + p)));
	}

	/// <summary>Fills orders until the round ends, then waits for the result on the start menu.</summary>
	internal static void PlayToTheResult(GameSession game)
	{
		while (InGame || GameSession.Root.MainGameEventReason == MainRoot.MainGameEventChangeReason.LastPangGame)
		{
			FillOrder(game);
			game.Frame();
		}
		game.Until(() => GameSession.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene, 60);
	}

	[Fact]
	public void AGameFromTheStartButtonToTheResultSavesItsScoreLevelsUpAndClearsTodaysScoreMission()
	{
		var game = Player(26);
		ConnectTests.Db("UPDATE BP_UserBaseTableInfo SET CurrentExp = 149 WHERE UniqueName = @p0", game.DeviceId);
		GameSession.Root.CurrentExp = 149;
		Data.CurrentMissionPos = 0;
		Data.SetMissionType();
		StartGame(game);
		Assert.Equal(4, MenuTests.User(game, "TotalHeart"));

		PlayToTheResult(game);
		int score = GameSession.Root.CurrentScore;
		Assert.True(score > 0);
		game.Until(() => game.Log.Exists(line => line.Contains(": " + score.ToString("#,##0")) || line.EndsWith(": " + score)), 20);
		// The total starts at the game's score and counts up by the level bonus.
		Assert.Equal("[label] TotalScoreLabel: " + score.ToString("#,##0"), game.Log.Find(line => line.StartsWith("[label] TotalScoreLabel")));

		object saved = MenuTests.User(game, "TotalScore");
		Assert.True((int)saved >= score);
		Assert.Equal(saved, ConnectTests.Db("SELECT TotalScore FROM BP_ScoreTableInfo WHERE UniqueName = @p0", game.DeviceId));
		Assert.Equal(GameSession.Root.EarnGold, MenuTests.User(game, "TotalGold"));
		int level = GameSession.Root.CurrentLevel;
		Assert.True(level > 1);
		Assert.Equal(level, MenuTests.User(game, "CurrentLevel"));

		game.Type("StartRankGUI OnResultCloseClick");
		game.Until(() => GameSession.Script<UILabel>("LevelUpUserLabel").text == level.ToString());
		game.Until(() => game.Log.Exists(line => line.Contains("오늘의 미션을 달성하여")));
		Assert.Equal(1, MenuTests.User(game, "TodayMissionClear"));
		Assert.Equal(GameSession.Root.EarnGold + 400, MenuTests.User(game, "TotalGold"));
	}

	[Fact]
	public void FeverHintAndTimeItemsChosenBeforeTheGameStartInFeverMarkTheWholeHintPathAndAddTime()
	{
		var game = Player(80);
		ConnectTests.Db("UPDATE BP_UserBaseTableInfo SET TotalGold = 1000 WHERE UniqueName = @p0", game.DeviceId);
		Root.TotalGold = 1000;
		StartGame(game, "ItemSelectGUI OnItemFeverClick", "ItemSelectGUI OnItemHintClick", "ItemSelectGUI OnItemTimeClick");
		Func<List<int>> timePieces = () => Enumerable.Range(0, 16).Where(p => BoardTests.Piece(p).TimeItem).ToList();
		Assert.Single(timePieces());

		// Fever: the round is in the first fever before any order is filled.
		game.Until(() => Board.bFever, 2);
		Assert.Equal(1, Board.nFeverType);

		// Hint: when it shows, every piece of the path is marked, not only the first.
		Func<int, bool> marked = p => new[] { "Top", "Bottom", "Left", "Right" }.Any(side => BoardTests.Piece(p).transform.Find("UISelectedLine" + side).GetComponent<UISprite>().enabled);
		game.Until(() => Board.HintPuzzlePosIDList.TrueForAll(p => marked(p)), Board.HintCheckSec + 1);

		// Time: an order filled through the time piece adds 5 s, and the refill brings a new one,
		// three time pieces in a round.
		for (int count = 1; count <= 3; count++)
		{
			while (!Board.HintPuzzlePosIDList.Contains(timePieces()[0]))
			{
				FillOrder(game);
				game.Until(() => !Board.bDestroyRelease);
			}
			int left = Script<UIMainGame>("MainGameGUI").GameTimer;
			FillOrder(game);
			Assert.InRange(Script<UIMainGame>("MainGameGUI").GameTimer - left, 4, 5);
			game.Until(() => !Board.bDestroyRelease);
			Assert.Equal(count < 3 ? 1 : 0, timePieces().Count);
		}
	}

	[Fact]
	public void WithNoHeartLeftTheGameDoesNotStartAndTheGameSaysSo()
	{
		var game = Player(8);
		ConnectTests.Db("UPDATE BP_UserBaseTableInfo SET TotalHeart = 0 WHERE UniqueName = @p0", game.DeviceId);
		GameSession.Root.TotalHeart = 0;
		game.Type("StartRankGUI OnStartGameClick");
		game.Type("wait 0.5");
		game.Type("StartRankGUI OnStartGameClick");
		game.Type("wait 1");
		Assert.Contains(game.Log, line => line.Contains("버거가 부족합니다"));
		Assert.Equal(MainRoot.SceneEventChangeReason.StartMenuScene, GameSession.Root.MainSceneEventReason);
		Assert.Equal(0, MenuTests.User(game, "TotalHeart"));
	}

	[Fact]
	public void PauseStopsTheClockResumeRunsItAndQuitGoesBackToTheMenu()
	{
		var game = Player(30);
		StartGame(game);
		game.Type("MainGameGUI OnPauseClick");
		string left = GameSession.Script<UILabel>("LeftTimeLabel").text;
		game.Type("wait 2");
		Assert.Equal(left, GameSession.Script<UILabel>("LeftTimeLabel").text);

		game.Type("MainMenuGUI OnResumeClick");
		game.Type("wait 2");
		Assert.NotEqual(left, GameSession.Script<UILabel>("LeftTimeLabel").text);

		game.Type("MainGameGUI OnPauseClick");
		game.Type("MainMenuGUI OnSceneClick");
		game.Until(() => GameSession.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene);
		Assert.False(GameConsole.Resolve("Piece0") != null);
	}

	[Fact]
	public void RestartFromThePauseMenuGoesToTheItemSelectForTheNextGame()
	{
		var game = Player(30);
		StartGame(game);
		game.Type("MainGameGUI OnPauseClick");
		game.Type("MainMenuGUI OnRestartClick");
		game.Until(() => GameSession.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene);
		Assert.Equal(UIStartRank.StartFlag.ItemSelect, GameSession.Script<UIStartRank>("StartRankGUI").enStartFalg);

		game.Type("wait 0.5");
		game.Type("StartRankGUI OnStartGameClick");
		game.Until(() => GameSession.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene);
		Assert.Equal(3, MenuTests.User(game, "TotalHeart"));
	}
}
