/*
 * Checks the game core through GameLogic and the plain actions: the start position, passing,
 * loans, the income track, and both periods played to the end. Each test starts its own game. The
 * static Pass helper has the current player discard its first card, so repeating it moves turns on
 * with no other move.
 */
using System.Collections.Generic;
using System.Linq;
using BrassInternals;
using Xunit;

namespace Brass.Tests
{
	public class CoreTests
	{
		[Fact]
		public void StartGameSetsUpPlayersBoardAndFirstTurn()
		{
			GameLogic.StartGame(3, 7);
			GameState gs = GameState.Instance;

			Assert.Equal(3, gs.Players.Length);
			// Each player starts with 30 cash and 8 cards. The board has 22 regions, 3 of them
			// border regions with a BorderPort in slot 0.
			Assert.All(gs.Players, p => Assert.Equal(30, p.Cash));
			Assert.All(gs.Players, p => Assert.Equal(8, p.Cards.Count));
			Assert.Equal(22, gs.Regions.Length);
			Assert.All(gs.Regions.OfType<BorderRegion>(), r => Assert.IsType<BorderPort>(r.Slots[0].Building));
			Assert.Equal(3, gs.Regions.OfType<BorderRegion>().Count());
			Assert.Equal("BuildingSlot_Bolton_CottonMill_Instance0", gs.GetRegion("Bolton").Slots[0].UnityID);
			Assert.NotNull(gs.GetRegion("Liverpool").GetConnectionTo(gs.GetRegion("Birkenhead")));
			Assert.Equal(Periods.Canal, gs.Period);
			Assert.Equal(1, gs.Actions);
			Assert.Same(gs.Players[0], GameLogic.CurrentPlayer());
		}

		[Fact]
		public void PassDiscardsACardAndEndsTheTurn()
		{
			GameLogic.StartGame(2, 1);
			Player first = GameState.Instance.Players[0];
			Player second = GameState.Instance.Players[1];
			Card card = first.Cards[0];

			// A pass is refused out of turn and with a card the player does not hold, and first's
			// hand is still 8 afterwards.
			Assert.False(new PassAction(second.Cards[0], second).Execute());
			Assert.False(new PassAction(second.Cards[0], first).Execute());
			Assert.Equal(8, first.Cards.Count);

			// After a valid pass the card is gone, but the hand is back to 8.
			Assert.True(new PassAction(card, first).Execute());
			Assert.DoesNotContain(card, first.Cards);
			Assert.Equal(8, first.Cards.Count);
			Assert.Same(second, GameLogic.CurrentPlayer());
		}

		[Fact]
		public void LoanGivesCashAndMovesTheIncomeTrackDown()
		{
			GameLogic.StartGame(2, 1);
			Player p = GameLogic.CurrentPlayer();

			// A loan of 15 is refused and a loan of 20 accepted: cash goes from 30 to 50, and
			// income is -2 at track position 8.
			Assert.False(new TakeLoanAction(p.Cards[0], p, 15).Execute());
			Assert.True(new TakeLoanAction(p.Cards[0], p, 20).Execute());
			Assert.Equal(50, p.Cash);
			Assert.Equal(0, p.CashSpent);
			Assert.Equal(-2, p.Income);
			Assert.Equal(8, p.IncomeTrackPosition);
		}

		[Fact]
		public void LoanMayNotMoveTheIncomeTrackBelowItsStart()
		{
			GameLogic.StartGame(2, 1);
			Player p = GameLogic.CurrentPlayer();
			p.IncomeTrackPosition = 2;

			// From position 2, a loan of 20 lands on 0, while 30 is refused.
			Assert.False(new TakeLoanAction(p.Cards[0], p, 30).Execute());
			Assert.True(new TakeLoanAction(p.Cards[0], p, 20).Execute());
			Assert.Equal(0, p.IncomeTrackPosition);
		}

