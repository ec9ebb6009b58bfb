/*
 * Checks what the game reports to observers and to achievement tracking. The constructor starts a
 * fresh two-player game for each test; Slot, Give, Place, Mills and Ports come from ChecklistTests
 * through the static import. One test registers a GameStateEventCatcher and reads its fields after
 * each action, another attaches a World so that local actions advance NativeMobile achievements,
 * and a theory plays out a network game's end for either seat. Observers, the World object and the
 * game type are shared, so each test undoes them in a finally.
 */
using System;
using System.Linq;
using BrassInternals;
using DalraRel;
using UnityEngine;
using Xunit;
using static Brass.Tests.ChecklistTests;

namespace Brass.Tests
{
	public class ObserverTests
	{
		GameState gs;

		public ObserverTests()
		{
			GameLogic.StartGame(2, 1);
			gs = GameState.Instance;
		}

		[Fact]
		public void CatcherHoldsWhatAnActionCaused()
		{
			// A coal demand of 2 lets the new mine sell both cubes to the market, and putting the
			// game on the period's last turn makes the next two passes end the canal era.
			gs.CoalDemand = 2;
			gs.GameTurn = GameLogic.GetTotalNumberOfTurns(2) - 1;
			Player p = GameLogic.CurrentPlayer();
			BuildingSlot slot = Slot("Rochdale", 1);
			Building mine = p.coalMines.Peek();
			Card card = Give(p, new BuildingCard(typeof(CoalMine), 9));
			GameStateEventCatcher catcher = new GameStateEventCatcher();
			GameStateEvents.AddObserver(catcher);
			Analytics.Events.Clear();
			try
			{
				Assert.True(new BuildAction(card, p, mine, slot, null, null).Execute());
				Assert.Equal(new[] { card }, catcher.DiscardedCards);
				// The build discards the card, sends two coal from the mine's slot to Yorkshire's
				// slot 0 for 2 cash, flips the mine and changes cash by -5 to 27.
				Assert.Equal((mine, slot), (catcher.Building, catcher.BuildingSlot));
				Assert.Equal((true, 2, 2, slot, Slot("Yorkshire", 0)), (catcher.DidResupplyCoal, catcher.ResupplyAmount,
					catcher.ResupplyCashEarned, catcher.ResupplySource, catcher.ResupplyDestination));
				Assert.Equal(new[] { mine }, catcher.FlippedBuildings);
				Assert.Equal(new[] { -5, 27 }, new[] { catcher.CashChanged, catcher.Cash });

				// After the first pass the catcher no longer holds the built mine; after the
				// second, the turn, the game turn and the period all end and the mine's slot is
				// retired.
				Pass();
				Assert.Null(catcher.Building);
				Pass();
				Assert.True(catcher.DidPlayerTurnEnded && catcher.DidGameTurnEnded && catcher.DidGamePeriodEnded);
				Assert.Equal(new[] { slot }, catcher.RetiredBuildings);
				Assert.Equal(new[] { "GameTurnEnd 10", "GamePeriodEnd 1" }, Analytics.Events.Select(e => e.Action + " " + e.Value));

				p = GameLogic.CurrentPlayer();
				CottonMill mill = Place<CottonMill>(p, "Lancaster", 2);
				Port port = Place<Port>(p, "Lancaster", 0);
				// The -1 distant market card put on top is the one the sale draws, and the catcher
				// reports it as the cotton demand change.
				gs.DistantMarketCards.Insert(0, new DistantMarketCard(-1));
				Assert.True(new SellCottonAction(p.Cards[0], p, mill, port, true).Execute());
				Assert.Equal((true, -1), (catcher.DidShipToDistantMarket, catcher.CottonDemandChangeAmount));
				Assert.True(new EndComplexAction(p).Execute());

				// The developed building must be the iron works that sat on top of the stack
				// before the action.
				Building next = p.ironWorks.Peek();
				Assert.True(new DevelopAction(p.Cards[0], p, typeof(IronWorks), port).Execute());
				Assert.Same(next, catcher.DevelopedBuilding);
			}
			finally
			{
				// Removing the observer keeps it from catching events in later tests.
				GameStateEvents.RemoveObserver(catcher);
			}
		}

