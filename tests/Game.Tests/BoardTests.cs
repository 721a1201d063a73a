/*
 * Exercises the puzzle board's rules by driving a real GameSession. Each test begins with
 * StartRound, which takes a connected player from the start menu into a round and stops once the
 * StartGame reason is reached. Touches are fed to the engine's pointer: Link, and FillOrder built
 * on it, press, move and release over pieces that are looked up by position. The results are then
 * read from the PuzzleManager exposed as Board, the score on MainRoot, and the UI sprites.
 * Expected recomputes a filled order's score the way the game does, so assertions compare against
 * the game's own tables rather than fixed numbers.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// The board's rules, played through the game's own code: a connected player starts a round from
/// the start menu, the pieces are touched with the engine's pointer.
/// </summary>
[Collection("game")]
public class BoardTests
{
	/// <summary>
	/// Looked up by object name on every access, so it always reads the live table of the current
	/// scene.
	/// </summary>
	static UserScoreTableScript Table
	{
		get { return GameSession.Script<UserScoreTableScript>("GameDataManager"); }
	}

	/// <summary>Starts a round (without the first-game help) and runs it to the Go cue.</summary>
	static GameSession StartRound(int gameTime = 80)
	{
		var game = new GameSession();
		game.ToStartMenu();
		// The help page and the game time are set before SetStartGame, so the round starts with
		// them rather than with the stored defaults.
		Data.HelpPage = false;
		Data.DefaultGameTime = gameTime;
		GameSession.Root.SetStartGame();
		// Waits for the Go cue and then runs one more frame, so the board is ready to take pointer
		// input when the test continues.
		game.Until(() => GameSession.Root.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame);
		game.Frame();
		return game;
	}

	/// <summary>
	/// Positions run from 0 to 15. Going by the neighbour tests below, p+1 is the piece below p in
	/// the same column and p+4 is the piece to its right, so position 5 sits in column 1, row 1.
	/// </summary>
	internal static GamePuzzleScript Piece(int position)
	{
		return GameConsole.Resolve("Piece" + position).GetComponent<GamePuzzleScript>();
	}

	/// <summary>Presses on the first position, moves over the others a frame each, releases.</summary>
	static void Link(GameSession game, params int[] positions)
	{
		// positions must hold at least one entry. The pointer is pressed on the first piece and
		// one frame runs after each step, so the board sees every move separately before the
		// release ends the link.
		Engine.PointerDown(Piece(positions[0]).transform.position);
		game.Frame();
		for (int i = 1; i < positions.Length; i++)
		{
			Engine.PointerMove(Piece(positions[i]).transform.position);
			game.Frame();
		}
		Engine.PointerUp();
		game.Frame();
	}

	/// <summary>The score a right order of these kinds earns: GetEarnScore, then the link bonus.</summary>
	static int Expected(List<int> kinds, int comboType, bool fever, int feverType)
	{
		// The link table is indexed by the kinds count read after GetEarnScore, which receives the
		// list by ref. The multiplied score is truncated before AddScore is added, so with a score
		// of 100, a multiplier of 1.5 and a bonus of 10 the result is 160.
		int score = Data.GetEarnScore(ref kinds, comboType, fever, feverType);
		LinkScoreData link = Table.LinkScoreList[kinds.Count];
		return (int)(score * link.MultiplyScore) + link.AddScore;
	}

	/// <summary>Fills the shown order along its path and lets the board refill.</summary>
	static List<int> FillOrder(GameSession game)
	{
		// Waits until the previous link has been removed and refilled, because the hint lists are
		// only final once bDestroyRelease clears.
		game.Until(() => !Board.bDestroyRelease);
		// The kinds are copied before linking, since filling the order replaces the board's hint
		// lists with the next order.
		var kinds = new List<int>(Board.HintPuzzleIDList);
		Link(game, Board.HintPuzzlePosIDList.ToArray());
		return kinds;
	}

	[Fact]
	public void BoardHasSixteenNamedPiecesAndAnOrderOfTwoToFiveThatItsPathFills()
	{
		var game = StartRound();
		for (int p = 0; p < 16; p++)
		{
			Assert.Equal(p, Piece(p).PositionID);
			Assert.InRange(Piece(p).PuzzleID, 0, 5);
		}
		Assert.InRange(Board.HintPuzzleIDList.Count, 2, 5);
		// Each position on the hint path holds the kind the order asks for at that step, so
		// following the path always fills the order.
		for (int i = 0; i < Board.HintPuzzlePosIDList.Count; i++)
			Assert.Equal(Board.HintPuzzleIDList[i], Piece(Board.HintPuzzlePosIDList[i]).PuzzleID);
		UISprite menu = GameSession.Script<UISprite>("PuzzleMenuSprite0");
		Assert.True(menu.enabled);
		Assert.StartsWith("menu_", menu.spriteName);
	}

	[Fact]
	public void OnlyANeighbourOfTheLastPieceJoinsTheLink()
	{
		var game = StartRound();
		Engine.PointerDown(Piece(5).transform.position);
		game.Frame();
		Engine.PointerMove(Piece(7).transform.position);	// two below: not a neighbour
		game.Frame();
		Engine.PointerMove(Piece(10).transform.position);	// diagonal: not a neighbour
		game.Frame();
		// Neither 7 nor 10 is next to 5, so the link still holds only the piece it started on.
		Assert.Equal(new[] { 5 }, Board.DestroyPositionIDList);
		Engine.PointerMove(Piece(9).transform.position);	// right of 5
		game.Frame();
		Engine.PointerMove(Piece(10).transform.position);	// below 9
		game.Frame();
		Assert.Equal(new[] { 5, 9, 10 }, Board.DestroyPositionIDList);
	}

	[Fact]
	public void LinkedPiecesDrawTheirOutlineExceptTowardLinkedNeighbours()
	{
		var game = StartRound();
		// Piece 11 links rightward to 15, and the walk then climbs 14, 13, 12, so each piece has a
		// linked neighbour on a known side.
		Engine.PointerDown(Piece(11).transform.position);	// bottom of the third column
		game.Frame();
		foreach (int p in new[] { 15, 14, 13, 12 })		// the fourth column, upward
		{
			Engine.PointerMove(Piece(p).transform.position);
			game.Frame();
		}
		// One more frame lets the outline sprites update after the last move.
		game.Frame();
		System.Func<int, string, bool> line = (p, side) => Piece(p).transform.Find("UISelectedLine" + side).GetComponent<UISprite>().enabled;
		Assert.True(line(11, "Bottom"));
		// 11 is linked to 15 on its right, so that side stays undrawn, while its bottom, with no
		// piece beyond it, is drawn.
		Assert.False(line(11, "Right"));
		Assert.True(line(12, "Top"));
		Assert.False(line(12, "Bottom"));
		// 14 sits between 15 and 13, which are both linked, so neither its top nor its bottom is
		// drawn; its left side faces 10, which is not linked.
		Assert.False(line(14, "Top"));
		Assert.False(line(14, "Bottom"));
		Assert.True(line(14, "Left"));
	}

	[Fact]
	public void ARightOrderScoresThroughGetEarnScoreAndTheBoardRefills()
	{
		var game = StartRound();
		// The path is copied first because the refill replaces HintPuzzlePosIDList.
		List<int> path = new List<int>(Board.HintPuzzlePosIDList);
		List<int> kinds = FillOrder(game);
		// The first order of a round is scored with combo type 2 and no fever.
		Assert.Equal(Expected(kinds, 2, false, 0), GameSession.Root.CurrentScore);
		Assert.Equal("girl03", GameSession.Script<UISprite>("GirlFaceSprite").spriteName);

		game.Until(() => !Board.bDestroyRelease);
		Assert.Empty(Board.DestroyPositionIDList);
		Assert.InRange(Board.HintPuzzleIDList.Count, 2, 5);
		// Each emptied position on the old path shows a piece sprite again once the refill has
		// finished.
		foreach (int p in path)
			Assert.True(Piece(p).transform.Find("UIPuzzleSprite").GetComponent<UISprite>().enabled);
	}

	[Fact]
	public void AWrongOrderShowsTheWrongFaceAndScoresNothing()
	{
		var game = StartRound();
		// A neighbouring pair whose kinds are not the order.
		int first = -1, second = -1;
		// Checks each piece against its vertical neighbour, which is the one below it, or the one
		// above for the bottom row: p=6 pairs with 7 and p=3 pairs with 2. The first pair that
		// differs from the order is kept. A pair always has two kinds, so when the order is longer
		// than two, the very first pair qualifies.
		for (int p = 0; p < 16 && first < 0; p++)
		{
			int below = p % 4 < 3 ? p + 1 : p - 1;
			var pair = new List<int> { Piece(p).PuzzleID, Piece(below).PuzzleID };
			if (pair.Count != Board.HintPuzzleIDList.Count || pair[0] != Board.HintPuzzleIDList[0] || pair[1] != Board.HintPuzzleIDList[1])
			{
				first = p;
				second = below;
			}
		}
		// Copied so the test can show the wrong link left the order untouched.
		var order = new List<int>(Board.HintPuzzleIDList);
		Link(game, first, second);
		Assert.Equal(0, GameSession.Root.CurrentScore);
		Assert.Equal("girl04", GameSession.Script<UISprite>("GirlFaceSprite").spriteName);
		Assert.Empty(Board.DestroyPositionIDList);
		Assert.Equal(order, Board.HintPuzzleIDList);
	}

	[Fact]
	public void AnOrderFilledWithinTheComboDelayIsAComboAndScoresDouble()
	{
		var game = StartRound();
		List<int> first = FillOrder(game);
		int before = GameSession.Root.CurrentScore;
		List<int> second = FillOrder(game);	// well within GetComboDealy(0) = 3 s
		// The second order counts as a combo and is scored with combo type 1, while the first
		// keeps type 2.
		Assert.Equal(Expected(second, 1, false, 0), GameSession.Root.CurrentScore - before);
		Assert.Equal(Expected(first, 2, false, 0), before);
	}

	[Fact]
	public void FeverStartsWhenTheLinkedPiecesReachFeverStartCount()
	{
		var game = StartRound();
		// Orders are filled until fever begins, and the loop checks on each pass that fever has
		// not started early.
		while (Board.nFeverType == 0)
		{
			Assert.False(Board.bFever);
			FillOrder(game);
		}
		Assert.True(Board.bFever);
		Assert.Equal(1, Board.nFeverType);
		Assert.True(Board.nFeverCount >= Data.FeverStartCount);
		Assert.Equal("fever3", GameSession.Script<UISprite>("InGameFeverScoreSprite").spriteName);

		// Fever orders score three times.
		game.Until(() => !Board.bDestroyRelease);
		int before = GameSession.Root.CurrentScore;
		int feverType = Board.nFeverType;
		List<int> kinds = FillOrder(game);
		int gained = GameSession.Root.CurrentScore - before;
		// Any of the three combo types is accepted, because whether this order counts as a combo
		// depends on the timing of the fills before it.
		Assert.True(gained == Expected(kinds, 0, true, feverType) || gained == Expected(kinds, 1, true, feverType) || gained == Expected(kinds, 2, true, feverType));
		// The lower bound is three times the plain first-order score for the same kinds.
		Assert.True(gained >= Expected(kinds, 2, false, 0) * 3);
	}

	[Fact]
	public void TheHintMarksThePathsFirstPieceAfterHintCheckSec()
	{
		var game = StartRound();
		int first = Board.HintPuzzlePosIDList[0];
		UISprite top = Piece(first).transform.Find("UISelectedLineTop").GetComponent<UISprite>();
		Assert.False(top.enabled);
		// The wait is measured in game time and allows one second beyond HintCheckSec.
		game.Until(() => top.enabled, Board.HintCheckSec + 1);
		Assert.True(Board.fLastSelectedCheckSec <= 0);
	}

	[Fact]
	public void WhenTimeIsUpTheLastOrderEndsTheRound()
	{
		// 25 s of game time is 5 s shown (UIMainGame hides 20).
		var game = StartRound(25);
		game.Until(() => GameSession.Root.MainGameEventReason == MainRoot.MainGameEventChangeReason.LastPangGame, 10);
		// The last order is recognised by fLastSelectedCheckSec climbing above 20.
		game.Until(() => Board.fLastSelectedCheckSec > 20, 5);	// SetLastOrder
		List<int> kinds = new List<int>(Board.HintPuzzleIDList);
		int before = GameSession.Root.CurrentScore;
		Link(game, Board.HintPuzzlePosIDList.ToArray());
		Assert.True(GameSession.Root.CurrentScore > before);
		game.Until(() => GameSession.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.EndGameScene, 5);
		// Two frames let the end scene replace the board, after which no piece can be resolved.
		game.Frame();
		game.Frame();
		Assert.Null(GameConsole.Resolve("Piece0"));
	}

	[Fact]
	public void AnUnfilledLastOrderEndsTheRoundAfterLastOrderSec()
	{
		var game = StartRound(25);
		game.Until(() => Board.fLastSelectedCheckSec > 20, 12);
		float t = 0;
		// Game time is counted in FrameTime steps for as long as the last order lasts, capped at
		// 12 s. If LastOrderSec were 5, t would have to land between 6.5 and 7.5.
		while (GameSession.Root.MainGameEventReason == MainRoot.MainGameEventChangeReason.LastPangGame && t < 12)
		{
			game.Frame();
			t += GameSession.FrameTime;
		}
		// The last order's time and the 2 s time-over cue.
		Assert.InRange(t, Board.LastOrderSec + 1.5f, Board.LastOrderSec + 2.5f);
	}
}