		[Fact]
		public void IncomeTrackRisesMoreSlowlyHigherUp()
		{
			// Steps buy less income higher up: positions 0 to 30 span income -10 to 10, 30 to 64
			// add 11, and 64 to 99 add only 9. GetIncomeTrackPosition(1) is 12, the inverse of
			// GetIncome(12).
			Assert.Equal(-10, Player.GetIncome(0));
			Assert.Equal(1, Player.GetIncome(12));
			Assert.Equal(10, Player.GetIncome(30));
			Assert.Equal(11, Player.GetIncome(33));
			Assert.Equal(21, Player.GetIncome(64));
			Assert.Equal(30, Player.GetIncome(99));
			Assert.Equal(12, Player.GetIncomeTrackPosition(1));
		}

		[Fact]
		public void PassingPlaysBothPeriodsToTheEnd()
		{
			GameLogic.StartGame(2, 3);
			GameState gs = GameState.Instance;
			Player red = gs.Players[0], yellow = gs.Players[1];
			red.IncomeTrackPosition = 14;
			yellow.IncomeTrackPosition = 8;
			RecordingObserver events = new RecordingObserver();
			GameStateEvents.AddObserver(events);
			try
			{
				Pass();
				// Red's spending is set during yellow's turn, and at the game turn's end yellow
				// goes first. Cash then shows the income of position 14 (+2) and position 8 (-2).
				red.CashSpent = 5;
				Pass();
				Assert.Equal(32, red.Cash);
				Assert.Equal(28, yellow.Cash);
				Assert.Same(yellow, GameLogic.CurrentPlayer());
				Assert.Equal(2, gs.Actions);

				while (gs.Period == Periods.Canal)
				{
					Pass();
				}
				// The canal period ends after 10 game turns of 2 player turns each, and the hands
				// are refilled to 8.
				Assert.Equal(20, events.Log.Count(e => e.StartsWith("PlayerTurnEnd")));
				Assert.Equal(10, events.Log.Count(e => e.StartsWith("GameTurnEnd")));
				Assert.Equal(1, events.Log.Count(e => e.StartsWith("GamePeriodEnd")));
				Assert.All(gs.Players, p => Assert.Equal(8, p.Cards.Count));

				while (gs.Period == Periods.Rail)
				{
					Pass();
				}
				Assert.Equal(Periods.Endgame, gs.Period);
				Assert.Equal(20, events.Log.Count(e => e.StartsWith("GameTurnEnd")));
				Assert.Equal(2, events.Log.Count(e => e.StartsWith("GamePeriodEnd")));
				// Rail adds 10 more game turns: red's 32 plus 19 more incomes of 2 makes 70. Red's
				// VP is that cash divided by 10 as an integer, 7.
				Assert.Equal(32 + 19 * 2, red.Cash);
				Assert.Equal((32 + 19 * 2) / 10, red.VP);
				Assert.All(gs.Players, p => Assert.Empty(p.Cards));
			}
			finally
			{
				GameStateEvents.RemoveObserver(events);
			}
		}

		[Fact]
		public void PeriodEndScoresFlippedBuildingsAndLinksThenRemovesCanalLinksAndLevelOneTiles()
		{
			GameLogic.StartGame(2, 3);
			GameState gs = GameState.Instance;
			Player red = gs.Players[0];
			Region lancaster = gs.GetRegion("Lancaster");
			Building mill = red.cottonMills.Pop();
			lancaster.Slots[2].Building = mill;
			mill.flipped = true;
			Connection canal = lancaster.GetConnectionTo(gs.GetRegion("Preston"));
			canal.Owner = red;
			// Red's token is taken by hand to match the owned canal. After the period it is
			// returned, back to 14.
			red.ConnectionTokens--;

			while (gs.Period == Periods.Canal)
			{
				Pass();
			}

			// Red scores the flipped mill's VP plus 1 for the link. Then the canal link is cleared
			// and the mill leaves Lancaster.
			Assert.Equal(mill.VP + 1, red.VP);
			Assert.Null(canal.Owner);
			Assert.Equal(14, red.ConnectionTokens);
			Assert.Null(lancaster.Slots[2].Building);
		}

		static void Pass()
		{
			Player p = GameLogic.CurrentPlayer();
			Assert.True(new PassAction(p.Cards[0], p).Execute());
		}
	}
}