		[Fact]
		public void LocalPlayersActionsAdvanceAchievements()
		{
			Player p = GameLogic.CurrentPlayer();
			CottonMill[] mills = Mills(p);
			Port[] ports = Ports(p);
			GameObject host = new GameObject("World");
			// A World component on a new object provides the NativeMobile whose progress is read.
			NativeMobile mobile = host.AddComponent<World>().NativeMobile;
			try
			{
				gs.Actions = 5;
				// A chain of sales after another action of the turn counts from its own first sale.
				Assert.True(new TakeLoanAction(p.Cards[0], p, 10).Execute());
				Assert.Equal(10, mobile.GetAchievementProgress("TAKE_LOANS_10"), 3);
				Assert.True(new SellCottonAction(p.Cards[0], p, mills[0], ports[0], false).Execute());
				Assert.True(new SellCottonAction(null, p, mills[1], ports[1], false).Execute());
				// After two sales in the chain the three-sale achievement is still 0; the third
				// sale completes it, and three flipped mills show as 30 towards ten.
				Assert.Equal(0, mobile.GetAchievementProgress("CHAIN_SELL_COTTON_3"));
				Assert.True(new SellCottonAction(null, p, mills[2], ports[2], false).Execute());
				Assert.Equal(100, mobile.GetAchievementProgress("CHAIN_SELL_COTTON_3"));
				Assert.Equal(30, mobile.GetAchievementProgress("FLIP_COTTON_MILLS_10"), 3);
				Assert.True(new EndComplexAction(p).Execute());

				Card card = Give(p, new RegionCard(gs.GetRegion("Rochdale"), 9));
				Assert.True(new BuildAction(card, p, p.GetTopBuilding(typeof(CoalMine)), Slot("Rochdale", 1), null, null).Execute());
				// One build counts 4 towards 25, and spending the last connection token on a canal
				// completes the all-canals achievement.
				Assert.Equal(4, mobile.GetAchievementProgress("BUILD_25"));
				p.ConnectionTokens = 1;
				Assert.True(new BuildLinkAction(p.Cards[0], p, gs.GetRegion("Lancaster"), gs.GetRegion("Preston"), null).Execute());
				Assert.Equal(100, mobile.GetAchievementProgress("BUILD_ALL_CANALS"));

				Building works = p.ironWorks.Peek();
				// Every industry stack of p is emptied except for one iron works, so developing it
				// takes p's last tile: 10 towards DEVELOP_10 and DEVELOP_ALL complete.
				foreach (Type t in GameLogic.IndustryTypes)
				{
					p.GetStack(t).Clear();
				}
				p.ironWorks.Push(works);
				Assert.True(new DevelopAction(p.Cards[0], p, typeof(IronWorks), ports[0]).Execute());
				Assert.Equal(10, mobile.GetAchievementProgress("DEVELOP_10"), 3);
				Assert.Equal(100, mobile.GetAchievementProgress("DEVELOP_ALL"));
			}
			finally
			{
				GameObject.Destroy(host);
			}
		}

		// Seat 0 wins: a loser who took no loans wins nothing.
		[Theory]
		[InlineData(0, 11, 100)]
		[InlineData(1, 3, 0)]
		public void GameEndSubmitsTheScoreAndWins(int loggedSeat, int score, int winProgress)
		{
			gs.Period = Periods.Rail;
			gs.GameTurn = GameLogic.GetTotalNumberOfTurns(2) - 1;
			// Seat 0 gets 100 cash and income 30 so that it wins; being on the rail period's last
			// turn makes the passes end the game.
			gs.TurnOrder = new[] { 1, 0 };
			gs.Players[0].Cash = 100;
			gs.Players[0].IncomeTrackPosition = 30;
			BrassNetworkPlayer[] seats = { new BrassNetworkPlayer { PlayerId = 5 }, new BrassNetworkPlayer { PlayerId = 7 } };
			GameLogic.TypeOfGame = GameLogic.GameType.NETWORK_GAME;
			GameLogic.OnlineGame = new OnlineGame { Players = seats, LoggedPlayer = seats[loggedSeat] };
			GameObject host = new GameObject("World");
			NativeMobile mobile = host.AddComponent<World>().NativeMobile;
			try
			{
				while (gs.Period == Periods.Rail)
				{
					Pass();
				}
				// The stored best score is the logged seat's own score; playing online counts for
				// both seats, and the win achievements count only for seat 0.
				Assert.Equal(score, mobile.BestScores["2_PLAYERS_GAME"]);
				Assert.Equal(100, mobile.GetAchievementProgress("PLAY_ONLINE"));
				foreach (string id in new[] { "WIN_ONLINE_1", "WIN_WITH_HIGHEST_MONEY", "WIN_WITH_HIGHEST_INCOME", "WIN_WITH_NO_LOANS" })
				{
					Assert.Equal(winProgress, mobile.GetAchievementProgress(id));
				}
			}
			finally
			{
				GameObject.Destroy(host);
				// The game type is shared, so it is set back to a local game for later tests.
				GameLogic.TypeOfGame = GameLogic.GameType.LOCAL_GAME;
			}
		}

		static void Pass()
		{
			Player p = GameLogic.CurrentPlayer();
			// Passes by discarding the current player's first card.
			Assert.True(new PassAction(p.Cards[0], p).Execute());
		}
	}
}
