/*
 * Exercises BuildAction and the actions around it in a real two-player game. The constructor
 * starts a fresh game, and each test gives the current player p a card through Hand, executes an
 * action and checks cash, tile stacks, slots, markets and the events logged by RecordingObserver.
 * Place sets up a position by putting tiles straight on the board with no cost or rule check,
 * while Build goes through the action's own checks. GameState and the observer list are static, so
 * the observer is added in the constructor and removed in Dispose; otherwise it would go on
 * recording the next test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrassInternals;
using Xunit;

namespace Brass.Tests
{
	public class BuildTests : IDisposable
	{

		readonly RecordingObserver rec = new RecordingObserver();
		GameState gs;
		Player p, other;

		public BuildTests()
		{
			// gs is read only after StartGame, so it holds this test's game and not the previous
			// one.
			GameLogic.StartGame(2, 5);
			gs = GameState.Instance;
			p = GameLogic.CurrentPlayer();
			// other is the one player who is not p in this two-player game.
			other = gs.Players.First(x => x != p);
			GameStateEvents.AddObserver(rec);
		}

		public void Dispose()
		{
			GameStateEvents.RemoveObserver(rec);
		}

		BuildingSlot Slot(string region, int i) => gs.GetRegion(region).Slots[i];

		Card Hand(Card c)
		{
			p.Cards.Add(c);
			return c;
		}

		bool Build(Card card, Building b, BuildingSlot slot, IIronSource iron = null, ICoalSource coal = null)
		{
			// Hand first puts the card into p's hand, so the action finds it there; the result is
			// whether Execute accepted the build.
			return new BuildAction(Hand(card), p, b, slot, iron, coal).Execute();
		}

		Card Town(string region) => new RegionCard(gs.GetRegion(region), 99);

		// Puts a tile of the owner's stack on the board without an action.
		T Place<T>(Player owner, string region, int i) where T : Building
		{
			T b = (T)owner.GetStack(typeof(T)).Pop();
			Slot(region, i).Building = b;
			return b;
		}

		[Fact]
		public void BuildWithRegionCardPutsTopMillInSlot()
		{
			Building mill = p.GetTopBuilding(typeof(CottonMill));
			Assert.True(Build(Town("Bolton"), mill, Slot("Bolton", 0)));
			// The top mill cost 12: cash falls from the starting 30 to 18, and the stack loses its
			// top tile, leaving 11.
			Assert.Equal(18, p.Cash);
			Assert.Equal(11, p.cottonMills.Count);
			Assert.Same(mill, Slot("Bolton", 0).Building);
			Assert.Same(p, mill.owner);
			Assert.Contains("BuildingBuilt " + mill + " " + Slot("Bolton", 0), rec.Log);
		}

		[Fact]
		public void BuildIsRefusedInWrongRegionNotTopTileFullSlotOrSecondCanalBuilding()
		{
			Building mill = p.GetTopBuilding(typeof(CottonMill));
			Place<CottonMill>(other, "Bolton", 0);
			// Each refusal tests one rule: a Bury card for a Bolton slot, a tile below the top of
			// the stack, and slot 0 already taken by other's mill.
			Assert.False(Build(Town("Bury"), mill, Slot("Bolton", 1)));
			Assert.False(Build(Town("Bolton"), p.cottonMills.ElementAt(1), Slot("Bolton", 1)));
			Assert.False(Build(Town("Bolton"), mill, Slot("Bolton", 0)));
			// With p's own iron works already in Bolton, a second p building there is refused,
			// while the same mill is still accepted in Bury.
			Place<IronWorks>(p, "Bolton", 2);
			Assert.False(Build(Town("Bolton"), mill, Slot("Bolton", 1)));
			Assert.True(Build(Town("Bury"), mill, Slot("Bury", 0)));
		}

		[Fact]
		public void OnlyOwnLowerLevelTileIsOverbuilt()
		{
			CoalMine old = Place<CoalMine>(p, "Bolton", 1);
			Place<CoalMine>(other, "Bury", 1);
			Building mine = p.GetTopBuilding(typeof(CoalMine));
			// Building over other's mine is refused. Over p's own earlier mine it succeeds, and
			// the old tile is reported retired from the same slot.
			Assert.False(Build(Town("Bury"), mine, Slot("Bury", 1)));
			Assert.True(Build(Town("Bolton"), mine, Slot("Bolton", 1)));
			Assert.Same(mine, Slot("Bolton", 1).Building);
			Assert.Contains("BuildingRetired " + old + " " + Slot("Bolton", 1), rec.Log);
		}

		[Fact]
		public void BuildingCardBuildsItsIndustryOnlyInNetwork()
		{
			// A second action keeps p the current player after the Colne build, so the last
			// attempt is judged on its location and not on whose turn it is.
			gs.Actions = 2;
			Building mill = p.GetTopBuilding(typeof(CottonMill));
			Assert.False(Build(new BuildingCard(typeof(CoalMine), 99), mill, Slot("Colne", 0)));
			Assert.True(Build(new BuildingCard(typeof(CottonMill), 99), mill, Slot("Colne", 0)));
			// A matching mill card is still refused for Bolton, so the card does not lift the
			// location rule.
			Assert.False(Build(new BuildingCard(typeof(CottonMill), 98), p.GetTopBuilding(typeof(CottonMill)), Slot("Bolton", 0)));
		}

		[Fact]
		public void CoalFromMineOnRouteAndIronFromAnyWorksAreFreeAndEmptiedSourcesFlip()
		{
			// Six pops expose a later mill, which is refused without coal, so the coal and iron
			// paths get exercised.
			for (int i = 0; i < 6; i++) p.cottonMills.Pop();
			Building mill = p.GetTopBuilding(typeof(CottonMill));
			CoalMine mine = Place<CoalMine>(other, "Bolton", 1);
			CoalMine farMine = Place<CoalMine>(other, "Blackburn", 2);
			IronWorks works = Place<IronWorks>(other, "Barrow-in-Furness", 1);
			mine.AvailableCoal = 1;
			works.AvailableIron = 1;
			Assert.False(Build(Town("Bolton"), mill, Slot("Bolton", 0), works, null));
			Assert.False(Build(Town("Bolton"), mill, Slot("Bolton", 0), works, farMine));
			// Cash going from 30 to 14 is the mill's 16 alone. The single coal and the single iron
			// each empty their source, which flips it, and the flips raise other's income track to
			// 17.
			Assert.True(Build(Town("Bolton"), mill, Slot("Bolton", 0), works, mine));
			Assert.Equal(14, p.Cash);
			Assert.True(mine.flipped && works.flipped);
			Assert.Equal(17, other.IncomeTrackPosition);
		}

		[Fact]
		public void ShipyardTakesPortCoalAndIronAtMarketPriceAndFlipsAtOnce()
		{
			Port port = Place<Port>(other, "Liverpool", 0);
			gs.CoalDemand = 3;
			// The top shipyard is refused, so it is popped and the next one is built.
			Assert.False(Build(Town("Liverpool"), p.GetTopBuilding(typeof(Shipyard)), Slot("Liverpool", 3), port, port));
			p.shipyards.Pop();
			Building yard = p.GetTopBuilding(typeof(Shipyard));
			Assert.True(Build(Town("Liverpool"), yard, Slot("Liverpool", 3), port, port));
			// 11 is 30 less the yard's 16, and less 2 and 1 for the market coal and iron.
			// CoalDemand rises from 3 to 4 and IronDemand ends at 1.
			Assert.Equal(30 - 16 - 2 - 1, p.Cash);
			Assert.Equal(4, gs.CoalDemand);
			Assert.Equal(1, gs.IronDemand);
			Assert.True(yard.flipped);
			Assert.Equal(12, p.IncomeTrackPosition);
		}

		[Fact]
		public void NewCoalMineOnRouteToPortFillsCoalMarketOthersDoNot()
		{
			gs.CoalDemand = 3;
			CoalMine mine = (CoalMine)p.GetTopBuilding(typeof(CoalMine));
			// The Rochdale mine costs 5 and sells 2 coal for 3, so CoalDemand falls from 3 to 1,
			// and the log names Yorkshire's slot 0 as the destination.
			Assert.True(Build(Town("Rochdale"), mine, Slot("Rochdale", 1)));
			Assert.Equal(30 - 5 + 3, p.Cash);
			Assert.Equal(1, gs.CoalDemand);
			Assert.True(mine.flipped);
			Assert.Contains("CoalTransported " + mine + " " + Slot("Yorkshire", 0) + " 2 3", rec.Log);
			// Reassigning p makes Build act for other, who is current after p's single action.
			// Other's Blackburn mine leaves the coal market at 1.
			p = other;
			Assert.True(Build(Town("Blackburn"), p.GetTopBuilding(typeof(CoalMine)), Slot("Blackburn", 2)));
			Assert.Equal(1, gs.CoalDemand);
		}

		[Fact]
		public void NewIronWorksSellsToIronMarketWithoutRoute()
		{
			gs.IronDemand = 3;
			CoalMine mine = Place<CoalMine>(other, "Bolton", 1);
			IronWorks works = (IronWorks)p.GetTopBuilding(typeof(IronWorks));
			// The works takes its coal from other's Bolton mine and sells 3 iron for 4 with no
			// route. It keeps 1 iron, so it stays unflipped.
			Assert.True(Build(Town("Bolton"), works, Slot("Bolton", 2), null, mine));
			Assert.Equal(30 - 5 + 4, p.Cash);
			Assert.Equal(0, gs.IronDemand);
			Assert.Equal(1, works.AvailableIron);
			Assert.False(works.flipped);
			Assert.Contains("IronTransported " + works + "  3 4", rec.Log);
		}

		[Fact]
		public void DoubleActionBuildNeedsTwoActions()
		{
			Building mill = p.GetTopBuilding(typeof(CottonMill));
			// With one action the double build is refused. With two it is accepted, and the turn
			// passes to other.
			Assert.False(new DoubleActionBuildAction(Hand(Town("Bolton")), Hand(Town("Bury")), p, mill, Slot("Colne", 0), null, null).Execute());
			gs.Actions = 2;
			Assert.True(new DoubleActionBuildAction(Hand(Town("Bolton")), Hand(Town("Bury")), p, mill, Slot("Colne", 0), null, null).Execute());
			Assert.Same(mill, Slot("Colne", 0).Building);
			Assert.Same(other, GameLogic.CurrentPlayer());
		}

		[Fact]
		public void BankruptPlayerSellsBuildingsForHalfPriceUntilCashIsNotNegative()
		{
			Building mill = Place<CottonMill>(p, "Bolton", 0);
			Building mine = Place<CoalMine>(p, "Bury", 1);
			Building others = Place<CoalMine>(other, "Wigan", 1);
			p.Cash = other.Cash = 0;
			p.IncomeTrackPosition = other.IncomeTrackPosition = 2;
			// With zero cash and track position 2, the two passes end the game turn in debt, which
			// opens the bankruptcy sale.
			new PassAction(p.Cards[0], p).Execute();
			new PassAction(other.Cards[0], other).Execute();
			Assert.Equal(typeof(BankrupcySellBuildingAction), gs.ComplexActionInProgress);
			// While the sale is in progress a normal build is refused, and other's building cannot
			// be sold by p.
			Assert.False(Build(Town("Oldham"), p.GetTopBuilding(typeof(CottonMill)), Slot("Oldham", 0)));
			Assert.False(new BankrupcySellBuildingAction(p, others).Execute());
			Assert.True(new BankrupcySellBuildingAction(p, mine).Execute());
			Assert.Equal(-6, p.Cash);
			Assert.NotNull(gs.ComplexActionInProgress);
			// The mill is the same top tile that cost 12. It sells for 6, which brings -6 to 0,
			// empties its slot and ends the sale.
			Assert.True(new BankrupcySellBuildingAction(p, mill).Execute());
			Assert.Equal(0, p.Cash);
			Assert.Null(Slot("Bolton", 0).Building);
			Assert.Null(gs.ComplexActionInProgress);
		}
	}
}
