/*
 * Exercises canal and rail links, developing and cotton sales on a fresh two-player game, checking
 * cash, connection tokens, coal, iron, income and the action count after each call. xUnit builds a
 * new instance for each test, so the constructor restarts the game every time and keeps the
 * current player as p and the other seat as q. Place puts buildings straight onto board slots,
 * Card gives p a card to discard, and Link and Sell run actions as p. A cardless second action
 * relies on the ComplexActionInProgress set by the first, and EndComplexAction closes such a
 * chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrassInternals;
using Xunit;

namespace Brass.Tests
{
	public class LinkDevelopSellTests
	{
		GameState gs;
		Player p;
		Player q;

		/// <summary>
		/// With two actions, a finished action shows as a drop to 1, while an opened chain still
		/// shows 2; q is whichever of the two seats is not current.
		/// </summary>
		public LinkDevelopSellTests()
		{
			GameLogic.StartGame(2, 5);
			gs = GameState.Instance;
			gs.Actions = 2;
			p = GameLogic.CurrentPlayer();
			q = gs.Players[0] == p ? gs.Players[1] : gs.Players[0];
		}

		Region R(string name) { return gs.GetRegion(name); }

		/// <summary>
		/// Pops the owner's top tile of type T, so that stack shrinks by one, and writes it into
		/// the slot, replacing whatever was there; the cast assumes the stack for typeof(T) holds
		/// T.
		/// </summary>
		T Place<T>(Player owner, string region, int slot) where T : Building
		{
			Building b = owner.GetStack(typeof(T)).Pop();
			R(region).Slots[slot].Building = b;
			return (T)b;
		}

		/// <summary>
		/// Each call adds a new card to p's hand, so every attempt, even a refused one, has a card
		/// of its own to discard.
		/// </summary>
		Card Card()
		{
			Card c = new RegionCard(R("Bolton"), 99);
			p.Cards.Add(c);
			return c;
		}

		bool Link(Card card, string r1, string r2, ICoalSource coal = null)
		{
			return new BuildLinkAction(card, p, R(r1), R(r2), coal).Execute();
		}

		bool Sell(Card card, CottonMill mill, Port port, bool distant)
		{
			return new SellCottonAction(card, p, mill, port, distant).Execute();
		}

		[Fact]
		public void CanalLinkFromTheNetworkCostsThreeAndATokenAndOpensARoute()
		{
			Place<CottonMill>(p, "Bolton", 0);
			// currentRoutes is indexed by region and then by the other region's index; null means
			// no route yet between Bury and Bolton.
			Assert.Null(Connection.currentRoutes[R("Bury")][R("Bolton").GetRegionIndex()]);
			Assert.True(Link(Card(), "Bury", "Bolton"));
			Assert.Same(p, R("Bury").GetConnectionTo(R("Bolton")).Owner);
			// The test name puts the link's cost at three cash and one token, so 27 and 13 are the
			// starting amounts less those; the action count drops from 2 to 1.
			Assert.Equal(27, p.Cash);
			Assert.Equal(13, p.ConnectionTokens);
			Assert.Equal(1, gs.Actions);
			Assert.NotNull(Connection.currentRoutes[R("Bury")][R("Bolton").GetRegionIndex()]);
		}

		[Fact]
		public void CanalLinkIsRefusedOffTypeOwnedBorderAwayUnjoinedOrWithoutTokens()
		{
			Place<CottonMill>(p, "Rochdale", 0);
			Card card = Card();
			Assert.True(Link(card, "Rochdale", "Oldham"));
			Assert.False(Link(Card(), "Rochdale", "Bury"));          // rail only
			Assert.False(Link(Card(), "Oldham", "Rochdale"));        // owned
			Assert.False(Link(Card(), "Rochdale", "Yorkshire"));     // border
			Assert.False(Link(Card(), "Preston", "Lancaster"));      // away from the network
			Assert.False(Link(Card(), "Oldham", "Bolton"));          // no connection
			// With no tokens left the Oldham–Manchester link is refused, and cash still at 27
			// shows that none of the refused links charged anything.
			p.ConnectionTokens = 0;
			Assert.False(Link(Card(), "Oldham", "Manchester"));
			Assert.Equal(27, p.Cash);
		}

		[Fact]
		public void RailLinksNeedCoalAndTwoWithACardUseOneAction()
		{
			// The route table is recalculated after the period changes, so the links are checked
			// against rail-era routes.
			gs.Period = Periods.Rail;
			Connection.UpdateCurrentRoutes();
			CoalMine mine = Place<CoalMine>(p, "Wigan", 1);
			CoalMine away = Place<CoalMine>(q, "Bury", 1);
			mine.AvailableCoal = 3;
			// Coal from q's mine in Bury is refused as the source, and a null card is refused for
			// a first link that opens no chain.
			Assert.False(Link(Card(), "Wigan", "Preston", away));
			Assert.False(Link(null, "Wigan", "Preston", mine));
			// The first rail link costs 5 (30 to 25) and one coal (3 to 2), but keeps both actions
			// and marks BuildLinkAction in progress, so the next link may come without a card.
			Assert.True(Link(Card(), "Wigan", "Preston", mine));
			Assert.Equal(25, p.Cash);
			Assert.Equal(2, mine.AvailableCoal);
			Assert.Equal(2, gs.Actions);
			Assert.Equal(typeof(BuildLinkAction), gs.ComplexActionInProgress);
			// The cardless second link costs another 5 (25 to 20), finishes the pair, spends one
			// action and clears the chain.
			Assert.True(Link(null, "Preston", "Lancaster", mine));
			Assert.Equal(20, p.Cash);
			Assert.Equal(1, gs.Actions);
			Assert.Null(gs.ComplexActionInProgress);
			// Back at two actions, a single link is closed early by EndComplexAction, which then
			// spends the action.
			gs.Actions = 2;
			Assert.True(Link(Card(), "Preston", "Blackburn", mine));
			Assert.True(new EndComplexAction(p).Execute());
			Assert.Equal(1, gs.Actions);
			Assert.Null(gs.ComplexActionInProgress);
		}

		[Fact]
		public void DevelopRemovesTheLowestTileTakingOneIron()
		{
			IronWorks works = Place<IronWorks>(q, "Bolton", 2);
			Port port = Place<Port>(q, "Liverpool", 0);
			// Developing removes p's lowest shipyard, so the next one on the stack has tech level
			// 1; one iron leaves q's works (3 remain) and the develop stays in progress with both
			// actions left.
			Assert.True(new DevelopAction(Card(), p, typeof(Shipyard), works).Execute());
			Assert.Equal(1, p.shipyards.Peek().techLvl);
			Assert.Equal(3, works.AvailableIron);
			Assert.Equal(2, gs.Actions);
			Assert.Equal(typeof(DevelopAction), gs.ComplexActionInProgress);
			// The cardless second develop takes p's lowest port (7 left), leaves cash at 29 and
			// iron demand at 1, and ends the pair using one action.
			Assert.True(new DevelopAction(null, p, typeof(Port), port).Execute());
			Assert.Equal(7, p.ports.Count);
			Assert.Equal(29, p.Cash);
			Assert.Equal(1, gs.IronDemand);
			Assert.Equal(1, gs.Actions);
			Assert.Null(gs.ComplexActionInProgress);
			gs.Actions = 2;
			// With p's iron works stack emptied, developing iron works is refused, while
			// developing a coal mine still succeeds and waits for EndComplexAction.
			p.ironWorks.Clear();
			Assert.False(new DevelopAction(Card(), p, typeof(IronWorks), works).Execute());
			Assert.True(new DevelopAction(Card(), p, typeof(CoalMine), works).Execute());
			Assert.True(new EndComplexAction(p).Execute());
			Assert.Equal(1, gs.Actions);
			Assert.Null(gs.ComplexActionInProgress);
		}

		[Fact]
		public void SellingToAPortFlipsMillAndPortForBothOwners()
		{
			CottonMill mill = Place<CottonMill>(p, "Bolton", 0);
			Port port = Place<Port>(q, "Manchester", 2);
			// The link joins p's mill in Bolton to q's port in Manchester so the sale has a route;
			// the sale flips both and moves each owner's income track, to 15 for p and 13 for q.
			Assert.True(Link(Card(), "Bolton", "Manchester"));
			Assert.True(Sell(Card(), mill, port, false));
			Assert.True(mill.flipped && port.flipped);
			Assert.Equal(15, p.IncomeTrackPosition);
			Assert.Equal(13, q.IncomeTrackPosition);
		}

		[Fact]
		public void SaleIsRefusedForAnotherOrFlippedMillAFlippedPortOrNoRoute()
		{
			CottonMill mill = Place<CottonMill>(p, "Manchester", 0);
			CottonMill other = Place<CottonMill>(q, "Manchester", 1);
			Port port = Place<Port>(q, "Manchester", 2);
			Port far = Place<Port>(q, "Liverpool", 0);
			// Refused in turn: q's mill, a Liverpool port with no route as a normal or a distant
			// sale, a flipped port, and a flipped mill even when sold distant; no refusal leaves a
			// chain open.
			Assert.False(Sell(Card(), other, port, false));
			Assert.False(Sell(Card(), mill, far, false));
			Assert.False(Sell(Card(), mill, far, true));
			port.flipped = true;
			Assert.False(Sell(Card(), mill, port, false));
			mill.flipped = true;
			Assert.False(Sell(Card(), mill, port, true));
			Assert.Null(gs.ComplexActionInProgress);
		}

		[Fact]
		public void DistantMarketSaleMovesDemandAndFailsPastTheEnd()
		{
			RecordingObserver recorder = new RecordingObserver();
			GameStateEvents.AddObserver(recorder);
			Assert.Equal(12, gs.DistantMarketCards.Count);
			// Replacing the twelve dealt cards with two means the second distant sale draws the
			// last one.
			gs.DistantMarketCards = new List<DistantMarketCard> { new DistantMarketCard(-1), new DistantMarketCard(-3) };
			CottonMill mill = Place<CottonMill>(p, "Colne", 0);
			CottonMill second = Place<CottonMill>(p, "Colne", 1);
			// Yorkshire's slot 0 already holds a port from the game setup, used here as the
			// distant market.
			Port yorkshire = (Port)R("Yorkshire").Slots[0].Building;
			// The first distant sale draws the -1 card, flips the mill and moves the market
			// position to 1 and p's income to 17.
			Assert.True(Sell(Card(), mill, yorkshire, true));
			Assert.True(mill.flipped);
			Assert.Equal(1, gs.DistantMarketPosition);
			Assert.Equal(17, p.IncomeTrackPosition);
			// The cardless follow-up draws the -3 card, which is logged as a demand change, yet
			// the sale fails: the mill stays unflipped, income stays 17, the chain ends and one
			// action is spent.
			Assert.False(Sell(null, second, yorkshire, true));
			GameStateEvents.RemoveObserver(recorder);
			Assert.Equal(new[] { "CottonDemandChanged -1", "CottonDemandChanged -3" }, recorder.Log.Where(e => e.StartsWith("CottonDemand")));
			Assert.False(second.flipped);
			Assert.Equal(17, p.IncomeTrackPosition);
			Assert.Null(gs.ComplexActionInProgress);
			Assert.Equal(1, gs.Actions);
			// Even with a card, a further distant sale is refused once demand has passed the end.
			Assert.False(Sell(Card(), second, yorkshire, true));
		}

		[Fact]
		public void ChainOfSalesWithOneCardEndsWithEndComplexAction()
		{
			Port port = Place<Port>(q, "Preston", 0);
			Port second = Place<Port>(q, "Manchester", 2);
			CottonMill mill = Place<CottonMill>(p, "Preston", 2);
			CottonMill other = Place<CottonMill>(p, "Manchester", 0);
			// With no chain open EndComplexAction is refused, and so is a first sale without a
			// card.
			Assert.False(new EndComplexAction(p).Execute());
			Assert.False(Sell(null, mill, port, false));
			Assert.True(Sell(Card(), mill, port, false));
			// p's two mills sell to q's two ports on one card; the chain keeps two actions until
			// EndComplexAction spends one.
			Assert.True(Sell(null, other, second, false));
			Assert.Equal(typeof(SellCottonAction), gs.ComplexActionInProgress);
			Assert.Equal(2, gs.Actions);
			Assert.True(new EndComplexAction(p).Execute());
			Assert.Equal(1, gs.Actions);
			Assert.Null(gs.ComplexActionInProgress);
		}

	}
}
